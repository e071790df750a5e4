/*
 * Fetches the user's item book. The constructor configures the inherited auth object for the
 * item-book path and encryption mode. ApiRequest posts an empty request DTO as JSON and
 * deserializes the reply into a list of UserItemBookResponseDto entries. A null reply from
 * AuthRequest is returned as null, so callers should check before reading userItemBookList.
 */
using System;
using System.Collections.Generic;

using Net;

namespace Net.User
{
	public class ItemBook : BaseClient
	{
		// Constructer
		public ItemBook()
		{
			// Type設定
			url = NetUtil.GetApiRequestUrl ("/user/itemBook");

            // 認証前の準備
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
            auth.SetAuthNonce (NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("ItemBook");
			auth.SetSecretKey("YOUR_SECRET_KEY");
		}

		// API Request
		public ItemBookResponseDto ApiRequest()
		{
			// データをセット
			var request = new ItemBookRequestDto();

			var json_string = JsonUtil.GetSerialize<ItemBookRequestDto>(request);
			auth.SetPostData(json_string);

			// 認証&API
			var msg = auth.AuthRequest();
			if (msg == null)
			{
				return null;
			}

			// データを取り出して返す
			var parse = JsonUtil.GetDeserialize<ItemBookResponseDto>(msg);
			return parse;
		}
	}

	/**
	 * リクエストDTO
	 */
	public class ItemBookRequestDto : CommonRequestDto
	{
		public string remoteClass = "App_Dto_Request_User_ItemBook";
	}
	[Serializable]
	public class ItemBookResponseDto : CommonResponseDto
	{
		public string remoteClass = "App_Dto_Response_User_ItemBook";
		public System.Collections.Generic.List<UserItemBookResponseDto> userItemBookList;
	}
}
