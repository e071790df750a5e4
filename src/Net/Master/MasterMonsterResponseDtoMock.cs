using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row for a monster, with attribute, active type, combat stats, movement
	/// and timing values, scale, an image name and the placement of its monster parts.
	/// </summary>
	[Serializable]
	public class MasterMonsterResponseDtoMock : CommonResponseDto
	{
		public int id;

		public string name;

		public int attributeId;

		public int activeType;

		public int hitPoint;

		public int attack;

		public int defense;

		public int speed;

		public int height;

		public int attackSpeed;

		public int flying_distance;

		public int jump;

		public int jumpTime;

		public int distance;

		public int attackTime;

		public int scale;

		public string imageName;

		/// <summary>
		/// The position, rotation and scale of the parts are all ints, so nothing here can hold
		/// fractional values.
		/// </summary>
		public int monsterPartsXPosition;

		public int monsterPartsYPosition;

		public int monsterPartsRotate;

		public int monsterPartsScale;

		public string remoteClass = "App_Dto_Response_Master_MasterMonster";
	}
}
