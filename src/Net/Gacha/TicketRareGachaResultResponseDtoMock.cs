using System;
using System.Collections.Generic;

namespace Net.Gacha
{
	/// <summary>
	/// Serializable ticket rare gacha result: lists of given items and characters, null until
	/// assigned, plus an int ticket count in place of a money value.
	/// </summary>
	[Serializable]
	public class TicketRareGachaResultResponseDtoMock : CommonResponseDto
	{
		public List<TicketRareGachaItemResponseDtoMock> givingItemList;

		public List<TicketRareGachaCharacterResponseDtoMock> givingCharacterList;

		public int ticketCount;

		public string remoteClass = "App_Dto_Response_Gacha_TicketRareGachaResult";
	}
}
