using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row for a shop entry: category, item and amount, chargeMoney and
	/// gameMoney values, and an ordering number.
	/// </summary>
	[Serializable]
	public class MasterShopResponseDtoMock : CommonResponseDto
	{
		public int id;

		public int categoryId;

		public int itemId;

		public string name;

		public int amount;

		public int chargeMoney;

		public int gameMoney;

		public int orderNum;

		public string remoteClass = "App_Dto_Response_Master_MasterShop";
	}
}
