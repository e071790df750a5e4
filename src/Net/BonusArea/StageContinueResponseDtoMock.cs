/*
 * Serializable bonus-area continue response that carries the user's gem count; it has the same
 * fields as the Net.Area version.
 */
using System;

namespace Net.BonusArea
{
	[Serializable]
	public class StageContinueResponseDtoMock : CommonResponseDto
	{
		public int userGems;
		public string remoteClass = "App_Dto_Response_BonusArea_StageContinue";
	}
}
