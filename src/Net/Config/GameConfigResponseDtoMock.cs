/*
 * Serializable configuration response with a server key string, two execute flags and a long set
 * of encryption switches. Every boolean is initialized to true, so a new instance reports all
 * features and all encryption as on until a field is assigned. Each encryptionEnableFlag suffix
 * names an operation. Some suffixes match the labels that the clients shown here pass to
 * EncryptModeOn, such as UserName and WeeklyAreaStageStart.
 */
using System;

namespace Net.Config
{
	[Serializable]
	public class GameConfigResponseDtoMock : CommonResponseDto
	{
		/// <summary>
		/// Has no initializer, so a new instance holds null here until it is assigned.
		/// </summary>
		public string serverSecretKey;
		public string remoteClass = "App_Dto_Response_Config_GameConfig";
		/// <summary>
		/// Execute switches for invitation and payment, both on by default.
		/// </summary>
		public bool invitationExecuteFlag = true;
		public bool paymentExecuteFlag = true;
		/// <summary>
		/// Unlike the other encryption flags, this one has no operation suffix.
		/// </summary>
		public bool encryptionEnableFlag = true;
		/// <summary>
		/// Login and unique-key creation switches come before the per-stage groups.
		/// </summary>
		public bool encryptionEnableFlagLogin = true;
		public bool encryptionEnableFlagCreateUniqueKey = true;
		/// <summary>
		/// Four switches for the area stage calls: start, result, continue and give up.
		/// </summary>
		public bool encryptionEnableFlagStageStart = true;
		public bool encryptionEnableFlagStageResult = true;
		public bool encryptionEnableFlagStageContinue = true;
		public bool encryptionEnableFlagStageGiveup = true;
		public bool encryptionEnableFlagHelpList = true;
		public bool encryptionEnableFlagSpecialStageList = true;
		/// <summary>
		/// Bonus-area switches use the same four operation suffixes as the area group.
		/// </summary>
		public bool encryptionEnableFlagBonusAreaStageStart = true;
		public bool encryptionEnableFlagBonusAreaStageResult = true;
		public bool encryptionEnableFlagBonusAreaStageContinue = true;
		public bool encryptionEnableFlagBonusAreaStageGiveup = true;
		/// <summary>
		/// Weekly-area switches. Their suffixes match the EncryptModeOn labels passed by the
		/// StageStart, StageResult, StageContinue and StageGiveup clients in Net.WeeklyArea.
		/// </summary>
		public bool encryptionEnableFlagWeeklyAreaStageStart = true;
		public bool encryptionEnableFlagWeeklyAreaStageResult = true;
		public bool encryptionEnableFlagWeeklyAreaStageContinue = true;
		public bool encryptionEnableFlagWeeklyAreaStageGiveup = true;
		/// <summary>
		/// Event-area switches, again covering start, result, continue and give up.
		/// </summary>
		public bool encryptionEnableFlagEventAreaStageStart = true;
		public bool encryptionEnableFlagEventAreaStageResult = true;
		public bool encryptionEnableFlagEventAreaStageContinue = true;
		public bool encryptionEnableFlagEventAreaStageGiveup = true;
		/// <summary>
		/// The ranking-area group has only start and result switches, with no continue or give-up
		/// entries.
		/// </summary>
		public bool encryptionEnableFlagRankingAreaStageStart = true;
		public bool encryptionEnableFlagRankingAreaStageResult = true;
		/// <summary>
		/// From here on, the switches cover the character, decoseal, friend, gacha, shop, mail,
		/// ranking, tutorial, inherit and user operations, one per suffix.
		/// </summary>
		public bool encryptionEnableFlagEvolutionResult = true;
		public bool encryptionEnableFlagCharacterFavoriteResult = true;
		public bool encryptionEnableFlagPartyResult = true;
		public bool encryptionEnableFlagSaleResult = true;
		public bool encryptionEnableFlagSynthesisResult = true;
		public bool encryptionEnableFlagDecosealLoad = true;
		public bool encryptionEnableFlagDecosealSave = true;
		public bool encryptionEnableFlagAgreementResult = true;
		public bool encryptionEnableFlagFriendFavoriteResult = true;
		public bool encryptionEnableFlagFriendList = true;
		public bool encryptionEnableFlagMotionResult = true;
		public bool encryptionEnableFlagPendingFriendList = true;
		public bool encryptionEnableFlagReleaseResult = true;
		public bool encryptionEnableFlagNormalGachaResult = true;
		public bool encryptionEnableFlagRareGachaResult = true;
		public bool encryptionEnableFlagTicketRareGachaResult = true;
		public bool encryptionEnableFlagActionRecover = true;
		public bool encryptionEnableFlagBoxExtensionResult = true;
		public bool encryptionEnableFlagBuyKeyItem = true;
		public bool encryptionEnableFlagFriendExtensionResult = true;
		public bool encryptionEnableFlagSaleItemResult = true;
		public bool encryptionEnableFlagMailItemReceived = true;
		public bool encryptionEnableFlagMailList = true;
		public bool encryptionEnableFlagMaintenance = true;
		public bool encryptionEnableFlagMasterDataList = true;
		public bool encryptionEnableFlagPaymentResult = true;
		public bool encryptionEnableFlagPreviousRankingList = true;
		public bool encryptionEnableFlagRankingList = true;
		public bool encryptionEnableFlagTutorial = true;
		public bool encryptionEnableFlagTutorialFinish = true;
		public bool encryptionEnableFlagCharacterBook = true;
		public bool encryptionEnableFlagIdSearch = true;
		public bool encryptionEnableFlagInheritRegistration = true;
		public bool encryptionEnableFlagInheritResult = true;
		public bool encryptionEnableFlagAttributeResult = true;
		/// <summary>
		/// Its suffix matches the UserName label that Net.User.UserName passes to EncryptModeOn.
		/// </summary>
		public bool encryptionEnableFlagUserName = true;
	}
}
