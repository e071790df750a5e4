/*
 * Per-monster entries for a stage result: the client sends a key for each, and the response
 * repeats that key with id, drop flag and experience.
 */
using System;

namespace Net.Area
{
	public class StageMonsterRequestDto : CommonRequestDto{
		public int key;
		public String remoteClass = "App_Dto_Request_Area_StageMonster";
	}
	
	[Serializable]
	public class StageMonsterResponseDto : CommonResponseDto {
		public int key;
		public int id;
		public bool dropFlag;
		public int experience;
		public String remoteClass = "App_Dto_Response_Area_StageMonster";
	}
}
