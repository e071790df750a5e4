using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row giving a bossDistance int for a stage monster boss id.
	/// </summary>
	[Serializable]
	public class MasterStageMonsterBossDistanceResponseDtoMock : CommonResponseDto
	{
		public int id;

		public int stageMonsterBossId;

		public int bossDistance;

		public string remoteClass = "App_Dto_Response_Master_MasterStageMonsterBossDistance";
	}
}
