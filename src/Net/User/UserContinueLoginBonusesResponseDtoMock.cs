/*
 * Holds one continue-login bonus record: id, count, item or character id, amount and image name.
 * It lacks the lastText field that the total-bonus record has.
 */
using System;

namespace Net.User
{
    [Serializable]
    public class UserContinueLoginBonusesResponseDtoMock : CommonResponseDto
    {
        public int id;
        public int count;
        public int itemId;
        public int characterId;
        public int amount;
        public string imageName;

        public String remoteClass = "App_Dto_Response_User_UserContinueLoginBonuses";
    }
}
