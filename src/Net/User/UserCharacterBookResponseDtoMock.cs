/*
 * Holds one character book entry pairing a character id with a status, listed by
 * CharacterBookResponseDtoMock.
 */
using System;

namespace Net.User
{
    [Serializable]
    public class UserCharacterBookResponseDtoMock : CommonResponseDto
    {
        public int characterId;
        public int status;

        public String remoteClass = "App_Dto_Response_User_UserCharacterBook";
    }
}
