/*
 * The request bundles stage id, helper id, earned gameMoney and the StageMonsterRequestDto list;
 * the response returns obtained items and characters, each with a dropType, plus the user's rank,
 * experience, money, friend points and userAction.
 */
using System;
using System.Collections.Generic;

namespace Net.EventArea
{
	/// <summary>
	/// イベントエリアゲームリザルト Request用Class
	/// </summary>
	public class StageResultRequestDto : CommonRequestDto
	{
		public int stageId;
		public int helpUserId;
		public int gameMoney;
		public List<StageMonsterRequestDto> stageMonsterList;
		public String remoteClass = "App_Dto_Request_EventArea_StageResult";
	}
		
	/// <summary>
	/// イベントエリアゲームリザルト Response用Class
	/// </summary>
	[Serializable]
	public class StageResultResponseDto : CommonResponseDto
	{
		public List<UserItemResponseDto> userItemList;
		public List<UserCharacterResponseDto> userCharacterList;
		public int userRank;
		public int userExperience;
		public int userGameMoney;
		public int userFriendPoint;
		public float userAction;
		public String remoteClass = "App_Dto_Response_EventArea_StageResult";
	}
}
