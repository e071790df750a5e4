/*
 * Serializable response whose only field of its own is the fixed remote class name.
 */
using System;

namespace Net.Friend
{
	[Serializable]
	public class ReleaseResultResponseDtoMock : CommonResponseDto
	{
		public string remoteClass = "App_Dto_Response_Friend_ReleaseResult";
	}
}
