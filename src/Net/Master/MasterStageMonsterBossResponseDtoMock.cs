using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row for a stage monster boss: a name and a character id.
	/// </summary>
	[Serializable]
	public class MasterStageMonsterBossResponseDtoMock : CommonResponseDto
	{
		public int id;

		public string name;

		public int characterId;

		public string remoteClass = "App_Dto_Response_Master_MasterStageMonsterBoss";
	}
}
