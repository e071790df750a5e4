/*
 * Carries one uuId string for an inherit result, plus the preset type tag.
 */
using System;

namespace Net.User
{
    [Serializable]
    public class InheritResultResponseDtoMock : CommonResponseDto
    {
        public String uuId;

        public String remoteClass = "App_Dto_Response_User_InheritResult";
    }
}
