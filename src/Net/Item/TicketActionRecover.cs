/*
 * Posts to /item/ticketActionRecover and returns ticketCount from the reply. The constructor fills
 * the inherited auth object with POST, URL, app id, a NetUtil nonce and token, version, encryption
 * mode and secret key. ApiRequest takes no arguments: it serializes a request DTO carrying only
 * preset fields, sends it through auth, and deserializes the reply string.
 */
namespace Net.Item {
	/// <summary>
	/// アクションチケットを使用します
	/// </summary>
	public class TicketActionRecover : BaseClient {

		/// <summary>
		///  通信用URI作成,AuthTokenの作成
		/// </summary>
		public TicketActionRecover() {
			url = NetUtil.GetApiRequestUrl("/item/ticketActionRecover");
			//パラメータの格納
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("TicketActionRecover");
			auth.SetSecretKey("YOUR_SECRET_KEY");
			
		}

		public TicketActionRecoverResponseDto ApiRequest(){
			TicketActionRecoverRequestDto requestDto = new TicketActionRecoverRequestDto();
			
			// Prints the requestor id to the console; nothing from this call goes into the
			// request.
			System.Console.WriteLine(NetUtil.GetAuthRequestorId());
			string postParam = JsonUtil.GetSerialize<TicketActionRecoverRequestDto>(requestDto);
			auth.SetPostData(postParam);
			string authResponse = auth.AuthRequest();
			TicketActionRecoverResponseDto dto = JsonUtil.GetDeserialize<TicketActionRecoverResponseDto>(authResponse);
			return dto;
		}
	}
	
	public class TicketActionRecoverRequestDto : CommonRequestDto{
		/// <summary>
        /// リクエストDTO： App_Dto_Request_Item_TicketActionRecover
		/// </summary>
		
		public string remoteClass = "App_Dto_Request_Item_TicketActionRecover";
		
	}
	
	[System.Serializable]
	public class TicketActionRecoverResponseDto : CommonResponseDto{
		
		public int ticketCount;
		public string remoteClass = "App_Dto_Response_Item_TicketActionRecover";
	}
}
