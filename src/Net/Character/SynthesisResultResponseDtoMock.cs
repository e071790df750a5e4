/*
 * Serializable synthesis response. Its status field is named resultStatus, unlike the status field
 * in the other character DTOs here.
 */
using System;

namespace Net.Character
{
	[Serializable]
	public class SynthesisResultResponseDtoMock : CommonResponseDto
	{
		public int userCharacterId;
		public int userItemId;
		public int characterId;
		public int characterLevelNum;
		public int characterLevelExperience;
		public int characterPartsId;
		public int resultStatus;
		public int gameMoney;
		public string remoteClass = "App_Dto_Response_Character_SynthesisResult";
	}
}
