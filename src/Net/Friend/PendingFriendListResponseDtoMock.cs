/*
 * Serializable response wrapping a list of pending-friend entries; the list has no initializer, so
 * it is null until assigned and readers must check it.
 */
using System;
using System.Collections.Generic;

namespace Net.Friend
{
	[Serializable]
	public class PendingFriendListResponseDtoMock : CommonResponseDto
	{
		public List<UserPendingFriendResponseDtoMock> pendingFriendList;

		public string remoteClass = "App_Dto_Response_Friend_PendingFriendList";
	}
}
