/*
 * Carries one inheritId string plus the preset remoteClass type tag.
 */
using System;

namespace Net.User
{
    [Serializable]
    public class InheritRegistrationResponseDtoMock : CommonResponseDto
    {
        public String inheritId;

        public String remoteClass = "App_Dto_Response_User_InheritRegistration";
    }
}
