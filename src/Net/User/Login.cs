/*
 * Logs a user in. The constructor configures the inherited auth object for the login path.
 * ApiRequest sends the uuId and device id as JSON and deserializes the reply into
 * LoginResponseDto. The uuId is of the kind CreateUniqueKey or InheritResult return.
 */
using Net;

namespace Net.User
{
	public class Login : BaseClient
	{
		// Constructer
		public Login()
		{
			// Type設定
			url = NetUtil.GetApiRequestUrl ("/user/login");

            // 認証前の準備
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
            auth.SetAuthNonce (NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("Login");
			auth.SetSecretKey("YOUR_SECRET_KEY");
		}

		// API Request
		public LoginResponseDto ApiRequest(string uuId, string deviceId)
		{
			// データをセット
			var request = new LoginRequestDto();

			request.uuId = uuId;
			request.deviceId = deviceId;

			var json_string = JsonUtil.GetSerialize<LoginRequestDto>(request);
			auth.SetPostData(json_string);

			// 認証&API
			var msg = auth.AuthRequest();
			// A null reply from AuthRequest returns null, so callers must handle a failed login
			// themselves.
			if (msg == null)
			{
				return null;
			}

			// データを取り出して返す
			var parse = JsonUtil.GetDeserialize<LoginResponseDto>(msg);

			return parse;
		}
	}

	/**
	 * リクエストDTO
	 */
	public class LoginRequestDto : CommonRequestDto
	{
		public string remoteClass = "App_Dto_Request_User_Login";
		public string uuId;
		public string deviceId;
	}
}
