/*
 * Holds one mail entry; date stays a string as sent, and userMailId is the value MailItemReceived
 * takes.
 */
using System;

namespace Net.Mail
{
	[Serializable]
	public class MailResponseDto : CommonResponseDto

	{
		///
		/// レスポンスDTO：  App_Dto_Response_Mail_Mail
		/// 
		
		public int userMailId;

		public int itemId;

		public string subject;

		public string body;

		public int status;

		public string date;
		public string remoteClass = "App_Dto_Response_Mail_Mail";

	}
}
