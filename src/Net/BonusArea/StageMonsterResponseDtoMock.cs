/*
 * Serializable bonus-area stage monster entry with a key, id, drop flag and experience, the same
 * fields as the Net.Area version.
 */
using System;

namespace Net.BonusArea
{
	[Serializable]
	public class StageMonsterResponseDtoMock : CommonResponseDto
	{
		public int key;
		public int id;
		public bool dropFlag;
		public int experience;
		public string remoteClass = "App_Dto_Response_BonusArea_StageMonster";
	}
}
