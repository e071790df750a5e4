/*
 * Posts an openType to /gacha/stageGachaResult and returns result, userAction and userGameMoney
 * from the reply. The constructor fills the inherited auth object with POST, URL, app id, a
 * NetUtil nonce and token, version, encryption mode and secret key. ApiRequest puts openType into
 * a request DTO, serializes it to JSON as post data, sends it, and deserializes the reply.
 */
namespace Net.Gacha {
	public class StageGachaResult : BaseClient {

		/// <summary>
		///  通信用URI作成,AuthTokenの作成
		/// </summary>
		public StageGachaResult() {
			url = NetUtil.GetApiRequestUrl("/gacha/stageGachaResult");
			//パラメータの格納
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("StageGachaResult");
			auth.SetSecretKey("YOUR_SECRET_KEY");

		}

		public StageGachaResultResponseDto ApiRequest(int openType){
			StageGachaResultRequestDto requestDto = new StageGachaResultRequestDto();
			// openType is sent as given, with no client-side check.
			requestDto.openType = openType;
			string postParam = JsonUtil.GetSerialize<StageGachaResultRequestDto>(requestDto);
			auth.SetPostData(postParam);
			string authResponse = auth.AuthRequest();
			
			// A null reply returns null, so callers must test the result before reading its
			// fields.
			if (authResponse == null) {
				return null;
			}
			
			StageGachaResultResponseDto responseDto = JsonUtil.GetDeserialize<StageGachaResultResponseDto>(authResponse);
			return responseDto;
		}
	}
	
	public class StageGachaResultRequestDto : CommonRequestDto{
		/// <summary>
        /// リクエストDTO： App_Dto_Request_Gacha_StageGachaResult
		/// </summary>
		
		public int openType;
		public string remoteClass = "App_Dto_Request_Gacha_StageGachaResult";
		
	}
	
	[System.Serializable]
	public class StageGachaResultResponseDto : CommonResponseDto{
		
		public int result;
		
		public float userAction;
		
		public int userGameMoney;
		public string remoteClass = "App_Dto_Response_Gacha_StageGachaResult";
	}
}
