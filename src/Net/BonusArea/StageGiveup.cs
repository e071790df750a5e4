/*
 * Tells the server the player gave up a bonus-area stage and returns the user's action value from
 * the reply. The constructor sets up the inherited auth object with the give-up endpoint,
 * credentials, a nonce and the BonusAreaStageGiveup label. ApiRequest sends the stage and helper
 * ids as JSON through auth and deserializes the response.
 */
using System;

namespace Net.BonusArea
{
	public class StageGiveupRequestDto : CommonRequestDto {
		public new string remoteClass = "App_Dto_Request_BonusArea_StageGiveup";
		public int stageId;
		public int helpUserId;
	}

	[Serializable]
	public class StageGiveupResponseDto : CommonResponseDto {
		public new string remoteClass = "App_Dto_Response_BonusArea_StageGiveup";
		/// <summary>
		/// The only data the give-up reply carries, a float like the userAction of the other stage
		/// replies.
		/// </summary>
		public float userAction;
	}
	
    /// <summary>
    /// ボーナスエリアステージ諦め
    /// </summary>
	public class StageGiveup : BaseClient { 
        public StageGiveup()
        {
			url = NetUtil.GetApiRequestUrl("/bonusArea/stageGiveup");
    
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			// The label equals the suffix of encryptionEnableFlagBonusAreaStageGiveup in
			// GameConfigResponseDto.
			auth.EncryptModeOn("BonusAreaStageGiveup");
			auth.SetSecretKey("YOUR_SECRET_KEY");
		}

        public StageGiveupResponseDto ApiRequest(int stageId, int helpUserId)
        {
			StageGiveupRequestDto requestDto  = new StageGiveupRequestDto();
			Console.WriteLine(NetUtil.GetAuthRequestorId());
			requestDto.stageId = stageId;
			requestDto.helpUserId = helpUserId;
			string requestJson = JsonUtil.GetSerialize(requestDto);
			auth.SetPostData(requestJson);
			string responseJson = auth.AuthRequest();
			StageGiveupResponseDto responseDto = JsonUtil.GetDeserialize<StageGiveupResponseDto>(responseJson);
			return responseDto;
		}
	}
}
