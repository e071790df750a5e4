/*
 * Holds one character entry from a mail as public fields, used in the mailCharacterList of the
 * MailItemReceived reply.
 */
using System;

namespace Net.Mail
{
	[Serializable]
	public class MailCharacterResponseDto : CommonResponseDto

	{
		///
		/// レスポンスDTO：  App_Dto_Response_Mail_MailCharacter
		/// 
		
		public int id;

		public int userItemId;

		public int characterId;

		public int characterLevelNum;

		public int characterLevelExperience;

		public int characterPartsId;

		public int status;

		public int orderNum;
		public string remoteClass = "App_Dto_Response_Mail_MailCharacter";

	}
}
