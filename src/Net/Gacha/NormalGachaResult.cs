/*
 * Posts a gacha request to /gacha/normalGachaResult and returns the items and characters the reply
 * lists. The constructor sets up the inherited auth object: POST, URL, app id, NetUtil nonce and
 * token, version, encryption mode and secret key. ApiRequest copies gachaType into a request DTO,
 * serializes it to JSON as post data, sends it through auth, and deserializes the reply string.
 */
using System.Collections.Generic;
namespace Net.Gacha {
	public class NormalGachaResult : BaseClient {

		/// <summary>
		///  通信用URI作成,AuthTokenの作成
		/// </summary>
		public NormalGachaResult() {
			url = NetUtil.GetApiRequestUrl("/gacha/normalGachaResult");
			//パラメータの格納
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("NormalGachaResult");
			auth.SetSecretKey("YOUR_SECRET_KEY");

		}

		public NormalGachaResultResponseDto ApiRequest(int gachaType){
			NormalGachaResultRequestDto requestDto = new NormalGachaResultRequestDto();
			// gachaType goes into the request unchanged; the client does no range check, so any
			// int reaches the server.
			requestDto.gachaType = gachaType;
			string postParam = JsonUtil.GetSerialize<NormalGachaResultRequestDto>(requestDto);
			auth.SetPostData(postParam);
			string authResponse = auth.AuthRequest();
			
			// A null reply from AuthRequest returns null without deserializing, so callers must
			// check for null before using the lists.
			if (authResponse == null) {
				return null;
			}
			
			NormalGachaResultResponseDto responseDto = JsonUtil.GetDeserialize<NormalGachaResultResponseDto>(authResponse);
			return responseDto;
		}
	}
	
	public class NormalGachaResultRequestDto : CommonRequestDto{
		/// <summary>
        /// リクエストDTO： App_Dto_Request_Gacha_NormalGachaResult
		/// </summary>
		
		public int gachaType;
		public string remoteClass = "App_Dto_Request_Gacha_NormalGachaResult";
		
	}
	
	[System.Serializable]
	public class NormalGachaResultResponseDto : CommonResponseDto{
		
		public List<Net.Gacha.NormalGachaItemResponseDto> givingItemList;
		
		public List<Net.Gacha.NormalGachaCharacterResponseDto> givingCharacterList;
		
		public int userFriendPoint;
		public string remoteClass = "App_Dto_Response_Gacha_NormalGachaResult";
	}
}
