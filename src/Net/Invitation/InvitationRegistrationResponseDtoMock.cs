using System;

namespace Net.Invitation
{
	/// <summary>
	/// Serializable response with no fields of its own besides the remote class name.
	/// </summary>
	[Serializable]
	public class InvitationRegistrationResponseDtoMock : CommonResponseDto
	{
		public string remoteClass = "App_Dto_Response_Invitation_InvitationRegistration";
	}
}
