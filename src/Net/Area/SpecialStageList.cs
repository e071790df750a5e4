/*
 * Client for the special stage list call, set up like the other area clients. The constructor
 * fills the inherited Auth, and ApiRequest posts a request body holding only the base fields and
 * remoteClass. The reply becomes a SpecialStageListResponseDto, and a null reply from Auth is
 * returned as null without parsing.
 */
namespace Net.Area
{
	public class SpecialStageList : BaseClient{
		public SpecialStageList(){
			url = NetUtil.GetApiRequestUrl("/area/specialStageList");
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId (Common.AppId);
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion (Common.AuthVersion);	
			
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("SpecialStageList");
			auth.SetSecretKey (Common.SecretKey);
		}
		
		public SpecialStageListResponseDto ApiRequest () {
			SpecialStageListRequestDto specialStageListRequestDto = new SpecialStageListRequestDto();
			
			// 署名情報の作成と送信
			string jsonDataByte = JsonUtil.GetSerialize<SpecialStageListRequestDto> (specialStageListRequestDto);
			auth.SetPostData (jsonDataByte);
			string result = auth.AuthRequest();
			
			if (result == null) {
				return null;
			}
			
			SpecialStageListResponseDto resultDto = JsonUtil.GetDeserialize<SpecialStageListResponseDto> (result);
			return resultDto;
		}
	}
}
