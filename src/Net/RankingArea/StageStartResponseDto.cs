/*
 * Reply to a stage start, with a game-money limit, a time-bonus type, the user's action value and
 * the list of stage monsters.
 */
using System;
namespace Net.RankingArea
{
	[Serializable]
	public class StageStartResponseDto : CommonResponseDto
	{
		public string remoteClass = "App_Dto_Response_RankingArea_StageStart";
		public int limitGameMoney;
		public int timeBonusType;
		public float userAction;
		public System.Collections.Generic.List<StageMonsterResponseDto> stageMonsterList;
	}

}
