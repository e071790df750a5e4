/*
 * Data for one character entry in an area stage-result response, read from the server's JSON;
 * StageResultResponseDto.userCharacterList holds these.
 */
using System;

namespace Net.Area
{
	/// <summary>
	/// ユーザーキャラクター response dto
	/// </summary>
	[Serializable]
	public class UserCharacterResponseDto : CommonResponseDto
	{
		public new string remoteClass = "App_Dto_Response_Area_UserCharacter";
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
