/*
 * Client for continuing a stage. The constructor configures the inherited Auth, and ApiRequest
 * puts the stage and helper ids into a StageContinueRequestDto, posts it as JSON and deserializes
 * the reply, whose userGems field carries the gem count from the server. The requestor id in the
 * body comes from the base request constructor.
 */
using System;

namespace Net.Area
{
	public class StageContinue : BaseClient{
		public StageContinue(){
			url = NetUtil.GetApiRequestUrl("/area/stageContinue");
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId (Common.AppId);
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion (Common.AuthVersion);	
			
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("StageContinue");
			auth.SetSecretKey (Common.SecretKey);
		}
		
		public StageContinueResponseDto ApiRequest (int stageId, int helpUserId) {
				StageContinueRequestDto stageContinueRequestDto = new StageContinueRequestDto ();

				// 署名情報の作成と送信
				System.Console.WriteLine (NetUtil.GetAuthRequestorId ());
				stageContinueRequestDto.stageId = stageId;
				stageContinueRequestDto.helpUserId = helpUserId;
				string jsonDataByte = JsonUtil.GetSerialize<StageContinueRequestDto> (stageContinueRequestDto);
				auth.SetPostData (jsonDataByte);
				string result = auth.AuthRequest ();

				StageContinueResponseDto resultDto = JsonUtil.GetDeserialize<StageContinueResponseDto> (result);
				return resultDto;
		}
	}
}
