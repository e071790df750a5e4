using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row for a stage monster group, with min and max monster limits as ints.
	/// </summary>
	[Serializable]
	public class MasterStageMonsterGroupResponseDtoMock : CommonResponseDto
	{
		public int id;

		public string name;

		public int minMonsterLimit;

		public int maxMonsterLimit;

		public string remoteClass = "App_Dto_Response_Master_MasterStageMonsterGroup";
	}
}
