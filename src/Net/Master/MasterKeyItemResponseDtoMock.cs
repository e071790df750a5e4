using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row for a key item: an item id with sale game money and synthesis
	/// experience values.
	/// </summary>
	[Serializable]
	public class MasterKeyItemResponseDtoMock : CommonResponseDto
	{
		public int id;

		public int itemId;

		public int saleGivingGameMoney;

		public int givingSynthesisExperience;

		public string remoteClass = "App_Dto_Response_Master_MasterKeyItem";
	}
}
