/*
 * Posts a shopId to /item/boxExtensionResult and returns characterBox and chargeMoney from the
 * reply. The constructor sets POST, URL, app id, a NetUtil nonce and token, version, encryption
 * mode and secret key on the inherited auth object. ApiRequest puts shopId into a request DTO,
 * serializes it to JSON as post data, calls AuthRequest, and deserializes the returned string.
 */
namespace Net.Item {
	/// <summary>
	/// アイテムボックスに保存出来る容量を拡張します
	/// </summary>
	public class BoxExtensionResult : BaseClient {

		/// <summary>
		///  通信用URI作成,AuthTokenの作成
		/// </summary>
		public BoxExtensionResult() {
			url = NetUtil.GetApiRequestUrl("/item/boxExtensionResult");
			//パラメータの格納
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("BoxExtensionResult");
			auth.SetSecretKey("YOUR_SECRET_KEY");

		}

		public BoxExtensionResultResponseDto ApiRequest(int shopId){
			BoxExtensionResultRequestDto requestDto = new BoxExtensionResultRequestDto();
			// shopId goes into the request unchanged; the client does not check it.
			requestDto.shopId = shopId;
			string postParam = JsonUtil.GetSerialize<BoxExtensionResultRequestDto>(requestDto);
			auth.SetPostData(postParam);
			string authResponse = auth.AuthRequest();
			
			// A null reply returns null, so callers must check before reading characterBox.
			if (authResponse == null) {
				return null;
			}
			
			BoxExtensionResultResponseDto responseDto = JsonUtil.GetDeserialize<BoxExtensionResultResponseDto>(authResponse);
			return responseDto;
		}
	}
	
	public class BoxExtensionResultRequestDto : CommonRequestDto{
		/// <summary>
        /// リクエストDTO： App_Dto_Request_Item_BoxExtensionResult
		/// </summary>
		
		public int shopId;
		public string remoteClass = "App_Dto_Request_Item_BoxExtensionResult";
		
	}
	
	[System.Serializable]
	public class BoxExtensionResultResponseDto : CommonResponseDto{
		
		public int characterBox;
		
		public int chargeMoney;
		public string remoteClass = "App_Dto_Response_Item_BoxExtensionResult";
	}
}
