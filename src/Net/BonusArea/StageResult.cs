/*
 * Reports the outcome of a bonus-area stage and returns the rewards and updated user totals. The
 * caller supplies the earned game money and a list of per-monster entries. ApiRequest copies
 * these, with the stage and helper ids, into a StageResultRequestDto, serializes it, posts it
 * through the auth object the constructor configured with the BonusAreaStageResult label, and
 * deserializes the reply.
 */
using System;
using System.Collections.Generic;

namespace Net.BonusArea
{
	public class StageResultRequestDto : CommonRequestDto {
		public new string remoteClass = "App_Dto_Request_BonusArea_StageResult";
		public int stageId;
		public int helpUserId;
		public int gameMoney;
		public List<StageMonsterRequestDto> stageMonsterList;
	}

	[Serializable]
	public class StageResultResponseDto : CommonResponseDto {
		public new string remoteClass = "App_Dto_Response_BonusArea_StageResult";
		public List<UserItemResponseDto> userItemList;
		public List<UserCharacterResponseDto> userCharacterList;
		public int userRank;
		public int userExperience;
		public int userGameMoney;
		public int userFriendPoint;
		public float userAction;
	}

    /// <summary>
    /// ボーナスエリアステージリザルト
    /// </summary>
	public class StageResult : BaseClient { 
        public StageResult()
        {
			url = NetUtil.GetApiRequestUrl("/bonusArea/stageResult");
    
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("BonusAreaStageResult");
			auth.SetSecretKey("YOUR_SECRET_KEY");
		}

        /// <summary>
        /// The four arguments map one-to-one onto the request fields of the same names.
        /// </summary>
        public StageResultResponseDto ApiRequest(int stageId, int helpUserId, int gameMoney, List<StageMonsterRequestDto> stageMonsterList)
        {
			StageResultRequestDto requestDto  = new StageResultRequestDto();
			Console.WriteLine(NetUtil.GetAuthRequestorId());
			requestDto.stageId = stageId;
			requestDto.helpUserId = helpUserId;
			requestDto.gameMoney = gameMoney;
			// The caller's list is assigned by reference, not copied, and is serialized on the
			// next line; a null list is stored as null.
			requestDto.stageMonsterList = stageMonsterList;
			string requestJson = JsonUtil.GetSerialize(requestDto);
			auth.SetPostData(requestJson);
			string responseJson = auth.AuthRequest();
			StageResultResponseDto responseDto = JsonUtil.GetDeserialize<StageResultResponseDto>(responseJson);
			return responseDto;
		}
	}
}
