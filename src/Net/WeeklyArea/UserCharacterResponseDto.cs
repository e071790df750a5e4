/*
 * Serializable weekly-area user character entry with level, experience, parts, status, order and
 * drop type, the same fields as the other area versions.
 */
using System;
namespace Net.WeeklyArea
{
	[Serializable]
	public class UserCharacterResponseDto : CommonResponseDto
	{
		public int id;
		public int userItemId;
		public int characterId;
		public int characterLevelNum;
		public int characterLevelExperience;
		public int characterPartsId;
		public int status;
		public int orderNum;
		public int dropType;
		public string remoteClass = "App_Dto_Response_WeeklyArea_UserCharacter";
	}
}
