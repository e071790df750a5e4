/*
 * Reports the outcome of a ranking-area stage. The constructor prepares the inherited auth object
 * for the stage-result path. ApiRequest copies the stage id, helper user id, distance, game money
 * and monster list into a request DTO, serializes it to JSON, posts it and parses the reply into a
 * StageResultResponseDto. The auth settings come from the constructor, so this object must be
 * created before the request is sent.
 */
using System;
using System.Collections.Generic;

using Net;

namespace Net.RankingArea
{
	public class StageResult : BaseClient
	{
		// Constructer
		public StageResult()
		{
			// Type設定
			url = NetUtil.GetApiRequestUrl ("/rankingArea/stageResult");

            // 認証前の準備
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
            auth.SetAuthNonce (NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("RankingAreaStageResult");
			auth.SetSecretKey("YOUR_SECRET_KEY");
		}

		// API Request
		public StageResultResponseDto ApiRequest(int stageId, int helpUserId, int distance, int gameMoney, System.Collections.Generic.List<StageMonsterRequestDto> stageMonsterList)
		{
			// データをセット
            var request = new StageResultRequestDto();

            // Writes the requestor id from NetUtil to the console. It does not change what is
            // sent.
            System.Console.WriteLine(NetUtil.GetAuthRequestorId());

            request.stageId = stageId;
            request.helpUserId = helpUserId;
            request.distance = distance;
            request.gameMoney = gameMoney;
            // The caller's list is stored by reference, so any change made to it before
            // serialization on the next step is included in the JSON.
            request.stageMonsterList = stageMonsterList;

            var json_string = JsonUtil.GetSerialize<StageResultRequestDto>(request);

			auth.SetPostData(json_string);

			// 認証&API
			var msg = auth.AuthRequest();

			// データを取り出して返す
			var parse = JsonUtil.GetDeserialize<StageResultResponseDto>(msg);
			return parse;
		}
	}

	/**
	 * リクエストDTO
	 */
	public class StageResultRequestDto : CommonRequestDto
	{
		public string remoteClass = "App_Dto_Request_RankingArea_StageResult";
        public int stageId;
		public int helpUserId;
		public int distance;
		public int gameMoney;
		public System.Collections.Generic.List<StageMonsterRequestDto> stageMonsterList;
	}
}
