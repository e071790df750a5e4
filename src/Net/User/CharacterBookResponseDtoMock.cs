/*
 * Wraps a character book as a list of Net.User character-book entries. The list stays null until
 * it is assigned.
 */
using System;
using System.Collections.Generic;

namespace Net.User
{
    [Serializable]
    public class CharacterBookResponseDtoMock : CommonResponseDto
    {
        public List<UserCharacterBookResponseDtoMock> userCharacterBookList;

        public String remoteClass = "App_Dto_Response_User_CharacterBook";
    }
}
