
/*
 * Sends the user's chosen attribute type to the server and returns the parsed reply. The
 * constructor sets up the inherited auth object once: POST, target URL, app id, nonce, auth token,
 * encryption mode and secret key. ApiRequest then serializes a request object to JSON, posts it
 * through that auth object and deserializes the reply.
 */
namespace Net.User {
	public class SetAttributeResult : BaseClient {
		public SetAttributeResult() {
			url = NetUtil.GetApiRequestUrl("/user/setAttributeResult");
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			// The nonce is fetched only here, so repeated ApiRequest calls on one instance reuse
			// it.
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("SetAttributeResult");
			auth.SetSecretKey("YOUR_SECRET_KEY");
		}
		
		/// <summary>
		/// 贈与属性選択
		/// /user/setAttributeResult
		/// </summary>
		/// <returns>
		/// The API response.
		/// </returns>
		/// <param name='selectAttributeTypeId'>
		/// Select attribute type identifier.
		/// </param>
		public SetAttributeResultResponseDto ApiRequest(int selectAttributeTypeId) {

			//リクエストクラス
			SetAttributeResultRequestDto reqdto = new SetAttributeResultRequestDto();
			reqdto.selectAttributeTypeId = selectAttributeTypeId;
			
			//オブジェクトをシリアライズ化
			string sendserialize = JsonUtil.GetSerialize(reqdto);

			auth.SetPostData(sendserialize);

			var resultstr = auth.AuthRequest();

			// A null reply makes this method return null, so callers must check before reading the
			// lists.
			if (resultstr == null) {
				return null;
			}

			//レスポンスデータをデシリアライズ
			var deserialize = JsonUtil.GetDeserialize<SetAttributeResultResponseDto>(resultstr);
			
			return deserialize;
		}
	}
}
