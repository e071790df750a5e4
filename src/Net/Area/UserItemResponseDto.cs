/*
 * Data for one item entry in an area stage-result response, held in
 * StageResultResponseDto.userItemList.
 */
using System;

namespace Net.Area
{
	/// <summary>
	/// ユーザーアイテムresponse dto
	/// </summary>
	[Serializable]
	public class UserItemResponseDto : CommonResponseDto
	{
		public new string remoteClass = "App_Dto_Response_Area_UserItem";
		public int id;
		public int itemId;
		public int dropType;
	}
}
