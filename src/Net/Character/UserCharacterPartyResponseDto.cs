/*
 * Character data with a favorite flag, the element type of
 * PartyResultResponseDto.userCharacterPartyList; it differs from the favorite variant only in
 * remoteClass.
 */
using System;

namespace Net.Character
{
	/// <summary>
	/// ユーザーキャラクター response dto
	/// </summary>
	[Serializable]
	public class UserCharacterPartyResponseDto : CommonResponseDto
	{
		public new string remoteClass = "App_Dto_Response_Character_UserCharacterParty";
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
