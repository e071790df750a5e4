using System;

namespace Net.Item
{
	/// <summary>
	/// Serializable response pairing a game money amount with a nested UserItemResponseDtoMock,
	/// which stays null unless assigned.
	/// </summary>
	[Serializable]
	public class BuyKeyItemResponseDtoMock : CommonResponseDto
	{
		public int gameMoney;

		public UserItemResponseDtoMock userItem;

		public string remoteClass = "App_Dto_Response_Item_BuyKeyItem";
	}
}
