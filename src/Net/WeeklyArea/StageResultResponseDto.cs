/*
 * Serializable weekly stage result. Its lists resolve to Net.WeeklyArea.UserItemResponseDto and
 * UserCharacterResponseDto, and it has no last stage fields.
 */
using System;
using System.Collections.Generic;
namespace Net.WeeklyArea
{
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
		public string remoteClass = "App_Dto_Response_WeeklyArea_StageResult";
	}
}
