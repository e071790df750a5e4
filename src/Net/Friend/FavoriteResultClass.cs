/*
 * Each FavoriteResultFriendRequestDto pairs a friend user id with a favorite flag, and
 * FavoriteResultRequestDto carries a list of them; the response returns a list of
 * UserFavoriteFriendResponseDto under userFrinedList.
 */
using System;
using System.Collections.Generic;

namespace Net.Friend
{
	/// <summary>
	/// フレンド Request用Class
	/// </summary>
	public class FavoriteResultFriendRequestDto : CommonRequestDto
	{
		public int friendUserId;
		public bool favoriteFlag;
		public String remoteClass = "App_Dto_Request_Friend_FavoriteResultFriend";
	}

	public class FavoriteResultRequestDto : CommonRequestDto
	{
		public List<FavoriteResultFriendRequestDto> favoriteResultFriendList;
		public String remoteClass = "App_Dto_Request_Friend_FavoriteResult";
	}

	[Serializable]
	public class FavoriteResultResponseDto : CommonResponseDto
	{
		public List<UserFavoriteFriendResponseDto> userFrinedList;
		public String remoteClass = "App_Dto_Response_Friend_FavoriteResult";
	}
}
