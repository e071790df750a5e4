using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row for a payment product: an item id, display and actual int prices, an
	/// amount, a product id string, and wwItemname and wwItemimage strings.
	/// </summary>
	[Serializable]
	public class MasterPaymentResponseDtoMock : CommonResponseDto
	{
		public int id;

		public int itemId;

		public int displayPrice;

		public int price;

		public int amount;

		public string productId;

		public string wwItemname;

		public string wwItemimage;

		public string remoteClass = "App_Dto_Response_Master_MasterPayment";
	}
}
