/*
 * Describes one entry of a RankingArea stage start monster list: key, id, drop flag and
 * experience, plus a preset type tag.
 */
using System;

namespace Net.RankingArea
{
    [Serializable]
    public class StageMonsterResponseDtoMock : CommonResponseDto
    {
        public int key;
        public int id;
        public bool dropFlag;
        public int experience;

        public String remoteClass = "App_Dto_Response_RankingArea_StageMonster";
    }
}
