using System;

namespace Net.Gacha
{
	/// <summary>
	/// Serializable record of one character from a rare gacha draw; its fields match
	/// NormalGachaCharacterResponseDtoMock one for one, and only the remote class name differs.
	/// </summary>
	[Serializable]
	public class RareGachaCharacterResponseDtoMock : CommonResponseDto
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

		public string remoteClass = "App_Dto_Response_Gacha_RareGachaCharacter";
	}
}
