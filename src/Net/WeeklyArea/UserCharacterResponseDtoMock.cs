/*
 * Describes one WeeklyArea result character. It has the same fields as the RankingArea variant,
 * with dropType in place of the Net.User favoriteFlag and newFlag, and a distinct remoteClass tag.
 */
using System;

namespace Net.WeeklyArea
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
        public int dropType;

        public String remoteClass = "App_Dto_Response_WeeklyArea_UserCharacter";
    }
}
