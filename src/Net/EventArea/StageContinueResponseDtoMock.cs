/*
 * Serializable event-area continue response that carries the user's gem count.
 */
using System;

namespace Net.EventArea
{
	[Serializable]
	public class StageContinueResponseDtoMock : CommonResponseDto
	{
		public int userGems;
		public string remoteClass = "App_Dto_Response_EventArea_StageContinue";
	}
}
