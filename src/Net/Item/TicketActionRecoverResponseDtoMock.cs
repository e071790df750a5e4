using System;

namespace Net.Item
{
	/// <summary>
	/// Serializable response returning an int ticket count, where ActionRecoverResponseDtoMock
	/// returns chargeMoney.
	/// </summary>
	[Serializable]
	public class TicketActionRecoverResponseDtoMock : CommonResponseDto
	{
		public int ticketCount;

		public string remoteClass = "App_Dto_Response_Item_TicketActionRecover";
	}
}
