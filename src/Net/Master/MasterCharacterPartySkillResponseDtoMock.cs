using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row pairing a character id with a party skill group id.
	/// </summary>
	[Serializable]
	public class MasterCharacterPartySkillResponseDtoMock : CommonResponseDto
	{
		public int id;

		public int characterPartySkillGroupId;

		public int characterId;

		public string remoteClass = "App_Dto_Response_Master_MasterCharacterPartySkill";
	}
}
