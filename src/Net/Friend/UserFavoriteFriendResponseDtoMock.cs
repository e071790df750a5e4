/*
 * Serializable response for one friend's favorite state: the friend's user id, an int status and a
 * bool favorite flag.
 */
using System;

namespace Net.Friend
{
	[Serializable]
	public class UserFavoriteFriendResponseDtoMock : CommonResponseDto
	{
		public int friendUserId;

		public int status;

		public bool favoriteFlag;

		public string remoteClass = "App_Dto_Response_Friend_UserFavoriteFriend";
	}
}
