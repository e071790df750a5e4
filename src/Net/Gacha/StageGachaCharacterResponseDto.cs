/*
 * Holds one character entry as public fields, with remoteClass preset to the matching server DTO
 * name.
 */
using System;

namespace Net.Gacha
{
	[Serializable]
	public class StageGachaCharacterResponseDto : CommonResponseDto

	{
		///
		/// レスポンスDTO：App_Dto_Response_Gacha_StageGachaCharacter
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
		public string remoteClass = "App_Dto_Response_Gacha_StageGachaCharacter";

	}
}
