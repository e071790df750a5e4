/*
 * Holds one favorite entry pairing a friend's user id with a character id.
 */
using System;

namespace Net.User
{
    [Serializable]
    public class UserFavoriteResponseDtoMock : CommonResponseDto
    {
        public int friendUserId;
        public int characterId;

        public String remoteClass = "App_Dto_Response_User_UserFavorite";
    }
}
