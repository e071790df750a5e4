/*
 * Fetches the user's wallpaper list. The constructor configures the inherited auth object for the
 * get-wallpaper-list path. ApiRequest posts a request DTO as JSON and parses the reply into a list
 * of WallpaperDataResponseDto entries, returning null when AuthRequest returns null.
 */
using System;
using System.Collections.Generic;

using Net;

namespace Net.User
{
	public class GetWallpaperList : BaseClient
	{
		// Constructer
		public GetWallpaperList()
		{
			// Type設定
			url = NetUtil.GetApiRequestUrl ("/user/getWallpaperList");

            // 認証前の準備
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
            auth.SetAuthNonce (NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("GetWallpaperList");
			auth.SetSecretKey("YOUR_SECRET_KEY");
		}

		// API Request
		public GetWallpaperListResponseDto ApiRequest()
		{
			// データをセット
			var request = new GetWallpaperListRequestDto();

			// userId is never set on the request here, so it is serialized as its default of 0.
			var json_string = JsonUtil.GetSerialize<GetWallpaperListRequestDto>(request);
			auth.SetPostData(json_string);

			// 認証&API
			var msg = auth.AuthRequest();
			if (msg == null)
			{
				return null;
			}

			// データを取り出して返す
			var parse = JsonUtil.GetDeserialize<GetWallpaperListResponseDto>(msg);
			return parse;
		}
	}

	/**
	 * リクエストDTO
	 */
    public class GetWallpaperListRequestDto : CommonRequestDto
	{
		public string remoteClass = "App_Dto_Request_User_GetWallpaperList";
		public int userId;
	}
    [Serializable]
    public class GetWallpaperListResponseDto : CommonResponseDto
	{
		public string remoteClass = "App_Dto_Response_User_GetWallpaperList";
		public System.Collections.Generic.List<WallpaperDataResponseDto> wallpaperList;
	}
}
