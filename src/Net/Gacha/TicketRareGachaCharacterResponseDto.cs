/*
 * Holds one character entry as public fields, used in the givingCharacterList of the
 * TicketRareGachaResult reply.
 */
using System;

namespace Net.Gacha
{
	[Serializable]
	public class TicketRareGachaCharacterResponseDto : CommonResponseDto

	{
		///
		/// レスポンスDTO：App_Dto_Response_Gacha_TicketRareGachaCharacter
		/// 
		
		public int id;

		public int userItemId;

		public int userCharacterId;

		public int characterId;

		public int characterLevelNum;

		public int characterLevelExperience;

		public int characterPartsId;

		public int status;

		public bool newFlag;
		public string remoteClass = "App_Dto_Response_Gacha_TicketRareGachaCharacter";

	}
}
