/*
 * Bundles two ranking lists, around rows and top rows. Both lists start null, so readers should
 * check them before iterating.
 */
using System;
using System.Collections.Generic;

namespace Net.Ranking
{
    [Serializable]
    public class RankingListResponseDtoMock : CommonResponseDto
    {
        public List<AroundRankingResponseDtoMock> aroundRankingList;
        public List<TopRankingResponseDtoMock> topRankingList;

        public String remoteClass = "App_Dto_Response_Ranking_RankingList";
    }
}
