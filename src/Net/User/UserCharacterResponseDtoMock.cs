/*
 * Holds one character record, used by the login and set-attribute responses. It has favoriteFlag
 * and newFlag, where the RankingArea and WeeklyArea variants carry dropType instead.
 */
using System;

namespace Net.User
{
    [Serializable]
    public class UserCharacterResponseDtoMock : CommonResponseDto
    {
        public int id;
        public int userItemId;
        public int characterId;
        public int characterLevelNum;
        public int characterLevelExperience;
        public int characterPartsId;
        public int status;
        public int orderNum;
        public bool favoriteFlag;
        public bool newFlag;

        public String remoteClass = "App_Dto_Response_User_UserCharacter";
    }
}
