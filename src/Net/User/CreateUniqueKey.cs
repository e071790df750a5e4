/*
 * Registers a device and gets back a unique key. The constructor configures the inherited auth
 * object for the create-unique-key path. ApiRequest copies the OS type, device id, country and
 * language into the request, posts it as JSON and returns the parsed reply holding uuId. That uuId
 * matches, in name and type, the first argument that Login.ApiRequest takes.
 */
using System;

using Net;

namespace Net.User
{
	public class CreateUniqueKey : BaseClient
	{
		// Constructer
		public CreateUniqueKey()
		{
			// Type設定
			url = NetUtil.GetApiRequestUrl ("/user/createUniqueKey");

            // 認証前の準備
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
            auth.SetAuthNonce (NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("CreateUniqueKey");
			auth.SetSecretKey("YOUR_SECRET_KEY");
		}

		// API Request
		public CreateUniqueKeyResponseDto ApiRequest(int osType, string deviceId, string country, string language)
		{
			// データをセット
			var request = new CreateUniqueKeyRequestDto();

            request.osType = osType;
            request.deviceId = deviceId;
            request.country = country;
            request.language = language;

			var json_string = JsonUtil.GetSerialize<CreateUniqueKeyRequestDto>(request);
			auth.SetPostData(json_string);

			// 認証&API
			var msg = auth.AuthRequest();
			// Null from AuthRequest means no parsed reply and no uuId for the caller.
			if (msg == null)
			{
				return null;
			}

			// データを取り出して返す
			var parse = JsonUtil.GetDeserialize<CreateUniqueKeyResponseDto>(msg);
			return parse;
		}
	}

	/**
	 * リクエストDTO
	 */
	public class CreateUniqueKeyRequestDto : CommonRequestDto
	{
		public string remoteClass = "App_Dto_Request_User_CreateUniqueKey";
        public int osType;
		public string deviceId;
		public string country;
		public string language;
	}
	[Serializable]
	public class CreateUniqueKeyResponseDto : CommonResponseDto
	{
		public string remoteClass = "App_Dto_Response_User_CreateUniqueKey";
		public string uuId;
	}
}
