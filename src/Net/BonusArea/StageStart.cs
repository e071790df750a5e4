/*
 * Starts a bonus-area stage and returns its money limit, time bonus type, action value and
 * monsters. It mirrors the area StageStart, differing in namespace, remoteClass strings, endpoint
 * and the BonusAreaStageStart label. The constructor configures the inherited auth object once.
 * ApiRequest serializes the stage and helper ids, posts them through auth and deserializes the
 * reply.
 */
using System;
using System.Collections.Generic;

namespace Net.BonusArea
{
	public class StageStartRequestDto : CommonRequestDto {
		public new string remoteClass = "App_Dto_Request_BonusArea_StageStart";
		public int stageId;
		public int helpUserId;
	}

	[Serializable]
	public class StageStartResponseDto : CommonResponseDto {
		public new string remoteClass = "App_Dto_Response_BonusArea_StageStart";
		public int limitGameMoney;
		public int timeBonusType;
		public float userAction;
		/// <summary>
		/// Holds Net.BonusArea.StageMonsterResponseDto items, because this class lives in that
		/// namespace.
		/// </summary>
		public List<StageMonsterResponseDto> stageMonsterList;
	}

    /// <summary>
    /// ボーナスエリアステージ開始
    /// </summary>
	public class StageStart : BaseClient { 
        public StageStart()
        {
			url = NetUtil.GetApiRequestUrl("/bonusArea/stageStart");
    
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			// The label equals the suffix of encryptionEnableFlagBonusAreaStageStart in
			// GameConfigResponseDto.
			auth.EncryptModeOn("BonusAreaStageStart");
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
