/*
 * Serializable bonus-area give-up response with a float userAction; it has the same fields as the
 * Net.Area version.
 */
using System;

namespace Net.BonusArea
{
	[Serializable]
	public class StageGiveupResponseDtoMock : CommonResponseDto
	{
		public float userAction;
		public string remoteClass = "App_Dto_Response_BonusArea_StageGiveup";
	}
}
