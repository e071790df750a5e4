/*
 * Carries a single uuId string plus the preset remoteClass type tag.
 */
using System;

namespace Net.User
{
    [Serializable]
    public class CreateUniqueKeyResponseDtoMock : CommonResponseDto
    {
        public String uuId;

        public String remoteClass = "App_Dto_Response_User_CreateUniqueKey";
    }
}
