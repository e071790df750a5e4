/*
 * Posts to /item/actionRecover and returns chargeMoney from the reply. The constructor fills the
 * inherited auth object with POST, URL, app id, a NetUtil nonce and token, version, encryption
 * mode and secret key. ApiRequest sends an argument-free request DTO as JSON through auth and
 * deserializes the reply string.
 */
namespace Net.Item {
	/// <summary>
	/// アクションを回復します
	/// </summary>
	public class ActionRecover : BaseClient {

		/// <summary>
		///  通信用URI作成,AuthTokenの作成
		/// </summary>
		public ActionRecover() {
			url = NetUtil.GetApiRequestUrl("/item/actionRecover");
			//パラメータの格納
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("ActionRecover");
			auth.SetSecretKey("YOUR_SECRET_KEY");

		}

		public ActionRecoverResponseDto ApiRequest(){
			ActionRecoverRequestDto requestDto = new ActionRecoverRequestDto();
			
			string postParam = JsonUtil.GetSerialize<ActionRecoverRequestDto>(requestDto);
			auth.SetPostData(postParam);
			string authResponse = auth.AuthRequest();
			
			// A null reply returns null without deserializing, so callers must check before
			// reading chargeMoney.
			if (authResponse == null) {
				return null;
			}
			
			ActionRecoverResponseDto responseDto = JsonUtil.GetDeserialize<ActionRecoverResponseDto>(authResponse);
			return responseDto;
		}
	}
	
	public class ActionRecoverRequestDto : CommonRequestDto{
		/// <summary>
        /// リクエストDTO： App_Dto_Request_Item_ActionRecover
		/// </summary>
		
		
		public string remoteClass = "App_Dto_Request_Item_ActionRecover";
		
	}
	
	[System.Serializable]
	public class ActionRecoverResponseDto : CommonResponseDto{
		
		public int chargeMoney;
		public string remoteClass = "App_Dto_Response_Item_ActionRecover";
	}
}
