/*
 * Serializable response for one user character in an area result, with level, experience, parts,
 * status, order and drop type fields.
 */
using System;

namespace Net.Area
{
	[Serializable]
	public class UserCharacterResponseDtoMock : CommonResponseDto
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
		public string remoteClass = "App_Dto_Response_Area_UserCharacter";
	}
}
