/*
 * Serializable response for one stage monster, with its key, id, drop flag and experience value.
 */
using System;

namespace Net.Area
{
	[Serializable]
	public class StageMonsterResponseDtoMock : CommonResponseDto
	{
		public int key;
		public int id;
		public bool dropFlag;
		public int experience;
		public string remoteClass = "App_Dto_Response_Area_StageMonster";
	}
}
