/*
 * Holds a login bonus record shared by the total and monthly bonus slots of the login response.
 * lastText is its only field absent from the continue-bonus record.
 */
using System;

namespace Net.User
{
    [Serializable]
    public class UserTotalLoginBonusesResponseDtoMock : CommonResponseDto
    {
        public int id;
        public int count;
        public int itemId;
        public int characterId;
        public int amount;
        public string imageName;
        public string lastText;

        public String remoteClass = "App_Dto_Response_User_UserTotalLoginBonuses";
    }
}
