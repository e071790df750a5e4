/*
 * A serializable record pairing a character id with a status value, under a fixed type tag.
 */
using System;

namespace Net.User {
	[Serializable]
	public class UserCharacterBookResponseDto : CommonResponseDto {
		public string remoteClass = "App_Dto_Response_User_UserCharacterBook";
		public int characterId;
		public int status;
	}
}
