/*
 * Carries an item purchase result as three integers, plus a remoteClass string preset to a fixed
 * type name.
 */
using System;

namespace Net.Payment
{
    [Serializable]
    public class PaymentBuyItemResultResponseDtoMock : CommonResponseDto
    {
        public int paymentId;
        public int amount;
        public int ticketCount;

        public String remoteClass = "App_Dto_Response_Payment_PaymentBuyItemResult";
    }
}
