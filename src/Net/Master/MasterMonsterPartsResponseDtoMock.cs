using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row for monster parts: name, image, description and an int effect type.
	/// </summary>
	[Serializable]
	public class MasterMonsterPartsResponseDtoMock : CommonResponseDto
	{
		public int id;

		public string name;

		public string imageName;

		public string description;

		public int effectType;

		public string remoteClass = "App_Dto_Response_Master_MasterMonsterParts";
	}
}
