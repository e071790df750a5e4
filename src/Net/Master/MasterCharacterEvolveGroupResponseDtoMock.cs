using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row for an evolve group, with a next character id, a level number,
	/// experience and game money values, plus material and evolve item group ids.
	/// </summary>
	[Serializable]
	public class MasterCharacterEvolveGroupResponseDtoMock : CommonResponseDto
	{
		public int id;

		public string name;

		public int nextCharacterId;

		public int characterLevelNum;

		public int experience;

		public int gameMoney;

		public int evolveMaterialGroupId;

		public int characterEvolveItemGroupId;

		public string remoteClass = "App_Dto_Response_Master_MasterCharacterEvolveGroup";
	}
}
