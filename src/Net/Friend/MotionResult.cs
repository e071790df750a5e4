/*
 * Posts one user id to the friend API's motionResult endpoint. The constructor configures the
 * inherited auth object with the "MotionResult" encryption mode. ApiRequest wraps the id in a
 * request DTO, posts it, and returns the deserialized reply, or null when AuthRequest returns
 * null.
 */
namespace Net.Friend
{
	/// <summary>
	/// フレンド登録処理クラス
	/// </summary>
	public class MotionResult : BaseClient
	{
		public MotionResult ()
		{
			// The URL is assigned first because the SetUrl call below reads this.url.
			this.url = NetUtil.GetApiRequestUrl ("/friend/motionResult");
			
			this.auth.SetMethod ("POST");
			this.auth.SetUrl (this.url);
			this.auth.SetAppId ("YOUR_APP_ID");
			this.auth.SetAuthNonce (NetUtil.GetNonce ());
			this.auth.SetAuthVersion ("1.0");
			this.auth.SetAuthToken (NetUtil.GetAuthToken ());
			this.auth.EncryptModeOn ("MotionResult");
			this.auth.SetSecretKey ("YOUR_SECRET_KEY");
		}

		/// <summary>
		/// Apis the request.
		/// </summary>
		/// <returns>The request.</returns>
		public MotionResultResponseDto ApiRequest (int userId)
		{
			MotionResultRequestDto requestDto = new MotionResultRequestDto();

			requestDto.userId = userId;

			string jsonObject = JsonUtil.GetSerialize<MotionResultRequestDto> (requestDto);
			auth.SetPostData (jsonObject);
			
			string result = auth.AuthRequest ();
			if (result == null) {
				return null;
			}
			
			MotionResultResponseDto responseDto;
			responseDto = JsonUtil.GetDeserialize<MotionResultResponseDto> (result);
			
			return responseDto;
		}
	}
}
