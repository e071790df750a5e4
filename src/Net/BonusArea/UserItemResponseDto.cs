/*
 * Data for one item entry in a bonus-area stage-result response, held in the userItemList of that
 * namespace's StageResultResponseDto.
 */
using System;

namespace Net.BonusArea
{
	/// <summary>
	/// ユーザーアイテムresponse dto
	/// </summary>
	[Serializable]
	public class UserItemResponseDto : CommonResponseDto
	{
		public new string remoteClass = "App_Dto_Response_BonusArea_UserItem";
		public int id;
		public int itemId;
		public int dropType;
	}
}
