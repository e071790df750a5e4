using System;

namespace Net.Mail
{
	/// <summary>
	/// Serializable character record attached to mail, with level, experience, parts, status and
	/// orderNum; unlike the gacha character records, it has no userCharacterId or newFlag.
	/// </summary>
	[Serializable]
	public class MailCharacterResponseDtoMock : CommonResponseDto
	{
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
