using System;

namespace Net.Item
{
	/// <summary>
	/// Serializable sale-item response holding one int game money value.
	/// </summary>
	[Serializable]
	public class SaleItemResultResponseDtoMock : CommonResponseDto
	{
		public int gameMoney;

		public string remoteClass = "App_Dto_Response_Item_SaleItemResult";
	}
}
