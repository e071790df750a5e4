using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row that names a tutorial entry by id and name.
	/// </summary>
	[Serializable]
	public class MasterTutorialResponseDtoMock : CommonResponseDto
	{
		public int id;

		public string name;

		public string remoteClass = "App_Dto_Response_Master_MasterTutorial";
	}
}
