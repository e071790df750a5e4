/*
 * Posts a shopId to /item/friendExtensionResult and returns friendCapacity and chargeMoney from
 * the reply. The constructor fills the inherited auth object with POST, URL, app id, a NetUtil
 * nonce and token, version, encryption mode and secret key. ApiRequest copies shopId into a
 * request DTO, serializes it to JSON as post data, sends it through auth, and deserializes the
 * reply.
 */
namespace Net.Item {
	/// <summary>
	/// フレンド枠を拡張します
	/// </summary>
	public class FriendExtensionResult : BaseClient {

		/// <summary>
		///  通信用URI作成,AuthTokenの作成
		/// </summary>
		public FriendExtensionResult() {
			url = NetUtil.GetApiRequestUrl("/item/friendExtensionResult");
			//パラメータの格納
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("FriendExtensionResult");
			auth.SetSecretKey("YOUR_SECRET_KEY");

		}

		public FriendExtensionResultResponseDto ApiRequest(int shopId){
			FriendExtensionResultRequestDto requestDto = new FriendExtensionResultRequestDto();
			// shopId is sent as given, with no client-side range check.
			requestDto.shopId = shopId;
			string postParam = JsonUtil.GetSerialize<FriendExtensionResultRequestDto>(requestDto);
			auth.SetPostData(postParam);
			string authResponse = auth.AuthRequest();
			
			// A null reply returns null rather than being deserialized, so callers must test the
			// result first.
			if (authResponse == null) {
				return null;
			}
			
			FriendExtensionResultResponseDto responseDto = JsonUtil.GetDeserialize<FriendExtensionResultResponseDto>(authResponse);
			return responseDto;
		}
	}
	
	public class FriendExtensionResultRequestDto : CommonRequestDto{
		/// <summary>
        /// リクエストDTO： App_Dto_Request_Item_FriendExtensionResult
		/// </summary>
		
		public int shopId;
		public string remoteClass = "App_Dto_Request_Item_FriendExtensionResult";
		
	}
	
	[System.Serializable]
	public class FriendExtensionResultResponseDto : CommonResponseDto{
		
		public int friendCapacity;
		
		public int chargeMoney;
		public string remoteClass = "App_Dto_Response_Item_FriendExtensionResult";
	}
}
