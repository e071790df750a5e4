/*
 * Looks up another user by a search id. The constructor configures the inherited auth object for
 * the id-search path. ApiRequest sends the search id as JSON and parses the reply into that user's
 * profile: name, character, level, rank, last date and friend counts. A null reply from
 * AuthRequest returns null, which callers must handle before reading any profile field.
 */
using System;

using Net;

namespace Net.User
{
	public class IdSearch : BaseClient
	{
		// Constructer
		public IdSearch()
		{
			// Type設定
			url = NetUtil.GetApiRequestUrl ("/user/idSearch");

            // 認証前の準備
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
            auth.SetAuthNonce (NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("IdSearch");
			auth.SetSecretKey("YOUR_SECRET_KEY");
		}

		// API Request
		public IdSearchResponseDto ApiRequest(string idSearch)
		{
			// データをセット
			var request = new IdSearchRequestDto();

			// The search id is a string, unlike the int userId in the reply. The reply echoes
			// searchUserId back as well.
			request.searchUserId = idSearch;

			var json_string = JsonUtil.GetSerialize<IdSearchRequestDto>(request);
			auth.SetPostData(json_string);

			// 認証&API
			var msg = auth.AuthRequest();
			if (msg == null)
			{
				return null;
			}

			// データを取り出して返す
			var parse = JsonUtil.GetDeserialize<IdSearchResponseDto>(msg);
			return parse;
		}
	}

	/**
	 * リクエストDTO
	 */
	public class IdSearchRequestDto : CommonRequestDto
	{
		public string remoteClass = "App_Dto_Request_User_IdSearch";
		public string searchUserId;
	}
	[Serializable]
	public class IdSearchResponseDto : CommonResponseDto
	{
		public string remoteClass = "App_Dto_Response_User_IdSearch";
		public string searchUserId;
		public int userId;
		public string userName;
		public int characterId;
		public int characterPartsId;
		public int characterLevelNum;
		public int rankId;
		public string lastDate;
		public int friendCount;
		public int maxFriendCount;
	}
}
