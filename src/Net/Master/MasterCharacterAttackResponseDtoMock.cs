using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master-data row describing a character attack: attribute and type, image,
	/// timing, size and motion values, and four flags.
	/// </summary>
	[Serializable]
	public class MasterCharacterAttackResponseDtoMock : CommonResponseDto
	{
		public int id;

		public string name;

		public int attributeId;

		public int attackType;

		public string imageName;

		public int wait;

		public int distance;

		public int frame;

		public int width;

		public int height;

		public int speed;

		public int jump;

		public int scale;

		/// <summary>
		/// The flags are ints, not bools, so nothing here limits them to 0 or 1.
		/// </summary>
		public int addtionFlag;

		public int rotateFlag;

		public int moveRotateFlag;

		public int sizeChangeFlag;

		public string remoteClass = "App_Dto_Response_Master_MasterCharacterAttack";
	}
}
