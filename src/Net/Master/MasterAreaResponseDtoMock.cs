using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master-data row for an area: id, name, area type id and two image names.
	/// </summary>
	[Serializable]
	public class MasterAreaResponseDtoMock : CommonResponseDto
	{
		public int id;

		public string name;

		public int areaTypeId;

		public string imageName;

		public string storyImageName;

		public string remoteClass = "App_Dto_Response_Master_MasterArea";
	}
}
