/*
 * A serializable record pairing an area id with the user's status for that area.
 */
using System;

namespace Net.User {
	[Serializable]
	public class UserAreaResponseDto : CommonResponseDto {
		public string remoteClass = "App_Dto_Response_User_UserArea";
		public int areaId;
		public int status;
	}
}
