using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row for a gacha: a category, an item id with an amount, a rate group id
	/// and an image name.
	/// </summary>
	[Serializable]
	public class MasterGachaResponseDtoMock : CommonResponseDto
	{
		public int id;

		public string name;

		public int gachaCategoryId;

		public int itemId;

		public int amount;

		public int gachaRateGroupId;

		public string imageName;

		public string remoteClass = "App_Dto_Response_Master_MasterGacha";
	}
}
