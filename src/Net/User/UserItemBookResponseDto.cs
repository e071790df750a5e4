/*
 * Pairs an item id with a status value, under a fixed type tag.
 */
using System;

namespace Net.User {
	[Serializable]
	public class UserItemBookResponseDto : CommonResponseDto {
		public string remoteClass = "App_Dto_Response_User_UserItemBook";
		public int itemId;
		public int status;
	}
}
