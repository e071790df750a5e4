/*
 * Client for the weekly-area stage start call. The constructor sets up auth with the stageStart
 * path and the WeeklyAreaStageStart encryption label. ApiRequest sends the stage and helper ids as
 * a serialized StageStartRequestDto. It deserializes the reply into StageStartResponseDto, whose
 * monster list carries the keys that StageResult later sends back as StageMonsterRequestDto
 * entries.
 */
using System;

namespace Net.WeeklyArea {
	public class StageStart : BaseClient {

		public StageStart() {
            // The URL must exist before SetUrl reads it a few lines below.
            url = NetUtil.GetApiRequestUrl("/weeklyArea/stageStart");
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
            auth.EncryptModeOn("WeeklyAreaStageStart");
            auth.SetSecretKey("YOUR_SECRET_KEY");
		}
		
		public StageStartResponseDto ApiRequest(int stageId, int helpUserId) {
			StageStartRequestDto stageStartRequestDto = new StageStartRequestDto();
			
			// Writes the requestor id to the console; it has no effect on the request.
			System.Console.WriteLine(NetUtil.GetAuthRequestorId());
			stageStartRequestDto.stageId = stageId;
			stageStartRequestDto.helpUserId = helpUserId;
			string postData = JsonUtil.GetSerialize(stageStartRequestDto);

			// The body has to be in place before AuthRequest runs.
			auth.SetPostData(postData);
			
			string response = auth.AuthRequest();

			StageStartResponseDto dto = JsonUtil.GetDeserialize<StageStartResponseDto>(response); 
			return dto;
			
		}
		
	}
}
