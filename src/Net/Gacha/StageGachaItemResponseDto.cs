/*
 * Holds one item entry, id and itemId, with remoteClass preset to its server DTO name.
 */
using System;

namespace Net.Gacha
{
	[Serializable]
	public class StageGachaItemResponseDto : CommonResponseDto

	{
		///
		/// レスポンスDTO：App_Dto_Response_Gacha_StageGachaItem
		/// 
		
		public int id;

		public int itemId;
		public string remoteClass = "App_Dto_Response_Gacha_StageGachaItem";

	}
}
