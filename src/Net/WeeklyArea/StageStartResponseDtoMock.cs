/*
 * Holds a WeeklyArea stage start: money limit, time bonus type, a float userAction and a monster
 * list of Net.WeeklyArea.StageMonsterResponseDtoMock entries.
 */
using System;
using System.Collections.Generic;

namespace Net.WeeklyArea
{
    [Serializable]
    public class StageStartResponseDtoMock : CommonResponseDto
    {
        public int limitGameMoney;
        public int timeBonusType;
        public float userAction;
        public List<StageMonsterResponseDtoMock> stageMonsterList;

        public String remoteClass = "App_Dto_Response_WeeklyArea_StageStart";
    }
}
