/*
 * Serializable response for a character evolution: the resulting user character's ids, level,
 * experience, parts and status, plus a game money value.
 */
using System;

namespace Net.Character
{
	[Serializable]
	public class EvolutionResultResponseDtoMock : CommonResponseDto
	{
		public int userCharacterId;
		public int userItemId;
		public int characterId;
		public int characterLevelNum;
		public int characterLevelExperience;
		public int characterPartsId;
		public int status;
		public int gameMoney;
		public string remoteClass = "App_Dto_Response_Character_EvolutionResult";
	}
}
