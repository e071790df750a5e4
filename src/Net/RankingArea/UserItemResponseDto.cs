/*
 * One user item in a stage result, with its record id, item id and drop type.
 */
using System;
namespace Net.RankingArea
{
	[Serializable]
	public class UserItemResponseDto : CommonResponseDto
	{
		public string remoteClass = "App_Dto_Response_RankingArea_UserItem";
		public int id;
		public int itemId;
		public int dropType;
	}
}
