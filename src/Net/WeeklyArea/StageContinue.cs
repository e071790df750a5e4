/*
 * Client for the weekly-area stage continue call. The constructor points the inherited auth object
 * at the endpoint, turns on encryption under the WeeklyAreaStageContinue label and sets the
 * credentials. ApiRequest then builds a StageContinueRequestDto from the stage and helper ids,
 * serializes it as the body and sends it. It deserializes the reply into StageContinueResponseDto,
 * which carries userGems.
 */
using System;

namespace Net.WeeklyArea {
	public class StageContinue : BaseClient {

		public StageContinue() {
            // The URL is built first because SetUrl needs it.
            url = NetUtil.GetApiRequestUrl("/weeklyArea/stageContinue");
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
            auth.EncryptModeOn("WeeklyAreaStageContinue");
            auth.SetSecretKey("YOUR_SECRET_KEY");
		}
		
		public StageContinueResponseDto ApiRequest(int stageId, int helpUserId) {
			StageContinueRequestDto stageContinueRequestDto = new StageContinueRequestDto();
			
			// Writes the requestor id to the console; the value does not go into the request.
			System.Console.WriteLine(NetUtil.GetAuthRequestorId());
			
			stageContinueRequestDto.stageId = stageId;
			stageContinueRequestDto.helpUserId = helpUserId;
			
			string postData = JsonUtil.GetSerialize(stageContinueRequestDto);

			// Must come before AuthRequest, because the call sends whatever body auth holds at
			// that moment.
			auth.SetPostData(postData);
			
			string response = auth.AuthRequest();

			StageContinueResponseDto dto = JsonUtil.GetDeserialize<StageContinueResponseDto>(response); 
			return dto;
			
		}
		
	}
}
