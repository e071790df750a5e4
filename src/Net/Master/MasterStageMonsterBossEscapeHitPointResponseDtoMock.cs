using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row giving a bossEscapeHitPoint int for a stage monster boss id.
	/// </summary>
	[Serializable]
	public class MasterStageMonsterBossEscapeHitPointResponseDtoMock : CommonResponseDto
	{
		public int id;

		public int stageMonsterBossId;

		public int bossEscapeHitPoint;

		public string remoteClass = "App_Dto_Response_Master_MasterStageMonsterBossEscapeHitPoint";
	}
}
