/*
 * Posts to the /friend/yesterdayLikeUserList endpoint and returns the parsed reply. The
 * constructor loads the inherited auth object with POST, the URL, app id, a nonce and token from
 * NetUtil, version, an encryption mode name and a secret key. ApiRequest then serializes an empty
 * request DTO to JSON, gives it to auth as post data and sends it. The nonce and token are read
 * when the object is built, not per call.
 */
using System.Collections.Generic;

namespace Net.Friend {
	public class YesterdayLikeUserList : BaseClient {
		/// <summary>
		///  通信用URI作成,AuthTokenの作成
		/// </summary>
		public YesterdayLikeUserList() {
			url = NetUtil.GetApiRequestUrl("/friend/yesterdayLikeUserList");
			//パラメータの格納
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("YesterdayLikeUserList");
			auth.SetSecretKey("YOUR_SECRET_KEY");

		}

		public YesterdayLikeUserListResponseDto ApiRequest(){
			YesterdayLikeUserListRequestDto requestDto = new YesterdayLikeUserListRequestDto();
			
			string postParam = JsonUtil.GetSerialize<YesterdayLikeUserListRequestDto>(requestDto);
			auth.SetPostData(postParam);
			string authResponse = auth.AuthRequest();
			
			// A null reply is passed on as null, so callers must check before reading
			// likeUserList.
			if (authResponse == null) {
				return null;
			}
			
			YesterdayLikeUserListResponseDto responseDto = JsonUtil.GetDeserialize<YesterdayLikeUserListResponseDto>(authResponse);
			return responseDto;
		}
	}
	
	public class YesterdayLikeUserListRequestDto : CommonRequestDto{

		public string remoteClass = "App_Dto_Request_Friend_YesterdayLikeUserList";
		
	}
	
	[System.Serializable]
	public class YesterdayLikeUserListResponseDto : CommonResponseDto{
		
		public List<Net.Friend.UserFriendListResponseDto> likeUserList;
		public string remoteClass = "App_Dto_Response_Friend_YesterdayLikeUserList";
	}
    

}
