/*
 * Posts to /mail/mailList and returns the mail entries from the reply. The constructor fills the
 * inherited auth object with POST, URL, app id, a NetUtil nonce and token, version, encryption
 * mode and secret key. ApiRequest serializes an argument-free request DTO to JSON, sends it, and
 * deserializes the reply into a list of MailResponseDto.
 */
using System.Collections.Generic;
namespace Net.Mail {
	/// <summary>
	/// メール一覧を取得します
	/// </summary>
	public class MailList : BaseClient {

		/// <summary>
		///  通信用URI作成,AuthTokenの作成
		/// </summary>
		public MailList() {
			url = NetUtil.GetApiRequestUrl("/mail/mailList");
			//パラメータの格納
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("MailList");
			auth.SetSecretKey("YOUR_SECRET_KEY");

		}

		public MailListResponseDto ApiRequest(){
			MailListRequestDto requestDto = new MailListRequestDto();
			
			string postParam = JsonUtil.GetSerialize<MailListRequestDto>(requestDto);
			auth.SetPostData(postParam);
			string authResponse = auth.AuthRequest();
			
			// A null reply returns null, so callers must check before reading mailList.
			if (authResponse == null) {
				return null;
			}
			
			MailListResponseDto responseDto = JsonUtil.GetDeserialize<MailListResponseDto>(authResponse);
			return responseDto;
		}
	}
	
	public class MailListRequestDto : CommonRequestDto{
		/// <summary>
        /// リクエストDTO： App_Dto_Request_Mail_MailList
		/// </summary>
		
		
		public string remoteClass = "App_Dto_Request_Mail_MailList";
		
	}
	
	[System.Serializable]
	public class MailListResponseDto : CommonResponseDto{
		
		public List<Net.Mail.MailResponseDto> mailList;
		public string remoteClass = "App_Dto_Response_Mail_MailList";
	}
}
