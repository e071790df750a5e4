using System;

namespace Net.Invitation
{
	/// <summary>
	/// Serializable response carrying an issued invitation code as a string, which is null unless
	/// set.
	/// </summary>
	[Serializable]
	public class InvitationIssueResponseDtoMock : CommonResponseDto
	{
		public string invitationCode;

		public string remoteClass = "App_Dto_Response_Invitation_InvitationIssue";
	}
}
