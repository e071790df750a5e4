using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row for one monster entry in a stage monster group, holding monster,
	/// parts, boss and type ids, a distance range, a rate, an experience range and drop settings.
	/// </summary>
	[Serializable]
	public class MasterStageMonsterResponseDtoMock : CommonResponseDto
	{
		public int id;

		public string name;

		public int stageMonsterGroupId;

		public int monsterId;

		public int monsterPartsId;

		public int stageMonsterBossId;

		public int stageMonsterTypeId;

		/// <summary>
		/// Each min and max pair is stored as given; nothing here checks its order.
		/// </summary>
		public int minDistance;

		public int maxDistance;

		public int rate;

		public int minGivingExperience;

		public int maxGivingExperience;

		public int dropType;

		public int dropItemId;

		public int dropCharacterId;

		public int dropAmount;

		public int dropRate;

		public int dropCharacterLevelNum;

		public int dropCharacterLevelExperience;

		public int orderNum;

		public string remoteClass = "App_Dto_Response_Master_MasterStageMonster";
	}
}
