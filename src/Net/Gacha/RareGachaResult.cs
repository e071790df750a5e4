/*
 * Posts to /gacha/rareGachaResult and returns the item list, character list and chargeMoney from
 * the reply. The constructor fills the inherited auth object with POST, URL, app id, a NetUtil
 * nonce and token, version, encryption mode and secret key. ApiRequest takes no arguments. It
 * serializes a request DTO to JSON, sends it through auth, and deserializes the reply.
 */
using System.Collections.Generic;
namespace Net.Gacha {
	public class RareGachaResult : BaseClient {

		/// <summary>
		///  通信用URI作成,AuthTokenの作成
		/// </summary>
		public RareGachaResult() {
			url = NetUtil.GetApiRequestUrl("/gacha/rareGachaResult");
			//パラメータの格納
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("RareGachaResult");
			auth.SetSecretKey("YOUR_SECRET_KEY");

		}

		public RareGachaResultResponseDto ApiRequest(){
			// The request DTO holds only remoteClass and whatever CommonRequestDto adds; no caller
			// input goes into it.
			RareGachaResultRequestDto requestDto = new RareGachaResultRequestDto();
			
			string postParam = JsonUtil.GetSerialize<RareGachaResultRequestDto>(requestDto);
			auth.SetPostData(postParam);
			string authResponse = auth.AuthRequest();
			
			// A null reply becomes a null result, so callers must check before reading
			// givingItemList.
			if (authResponse == null) {
				return null;
			}
			
			RareGachaResultResponseDto responseDto = JsonUtil.GetDeserialize<RareGachaResultResponseDto>(authResponse);
			return responseDto;
		}
	}
	
	public class RareGachaResultRequestDto : CommonRequestDto{
		/// <summary>
        /// リクエストDTO： App_Dto_Request_Gacha_RareGachaResult
		/// </summary>
		
		
		public string remoteClass = "App_Dto_Request_Gacha_RareGachaResult";
		
	}
	
	[System.Serializable]
	public class RareGachaResultResponseDto : CommonResponseDto{
		
		public List<Net.Gacha.RareGachaItemResponseDto> givingItemList;
		
		public List<Net.Gacha.RareGachaCharacterResponseDto> givingCharacterList;
		
		public int chargeMoney;
		public string remoteClass = "App_Dto_Response_Gacha_RareGachaResult";
	}
}
