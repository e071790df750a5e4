/*
 * Holds one item entry, id and itemId, for the RareGachaResult reply.
 */
using System;

namespace Net.Gacha
{
	[Serializable]
	public class RareGachaItemResponseDto : CommonResponseDto

	{
		///
		/// レスポンスDTO： App_Dto_Response_Gacha_RareGachaItem
		/// 
		
		public int id;

		public int itemId;
		public string remoteClass = "App_Dto_Response_Gacha_RareGachaItem";

	}
}
