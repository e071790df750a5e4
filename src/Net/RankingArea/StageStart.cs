/*
 * Starts a ranking-area stage. The constructor configures the inherited auth object for the
 * stage-start path. ApiRequest sends the stage id and helper user id as JSON, then parses the
 * reply, which includes the stage's monster list, into a StageStartResponseDto.
 */
using System;

using Net;

namespace Net.RankingArea
{
	/**
	 * クライアント
	 */
	public class StageStart : BaseClient
	{
		// Constructer
		public StageStart()
		{
			// Type設定
			url = NetUtil.GetApiRequestUrl ("/rankingArea/stageStart");

            // 認証前の準備
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
            auth.SetAuthNonce (NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("RankingAreaStageStart");
			auth.SetSecretKey("YOUR_SECRET_KEY");
		}

		// API Request
        public StageStartResponseDto ApiRequest(int stageId, int helpUserId)
		{
			// データをセット
			var request = new StageStartRequestDto();

            // Logs the requestor id from NetUtil to the console before the request is filled in.
            // It does not affect the posted data.
            System.Console.WriteLine(NetUtil.GetAuthRequestorId());
            request.stageId = stageId;
            request.helpUserId = helpUserId;

			var json_string = JsonUtil.GetSerialize<StageStartRequestDto>(request);

			auth.SetPostData(json_string);

			// 認証&API
			var msg = auth.AuthRequest();

			// データを取り出して返す
			var parse = JsonUtil.GetDeserialize<StageStartResponseDto>(msg);
			return parse;
		}
	}

	/**
	 * リクエストDTO
	 */
	public class StageStartRequestDto : CommonRequestDto
	{
		public string remoteClass = "App_Dto_Request_RankingArea_StageStart";
		public int stageId;
		public int helpUserId;
	}
}
