/*
 * Serializable response for one user item entry, with its item id and drop type.
 */
using System;

namespace Net.Area
{
	[Serializable]
	public class UserItemResponseDtoMock : CommonResponseDto
	{
		public int id;
		public int itemId;
		public int dropType;
		public string remoteClass = "App_Dto_Response_Area_UserItem";
	}
}
