/*
 * Posts an invitation code to /invitation/invitationRegistration and returns the parsed reply. The
 * constructor sets POST, URL, app id, a NetUtil nonce and token, version, encryption mode and
 * secret key on the inherited auth object. ApiRequest puts the code and the requestor id into a
 * request DTO, serializes it to JSON as post data, calls AuthRequest, and deserializes the result.
 */
namespace Net.Invitation {
	public class InvitationRegistration : BaseClient {

		/// <summary>
		///  通信用URI作成,AuthTokenの作成
		/// </summary>
		public InvitationRegistration() {
			url = NetUtil.GetApiRequestUrl("/invitation/invitationRegistration");
			//パラメータの格納
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("InvitationRegistration");
			auth.SetSecretKey("YOUR_SECRET_KEY");

		}

		public InvitationRegistrationResponseDto ApiRequest(string invitationCode){
			InvitationRegistrationRequestDto requestDto = new InvitationRegistrationRequestDto();
			// The code is passed through as given; null or empty strings are not checked here.
			requestDto.invitationCode = invitationCode;
			// requestorId is inherited from CommonRequestDto and read from NetUtil at call time.
			requestDto.requestorId = NetUtil.GetAuthRequestorId();
			string postParam = JsonUtil.GetSerialize<InvitationRegistrationRequestDto>(requestDto);
			auth.SetPostData(postParam);
			string authResponse = auth.AuthRequest();
			
			// A null reply returns null. A non-null result carries only remoteClass and what
			// CommonResponseDto defines.
			if (authResponse == null) {
				return null;
			}
			
			InvitationRegistrationResponseDto responseDto = JsonUtil.GetDeserialize<InvitationRegistrationResponseDto>(authResponse);
			return responseDto;
		}
	}
	
	public class InvitationRegistrationRequestDto : CommonRequestDto{
		/// <summary>
        /// リクエストDTO： App_Dto_Request_Invitation_InvitationRegistration
		/// </summary>
		
		
		public string invitationCode;
		public string remoteClass = "App_Dto_Request_Invitation_InvitationRegistration";
		
	}
	
	[System.Serializable]
	public class InvitationRegistrationResponseDto : CommonResponseDto{
		public string remoteClass = "App_Dto_Response_Invitation_InvitationRegistration";
	}
}
