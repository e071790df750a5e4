using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row for a character skill, with attribute, attack type, power, image
	/// frame size, description, and the same four int flags the attack row carries.
	/// </summary>
	[Serializable]
	public class MasterCharacterSkillResponseDtoMock : CommonResponseDto
	{
		public int id;

		public string name;

		public int attributeId;

		public int attackType;

		public int power;

		public string imageName;

		public int frame;

		public int width;

		public int height;

		public string description;

		public int addtionFlag;

		public int rotateFlag;

		public int moveRotateFlag;

		public int sizeChangeFlag;

		public string remoteClass = "App_Dto_Response_Master_MasterCharacterSkill";
	}
}
