/*
 * Holds one WeeklyArea stage monster. Its fields match the RankingArea version, and only the
 * remoteClass tag tells them apart.
 */
using System;

namespace Net.WeeklyArea
{
    [Serializable]
    public class StageMonsterResponseDtoMock : CommonResponseDto
    {
        public int key;
        public int id;
        public bool dropFlag;
        public int experience;

        public String remoteClass = "App_Dto_Response_WeeklyArea_StageMonster";
    }
}
