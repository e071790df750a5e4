/*
 * Holds one area progress record, an area id and a status, nested as userArea in the login
 * response.
 */
using System;

namespace Net.User
{
    [Serializable]
    public class UserAreaResponseDtoMock : CommonResponseDto
    {
        public int areaId;
        public int status;

        public String remoteClass = "App_Dto_Response_User_UserArea";
    }
}
