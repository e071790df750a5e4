using System;
using System.Collections.Generic;

namespace Net.Mail
{
	/// <summary>
	/// Serializable response for received mail contents, split into three independent lists of
	/// items, characters and points, any of which may be null.
	/// </summary>
	[Serializable]
	public class MailItemReceivedResponseDtoMock : CommonResponseDto
	{
		public List<MailItemResponseDtoMock> mailItemList;

		public List<MailCharacterResponseDtoMock> mailCharacterList;

		public List<MailPointResponseDtoMock> mailPointList;

		public string remoteClass = "App_Dto_Response_Mail_MailItemReceived";
	}
}
