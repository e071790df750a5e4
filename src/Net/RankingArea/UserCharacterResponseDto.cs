/*
 * One user character in a stage result, with its record id, linked user item id, character id,
 * level, level experience, parts id, status, order number and drop type.
 */
using System;
namespace Net.RankingArea
{
	[Serializable]
	public class UserCharacterResponseDto : CommonResponseDto
	{
		public string remoteClass = "App_Dto_Response_RankingArea_UserCharacter";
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
