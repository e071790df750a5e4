using System;

namespace Net.Item
{
	/// <summary>
	/// Serializable record linking a user id to an item id under its own record id;
	/// BuyKeyItemResponseDtoMock nests it.
	/// </summary>
	[Serializable]
	public class UserItemResponseDtoMock : CommonResponseDto
	{
		public int id;

		public int userId;

		public int itemId;

		public string remoteClass = "App_Dto_Response_Item_UserItem";
	}
}
