/*
 * Starts an event-area stage on the server. The constructor configures the inherited auth object
 * with the "EventAreaStageStart" encryption mode. ApiRequest logs the requestor id, posts the
 * stage and helper ids, and deserializes the reply, which carries a money limit, a time bonus
 * type, userAction and the stage's monster list.
 */
using System;

namespace Net.EventArea
{
	/// <summary>
	/// イベントエリアゲームスタートクラス
	/// </summary>
	public class StageStart : BaseClient
	{
		public StageStart ()
		{
			this.url = NetUtil.GetApiRequestUrl ("/eventArea/stageStart");
			
			this.auth.SetMethod ("POST");
			this.auth.SetUrl (this.url);
			this.auth.SetAppId ("YOUR_APP_ID");
			this.auth.SetAuthNonce (NetUtil.GetNonce ());
			this.auth.SetAuthVersion ("1.0");
			this.auth.SetAuthToken (NetUtil.GetAuthToken ());
			this.auth.EncryptModeOn ("EventAreaStageStart");
			this.auth.SetSecretKey ("YOUR_SECRET_KEY");
		}

		/// <summary>
		/// Apis the request.
		/// </summary>
		/// <returns>The request.</returns>
		public StageStartResponseDto ApiRequest (int stageId, int helpUserId)
		{
			Console.WriteLine(NetUtil.GetAuthRequestorId());
			StageStartRequestDto requestDto = new StageStartRequestDto();
			requestDto.stageId = stageId;
			requestDto.helpUserId = helpUserId;

			string jsonObject = JsonUtil.GetSerialize<StageStartRequestDto> (requestDto);
			auth.SetPostData (jsonObject);

			// No null check comes before deserialization here.
			string result = auth.AuthRequest ();
			StageStartResponseDto responseDto;
			responseDto = JsonUtil.GetDeserialize<StageStartResponseDto> (result);
			return responseDto;
		}
	}
}
