using System;

namespace Net.Mail
{
	/// <summary>
	/// Serializable mail message with its own id, an item id, subject, body, an int status and a
	/// date.
	/// </summary>
	[Serializable]
	public class MailResponseDtoMock : CommonResponseDto
	{
		public int userMailId;

		public int itemId;

		public string subject;

		public string body;

		public int status;

		/// <summary>
		/// Stored as a plain string; nothing here parses it.
		/// </summary>
		public string date;

		public string remoteClass = "App_Dto_Response_Mail_Mail";
	}
}
