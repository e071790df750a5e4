/*
 * Serializable user record. It holds ids and a name, an attribute, a float action value with its
 * time as a string, money, a registration flag, wallpaper and character box values, and created
 * and modified strings.
 */
using System;

namespace Net.User
{
	[Serializable]
	public class UserResponseDto : CommonResponseDto
	{
		public int id;
		public string searchUserId;
		public string name;
		public int attributeTypeId;
		public float action;
		public string actionTime;
		public int gameMoney;
		public int chargeMoney;
		public bool registrationFlag;
		public int wallPaper;
		public int characterBox;
		public string created;
		public string modified;
		public string remoteClass = "App_Dto_Response_User_User";
	}
}
