/*
 * Holds what the server sends back at login: a session key, the user's area, stage, rank and
 * friend points, their item, character, decoseal and favorite lists, and login-bonus records with
 * matching counters. The class is serializable with public fields, so the JSON deserializer fills
 * each field by name, and the nested objects are the response types declared alongside it.
 */
using System;
using System.Collections.Generic;

namespace Net.User {
	[Serializable]
	public class LoginResponseDto : CommonResponseDto {
		/// <summary>
		/// A fixed tag naming the server-side response class; the field initializer sets it, not
		/// the caller.
		/// </summary>
		public string remoteClass = "App_Dto_Response_User_Login";
		public string sessionKey;
		public UserResponseDto user;

		//エリア情報
		public UserAreaResponseDto userArea;

		public UserStageResponseDto userStage;

		public List<UserItemResponseDto> userItemList;

		public List<UserCharacterResponseDto> userCharacterList;

		public List<UserDecosealResponseDto> userDecosealList;

		public List<UserFavoriteResponseDto> userFavoriteList;

		public UserRankResponseDto userRank;

		public UserFriendPointResponseDto userFriendPoint;

		public int userHelpCount = 0;

		/// <summary>
		/// Starts at 4 when the object is constructed, while the other help counters start at 0.
		/// </summary>
		public int helpSlotNum = 4;

		public int userHelpFriendPoint = 0;

		public UserTotalLoginBonusesResponseDto userTotalLoginBonuses;
		public UserTotalLoginBonusesResponseDto userNextTotalLoginBonuses;

		public UserContinueLoginBonusesResponseDto userContinueLoginBonuses;

		/// <summary>
		/// Monthly bonuses reuse the total-bonus type for the current, next and last month.
		/// </summary>
		public UserTotalLoginBonusesResponseDto userMonthlyLoginBonuses;
		public UserTotalLoginBonusesResponseDto userNextMonthlyLoginBonuses;
		public UserTotalLoginBonusesResponseDto userLastMonthlyLoginBonuses;

		public int userTotalLoginCount = 0;
		public int userNextTotalLoginCount = 0;
		public int userContinueLoginCount = 0;
		public int userMonthlyLoginCount = 0;
		public int userNextMonthlyLoginCount = 0;
		public int userLastMonthlyLoginCount = 0;

		public int userTutorialId;

		public string serverCurrentTime;

		public int userTotalLogins;

		public int visitBonus = 0;

		public int lastStageGachaState;

	}
}
