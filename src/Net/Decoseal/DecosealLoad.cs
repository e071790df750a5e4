/*
 * Loads a user's room decoration data from the decosealLoad endpoint. The constructor fills the
 * inherited auth object with URL, nonce, token, the "DecosealLoad" encryption mode and a key.
 * ApiRequest serializes a request holding userId, posts it and deserializes the reply, or returns
 * null when AuthRequest returns null.
 */
namespace Net.Decoseal
{
	/// <summary>
	/// つけ貼りデータ取得用クラス
	/// </summary>
	public class DecosealLoad : BaseClient
	{
		public DecosealLoad ()
		{
			this.url = NetUtil.GetApiRequestUrl ("/decoseal/decosealLoad");
			
			this.auth.SetMethod ("POST");
			this.auth.SetUrl (this.url);
			this.auth.SetAppId ("YOUR_APP_ID");
			this.auth.SetAuthNonce (NetUtil.GetNonce ());
			this.auth.SetAuthVersion ("1.0");
			this.auth.SetAuthToken (NetUtil.GetAuthToken ());
			this.auth.EncryptModeOn ("DecosealLoad");
			this.auth.SetSecretKey ("YOUR_SECRET_KEY");
		}

		/// <summary>
		/// Apis the request.
		/// </summary>
		/// <returns>The request.</returns>
		public DecosealLoadResponseDto ApiRequest (int userId = 0)
		{
			DecosealLoadRequestDto requestDto = new DecosealLoadRequestDto();

			// userId is 0 when the caller passes no argument.
			requestDto.userId = userId;

			string jsonObject = JsonUtil.GetSerialize<DecosealLoadRequestDto> (requestDto);
			auth.SetPostData (jsonObject);
			
			string result = auth.AuthRequest ();
			if (result == null) {
				return null;
			}
			
			DecosealLoadResponseDto responseDto;
			responseDto = JsonUtil.GetDeserialize<DecosealLoadResponseDto> (result);
				
			return responseDto;
		}
	}
}
