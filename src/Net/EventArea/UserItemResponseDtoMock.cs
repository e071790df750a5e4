/*
 * Serializable event-area user item entry, with an id, item id and drop type.
 */
using System;

namespace Net.EventArea
{
	[Serializable]
	public class UserItemResponseDtoMock : CommonResponseDto
	{
		public int id;
		public int itemId;
		public int dropType;
		public string remoteClass = "App_Dto_Response_EventArea_UserItem";
	}
}
