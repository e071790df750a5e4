/*
 * Data for one character entry in a bonus-area stage-result response, held in the
 * userCharacterList of Net.BonusArea.StageResultResponseDto.
 */
using System;

namespace Net.BonusArea
{
	/// <summary>
	/// ユーザーキャラクター response dto
	/// </summary>
	[Serializable]
	public class UserCharacterResponseDto : CommonResponseDto
	{
		public new string remoteClass = "App_Dto_Response_BonusArea_UserCharacter";
		public int id;
		public int userItemId;
		public int characterId;
		public int characterLevelNum;
		public int characterLevelExperience;
		public int characterPartsId;
		public int status;
		public int orderNum;
		public int dropType;
	}
}
