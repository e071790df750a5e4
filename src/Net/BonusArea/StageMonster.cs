/*
 * Per-monster data for bonus-area stages: the request form sends only a key, while the response
 * form adds an id, a drop flag and experience for each key.
 */
using System;

namespace Net.BonusArea
{
	public class StageMonsterRequestDto : CommonRequestDto
	{
		public new string remoteClass = "App_Dto_Request_BonusArea_StageMonster";

        public int key;
	}

	[Serializable]
	public class StageMonsterResponseDto : CommonResponseDto
	{
		public new string remoteClass = "App_Dto_Response_BonusArea_StageMonster";

		public int key;

		public int id;

        public bool dropFlag;

        public int experience;
    }
}
