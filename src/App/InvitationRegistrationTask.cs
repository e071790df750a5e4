/*
 * Sends the invitationCode field to the registration API and records the result code; a null
 * response is replaced with an empty one before its resultCode is read.
 */
using Net.Invitation;

namespace App
{
	public class InvitationRegistrationTask:ApiRequestBase
	{
		private string invitationCode = string.Empty;
		
		public InvitationRegistrationTask()
		{
		}
		
		public override void Request()
		{
			// レスポンス
			InvitationRegistration api = new InvitationRegistration();
			InvitationRegistrationResponseDto response = api.ApiRequest(invitationCode);
			
			if (response == null) {
				response = new InvitationRegistrationResponseDto();
			}
			resultCode = response.resultCode;
			IsError();
		}
	}
}
