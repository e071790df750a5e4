/*
 * Issues an invitation code for the device id from the constructor and, on success, stores it in
 * invitationCode; a null response is replaced with an empty one before resultCode is read.
 */
using Net.Invitation;

namespace App
{
	public class InvitationIssueTask:ApiRequestBase
	{
		private string invitationCode;
		private string deviceUniqueId;
		
		public InvitationIssueTask(string a_uid)
		{
			deviceUniqueId = a_uid;
		}
		
		public override void Request()
		{
			// レスポンス
			InvitationIssue api = new InvitationIssue();
			InvitationIssueResponseDto response = api.ApiRequest(deviceUniqueId);
			
			if (response == null) {
				response = new InvitationIssueResponseDto();
			}
			resultCode = response.resultCode;
			if (! IsError()) {
				invitationCode = response.invitationCode;
			}
		}
	}
}
