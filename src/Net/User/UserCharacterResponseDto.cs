/*
 * One owned character from the server: its own id, user item id, character and parts ids, level,
 * experience, status, sort order and two flags.
 */
using System;

namespace Net.User {
	[Serializable]
	public class UserCharacterResponseDto : CommonResponseDto {
		public string remoteClass = "App_Dto_Response_User_UserCharacter";
		public int id;
		public int userItemId;
		public int characterId;
		public int characterLevelNum;
		public int characterLevelExperience;
		public int characterPartsId;
		public int status;
		public int orderNum;
		public bool favoriteFlag;
		public bool newFlag;
	}
}
