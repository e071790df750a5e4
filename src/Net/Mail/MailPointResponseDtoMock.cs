using System;

namespace Net.Mail
{
	/// <summary>
	/// Serializable point record from mail: an item id, an amount and a userAmount value.
	/// </summary>
	[Serializable]
	public class MailPointResponseDtoMock : CommonResponseDto
	{
		public int itemId;

		public int amount;

		public int userAmount;

		public string remoteClass = "App_Dto_Response_Mail_MailPoint";
	}
}
