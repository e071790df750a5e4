/*
 * Serializable user name response; it adds nothing to CommonResponseDto except its remoteClass
 * tag.
 */
using System;
namespace Net.User {
	[Serializable]
	public class UserNameResponseDto : CommonResponseDto {
		public string remoteClass = "App_Dto_Response_User_UserName";
	}
}
