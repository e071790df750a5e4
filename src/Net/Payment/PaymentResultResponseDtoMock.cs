/*
 * Carries a payment result with a userGems count, plus a remoteClass string preset to a fixed type
 * name.
 */
using System;

namespace Net.Payment
{
    [Serializable]
    public class PaymentResultResponseDtoMock : CommonResponseDto
    {
        public int paymentId;
        public int amount;
        public int userGems;

        public String remoteClass = "App_Dto_Response_Payment_PaymentResult";
    }
}
