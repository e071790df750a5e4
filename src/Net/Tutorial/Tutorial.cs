/*
 * Reports tutorial progress. The constructor configures the inherited auth object for the tutorial
 * path. ApiRequest sends the given tutorial id as JSON and parses the reply. A null reply from
 * AuthRequest returns null. Otherwise the response declares nothing beyond remoteClass and
 * whatever CommonResponseDto provides, so the main signal is whether a non-null result came back.
 */
using System;

using Net;

namespace Net.Tutorial
{
	public class Tutorial : BaseClient
	{
		// Constructer
		public Tutorial()
		{
			// Type設定
			url = NetUtil.GetApiRequestUrl ("/tutorial/tutorial");

            // 認証前の準備
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
            auth.SetAuthNonce (NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("Tutorial");
			auth.SetSecretKey("YOUR_SECRET_KEY");
		}

		// API Request
		public TutorialResponseDto ApiRequest(int tutorialId)
		{
			// データをセット
			var request = new TutorialRequestDto();

            request.tutorialId = tutorialId;

			var json_string = JsonUtil.GetSerialize<TutorialRequestDto>(request);
			auth.SetPostData(json_string);

			// 認証&API
			var msg = auth.AuthRequest();
			if (msg == null)
			{
				return null;
			}

			// データを取り出して返す
			var parse = JsonUtil.GetDeserialize<TutorialResponseDto>(msg);
			return parse;
		}
	}

	/**
	 * リクエストDTO
	 */
	public class TutorialRequestDto : CommonRequestDto
	{
		public string remoteClass = "App_Dto_Request_Tutorial_Tutorial";
        public int tutorialId;
	}

	/**
	 * レスポンスDTO
	 */
	[Serializable]
	public class TutorialResponseDto : CommonResponseDto
	{
		public string remoteClass = "App_Dto_Response_Tutorial_Tutorial";
	}
}
