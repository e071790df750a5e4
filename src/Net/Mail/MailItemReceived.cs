/*
 * Posts a userMailId to /mail/mailItemReceived and returns three lists from the reply, holding
 * items, characters and points. The constructor sets POST, URL, app id, a NetUtil nonce and token,
 * version, encryption mode and secret key on the inherited auth object. ApiRequest copies
 * userMailId into a request DTO, serializes it to JSON as post data, sends it, and deserializes
 * the reply string.
 */
using System.Collections.Generic;
namespace Net.Mail {
	/// <summary>
	/// メールからアイテムを受け取ります
	/// </summary>
	public class MailItemReceived : BaseClient {

		/// <summary>
		///  通信用URI作成,AuthTokenの作成
		/// </summary>
		public MailItemReceived() {
			url = NetUtil.GetApiRequestUrl("/mail/mailItemReceived");
			//パラメータの格納
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("MailItemReceived");
			auth.SetSecretKey("YOUR_SECRET_KEY");

		}

		public MailItemReceivedResponseDto ApiRequest(int userMailId){
			MailItemReceivedRequestDto requestDto = new MailItemReceivedRequestDto();
			// userMailId is sent as given; a MailResponseDto from MailList carries one under the
			// same name.
			requestDto.userMailId = userMailId;
			string postParam = JsonUtil.GetSerialize<MailItemReceivedRequestDto>(requestDto);
			auth.SetPostData(postParam);
			string authResponse = auth.AuthRequest();
			
			// A null reply returns null, so callers must check before reading any of the three
			// lists.
			if (authResponse == null) {
				return null;
			}
			
			MailItemReceivedResponseDto responseDto = JsonUtil.GetDeserialize<MailItemReceivedResponseDto>(authResponse);
			return responseDto;
		}
	}
	
	public class MailItemReceivedRequestDto : CommonRequestDto{
		/// <summary>
        /// リクエストDTO： App_Dto_Request_Mail_MailItemReceived
		/// </summary>
		
		public int userMailId;
		public string remoteClass = "App_Dto_Request_Mail_MailItemReceived";
		
	}
	
	[System.Serializable]
	public class MailItemReceivedResponseDto : CommonResponseDto{

		public List<Net.Mail.MailItemResponseDto> mailItemList;
		
		public List<Net.Mail.MailCharacterResponseDto> mailCharacterList;
		
		public List<Net.Mail.MailPointResponseDto> mailPointList;
		public string remoteClass = "App_Dto_Response_Mail_MailItemReceived";
	}
}
