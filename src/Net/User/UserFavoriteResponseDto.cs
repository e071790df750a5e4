/*
 * Links a friend's user id to a character id; the login reply carries a list of these.
 */
using System;

namespace Net.User {
	[Serializable]
	public class UserFavoriteResponseDto : CommonResponseDto {
		public string remoteClass = "App_Dto_Response_User_UserFavorite";
		public int friendUserId;
		public int characterId;
	}
}
