/*
 * Holds one mail item entry, id and itemId, for the MailItemReceived reply.
 */
using System;

namespace Net.Mail
{
	[Serializable]
	public class MailItemResponseDto : CommonResponseDto

	{
		///
		/// レスポンスDTO：  App_Dto_Response_Mail_MailItem
		/// 
		
		public int id;

		public int itemId;
		public string remoteClass = "App_Dto_Response_Mail_MailItem";

	}
}
