using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row that names a character level group by id and name.
	/// </summary>
	[Serializable]
	public class MasterCharacterLevelGroupResponseDtoMock : CommonResponseDto
	{
		public int id;

		public string name;

		public string remoteClass = "App_Dto_Response_Master_MasterCharacterLevelGroup";
	}
}
