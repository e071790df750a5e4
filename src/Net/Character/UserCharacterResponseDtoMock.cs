/*
 * Serializable user character entry. It has the same fields as the favorite and party character
 * DTOs in this namespace; only the remoteClass tag differs.
 */
using System;

namespace Net.Character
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
		public bool favoriteFlag;
		public string remoteClass = "App_Dto_Response_Character_UserCharacter";
	}
}
