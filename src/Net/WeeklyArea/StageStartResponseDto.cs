/*
 * Serializable weekly stage start response with a money limit, a time bonus type, a float action
 * value and a list of Net.WeeklyArea.StageMonsterResponseDto entries.
 */
using System;
using System.Collections.Generic;
namespace Net.WeeklyArea
{
	[Serializable]
	public class StageStartResponseDto : CommonResponseDto
	{
		public int limitGameMoney;
		public int timeBonusType;
		public float userAction;
		public List<StageMonsterResponseDto> stageMonsterList;
		public string remoteClass = "App_Dto_Response_WeeklyArea_StageStart";
	}
}
