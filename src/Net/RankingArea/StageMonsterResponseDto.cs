/*
 * Monster entry in the stage-start reply, carrying a key, an id, a dropFlag and an experience
 * value.
 */
using System;
namespace Net.RankingArea
{
	[Serializable]
	public class StageMonsterResponseDto : CommonResponseDto
	{
		public string remoteClass = "App_Dto_Response_RankingArea_StageMonster";
		public int key;
		public int id;
		public bool dropFlag;
		public int experience;
	}
}
