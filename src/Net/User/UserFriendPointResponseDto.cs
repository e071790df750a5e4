/*
 * Carries the user's friend point total, which is nested in the login reply.
 */
using System;

namespace Net.User {
	[Serializable]
	public class UserFriendPointResponseDto : CommonResponseDto {
		public string remoteClass = "App_Dto_Response_User_UserFriendPoint";
		public int friendPoint;
	}
}
