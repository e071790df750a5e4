/*
 * Describes one RankingArea result character. It matches Net.User.UserCharacterResponseDtoMock,
 * except that an integer dropType replaces favoriteFlag and newFlag and the remoteClass tag
 * differs.
 */
using System;

namespace Net.RankingArea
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

        public String remoteClass = "App_Dto_Response_RankingArea_UserCharacter";
    }
}
