/*
 * Posts a shopId to /item/buyKeyItem and returns gameMoney plus a nested UserItemResponseDto from
 * the reply. The constructor sets POST, URL, app id, a NetUtil nonce and token, version,
 * encryption mode and secret key on the inherited auth object. ApiRequest serializes the request
 * DTO to JSON, sends it, and deserializes the reply.
 */
namespace Net.Item {
	public class BuyKeyItem : BaseClient {

		/// <summary>
		///  通信用URI作成,AuthTokenの作成
		/// </summary>
		public BuyKeyItem() {
			url = NetUtil.GetApiRequestUrl("/item/buyKeyItem");
			//パラメータの格納
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("BuyKeyItem");
			auth.SetSecretKey("YOUR_SECRET_KEY");

		}

		public BuyKeyItemResponseDto ApiRequest(int shopId){
			BuyKeyItemRequestDto requestDto = new BuyKeyItemRequestDto();
			requestDto.shopId = shopId;
			string postParam = JsonUtil.GetSerialize<BuyKeyItemRequestDto>(requestDto);
			auth.SetPostData(postParam);
			string authResponse = auth.AuthRequest();
			
			// A null reply returns null, so callers must check before reading gameMoney or
			// userItem.
			if (authResponse == null) {
				return null;
			}
			
			BuyKeyItemResponseDto responseDto = JsonUtil.GetDeserialize<BuyKeyItemResponseDto>(authResponse);
			return responseDto;
		}
	}
	
	public class BuyKeyItemRequestDto : CommonRequestDto{
		/// <summary>
        /// リクエストDTO： App_Dto_Request_Item_BuyKeyItem
		/// </summary>
		
		public int shopId;
		public string remoteClass = "App_Dto_Request_Item_BuyKeyItem";
		
	}
	
	[System.Serializable]
	public class BuyKeyItemResponseDto : CommonResponseDto{
		
		public int gameMoney;
		
		public Net.Item.UserItemResponseDto userItem;
		public string remoteClass = "App_Dto_Response_Item_BuyKeyItem";
	}
}
