/*
 * Reply to a stage result. It holds lists of user items and user characters, plus the user's rank,
 * experience, game money, friend points and a float action value.
 */
using System;
namespace Net.RankingArea
{
	[Serializable]
	public class StageResultResponseDto : CommonResponseDto
	{
		public string remoteClass = "App_Dto_Response_RankingArea_StageResult";
		public System.Collections.Generic.List<UserItemResponseDto> userItemList;
		public System.Collections.Generic.List<UserCharacterResponseDto> userCharacterList;
		public int userRank;
		public int userExperience;
		public int userGameMoney;
		public int userFriendPoint;
		public float userAction;
	}
}
