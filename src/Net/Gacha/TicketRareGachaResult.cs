/*
 * Posts to /gacha/ticketRareGachaResult and returns item and character lists plus ticketCount from
 * the reply. The constructor sets POST, URL, app id, a NetUtil nonce and token, version,
 * encryption mode and secret key on the inherited auth object. ApiRequest takes no arguments: it
 * serializes a request DTO holding only remoteClass and base fields, sends it through auth, and
 * deserializes the reply.
 */
using System.Collections.Generic;
namespace Net.Gacha {
	public class TicketRareGachaResult : BaseClient {

		/// <summary>
		///  通信用URI作成,AuthTokenの作成
		/// </summary>
		public TicketRareGachaResult() {
			url = NetUtil.GetApiRequestUrl("/gacha/ticketRareGachaResult");
			//パラメータの格納
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("TicketRareGachaResult");
			auth.SetSecretKey("YOUR_SECRET_KEY");

		}

		public TicketRareGachaResultResponseDto ApiRequest(){
			// No caller data is added to the request; the DTO goes out with its preset fields
			// only.
			TicketRareGachaResultRequestDto requestDto = new TicketRareGachaResultRequestDto();
			
			string postParam = JsonUtil.GetSerialize<TicketRareGachaResultRequestDto>(requestDto);
			auth.SetPostData(postParam);
			string authResponse = auth.AuthRequest();
			
			// A null reply returns null, so callers must check before reading the lists or
			// ticketCount.
			if (authResponse == null) {
				return null;
			}
			
			TicketRareGachaResultResponseDto responseDto = JsonUtil.GetDeserialize<TicketRareGachaResultResponseDto>(authResponse);
			return responseDto;
		}
	}
	
	public class TicketRareGachaResultRequestDto : CommonRequestDto{
		/// <summary>
        /// リクエストDTO： App_Dto_Request_Gacha_TicketRareGachaResult
		/// </summary>
		
		
		public string remoteClass = "App_Dto_Request_Gacha_TicketRareGachaResult";
		
	}
	
	[System.Serializable]
	public class TicketRareGachaResultResponseDto : CommonResponseDto{
		
		public List<Net.Gacha.TicketRareGachaItemResponseDto> givingItemList;
		
		public List<Net.Gacha.TicketRareGachaCharacterResponseDto> givingCharacterList;
		
		public int ticketCount;
		public string remoteClass = "App_Dto_Response_Gacha_TicketRareGachaResult";
	}
}
