/*
 * Holds a RankingArea stage start: money limit, time bonus type, a float userAction and a monster
 * list of Net.RankingArea.StageMonsterResponseDtoMock entries.
 */
using System;
using System.Collections.Generic;

namespace Net.RankingArea
{
    [Serializable]
    public class StageStartResponseDtoMock : CommonResponseDto
    {
        public int limitGameMoney;
        public int timeBonusType;
        public float userAction;
        public List<StageMonsterResponseDtoMock> stageMonsterList;

        public String remoteClass = "App_Dto_Response_RankingArea_StageStart";
    }
}
