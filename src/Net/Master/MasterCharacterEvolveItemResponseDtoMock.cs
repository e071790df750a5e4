using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row for one evolve item; its characterEvolveItemGroupId is an int of the
	/// kind that MasterCharacterEvolveItemGroupResponseDtoMock uses as its id.
	/// </summary>
	[Serializable]
	public class MasterCharacterEvolveItemResponseDtoMock : CommonResponseDto
	{
		public int id;

		public int characterEvolveItemGroupId;

		public int itemId;

		public string imageName;

		public string description;

		public string remoteClass = "App_Dto_Response_Master_MasterCharacterEvolveItem";
	}
}
