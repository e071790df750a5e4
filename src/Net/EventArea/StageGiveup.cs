/*
 * Reports giving up an event-area stage. The constructor sets up the inherited auth object with
 * the "EventAreaStageGiveup" encryption mode and a nonce fetched once. ApiRequest logs the
 * requestor id, posts the stage and helper ids, and returns the deserialized reply, which carries
 * userAction.
 */
using System;

namespace Net.EventArea
{
	/// <summary>
	/// イベントエリアゲームギブアップ用クラス
	/// </summary>
	public class StageGiveup : BaseClient
	{
		public StageGiveup ()
		{
			this.url = NetUtil.GetApiRequestUrl ("/eventArea/stageGiveup");
			
			this.auth.SetMethod ("POST");
			this.auth.SetUrl (this.url);
			this.auth.SetAppId ("YOUR_APP_ID");
			this.auth.SetAuthNonce (NetUtil.GetNonce ());
			this.auth.SetAuthVersion ("1.0");
			this.auth.SetAuthToken (NetUtil.GetAuthToken ());
			this.auth.EncryptModeOn ("EventAreaStageGiveup");
			this.auth.SetSecretKey ("YOUR_SECRET_KEY");
		}

		/// <summary>
		/// Apis the request.
		/// </summary>
		/// <returns>The request.</returns>
		public StageGiveupResponseDto ApiRequest (int stageId, int helpUserId)
		{
			Console.WriteLine(NetUtil.GetAuthRequestorId());
			StageGiveupRequestDto requestDto = new StageGiveupRequestDto();
			requestDto.stageId = stageId;
			requestDto.helpUserId = helpUserId;

			string jsonObject = JsonUtil.GetSerialize<StageGiveupRequestDto> (requestDto);
			// The body is set on auth before AuthRequest is called; as in StageContinue, the
			// result is deserialized without a null check.
			auth.SetPostData (jsonObject);
			
			string result = auth.AuthRequest ();
			StageGiveupResponseDto responseDto;
			responseDto = JsonUtil.GetDeserialize<StageGiveupResponseDto> (result);
			return responseDto;
		}
	}
}
