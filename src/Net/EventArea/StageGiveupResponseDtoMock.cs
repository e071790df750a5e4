/*
 * Serializable event-area give-up response with a float userAction value.
 */
using System;

namespace Net.EventArea
{
	[Serializable]
	public class StageGiveupResponseDtoMock : CommonResponseDto
	{
		public float userAction;
		public string remoteClass = "App_Dto_Response_EventArea_StageGiveup";
	}
}
