/*
 * Client for the weekly-area stage give-up call. It is set up like StageContinue, but it uses the
 * stageGiveup path and the WeeklyAreaStageGiveup encryption label. ApiRequest serializes the stage
 * and helper ids, sends them through auth and deserializes the reply into StageGiveupResponseDto,
 * which has a float userAction.
 */
using System;

namespace Net.WeeklyArea {
	public class StageGiveup : BaseClient {

		public StageGiveup() {
            url = NetUtil.GetApiRequestUrl("/weeklyArea/stageGiveup");
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			// The nonce and token are fixed when the instance is built, not on each ApiRequest
			// call.
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
            auth.EncryptModeOn("WeeklyAreaStageGiveup");
            auth.SetSecretKey("YOUR_SECRET_KEY");
		}
		
		public StageGiveupResponseDto ApiRequest(int stageId, int helpUserId) {
			StageGiveupRequestDto stageGiveupRequestDto = new StageGiveupRequestDto();
			
			// Writes the requestor id to the console only; it is not part of the request.
			System.Console.WriteLine(NetUtil.GetAuthRequestorId());
			stageGiveupRequestDto.stageId = stageId;
			stageGiveupRequestDto.helpUserId = helpUserId;
			string postData = JsonUtil.GetSerialize(stageGiveupRequestDto);

			// The body is stored on auth before sending; AuthRequest reads it from there.
			auth.SetPostData(postData);
			
			string response = auth.AuthRequest();

			StageGiveupResponseDto dto = JsonUtil.GetDeserialize<StageGiveupResponseDto>(response); 
			return dto;
			
		}
		
	}
}
