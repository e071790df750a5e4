/*
 * Client for the weekly-area stage result call. The constructor sets up auth with the stageResult
 * path and the WeeklyAreaStageResult encryption label. ApiRequest copies the stage id, helper id,
 * game money and a list of StageMonsterRequestDto entries into a StageResultRequestDto. It
 * serializes that request as the body and sends it through auth. The reply is deserialized into
 * StageResultResponseDto, with item and character lists and updated user totals.
 */
using System;
using System.Collections.Generic;

namespace Net.WeeklyArea {
	public class StageResult : BaseClient {

		public StageResult() {
            url = NetUtil.GetApiRequestUrl("/weeklyArea/stageResult");
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			// The nonce is set only here, so each instance carries the nonce from the time it was
			// built.
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
            auth.EncryptModeOn("WeeklyAreaStageResult");
            auth.SetSecretKey("YOUR_SECRET_KEY");
		}
		
		public StageResultResponseDto ApiRequest(int stageId, int helpUserId, int gameMoney, List<StageMonsterRequestDto> stageMonsterList) {
			StageResultRequestDto stageResultRequestDto = new StageResultRequestDto();
			
			// Writes the requestor id to the console; nothing here adds it to the body.
			System.Console.WriteLine(NetUtil.GetAuthRequestorId());
			stageResultRequestDto.stageId = stageId;
			stageResultRequestDto.helpUserId = helpUserId;
			stageResultRequestDto.gameMoney = gameMoney;
			// The caller's list is assigned by reference, so its contents at serialization time
			// are what get sent.
			stageResultRequestDto.stageMonsterList = stageMonsterList;
			
			string postData = JsonUtil.GetSerialize(stageResultRequestDto);

			// Setting the body must happen before AuthRequest sends it.
			auth.SetPostData(postData);
			
			string response = auth.AuthRequest();

			StageResultResponseDto dto = JsonUtil.GetDeserialize<StageResultResponseDto>(response); 
			return dto;
			
		}
		
	}
}
