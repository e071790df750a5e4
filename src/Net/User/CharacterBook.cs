/*
 * Fetches the user's character book. The constructor configures the inherited auth object for the
 * character-book path and encryption mode. ApiRequest posts an empty request DTO as JSON and
 * deserializes the reply into a list of UserCharacterBookResponseDto entries. A null reply from
 * AuthRequest is returned as null, so callers must check for it before reading
 * userCharacterBookList.
 */
using System;
using System.Collections.Generic;

using Net;

namespace Net.User
{
	public class CharacterBook : BaseClient
	{
		// Constructer
		public CharacterBook()
		{
			// Type設定
			url = NetUtil.GetApiRequestUrl ("/user/characterBook");

            // 認証前の準備
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
            auth.SetAuthNonce (NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("CharacterBook");
			auth.SetSecretKey("YOUR_SECRET_KEY");
		}

		// API Request
		public CharacterBookResponseDto ApiRequest()
		{
			// データをセット
			var request = new CharacterBookRequestDto();

			var json_string = JsonUtil.GetSerialize<CharacterBookRequestDto>(request);
			auth.SetPostData(json_string);

			// 認証&API
			var msg = auth.AuthRequest();
			if (msg == null)
			{
				return null;
			}

			// データを取り出して返す
			var parse = JsonUtil.GetDeserialize<CharacterBookResponseDto>(msg);
			return parse;
		}
	}

	/**
	 * リクエストDTO
	 */
	public class CharacterBookRequestDto : CommonRequestDto
	{
		public string remoteClass = "App_Dto_Request_User_CharacterBook";
	}
	[Serializable]
	public class CharacterBookResponseDto : CommonResponseDto
	{
		public string remoteClass = "App_Dto_Response_User_CharacterBook";
		public System.Collections.Generic.List<UserCharacterBookResponseDto> userCharacterBookList;
	}
}
