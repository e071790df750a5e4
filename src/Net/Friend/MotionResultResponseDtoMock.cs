/*
 * Serializable response that adds only its fixed remote class name to the inherited fields.
 */
using System;

namespace Net.Friend
{
	[Serializable]
	public class MotionResultResponseDtoMock : CommonResponseDto
	{
		public string remoteClass = "App_Dto_Response_Friend_MotionResult";
	}
}
