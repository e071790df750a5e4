/*
 * One placed decoseal: ids linking it to the user, the item and the decoseal, plus a name, an
 * image and an x/y position.
 */
using System;

namespace Net.User {
	[Serializable]
	public class UserDecosealResponseDto : CommonResponseDto {
		
		public string remoteClass = "App_Dto_Response_User_UserDecoseal";
		public int id;
		public int userId;
		public int userItemId;
		public int decosealId;
		public string name;
		public string imageName;
		public int xPosition;
		public int yPosition;
	}
}
