/*
 * Changes a user's wallpaper. The constructor configures the inherited auth object for the
 * change-wallpaper path. ApiRequest puts the user id and the new wallpaper's id into the request,
 * posts it as JSON and parses the reply, returning null if AuthRequest gave null. The response
 * declares only remoteClass, so success is seen as a non-null result.
 */
using System;

using Net;

namespace Net.User
{
	public class ChangeWallpaper : BaseClient
	{
		// Constructer
		public ChangeWallpaper()
		{
			// Type設定
			url = NetUtil.GetApiRequestUrl ("/user/changeWallpaper");

            // 認証前の準備
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
            auth.SetAuthNonce (NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("ChangeWallpaper");
			auth.SetSecretKey("YOUR_SECRET_KEY");
		}

		// API Request
		public ChangeWallpaperResponseDto ApiRequest(int userid, int new_wallpaper_useritemid)
		{
			// データをセット
			var request = new ChangeWallpaperRequestDto();

            request.userId = userid;
            // The value passed as new_wallpaper_useritemid is copied unchanged into wallpaperId,
            // so the JSON carries it under that field name.
            request.wallpaperId = new_wallpaper_useritemid;

			var json_string = JsonUtil.GetSerialize<ChangeWallpaperRequestDto>(request);
			auth.SetPostData(json_string);

			// 認証&API
			var msg = auth.AuthRequest();
			if (msg == null)
			{
				return null;
			}

			// データを取り出して返す
			var parse = JsonUtil.GetDeserialize<ChangeWallpaperResponseDto>(msg);
			return parse;
		}
	}

	/**
	 * リクエストDTO
	 */
	public class ChangeWallpaperRequestDto : CommonRequestDto
	{
		public string remoteClass = "App_Dto_Request_User_ChangeWallpaper";
		public int userId;
        public int wallpaperId;
	}
	[Serializable]
	public class ChangeWallpaperResponseDto : CommonResponseDto
	{
		public string remoteClass = "App_Dto_Response_User_ChangeWallpaper";
	}
}
