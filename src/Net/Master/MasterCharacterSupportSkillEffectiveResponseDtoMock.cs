using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row giving an int effect value for a support skill id.
	/// </summary>
	[Serializable]
	public class MasterCharacterSupportSkillEffectiveResponseDtoMock : CommonResponseDto
	{
		public int id;

		public int characterSupportSkillId;

		public int effect;

		public string remoteClass = "App_Dto_Response_Master_MasterCharacterSupportSkillEffective";
	}
}
