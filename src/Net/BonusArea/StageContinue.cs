/*
 * Asks the server to continue a bonus-area stage and returns the user's gem total from the reply.
 * The constructor readies the inherited auth object once with the bonus-area endpoint, POST,
 * credentials, a nonce and the BonusAreaStageContinue label. ApiRequest serializes the stage and
 * helper ids, posts them through auth and deserializes the answer.
 */
using System;

namespace Net.BonusArea
{
	public class StageContinueRequestDto : CommonRequestDto {
		/// <summary>
		/// Declared with new, so it hides any inherited remoteClass member; code that holds this
		/// object as CommonRequestDto reads the base member, not this string.
		/// </summary>
		public new string remoteClass = "App_Dto_Request_BonusArea_StageContinue";
		public int stageId;
		public int helpUserId;
	}

	[Serializable]
	public class StageContinueResponseDto : CommonResponseDto {
		public new string remoteClass = "App_Dto_Response_BonusArea_StageContinue";
		public int userGems;
	}

    /// <summary>
    /// ボーナスエリアステージコンティニュー
    /// </summary>
	public class StageContinue : BaseClient {
        public StageContinue()
        {
			url = NetUtil.GetApiRequestUrl("/bonusArea/stageContinue");
    
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("BonusAreaStageContinue");
			auth.SetSecretKey("YOUR_SECRET_KEY");
		}

        public StageContinueResponseDto ApiRequest(int stageId, int helpUserId)
        {
			StageContinueRequestDto requestDto  = new StageContinueRequestDto();
			Console.WriteLine(NetUtil.GetAuthRequestorId());
			requestDto.stageId = stageId;
			requestDto.helpUserId = helpUserId;
			string requestJson = JsonUtil.GetSerialize(requestDto);
			auth.SetPostData(requestJson);
			string responseJson = auth.AuthRequest();
			StageContinueResponseDto responseDto = JsonUtil.GetDeserialize<StageContinueResponseDto>(responseJson);
			return responseDto;
		}
	}
}
