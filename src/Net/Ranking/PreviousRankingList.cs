/*
 * Fetches the previous ranking from the server. The constructor loads the inherited auth object
 * with the method, URL, app id, nonce, version, token, encryption mode and secret key. ApiRequest
 * then serializes an empty request DTO to JSON, posts it through that same object and deserializes
 * the reply into the user's own entry and a top list. The constructor must therefore have run
 * before ApiRequest is called.
 */
using System;

using Net;

namespace Net.Ranking
{
	public class PreviousRankingList : BaseClient
	{
		// Constructer
		public PreviousRankingList()
		{
			// Type設定
			url = NetUtil.GetApiRequestUrl ("/ranking/previousRankingList");

            // 認証前の準備
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
            auth.SetAuthNonce (NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("PreviousRankingList");
			auth.SetSecretKey("YOUR_SECRET_KEY");
		}

		// API Request
		public PreviousRankingListResponseDto ApiRequest()
		{
			// データをセット
			var request = new PreviousRankingListRequestDto();


			var json_string = JsonUtil.GetSerialize<PreviousRankingListRequestDto>(request);
			auth.SetPostData(json_string);

			// 認証&API
			var msg = auth.AuthRequest();
			// A null reply from AuthRequest is returned as null, so callers must check the result
			// before reading userRanking or topRankingList.
			if (msg == null)
			{
				return null;
			}

			// データを取り出して返す
			var parse = JsonUtil.GetDeserialize<PreviousRankingListResponseDto>(msg);
			return parse;
		}
	}

	/**
	 * リクエストDTO
	 */
	public class PreviousRankingListRequestDto : CommonRequestDto
	{
		public string remoteClass = "App_Dto_Request_Ranking_PreviousRankingList";
	}
	[Serializable]
	public class PreviousRankingListResponseDto : CommonResponseDto
	{
		public string remoteClass = "App_Dto_Response_Ranking_PreviousRankingList";
		public UserRankingResponseDto userRanking;
		public System.Collections.Generic.List<TopRankingResponseDto> topRankingList;
	}
}
