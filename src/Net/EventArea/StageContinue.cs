/*
 * Tells the event-area API that the player continues a stage. The constructor configures the
 * inherited auth object with the "EventAreaStageContinue" encryption mode. ApiRequest logs the
 * requestor id to the console, posts the stage and helper ids, and deserializes the reply into the
 * user's gem count.
 */
using System;

namespace Net.EventArea
{
	/// <summary>
	/// イベントエリアゲームコンティニュー用クラス
	/// </summary>
	public class StageContinue : BaseClient
	{
		public StageContinue ()
		{
			this.url = NetUtil.GetApiRequestUrl ("/eventArea/stageContinue");
			
			this.auth.SetMethod ("POST");
			this.auth.SetUrl (this.url);
			this.auth.SetAppId ("YOUR_APP_ID");
			this.auth.SetAuthNonce (NetUtil.GetNonce ());
			this.auth.SetAuthVersion ("1.0");
			this.auth.SetAuthToken (NetUtil.GetAuthToken ());
			this.auth.EncryptModeOn ("EventAreaStageContinue");
			this.auth.SetSecretKey ("YOUR_SECRET_KEY");
		}

		/// <summary>
		/// Apis the request.
		/// </summary>
		/// <returns>The request.</returns>
		public StageContinueResponseDto ApiRequest (int stageId, int helpUserId)
		{
			Console.WriteLine(NetUtil.GetAuthRequestorId());
			StageContinueRequestDto requestDto = new StageContinueRequestDto();
			requestDto.stageId = stageId;
			requestDto.helpUserId = helpUserId;

			string jsonObject = JsonUtil.GetSerialize<StageContinueRequestDto> (requestDto);
			auth.SetPostData (jsonObject);
			
			// There is no null check here, so whatever AuthRequest returns goes straight to
			// GetDeserialize.
			string result = auth.AuthRequest ();
			StageContinueResponseDto responseDto;
			responseDto = JsonUtil.GetDeserialize<StageContinueResponseDto> (result);
			return responseDto;
		}
	}
}
