using System;
using System.Collections.Generic;

namespace Net.Mail
{
	/// <summary>
	/// Serializable response wrapping a list of MailResponseDtoMock messages; the list is null
	/// until assigned.
	/// </summary>
	[Serializable]
	public class MailListResponseDtoMock : CommonResponseDto
	{
		public List<MailResponseDtoMock> mailList;

		public string remoteClass = "App_Dto_Response_Mail_MailList";
	}
}
