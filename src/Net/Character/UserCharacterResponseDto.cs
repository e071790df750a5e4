/*
 * Character data with a favorite flag in the Net.Character namespace; it has the same fields as
 * the party and favorite variants, with its own remoteClass.
 */
using System;

namespace Net.Character
{
	/// <summary>
	/// ユーザーキャラクター response dto
	/// </summary>
	[Serializable]
	public class UserCharacterResponseDto : CommonResponseDto
	{
		public new string remoteClass = "App_Dto_Response_Character_UserCharacter";
		public int id;
		public int userItemId;
		public int characterId;
		public int characterLevelNum;
		public int characterLevelExperience;
		public int characterPartsId;
		public int status;
		public int orderNum;
		public bool favoriteFlag;
	}
}
