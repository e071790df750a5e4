using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row for a decoseal: an item id, an image name and a saleGivingGameMoney
	/// value.
	/// </summary>
	[Serializable]
	public class MasterDecosealResponseDtoMock : CommonResponseDto
	{
		public int id;

		public int itemId;

		public string imageName;

		public int saleGivingGameMoney;

		public string remoteClass = "App_Dto_Response_Master_MasterDecoseal";
	}
}
