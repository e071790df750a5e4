/*
 * Holds one entry of aroundRankingList in RankingListResponseDtoMock. Its fields match the
 * TopRanking and UserRanking rows, and only the remoteClass tag differs.
 */
using System;

namespace Net.Ranking
{
    [Serializable]
    public class AroundRankingResponseDtoMock : CommonResponseDto
    {
        public int userId;
        public int rankNum;
        public string userName;
        public int characterId;
        public int distance;

        public String remoteClass = "App_Dto_Response_Ranking_AroundRanking";
    }
}
