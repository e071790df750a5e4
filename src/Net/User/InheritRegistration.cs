/*
 * Starts an account transfer. The constructor configures the inherited auth object for the
 * inherit-registration path. ApiRequest posts an empty request DTO as JSON and returns the parsed
 * reply holding an inheritId, or null if AuthRequest gave null. That string shares its name with
 * the first argument of InheritResult.ApiRequest.
 */
using System;

using Net;

namespace Net.User
{
	public class InheritRegistration : BaseClient
	{
		// Constructer
		public InheritRegistration()
		{
			// Type設定
			url = NetUtil.GetApiRequestUrl ("/user/inheritRegistration");

            // 認証前の準備
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
            auth.SetAuthNonce (NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("InheritRegistration");
			auth.SetSecretKey("YOUR_SECRET_KEY");
		}

		// API Request
		public InheritRegistrationResponseDto ApiRequest()
		{
			// データをセット
			var request = new InheritRegistrationRequestDto();

			var json_string = JsonUtil.GetSerialize<InheritRegistrationRequestDto>(request);
			auth.SetPostData(json_string);

			// 認証&API
			var msg = auth.AuthRequest();
			if (msg == null)
			{
				return null;
			}

			// データを取り出して返す
			var parse = JsonUtil.GetDeserialize<InheritRegistrationResponseDto>(msg);
			return parse;
		}
	}

	/**
	 * リクエストDTO
	 */
	public class InheritRegistrationRequestDto : CommonRequestDto
	{
		public string remoteClass = "App_Dto_Request_User_InheritRegistration";
	}
	[Serializable]
	public class InheritRegistrationResponseDto : CommonResponseDto
	{
		public string remoteClass = "App_Dto_Response_User_InheritRegistration";
		public string inheritId;
	}
}
