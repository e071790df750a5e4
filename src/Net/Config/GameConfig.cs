/*
 * Fetches the game configuration: a server secret key, flags for invitations and payments, and one
 * encryption on/off flag per API call. Unlike the other clients, GameConfig declares its own
 * ConfigAuth field, forces encryption without a label, puts the requestor id into the request DTO,
 * and decrypts the response itself before deserializing. Decryption uses the secret key and nonce
 * that the constructor stored on auth. ApiRequest returns null when decryption yields null.
 */
using System;

namespace Net.Config
{
	public class GameConfigRequestDto : CommonRequestDto
	{
		public new string remoteClass = "App_Dto_Request_Config_GameConfig";
	}

	[Serializable]
	public class GameConfigResponseDto : CommonResponseDto
	{
		public new string remoteClass = "App_Dto_Response_Config_GameConfig";
		public string serverSecretKey;
		/// <summary>
		/// Every flag is true when an instance is created with new; a false value only comes from
		/// assignment after construction, such as filling the object from the response.
		/// </summary>
		public bool invitationExecuteFlag = true;
		public bool paymentExecuteFlag = true;

		/// <summary>
		/// The part after encryptionEnableFlag matches the labels other clients pass to
		/// EncryptModeOn, such as StageStart or BonusAreaStageResult.
		/// </summary>
		public bool encryptionEnableFlag = true;
		public bool encryptionEnableFlagLogin = true;
		public bool encryptionEnableFlagCreateUniqueKey = true;
		public bool encryptionEnableFlagStageStart = true;
		public bool encryptionEnableFlagStageResult = true;
		public bool encryptionEnableFlagStageContinue = true;
		public bool encryptionEnableFlagStageGiveup = true;
		public bool encryptionEnableFlagHelpList = true;
		public bool encryptionEnableFlagSpecialStageList = true;
		public bool encryptionEnableFlagBonusAreaStageStart = true;
		public bool encryptionEnableFlagBonusAreaStageResult = true;
		public bool encryptionEnableFlagBonusAreaStageContinue = true;
		public bool encryptionEnableFlagBonusAreaStageGiveup = true;
		public bool encryptionEnableFlagWeeklyAreaStageStart = true;
		public bool encryptionEnableFlagWeeklyAreaStageResult = true;
		public bool encryptionEnableFlagWeeklyAreaStageContinue = true;
		public bool encryptionEnableFlagWeeklyAreaStageGiveup = true;
		public bool encryptionEnableFlagEventAreaStageStart = true;
		public bool encryptionEnableFlagEventAreaStageResult = true;
		public bool encryptionEnableFlagEventAreaStageContinue = true;
		public bool encryptionEnableFlagEventAreaStageGiveup = true;
		public bool encryptionEnableFlagRankingAreaStageStart = true;
		public bool encryptionEnableFlagRankingAreaStageResult = true;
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
		public bool encryptionEnableFlagUserName = true;
	}

	public class GameConfig  : BaseClient {

        /// <summary>
        /// Hides the inherited auth, so everything in this class uses this ConfigAuth, while
        /// base-class code that refers to auth still sees the inherited object. Field initializers
        /// run before the constructor body, so the object already exists when the constructor
        /// configures it.
        /// </summary>
        public ConfigAuth auth = new ConfigAuth();
		public GameConfig()
		{
			url = NetUtil.GetApiRequestUrl("/config/gameConfig");
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
            // Takes no label, unlike the EncryptModeOn calls in the other clients.
            auth.CompulsionEncryptModeOn();
			auth.SetSecretKey("YOUR_SECRET_KEY");
		}
		
		public GameConfigResponseDto ApiRequest()
		{
			GameConfigRequestDto requestDto = new GameConfigRequestDto();
			// The requestor id goes into the DTO here, whereas the other clients only print it.
			requestDto.requestorId = NetUtil.GetAuthRequestorId();
			string requestJson = JsonUtil.GetSerialize(requestDto);
			auth.SetPostData(requestJson);
            string json = auth.AuthRequest();
            // Decrypts using the key and nonce auth currently holds, which are the ones set in the
            // constructor; the plain text replaces json.
            json = NetUtil.DecryptString(auth.GetSecretKey(), auth.GetAuthNonce(), json);
            // A null result from decryption skips deserialization, so callers of ApiRequest must
            // check for null.
            if (json == null) return null;
            GameConfigResponseDto dto = JsonUtil.GetDeserialize<GameConfigResponseDto>(json);
			return dto;
		}
		
	}

}
