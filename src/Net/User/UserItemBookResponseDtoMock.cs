/*
 * Holds one item book entry pairing an item id with a status, listed by ItemBookResponseDtoMock.
 */
using System;

namespace Net.User
{
    [Serializable]
    public class UserItemBookResponseDtoMock : CommonResponseDto
    {
        public int itemId;
        public int status;

        public String remoteClass = "App_Dto_Response_User_UserItemBook";
    }
}
