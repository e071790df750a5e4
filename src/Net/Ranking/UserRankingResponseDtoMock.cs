/*
 * Holds one user ranking row, nested as userRanking in PreviousRankingListResponseDtoMock. Its
 * fields mirror the top and around rows.
 */
using System;

namespace Net.Ranking
{
    [Serializable]
    public class UserRankingResponseDtoMock : CommonResponseDto
    {
        public int userId;
        public int rankNum;
        public string userName;
        public int characterId;
        public int distance;

        public String remoteClass = "App_Dto_Response_Ranking_UserRanking";
    }
}
