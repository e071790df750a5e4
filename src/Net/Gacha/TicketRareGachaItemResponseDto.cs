/*
 * Holds one item entry, id and itemId, for the TicketRareGachaResult reply.
 */
using System;

namespace Net.Gacha
{
	[Serializable]
	public class TicketRareGachaItemResponseDto : CommonResponseDto

	{
		///
		/// レスポンスDTO： App_Dto_Response_Gacha_TicketRareGachaItem
		/// 
		
		public int id;

		public int itemId;
		public string remoteClass = "App_Dto_Response_Gacha_TicketRareGachaItem";

	}
}
