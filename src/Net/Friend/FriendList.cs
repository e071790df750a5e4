/*
 * Fetches the player's friend list. The constructor sets up the inherited auth object with the
 * "FriendList" encryption mode. ApiRequest posts a request that declares no fields besides
 * remoteClass, then deserializes the reply into a list of UserFriendListResponseDto, returning
 * null when AuthRequest returns null.
 */
namespace Net.Friend
{
	/// <summary>
	/// フレンドリスト送信処理クラス
	/// </summary>
	public class FriendList : BaseClient
	{
		public FriendList()
		{
			this.url = NetUtil.GetApiRequestUrl("/friend/friendList");

			this.auth.SetMethod("POST");
			this.auth.SetUrl(this.url);
			this.auth.SetAppId("YOUR_APP_ID");
			this.auth.SetAuthNonce(NetUtil.GetNonce());
			this.auth.SetAuthVersion("1.0");
			this.auth.SetAuthToken(NetUtil.GetAuthToken());
			this.auth.EncryptModeOn("FriendList");
			this.auth.SetSecretKey("YOUR_SECRET_KEY");
		}

		/// <summary>
		/// Apis the request.
		/// </summary>
		/// <returns>The request.</returns>
		public FriendListResponseDto ApiRequest()
		{
			FriendListRequestDto requestDto = new FriendListRequestDto();

			string jsonObject = JsonUtil.GetSerialize<FriendListRequestDto> (requestDto);
			auth.SetPostData(jsonObject);

			string result = auth.AuthRequest();
			if (result == null) {
				return null;
			}

			FriendListResponseDto responseDto;
			responseDto = JsonUtil.GetDeserialize<FriendListResponseDto> (result);

			return responseDto;
		}
	}
}
