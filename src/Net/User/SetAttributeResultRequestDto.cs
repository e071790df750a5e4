/*
 * The request body for the attribute call, carrying only the selected attribute type id.
 */
namespace Net.User {
	public class SetAttributeResultRequestDto : CommonRequestDto {
		public string remoteClass = "App_Dto_Request_User_SetAttributeResult";
		public int selectAttributeTypeId;
	}
}
