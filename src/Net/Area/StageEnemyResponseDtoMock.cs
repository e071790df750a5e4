/*
 * Serializable response that gives a stage monster id and a flag for whether it gives an item.
 */
using System;

namespace Net.Area
{
	[Serializable]
	public class StageEnemyResponseDtoMock : CommonResponseDto
	{
		public int stageMonsterId;
		public bool givingItemFlag;
		public string remoteClass = "App_Dto_Response_Area_StageEnemy";
	}
}
