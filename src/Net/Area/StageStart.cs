/*
 * Starts an area stage on the server and returns the stage's money limit, time bonus type, action
 * value and monster list. The constructor configures the inherited auth object once with the
 * endpoint, POST, credentials, a nonce and the StageStart encryption label. ApiRequest then fills
 * a StageStartRequestDto, serializes it to JSON, posts it through auth and deserializes the reply
 * into StageStartResponseDto.
 */
using System;
using System.Collections.Generic;

namespace Net.Area
{
	public class StageStartRequestDto : CommonRequestDto {
		public new string remoteClass = "App_Dto_Request_Area_StageStart";
		public int stageId;
		public int helpUserId;
	}

	[Serializable]
	public class StageStartResponseDto : CommonResponseDto {
		public new string remoteClass = "App_Dto_Response_Area_StageStart";
		public int limitGameMoney;
		public int timeBonusType;
		public float userAction;
		public List<StageMonsterResponseDto> stageMonsterList;
	}

    /// <summary>
    /// エリアステージ開始
    /// </summary>
	public class StageStart : BaseClient { 
        public StageStart()
        {
			url = NetUtil.GetApiRequestUrl("/area/stageStart");
    
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			// The nonce and token are read once, at construction, not per ApiRequest call, so
			// repeated calls on one instance reuse whatever auth was given here.
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			// The label equals the suffix of encryptionEnableFlagStageStart in
			// GameConfigResponseDto.
			auth.EncryptModeOn("StageStart");
			auth.SetSecretKey("YOUR_SECRET_KEY");
		}

        public StageStartResponseDto ApiRequest(int stageId, int helpUserId)
        {
			StageStartRequestDto requestDto  = new StageStartRequestDto();
			Console.WriteLine(NetUtil.GetAuthRequestorId());
			requestDto.stageId = stageId;
			requestDto.helpUserId = helpUserId;
			string requestJson = JsonUtil.GetSerialize(requestDto);
			auth.SetPostData(requestJson);
			string responseJson = auth.AuthRequest();
			StageStartResponseDto responseDto = JsonUtil.GetDeserialize<StageStartResponseDto>(responseJson);
			return responseDto;
		}
	}
}
