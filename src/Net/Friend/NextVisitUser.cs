/*
 * Asks the friend API which user to visit next, given the user being visited now. The constructor
 * configures the inherited auth object with the "NextVisitUser" encryption mode. ApiRequest posts
 * nowVisitUserId and deserializes the reply, or returns null when AuthRequest returns null.
 */
namespace Net.Friend
{
	/// <summary>
	/// 次に訪問するユーザーを選択する　(DEBUG用)
	/// </summary>
	public class NextVisitUser : BaseClient
	{
		public NextVisitUser ()
		{
			this.url = NetUtil.GetApiRequestUrl ("/friend/nextVisitUser");
			
			this.auth.SetMethod ("POST");
			this.auth.SetUrl (this.url);
			this.auth.SetAppId ("YOUR_APP_ID");
			this.auth.SetAuthNonce (NetUtil.GetNonce ());
			this.auth.SetAuthVersion ("1.0");
			this.auth.SetAuthToken (NetUtil.GetAuthToken ());
			this.auth.EncryptModeOn ("NextVisitUser");
			this.auth.SetSecretKey ("YOUR_SECRET_KEY");
		}

		/// <summary>
		/// Apis the request.
		/// </summary>
		/// <returns>The request.</returns>
		public NextVisitUserResponseDto ApiRequest (int nowVisitUserId)
		{
			// The only nonce this class sets is the one fetched in the constructor.
			NextVisitUserRequestDto requestDto = new NextVisitUserRequestDto();

			requestDto.nowVisitUserId = nowVisitUserId;

			string jsonObject = JsonUtil.GetSerialize<NextVisitUserRequestDto> (requestDto);
			auth.SetPostData (jsonObject);
			
			string result = auth.AuthRequest ();
			if (result == null) {
				return null;
			}
			
			NextVisitUserResponseDto responseDto;
			responseDto = JsonUtil.GetDeserialize<NextVisitUserResponseDto> (result);
			
			return responseDto;
		}
	}
}
