using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row for a party skill group, with a name, an int power and a
	/// description.
	/// </summary>
	[Serializable]
	public class MasterCharacterPartySkillGroupResponseDtoMock : CommonResponseDto
	{
		public int id;

		public string name;

		public int power;

		public string description;

		public string remoteClass = "App_Dto_Response_Master_MasterCharacterPartySkillGroup";
	}
}
