/*
 * Client for the help list call. The constructor sets URL, method, app id, nonce, version, token,
 * encryption label and secret key on the inherited Auth. ApiRequest then serializes a
 * HelpListRequestDto, posts it through Auth and parses the reply, returning null when Auth gives
 * no text.
 */
namespace Net.Area
{
	public class HelpList : BaseClient{
		public HelpList(){
			url = NetUtil.GetApiRequestUrl("/area/helpList");
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId (Common.AppId);
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion (Common.AuthVersion);	
			
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("HelpList");
			auth.SetSecretKey (Common.SecretKey);
		}
		
		public HelpListResponseDto ApiRequest () {
			HelpListRequestDto HelpListRequestDto = new HelpListRequestDto();
			// 署名情報の作成と送信
			HelpListRequestDto.requestorId = NetUtil.GetAuthRequestorId();
			
			string jsonDataByte = JsonUtil.GetSerialize<HelpListRequestDto> (HelpListRequestDto);
			auth.SetPostData (jsonDataByte);
			string result = auth.AuthRequest();
			
			if (result == null) {
				return null;
			}
			
			HelpListResponseDto resultDto = JsonUtil.GetDeserialize<HelpListResponseDto> (result);
			return resultDto;
		}
	}
}
