using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row tying a character id to an evolve group id and an evolve material
	/// group id.
	/// </summary>
	[Serializable]
	public class MasterCharacterEvolveResponseDtoMock : CommonResponseDto
	{
		public int id;

		public string name;

		public int evolveMaterialGroupId;

		public int characterEvolveGroupId;

		public int characterId;

		public string remoteClass = "App_Dto_Response_Master_MasterCharacterEvolve";
	}
}
