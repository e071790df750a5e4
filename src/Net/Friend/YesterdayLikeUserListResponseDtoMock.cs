using System;
using System.Collections.Generic;

namespace Net.Friend
{
	/// <summary>
	/// Serializable response listing users as UserFriendListResponseDtoMock entries, the same
	/// element type the friend list uses; the list is null until assigned.
	/// </summary>
	[Serializable]
	public class YesterdayLikeUserListResponseDtoMock : CommonResponseDto
	{
		public List<UserFriendListResponseDtoMock> likeUserList;

		public string remoteClass = "App_Dto_Response_Friend_YesterdayLikeUserList";
	}
}
