using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row that names a character evolve item group by id and name.
	/// </summary>
	[Serializable]
	public class MasterCharacterEvolveItemGroupResponseDtoMock : CommonResponseDto
	{
		public int id;

		public string name;

		public string remoteClass = "App_Dto_Response_Master_MasterCharacterEvolveItemGroup";
	}
}
