using System;

namespace Net.Gacha
{
	/// <summary>
	/// Serializable record of one character from a stage gacha draw, with the same fields as the
	/// normal and rare gacha character records.
	/// </summary>
	[Serializable]
	public class StageGachaCharacterResponseDtoMock : CommonResponseDto
	{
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
