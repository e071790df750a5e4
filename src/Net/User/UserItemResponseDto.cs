/*
 * Links a user item's own id to its item id; lists of these appear in the login and attribute
 * replies.
 */
using System;

namespace Net.User {
	[Serializable]
	public class UserItemResponseDto : CommonResponseDto {
		public string remoteClass = "App_Dto_Response_User_UserItem";
		public int id;
		public int itemId;
	}
}
