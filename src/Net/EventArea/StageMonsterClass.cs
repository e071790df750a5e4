/*
 * Per-monster records for a stage: the start response lists them with key, id, drop flag and
 * experience, and the result request sends them back by key.
 */
using System;

namespace Net.EventArea
{
	/// <summary>
	/// STAGEモンスターRequest用クラス
	/// </summary>
	public class StageMonsterRequestDto : CommonRequestDto
	{
		public int key;
		public String remoteClass = "App_Dto_Request_EventArea_StageMonster";
	}

	/// <summary>
	/// STAGEモンスターResponse用クラス
	/// </summary>
	[Serializable]
	public class StageMonsterResponseDto : CommonResponseDto
	{
		public int key;
		public int id;
		public bool dropFlag;
		public int experience;
		public String remoteClass = "App_Dto_Response_EventArea_StageMonster";
	}
}
