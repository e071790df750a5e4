/*
 * Posts to /maintenance/maintenance and returns the text field from the reply. The constructor
 * sets POST, URL, app id, a NetUtil nonce and token, version, encryption mode and secret key on
 * the inherited auth object. ApiRequest serializes an argument-free request DTO to JSON, sets it
 * as post data, calls AuthRequest, and deserializes the returned string.
 */
namespace Net.Maintenance {
	/// <summary>
	/// メンテナンス情報を取得します
	/// </summary>
	public class Maintenance : BaseClient {

		/// <summary>
		///  通信用URI作成,AuthTokenの作成
		/// </summary>
		public Maintenance() {
			url = NetUtil.GetApiRequestUrl("/maintenance/maintenance");
			//パラメータの格納
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("Maintenance");
			auth.SetSecretKey("YOUR_SECRET_KEY");

		}

		public MaintenanceResponseDto ApiRequest(){
			MaintenanceRequestDto requestDto = new MaintenanceRequestDto();
			
			string postParam = JsonUtil.GetSerialize<MaintenanceRequestDto>(requestDto);
			auth.SetPostData(postParam);
			string authResponse = auth.AuthRequest();
			
			// A null reply returns null without deserializing, so callers must check before
			// reading text.
			if (authResponse == null) {
				return null;
			}
			
			MaintenanceResponseDto responseDto = JsonUtil.GetDeserialize<MaintenanceResponseDto>(authResponse);
			return responseDto;
		}
	}
	
	public class MaintenanceRequestDto : CommonRequestDto{
		/// <summary>
        /// リクエストDTO： App_Dto_Request_Maintenance_Maintenance
		/// </summary>
		
		
		public string remoteClass = "App_Dto_Request_Maintenance_Maintenance";
		
	}
	
	[System.Serializable]
	public class MaintenanceResponseDto : CommonResponseDto{
		
		public string text;
		public string remoteClass = "App_Dto_Response_Maintenance_Maintenance";
	}
}
