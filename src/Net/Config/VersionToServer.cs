/*
 * Gets a server string from the config API's versionToServer endpoint. The constructor fills the
 * auth object with method, URL, nonce, token, a forced encryption mode and a secret key.
 * ApiRequest then posts an empty request DTO, decrypts the reply with that key and nonce, and
 * deserializes it.
 */
namespace Net.Config
{
	/// <summary>
	/// URL送信処理クラス
	/// </summary>
	public class VersionToServer : BaseClient
	{
		/// <summary>
		/// Declared here as a ConfigAuth and created by the field initializer, so it exists before
		/// the constructor body calls its setters.
		/// </summary>
		public ConfigAuth auth = new ConfigAuth ();

		public VersionToServer ()
		{
			this.url = NetUtil.GetApiRequestUrl ("/config/versionToServer");
			
			this.auth.SetMethod ("POST");
			this.auth.SetUrl (this.url);
			this.auth.SetAppId ("YOUR_APP_ID");
			this.auth.SetAuthNonce (NetUtil.GetNonce ());
			this.auth.SetAuthVersion ("1.0");
			this.auth.SetAuthToken (NetUtil.GetAuthToken ());
            this.auth.CompulsionEncryptModeOn();
			this.auth.SetSecretKey ("YOUR_SECRET_KEY");
		}

		/// <summary>
		/// Apis the request.
		/// </summary>
		/// <returns>The request.</returns>
		public VersionToServerResponseDto ApiRequest ()
		{
			VersionToServerRequestDto requestDto = new VersionToServerRequestDto();
			string jsonObject = JsonUtil.GetSerialize<VersionToServerRequestDto> (requestDto);
			auth.SetPostData (jsonObject);
			
			string result = auth.AuthRequest ();

			// Decryption runs before the null check, so null is returned whenever DecryptString
			// yields null.
			result = NetUtil.DecryptString (this.auth.GetSecretKey(), this.auth.GetAuthNonce(), result);
			
			if (result == null) {
				return null;
			}
			
			VersionToServerResponseDto responseDto;
			responseDto = JsonUtil.GetDeserialize<VersionToServerResponseDto> (result);
				
			return responseDto;
		}
	}
}
