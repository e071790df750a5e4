/*
 * The request is empty apart from its remoteClass string; the response holds userFriendList, a
 * list of UserFriendListResponseDto entries.
 */
using System;
using System.Collections.Generic;

namespace Net.Friend
{
	/// <summary>
	/// フレンドリスト送信 Request用Class
	/// </summary>
	public class FriendListRequestDto : CommonRequestDto
	{
		public String remoteClass = "App_Dto_Request_Friend_FriendList";
	}
		
	/// <summary>
	/// フレンドリスト送信 Response用Class
	/// </summary>
	[Serializable]
	public class FriendListResponseDto : CommonResponseDto
	{
		public List<UserFriendListResponseDto> userFriendList;
		public String remoteClass = "App_Dto_Response_Friend_FriendList";
	}
}
