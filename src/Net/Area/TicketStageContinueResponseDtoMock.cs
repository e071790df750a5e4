/*
 * Serializable response for a ticket stage continue; it returns the ticket count.
 */
using System;

namespace Net.Area
{
	[Serializable]
	public class TicketStageContinueResponseDtoMock : CommonResponseDto
	{
		public int ticketCount;
		public string remoteClass = "App_Dto_Response_Area_TicketStageContinue";
	}
}
