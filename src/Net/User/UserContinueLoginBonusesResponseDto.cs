/*
 * One consecutive-login bonus entry: its count, the item or character granted, the amount and an
 * image name.
 */
using System;

namespace Net.User {
	[Serializable]
	public class UserContinueLoginBonusesResponseDto : CommonResponseDto {
		public string remoteClass = "App_Dto_Response_User_UserContinueLoginBonuses";
		public int id;
		public int count;
		public int itemId;
		public int characterId;
		public int amount;
		public string imageName;
	}
}
