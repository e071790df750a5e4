/*
 * Serializable response for touching a friend's character; it returns a single friendPoint value.
 */
using System;

namespace Net.Friend
{
	[Serializable]
	public class FriendCharacterTouchResponseDtoMock : CommonResponseDto
	{
		public int friendPoint;
		public string remoteClass = "App_Dto_Response_Friend_FriendCharacterTouch";
	}
}
