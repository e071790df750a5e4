/*
 * The request names the stage and the helper; the response gives limitGameMoney, timeBonusType,
 * userAction and a list of StageMonsterResponseDto entries.
 */
using System;
using System.Collections.Generic;

namespace Net.EventArea
{
	/// <summary>
	/// イベントエリアゲームスタート Request用Class
	/// </summary>
	public class StageStartRequestDto : CommonRequestDto
	{
		public int stageId;
		public int helpUserId;
		public String remoteClass = "App_Dto_Request_EventArea_StageStart";
	}
		
	/// <summary>
	/// イベントエリアゲームスタート Response用Class
	/// </summary>
	[Serializable]
	public class StageStartResponseDto : CommonResponseDto
	{
		public int limitGameMoney;
		public int timeBonusType;
		public float userAction;
		public List<StageMonsterResponseDto> stageMonsterList;
		public String remoteClass = "App_Dto_Response_EventArea_StageStart";
	}
}
