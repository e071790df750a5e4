/*
 * Sends favorite flags for a set of friends and gets back a friend list. The constructor
 * configures the inherited auth object with the "FriendFavoriteResult" encryption mode. ApiRequest
 * logs the requestor id, wraps the caller's list of friend id and flag pairs in one request, posts
 * it, and deserializes the reply without a null check.
 */
using System;
using System.Collections.Generic;

namespace Net.Friend
{
	/// <summary>
	/// フレンドお気に入り送信処理クラス
	/// </summary>
	public class FavoriteResult : BaseClient
	{
		public FavoriteResult()
		{
			this.url = NetUtil.GetApiRequestUrl("/friend/favoriteResult");

			this.auth.SetMethod("POST");
			this.auth.SetUrl(this.url);
			this.auth.SetAppId("YOUR_APP_ID");
			this.auth.SetAuthNonce(NetUtil.GetNonce());
			this.auth.SetAuthVersion("1.0");
			this.auth.SetAuthToken(NetUtil.GetAuthToken());
			this.auth.EncryptModeOn("FriendFavoriteResult");
			this.auth.SetSecretKey("YOUR_SECRET_KEY");
		}

		/// <summary>
		/// Apis the request.
		/// </summary>
		/// <returns>The request.</returns>
		public FavoriteResultResponseDto ApiRequest(List<FavoriteResultFriendRequestDto> favoriteResultFriendRequestDtoList)
		{
			Console.WriteLine(NetUtil.GetAuthRequestorId());
			FavoriteResultRequestDto requestDto = new FavoriteResultRequestDto();
			// A null argument leaves favoriteResultFriendList null on the DTO.
			requestDto.favoriteResultFriendList = favoriteResultFriendRequestDtoList;

			string jsonObject = JsonUtil.GetSerialize<FavoriteResultRequestDto> (requestDto);
			auth.SetPostData(jsonObject);

			string result = auth.AuthRequest();
			FavoriteResultResponseDto responseDto;
			responseDto = JsonUtil.GetDeserialize<FavoriteResultResponseDto> (result);
			return responseDto;
		}
	}
}
