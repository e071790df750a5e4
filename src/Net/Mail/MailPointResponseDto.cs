/*
 * Holds one point entry from a mail, with itemId, amount and userAmount, for the MailItemReceived
 * reply.
 */
using System;

namespace Net.Mail
{
	[Serializable]
	public class MailPointResponseDto : CommonResponseDto

	{
		///
		/// レスポンスDTO：  App_Dto_Response_Mail_MailPoint
		/// 
		
		public int itemId;

		public int amount;

		public int userAmount;
		public string remoteClass = "App_Dto_Response_Mail_MailPoint";

	}
}
