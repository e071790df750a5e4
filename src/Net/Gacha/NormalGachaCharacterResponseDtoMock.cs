using System;

namespace Net.Gacha
{
	/// <summary>
	/// Serializable record of one character given by a normal gacha draw, with user-side ids,
	/// level, experience, parts, an int status and a bool new flag.
	/// </summary>
	[Serializable]
	public class NormalGachaCharacterResponseDtoMock : CommonResponseDto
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

		public string remoteClass = "App_Dto_Response_Gacha_NormalGachaCharacter";
	}
}
