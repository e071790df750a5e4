/*
 * Loads a friend's room decorations from the friendDecosealLoad endpoint. The constructor prepares
 * the inherited auth object with the "FriendDecosealLoad" encryption mode. ApiRequest posts a
 * fresh request DTO and deserializes the reply, returning null when AuthRequest does.
 */
namespace Net.Decoseal
{
	/// <summary>
	/// つけ貼りデータ取得用クラス
	/// </summary>
	public class FriendDecosealLoad : BaseClient
	{
		public FriendDecosealLoad ()
		{
			this.url = NetUtil.GetApiRequestUrl ("/decoseal/friendDecosealLoad");
			
			this.auth.SetMethod ("POST");
			this.auth.SetUrl (this.url);
			this.auth.SetAppId ("YOUR_APP_ID");
			this.auth.SetAuthNonce (NetUtil.GetNonce ());
			this.auth.SetAuthVersion ("1.0");
			this.auth.SetAuthToken (NetUtil.GetAuthToken ());
			this.auth.EncryptModeOn ("FriendDecosealLoad");
			this.auth.SetSecretKey ("YOUR_SECRET_KEY");
		}

		/// <summary>
		/// Apis the request.
		/// </summary>
		/// <returns>The request.</returns>
		public FriendDecosealLoadResponseDto ApiRequest ()
		{
			// No field of the request is set here, so userId and friendUserId go out at their
			// default value of 0.
			FriendDecosealLoadRequestDto requestDto = new FriendDecosealLoadRequestDto();

			string jsonObject = JsonUtil.GetSerialize<FriendDecosealLoadRequestDto> (requestDto);
			auth.SetPostData (jsonObject);
			
			string result = auth.AuthRequest ();
			if (result == null) {
				return null;
			}
			
			FriendDecosealLoadResponseDto responseDto;
			responseDto = JsonUtil.GetDeserialize<FriendDecosealLoadResponseDto> (result);
				
			return responseDto;
		}
	}
}
