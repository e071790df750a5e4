/*
 * Requests an invitation code for the device id passed in and, when the result code passes
 * IsError, keeps the code in a private field; a null response becomes an empty one so resultCode
 * is always read from an object.
 */
using Net.Invitation;

namespace App
{
	public class InvitationCodeIssueTask:ApiRequestBase
	{
		private string deviceUniqueId = string.Empty;
		private string invitationCode = string.Empty;
		
		public InvitationCodeIssueTask(string deviceUniqueId)
		{
			this.deviceUniqueId = deviceUniqueId;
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
