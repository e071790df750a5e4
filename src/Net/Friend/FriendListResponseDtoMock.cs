/*
 * Serializable friend-list response that wraps a list of per-friend entries, with a fixed remote
 * class name.
 */
using System;
using System.Collections.Generic;

namespace Net.Friend
{
	[Serializable]
	public class FriendListResponseDtoMock : CommonResponseDto
	{
		public List<UserFriendListResponseDtoMock> userFriendList;

		public string remoteClass = "App_Dto_Response_Friend_FriendList";
	}
}
