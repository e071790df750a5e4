/*
 * Holds one item entry, id and itemId, used by NormalGachaResult and StageGachaData replies.
 */
using System;

namespace Net.Gacha
{
	[Serializable]
	public class NormalGachaItemResponseDto : CommonResponseDto

	{
		///
		/// レスポンスDTO： App_Dto_Response_Gacha_NormalGachaItem
		/// 
		
		public int id;

		public int itemId;
		public string remoteClass = "App_Dto_Response_Gacha_NormalGachaItem";

	}
}
