/*
 * Holds a RankingArea stage result. Its item and character lists resolve to this namespace's
 * element types, which carry dropType, because C# prefers types in the enclosing namespace.
 * userAction is a float.
 */
using System;
using System.Collections.Generic;

namespace Net.RankingArea
{
    [Serializable]
    public class StageResultResponseDtoMock : CommonResponseDto
    {
        public List<UserItemResponseDtoMock> userItemList;
        public List<UserCharacterResponseDtoMock> userCharacterList;
        public int userRank;
        public int userExperience;
        public int userGameMoney;
        public int userFriendPoint;
        public float userAction;

        public String remoteClass = "App_Dto_Response_RankingArea_StageResult";
    }
}
