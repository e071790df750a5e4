/*
 * Request body for a weekly stage result: stage and helper ids, a game money value and a list of
 * StageMonsterRequestDto entries holding only keys.
 */
using System.Collections.Generic;
namespace Net.WeeklyArea
{
	public class StageResultRequestDto : CommonRequestDto
	{
		public int stageId;
		public int helpUserId;
		public int gameMoney;
		public List<StageMonsterRequestDto> stageMonsterList;
		public string remoteClass = "App_Dto_Request_WeeklyArea_StageResult";
	}
}
