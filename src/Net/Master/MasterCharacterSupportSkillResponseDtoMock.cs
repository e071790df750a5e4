using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row for a support skill: attribute, attack type, power, image and
	/// description.
	/// </summary>
	[Serializable]
	public class MasterCharacterSupportSkillResponseDtoMock : CommonResponseDto
	{
		public int id;

		public string name;

		public int attributeId;

		public int attackType;

		public int power;

		/// <summary>
		/// An int flag; rows of MasterCharacterSupportSkillEffectiveResponseDtoMock carry a
		/// matching characterSupportSkillId field.
		/// </summary>
		public int skillEffectiveFlag;

		public string imageName;

		public string description;

		public string remoteClass = "App_Dto_Response_Master_MasterCharacterSupportSkill";
	}
}
