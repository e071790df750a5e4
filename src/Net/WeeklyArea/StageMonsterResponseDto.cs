/*
 * Serializable weekly-area stage monster entry, returned inside StageStartResponseDto, with a key,
 * id, drop flag and experience.
 */
using System;
namespace Net.WeeklyArea
{
	[Serializable]
	public class StageMonsterResponseDto : CommonResponseDto
	{
		public int key;
		public int id;
		public bool dropFlag;
		public int experience;
		public string remoteClass = "App_Dto_Response_WeeklyArea_StageMonster";
	}
}
