/*
 * Request body for the user name call; it carries only the new name and a remoteClass tag.
 */
namespace Net.User {
	public class UserNameRequestDto : CommonRequestDto {
		public string name;
		public string remoteClass = "App_Dto_Request_User_UserName";
	}
}
