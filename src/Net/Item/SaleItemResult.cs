/*
 * Posts a list of user items to /item/saleItemResult and returns gameMoney from the reply. The
 * constructor sets POST, URL, app id, a NetUtil nonce and token, version, encryption mode and
 * secret key on the inherited auth object. ApiRequest wraps the caller's list in a request DTO,
 * serializes it to JSON as post data, sends it, and deserializes the reply string.
 */
using System.Collections.Generic;

namespace Net.Item {
	/// <summary>
	/// アイテムを売却します
	/// </summary>
	public class SaleItemResult : BaseClient {

		/// <summary>
		///  通信用URI作成,AuthTokenの作成
		/// </summary>
		public SaleItemResult() {
			url = NetUtil.GetApiRequestUrl("/item/saleItemResult");
			//パラメータの格納
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("SaleItemResult");
			auth.SetSecretKey("YOUR_SECRET_KEY");
			
		}
		
		public SaleItemResultResponseDto ApiRequest(List<SaleItemRequestDto> saleItemResultList){
			SaleItemResultRequestDto requestDto = new SaleItemResultRequestDto();
			// Writes the requestor id to the console; the request itself does not change.
			System.Console.WriteLine(NetUtil.GetAuthRequestorId());
			// The caller's list is stored by reference, not copied, so changing it before
			// serialization changes what is sent.
			requestDto.saleItemResultList = saleItemResultList;
			string postParam = JsonUtil.GetSerialize<SaleItemResultRequestDto>(requestDto);
			auth.SetPostData(postParam);

			string json = auth.AuthRequest();
			SaleItemResultResponseDto dto = JsonUtil.GetDeserialize<SaleItemResultResponseDto>(json);
			
			return dto;
		}
		
	}
	
	public class SaleItemResultRequestDto : CommonRequestDto{
		/// <summary>
        /// リクエストDTO： App_Dto_Request_Item_SaleItemResult
		/// </summary>
		
		public List<SaleItemRequestDto> saleItemResultList;
		
		public string remoteClass = "App_Dto_Request_Item_SaleItemResult";
		
	}

	[System.Serializable]
	public class SaleItemResultResponseDto : CommonResponseDto{
		
		public int gameMoney;
		public string remoteClass = "App_Dto_Response_Item_SaleItemResult";
	}
}
