
/*
 * Client for the user name endpoint. The constructor sets up the inherited auth object for an
 * encrypted POST. ApiRequest then serializes the name into the body, sends it and deserializes the
 * reply.
 */
namespace Net.User {
	public class UserName : BaseClient {

		public UserName() {
            url = NetUtil.GetApiRequestUrl("/user/userName");
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			// The nonce and token are read once, here in the constructor; ApiRequest does not set
			// them again.
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
            auth.EncryptModeOn("UserName");
            auth.SetSecretKey("YOUR_SECRET_KEY");
		}
		
		public UserNameResponseDto ApiRequest(string name) {
			
			UserNameRequestDto userNameRequestDto = new UserNameRequestDto();
			
			userNameRequestDto.name = name;
			
			string postData = JsonUtil.GetSerialize(userNameRequestDto);
			
			// The body must be set before AuthRequest, because the request is sent from the state
			// held on auth.
			auth.SetPostData(postData);
			
			string response = auth.AuthRequest();
			
			// If no response string comes back, the caller gets null instead of a DTO.
			if (response == null) {
				return null;
			}
			
			UserNameResponseDto dto = JsonUtil.GetDeserialize<UserNameResponseDto>(response); 
			
			return dto;
			
		}
		
	}
}
