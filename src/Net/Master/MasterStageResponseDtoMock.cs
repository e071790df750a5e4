using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row for a stage, with area, monster group and difficulty group ids,
	/// action use, distance, experience and money values, image names, a next stage id, status and
	/// attribute.
	/// </summary>
	[Serializable]
	public class MasterStageResponseDtoMock : CommonResponseDto
	{
		public int id;

		public string name;

		public int areaId;

		public int stageMonsterGroupId;

		public int stageDifficultyGroupId;

		public int useAction;

		public int distance;

		public int stageExperience;

		public int giveGameMoney;

		public int limitGameMoney;

		public string groundImageName;

		public string backImageName;

		public string skyImageName;

		/// <summary>
		/// A plain int; nothing here checks that it matches an existing stage.
		/// </summary>
		public int nextStageId;

		public int status;

		public int attributeId;

		public string storyImageName;

		public string remoteClass = "App_Dto_Response_Master_MasterStage";
	}
}
