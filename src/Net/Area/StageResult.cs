/*
 * Client that reports a finished stage. The constructor configures the inherited Auth. ApiRequest
 * copies stage id, helper id, game money and the monster list into a StageResultRequestDto,
 * serializes it to JSON and posts it, then parses the reply into a StageResultResponseDto.
 */
using System.Collections.Generic;
using System;

namespace Net.Area
{
	public class StageResult : BaseClient{
		public StageResult(){
			url = NetUtil.GetApiRequestUrl("/area/stageResult");
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId (Common.AppId);
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion (Common.AuthVersion);	
			
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("StageResult");
			auth.SetSecretKey (Common.SecretKey);
		}
		
		public StageResultResponseDto ApiRequest (int stageId, int helpUserId, int gameMoney , List<StageMonsterRequestDto> stageMonsterList) {
				StageResultRequestDto stageResultRequestDto = new StageResultRequestDto ();

				// 署名情報の作成と送信
				System.Console.WriteLine (NetUtil.GetAuthRequestorId ());
				stageResultRequestDto.stageId = stageId;
				stageResultRequestDto.helpUserId = helpUserId;
				stageResultRequestDto.gameMoney = gameMoney;
				// The list is assigned by reference, so it is serialized as it stands at the
				// GetSerialize call below; each element goes out as a JSON object with its key and
				// remoteClass.
				stageResultRequestDto.stageMonsterList = stageMonsterList;
				
				string jsonDataByte = JsonUtil.GetSerialize<StageResultRequestDto> (stageResultRequestDto);
				auth.SetPostData (jsonDataByte);
				string result = auth.AuthRequest ();
				StageResultResponseDto resultDto = JsonUtil.GetDeserialize<StageResultResponseDto> (result);
				return resultDto;
		}
	}
}
