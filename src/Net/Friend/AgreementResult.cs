/*
 * Posts one user id to the friend API's agreementResult endpoint. The constructor sets up the
 * inherited auth object with the "AgreementResult" encryption mode. ApiRequest posts a request DTO
 * carrying userId and returns the deserialized reply, or null when AuthRequest returns null.
 */
namespace Net.Friend
{
	/// <summary>
	/// フレンド申請結果送信処理クラス
	/// </summary>
	public class AgreementResult : BaseClient
	{
		public AgreementResult()
		{
			this.url = NetUtil.GetApiRequestUrl("/friend/agreementResult");

			this.auth.SetMethod("POST");
			this.auth.SetUrl(this.url);
			this.auth.SetAppId("YOUR_APP_ID");
			this.auth.SetAuthNonce(NetUtil.GetNonce());
			this.auth.SetAuthVersion("1.0");
			this.auth.SetAuthToken(NetUtil.GetAuthToken());
			this.auth.EncryptModeOn("AgreementResult");
			this.auth.SetSecretKey("YOUR_SECRET_KEY");
		}

		/// <summary>
		/// Apis the request.
		/// </summary>
		/// <returns>The request.</returns>
		public AgreementResultResponseDto ApiRequest(int userId)
		{
			AgreementResultRequestDto requestDto = new AgreementResultRequestDto();

			requestDto.userId = userId;

			string jsonObject = JsonUtil.GetSerialize<AgreementResultRequestDto> (requestDto);
			auth.SetPostData(jsonObject);

			string result = auth.AuthRequest();
			if (result == null) {
				return null;
			}

			AgreementResultResponseDto responseDto;
			responseDto = JsonUtil.GetDeserialize<AgreementResultResponseDto> (result);

			return responseDto;
		}
	}
}
