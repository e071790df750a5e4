/*
 * Holds a minimal user item record with two ids only. The area variants add dropType.
 */
using System;

namespace Net.User
{
    [Serializable]
    public class UserItemResponseDtoMock : CommonResponseDto
    {
        public int id;
        public int itemId;

        public String remoteClass = "App_Dto_Response_User_UserItem";
    }
}
