/*
 * Carries a friend-extension payment result, including friendCapacity, plus a remoteClass string
 * preset to a fixed type name.
 */
using System;

namespace Net.Payment
{
    [Serializable]
    public class PaymentFriendExtensionResultResponseDtoMock : CommonResponseDto
    {
        public int paymentId;
        public int amount;
        public int friendCapacity;

        public String remoteClass = "App_Dto_Response_Payment_PaymentFriendExtensionResult";
    }
}
