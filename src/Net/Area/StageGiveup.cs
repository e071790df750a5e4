/*
 * Client for giving up a stage, built the same way as StageContinue. The constructor configures
 * the inherited Auth with the give-up URL and encryption label. ApiRequest posts stage and helper
 * ids as JSON, then parses the reply into a StageGiveupResponseDto holding a float userAction.
 */
using System;

namespace Net.Area
{
	public class StageGiveup : BaseClient{
		public StageGiveup(){
			url = NetUtil.GetApiRequestUrl("/area/stageGiveup");
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId (Common.AppId);
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion (Common.AuthVersion);	
			
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("StageGiveup");
			auth.SetSecretKey (Common.SecretKey);
		}
		
		public StageGiveupResponseDto ApiRequest (int stageId, int helpUserId) {
				StageGiveupRequestDto stageGiveupRequestDto = new StageGiveupRequestDto ();

				// 署名情報の作成と送信
				System.Console.WriteLine (NetUtil.GetAuthRequestorId ());
				stageGiveupRequestDto.stageId = stageId;
				stageGiveupRequestDto.helpUserId = helpUserId;
				string jsonDataByte = JsonUtil.GetSerialize<StageGiveupRequestDto> (stageGiveupRequestDto);
				auth.SetPostData (jsonDataByte);
				string result = auth.AuthRequest ();

				StageGiveupResponseDto resultDto = JsonUtil.GetDeserialize<StageGiveupResponseDto> (result);
				return resultDto;
		}
	}
}
