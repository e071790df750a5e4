/*
 * One character entry returned by the stage result, with level, experience, parts, status, order
 * and a dropType field.
 */
using System;

namespace Net.EventArea
{
	/// <summary>
	/// ユーザーキャラクター情報取得用クラス
	/// </summary>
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
		public String remoteClass = "App_Dto_Response_EventArea_UserCharacter";
	}
}
