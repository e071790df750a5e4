/*
 * Tells the server the tutorial is finished. The constructor sets up the inherited auth object for
 * the tutorial-finish path and encryption mode. ApiRequest posts an empty request DTO as JSON and
 * parses the reply. A null reply from AuthRequest returns null; otherwise the response declares
 * nothing beyond remoteClass and what CommonResponseDto holds.
 */
using System;

using Net;

namespace Net.Tutorial
{
	public class TutorialFinish : BaseClient
	{
		// Constructer
		public TutorialFinish()
		{
			// Type設定
			url = NetUtil.GetApiRequestUrl ("/tutorial/tutorialFinish");

            // 認証前の準備
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
            auth.SetAuthNonce (NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("TutorialFinish");
			auth.SetSecretKey("YOUR_SECRET_KEY");
		}

		// API Request
		public TutorialFinishResponseDto ApiRequest()
		{
			// データをセット
			var request = new TutorialFinishRequestDto();

			var json_string = JsonUtil.GetSerialize<TutorialFinishRequestDto>(request);
			auth.SetPostData(json_string);

			// 認証&API
			var msg = auth.AuthRequest();
			if (msg == null)
			{
				return null;
			}

			// データを取り出して返す
			var parse = JsonUtil.GetDeserialize<TutorialFinishResponseDto>(msg);
			return parse;
		}
	}

	/**
	 * リクエストDTO
	 */
	public class TutorialFinishRequestDto : CommonRequestDto
	{
		public string remoteClass = "App_Dto_Request_Tutorial_TutorialFinish";
	}
	[Serializable]
	public class TutorialFinishResponseDto : CommonResponseDto
	{
		public string remoteClass = "App_Dto_Response_Tutorial_TutorialFinish";
	}
}
