using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row for an item: name, item category id, image name and description.
	/// </summary>
	[Serializable]
	public class MasterItemResponseDtoMock : CommonResponseDto
	{
		public int id;

		public string name;

		public int itemCategoryId;

		public string imageName;

		public string description;

		public string remoteClass = "App_Dto_Response_Master_MasterItem";
	}
}
