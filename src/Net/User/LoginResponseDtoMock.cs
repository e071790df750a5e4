/*
 * Aggregates the login payload: session key, user profile, area and stage progress, item,
 * character, decoseal and favorite lists, rank and friend points, login bonus records with
 * matching counts, tutorial id and server time. Nested records resolve to Net.User types, and
 * every reference field stays null until it is filled.
 */
using System;
using System.Collections.Generic;

namespace Net.User
{
    [Serializable]
    public class LoginResponseDtoMock : CommonResponseDto
    {
        public String sessionKey;
        public UserResponseDtoMock user;
        public UserAreaResponseDtoMock userArea;
        public UserStageResponseDtoMock userStage;
        public List<UserItemResponseDtoMock> userItemList;
        public List<UserCharacterResponseDtoMock> userCharacterList;
        public List<UserDecosealResponseDtoMock> userDecosealList;
        public List<UserFavoriteResponseDtoMock> userFavoriteList;
        public UserRankResponseDtoMock userRank;
        public UserFriendPointResponseDtoMock userFriendPoint;
        public int userHelpCount;
        public int userHelpFriendPoint;

        /// <summary>
        /// The total, next-total, monthly, next-monthly and last-monthly slots all share the
        /// total-bonus type. Only the continue bonus uses its own type.
        /// </summary>
        public UserTotalLoginBonusesResponseDtoMock userTotalLoginBonuses;
        public UserTotalLoginBonusesResponseDtoMock userNextTotalLoginBonuses;

        public UserContinueLoginBonusesResponseDtoMock userContinueLoginBonuses;

        public UserTotalLoginBonusesResponseDtoMock userMonthlyLoginBonuses;
        public UserTotalLoginBonusesResponseDtoMock userNextMonthlyLoginBonuses;
        public UserTotalLoginBonusesResponseDtoMock userLastMonthlyLoginBonuses;

        public int userTotalLoginCount;
        public int userNextTotalLoginCount;
        public int userContinueLoginCount;
        public int userMonthlyLoginCount;
        public int userNextMonthlyLoginCount;
        public int userLastMonthlyLoginCount;

        public int userTutorialId;

        /// <summary>
        /// Server time arrives as a string, so callers must parse it themselves.
        /// </summary>
        public String serverCurrentTime;

        public int userTotalLogins;
        public int visitBonus;

        public int lastStageGachaState;

        public String remoteClass = "App_Dto_Response_User_Login";
        /// <summary>
        /// Unlike every other count here, helpSlotNum starts at 4 rather than 0 when an instance is
        /// constructed.
        /// </summary>
        public int helpSlotNum = 4;
    }
}
