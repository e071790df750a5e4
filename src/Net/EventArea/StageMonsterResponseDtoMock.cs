/*
 * Serializable event-area stage monster entry with a key, id, drop flag and experience, the same
 * fields as the other area versions.
 */
using System;

namespace Net.EventArea
{
	[Serializable]
	public class StageMonsterResponseDtoMock : CommonResponseDto
	{
		public int key;
		public int id;
		public bool dropFlag;
		public int experience;
		public string remoteClass = "App_Dto_Response_EventArea_StageMonster";
	}
}
