/*
 * Carries a box payment result as three integers, plus a remoteClass string preset to a fixed type
 * name.
 */
using System;

namespace Net.Payment
{
    [Serializable]
    public class PaymentBoxResultResponseDtoMock : CommonResponseDto
    {
        public int paymentId;
        public int amount;
        public int characterBox;

        public String remoteClass = "App_Dto_Response_Payment_PaymentBoxResult";
    }
}
