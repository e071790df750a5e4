/*
 * Wraps a single friendPoint integer, embedded by the login and decoseal-list responses.
 */
using System;

namespace Net.User
{
    [Serializable]
    public class UserFriendPointResponseDtoMock : CommonResponseDto
    {
        public int friendPoint;

        public String remoteClass = "App_Dto_Response_User_UserFriendPoint";
    }
}
