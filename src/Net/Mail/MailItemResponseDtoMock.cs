using System;

namespace Net.Mail
{
	/// <summary>
	/// Serializable mail item record: a record id and an item id.
	/// </summary>
	[Serializable]
	public class MailItemResponseDtoMock : CommonResponseDto
	{
		public int id;

		public int itemId;

		public string remoteClass = "App_Dto_Response_Mail_MailItem";
	}
}
