/*
 * Serializable event-area stage start response. Its stageMonsterList resolves to
 * Net.EventArea.StageMonsterResponseDtoMock because it is in the same namespace.
 */
using System;
using System.Collections.Generic;

namespace Net.EventArea
{
	[Serializable]
	public class StageStartResponseDtoMock : CommonResponseDto
	{
		public int limitGameMoney;
		public int timeBonusType;
		public float userAction;
		public List<StageMonsterResponseDtoMock> stageMonsterList;
		public string remoteClass = "App_Dto_Response_EventArea_StageStart";
	}
}
