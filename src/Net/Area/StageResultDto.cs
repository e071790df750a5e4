/*
 * Request and response shapes for the area stage-result call: the request carries the stage,
 * helper, earned money and per-monster entries, and the response returns granted items and
 * characters plus the user's updated totals.
 */
using System;
using System.Collections.Generic;

namespace Net.Area
{
	public class StageResultRequestDto : CommonRequestDto {
		public new string remoteClass = "App_Dto_Request_Area_StageResult";
		public int stageId;
		public int helpUserId;
		public int gameMoney;
		public List<StageMonsterRequestDto> stageMonsterList;
	}
	
	[Serializable]
	public class StageResultResponseDto : CommonResponseDto {
		public new string remoteClass = "App_Dto_Response_Area_StageResult";
		public List<UserItemResponseDto> userItemList;
		public List<UserCharacterResponseDto> userCharacterList;
		public int userLastStageId;
		public int userLastStageStatus;
		public int userRank;
		public int userExperience;
		public int userGameMoney;
		public int userFriendPoint;
		/// <summary>
		/// userAction is a float here, while the other user totals are ints.
		/// </summary>
		public float userAction;
	}
}
