/*
 * Serializable login bonus entry with a count, item or character id, amount, image name and
 * closing text.
 */
using System;

namespace Net.User
{
	[Serializable]
	public class UserTotalLoginBonusesResponseDto : CommonResponseDto
	{
		public int id;
		public int count;
		public int itemId;
		public int characterId;
		public int amount;
		public string imageName;
		public string lastText;
		public string remoteClass = "App_Dto_Response_User_UserTotalLoginBonuses";
	}
}
