/*
 * Holds one top ranking row, listed by both RankingList and PreviousRankingList. Its fields mirror
 * the around and user ranking rows.
 */
using System;

namespace Net.Ranking
{
    [Serializable]
    public class TopRankingResponseDtoMock : CommonResponseDto
    {
        public int userId;
        public int rankNum;
        public string userName;
        public int characterId;
        public int distance;

        public String remoteClass = "App_Dto_Response_Ranking_TopRanking";
    }
}
