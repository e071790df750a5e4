/*
 * Bundles one user ranking row with a list of top rows. Both reference fields stay null until a
 * deserializer or caller assigns them.
 */
using System;
using System.Collections.Generic;

namespace Net.Ranking
{
    [Serializable]
    public class PreviousRankingListResponseDtoMock : CommonResponseDto
    {
        public UserRankingResponseDtoMock userRanking;
        public List<TopRankingResponseDtoMock> topRankingList;

        public String remoteClass = "App_Dto_Response_Ranking_PreviousRankingList";
    }
}
