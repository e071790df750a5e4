/*
 * Posts to /gacha/stageGachaData and returns item and character lists from the reply. The
 * constructor sets POST, URL, app id, a NetUtil nonce and token, version, encryption mode and
 * secret key on the inherited auth object. ApiRequest serializes an argument-free request DTO to
 * JSON, sets it as post data, calls AuthRequest, and deserializes the string it gets back.
 */
using System.Collections.Generic;
namespace Net.Gacha {
	public class StageGachaData : BaseClient {

		/// <summary>
		///  通信用URI作成,AuthTokenの作成
		/// </summary>
		public StageGachaData() {
			url = NetUtil.GetApiRequestUrl("/gacha/stageGachaData");
			//パラメータの格納
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("StageGachaData");
			auth.SetSecretKey("YOUR_SECRET_KEY");

		}

		public StageGachaDataResponseDto ApiRequest(){
			StageGachaDataRequestDto requestDto = new StageGachaDataRequestDto();
			
			string postParam = JsonUtil.GetSerialize<StageGachaDataRequestDto>(requestDto);
			auth.SetPostData(postParam);
			string authResponse = auth.AuthRequest();
			
			// A null reply is returned as null rather than deserialized; callers must check.
			if (authResponse == null) {
				return null;
			}
			
			StageGachaDataResponseDto responseDto = JsonUtil.GetDeserialize<StageGachaDataResponseDto>(authResponse);
			return responseDto;
		}
	}
	
	public class StageGachaDataRequestDto : CommonRequestDto{
		/// <summary>
        /// リクエストDTO： App_Dto_Request_Gacha_StageGachaData
		/// </summary>
		
		
		public string remoteClass = "App_Dto_Request_Gacha_StageGachaData";
		
	}
	
	[System.Serializable]
	public class StageGachaDataResponseDto : CommonResponseDto{
		
		/// <summary>
		/// Both lists are typed with the NormalGacha item and character DTOs, so the entries have
		/// the same fields as the NormalGachaResult lists.
		/// </summary>
		public List<Net.Gacha.NormalGachaItemResponseDto> givingItemList;
		
		public List<Net.Gacha.NormalGachaCharacterResponseDto> givingCharacterList;
		public string remoteClass = "App_Dto_Response_Gacha_StageGachaData";
	}
}
