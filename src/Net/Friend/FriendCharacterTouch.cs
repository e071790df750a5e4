/*
 * Reports that the player touched a character in a friend's room and returns the friend points
 * from the reply. The constructor sets up the inherited auth object with the
 * "FriendCharacterTouch" encryption mode. ApiRequest fills the request with the caller's id, the
 * friend's id and the touched user character id, posts it, and deserializes the reply, or returns
 * null when AuthRequest does.
 */
namespace Net.Friend
{	
	/// <summary>
	/// フレンドのキャラクター触り処理クラス
	/// </summary>
	public class FriendCharacterTouch : BaseClient
	{
		public FriendCharacterTouch ()
		{
			this.url = NetUtil.GetApiRequestUrl ("/friend/friendCharacterTouch");
			
			this.auth.SetMethod ("POST");
			this.auth.SetUrl (this.url);
			this.auth.SetAppId ("YOUR_APP_ID");
			this.auth.SetAuthNonce (NetUtil.GetNonce ());
			this.auth.SetAuthVersion ("1.0");
			this.auth.SetAuthToken (NetUtil.GetAuthToken ());
			this.auth.EncryptModeOn ("FriendCharacterTouch");
			this.auth.SetSecretKey ("YOUR_SECRET_KEY");
		}

		/// <summary>
		/// Apis the request.
		/// </summary>
		/// <returns>The request.</returns>
		public FriendCharacterTouchResponseDto ApiRequest (int userId, int friendUserId, int userCharacterId)
		{
			FriendCharacterTouchRequestDto requestDto = new FriendCharacterTouchRequestDto();

			// The parameter order is userId, friendUserId, userCharacterId; these assignments
			// match each value to the field of the same name.
			requestDto.friendUserId = friendUserId;
			requestDto.userId = userId;
			requestDto.userCharacterId = userCharacterId;

			string jsonObject = JsonUtil.GetSerialize<FriendCharacterTouchRequestDto> (requestDto);
			auth.SetPostData (jsonObject);
			
			string result = auth.AuthRequest ();
			if (result == null) {
				return null;
			}
			
			FriendCharacterTouchResponseDto responseDto;
			responseDto = JsonUtil.GetDeserialize<FriendCharacterTouchResponseDto> (result);

			return responseDto;
		}
	}
}
