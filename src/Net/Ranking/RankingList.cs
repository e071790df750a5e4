/*
 * Requests the current ranking list. The constructor configures the inherited auth object for the
 * ranking-list path and its own encryption mode. ApiRequest sends an empty request DTO as JSON and
 * parses the reply into two lists, aroundRankingList and topRankingList. A null reply from
 * AuthRequest yields null rather than an exception.
 */
using System;

using Net;

namespace Net.Ranking
{
	public class RankingList : BaseClient
	{
		// Constructer
		public RankingList()
		{
			// Type設定
			url = NetUtil.GetApiRequestUrl ("/ranking/rankingList");

            // 認証前の準備
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
            auth.SetAuthNonce (NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("RankingList");
			auth.SetSecretKey("YOUR_SECRET_KEY");
		}

		// API Request
		public RankingListResponseDto ApiRequest()
		{
			// データをセット
			var request = new RankingListRequestDto();


			var json_string = JsonUtil.GetSerialize<RankingListRequestDto>(request);
			auth.SetPostData(json_string);

			// 認証&API
			var msg = auth.AuthRequest();
			if (msg == null)
			{
				return null;
			}

			// データを取り出して返す
			var parse = JsonUtil.GetDeserialize<RankingListResponseDto>(msg);
			return parse;
		}
	}

	/**
	 * リクエストDTO
	 */
	public class RankingListRequestDto : CommonRequestDto
	{
		public string remoteClass = "App_Dto_Request_Ranking_RankingList";
	}
	[Serializable]
	public class RankingListResponseDto : CommonResponseDto
	{
		public string remoteClass = "App_Dto_Response_Ranking_RankingList";
		/// <summary>
		/// Its entries use a different element type from topRankingList.
		/// </summary>
		public System.Collections.Generic.List<AroundRankingResponseDto> aroundRankingList;
		public System.Collections.Generic.List<TopRankingResponseDto> topRankingList;
	}
}
