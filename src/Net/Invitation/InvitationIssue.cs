/*
 * Posts a device id to /invitation/invitationIssue and returns the invitationCode from the reply.
 * The constructor loads the inherited auth object with POST, URL, app id, a NetUtil nonce and
 * token, version, encryption mode and secret key. ApiRequest fills a request DTO with the device
 * id and the requestor id, serializes it to JSON as post data, sends it, and deserializes the
 * reply string.
 */
namespace Net.Invitation {
	public class InvitationIssue : BaseClient {

		/// <summary>
		///  通信用URI作成,AuthTokenの作成
		/// </summary>
		public InvitationIssue() {
			url = NetUtil.GetApiRequestUrl("/invitation/invitationIssue");
			//パラメータの格納
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("InvitationIssue");
			auth.SetSecretKey("YOUR_SECRET_KEY");

		}

		public InvitationIssueResponseDto ApiRequest(string deviceUniqueId){
			InvitationIssueRequestDto requestDto = new InvitationIssueRequestDto();
			requestDto.deviceUniqueId = deviceUniqueId;
			// requestorId is not declared on this DTO, so it comes from CommonRequestDto; it is
			// read from NetUtil on each call.
			requestDto.requestorId = NetUtil.GetAuthRequestorId();
			string postParam = JsonUtil.GetSerialize<InvitationIssueRequestDto>(requestDto);
			auth.SetPostData(postParam);
			string authResponse = auth.AuthRequest();
			
			// A null reply returns null, so callers must check before reading invitationCode.
			if (authResponse == null) {
				return null;
			}
			
			InvitationIssueResponseDto responseDto = JsonUtil.GetDeserialize<InvitationIssueResponseDto>(authResponse);
			return responseDto;
		}
	}
	
	public class InvitationIssueRequestDto : CommonRequestDto{
		/// <summary>
        /// リクエストDTO： App_Dto_Request_Invitation_InvitationIssue
		/// </summary>
		
		
		public string deviceUniqueId;
		public string remoteClass = "App_Dto_Request_Invitation_InvitationIssue";
		
	}
	
	[System.Serializable]
	public class InvitationIssueResponseDto : CommonResponseDto{
		
		public string invitationCode;
		public string remoteClass = "App_Dto_Response_Invitation_InvitationIssue";
	}
}
