/*
 * Per-enemy response entry: a stage monster id and a flag for whether it gives an item.
 */
using System;

namespace Net.Area
{
	[Serializable]
	public class StageEnemyResponseDto : CommonResponseDto {
		public int stageMonsterId;
		public bool givingItemFlag;
		public String remoteClass = "App_Dto_Response_Area_StageEnemy";
	}
}
