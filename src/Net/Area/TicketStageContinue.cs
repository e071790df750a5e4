/*
 * Requests a ticket-based continue for an area stage and returns the user's ticket count from the
 * reply. The constructor prepares the inherited auth object with the endpoint, credentials, a
 * nonce and the TicketStageContinue label. ApiRequest serializes the stage and helper ids, posts
 * them through auth and deserializes the answer.
 */
using System;

namespace Net.Area
{
	public class TicketStageContinueRequestDto : CommonRequestDto
	{
		public new string remoteClass = "App_Dto_Request_Area_TicketStageContinue";
		public int stageId;
		public int helpUserId;
	}

	[Serializable]
	public class TicketStageContinueResponseDto : CommonResponseDto
	{
		public new string remoteClass = "App_Dto_Response_Area_TicketStageContinue";
		public int ticketCount;
	}

	/// <summary>
	/// エリアステージチケットコンティニュー 
	/// </summary>
	public class TicketStageContinue : BaseClient
	{
		public TicketStageContinue ()
		{
			url = NetUtil.GetApiRequestUrl ("/area/ticketStageContinue");

			auth.SetMethod ("POST");
			auth.SetUrl (url);
			auth.SetAppId ("YOUR_APP_ID");
			auth.SetAuthNonce (NetUtil.GetNonce ());
			auth.SetAuthVersion ("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("TicketStageContinue");
			auth.SetSecretKey("YOUR_SECRET_KEY");
		}

		public TicketStageContinueResponseDto ApiRequest (int stageId, int helpUserId)
		{
			TicketStageContinueRequestDto requestDto = new TicketStageContinueRequestDto ();
			// Prints the requestor id to the console; it is not put into the request DTO.
			Console.WriteLine (NetUtil.GetAuthRequestorId ());
			requestDto.stageId = stageId;
			requestDto.helpUserId = helpUserId;
			string requestJson = JsonUtil.GetSerialize (requestDto);
			// SetPostData has to run before AuthRequest so that the request carries this DTO's
			// JSON.
			auth.SetPostData (requestJson);
			string responseJson = auth.AuthRequest ();
			TicketStageContinueResponseDto responseDto = JsonUtil.GetDeserialize<TicketStageContinueResponseDto> (responseJson);
			return responseDto;
		}
	}
}
