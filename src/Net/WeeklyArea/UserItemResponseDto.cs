/*
 * Serializable weekly-area user item entry, with an id, item id and drop type.
 */
using System;
namespace Net.WeeklyArea
{
	[Serializable]
	public class UserItemResponseDto : CommonResponseDto
	{
		public int id;
		public int itemId;
		public int dropType;
		public string remoteClass = "App_Dto_Response_WeeklyArea_UserItem";
	}
}
