/*
 * Completes an account transfer. The constructor configures the inherited auth object for the
 * inherit-result path. ApiRequest sends the inherit id, the search user id and the OS type as
 * JSON, then parses the reply holding a uuId. A null reply from AuthRequest is returned as null.
 * The uuId has the same name and type as the one CreateUniqueKey returns and Login takes.
 */
using System;

using Net;

namespace Net.User
{
	public class InheritResult : BaseClient
	{
		// Constructer
		public InheritResult()
		{
			// Type設定
			url = NetUtil.GetApiRequestUrl ("/user/inheritResult");

            // 認証前の準備
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
            auth.SetAuthNonce (NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("InheritResult");
			auth.SetSecretKey("YOUR_SECRET_KEY");
		}

		// API Request
		public InheritResultResponseDto ApiRequest(string inheritId, string searchUserId, int osType)
		{
			// データをセット
			var request = new InheritResultRequestDto();

			request.inheritId = inheritId;
			request.searchUserId = searchUserId;
			// osType is an int here, as in CreateUniqueKey's request.
			request.osType = osType;

			var json_string = JsonUtil.GetSerialize<InheritResultRequestDto>(request);
			auth.SetPostData(json_string);

			// 認証&API
			var msg = auth.AuthRequest();
			if (msg == null)
			{
				return null;
			}

			// データを取り出して返す
			var parse = JsonUtil.GetDeserialize<InheritResultResponseDto>(msg);
			return parse;
		}
	}

	/**
	 * リクエストDTO
	 */
	public class InheritResultRequestDto : CommonRequestDto
	{
		public string remoteClass = "App_Dto_Request_User_InheritResult";
		public string inheritId;
		public string searchUserId;
		public int osType;
	}
	[Serializable]
	public class InheritResultResponseDto : CommonResponseDto
	{
		public string remoteClass = "App_Dto_Response_User_InheritResult";
		public string uuId;
	}
}
