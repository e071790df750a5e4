using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row for character parts: an item id, four stat values, sale and
	/// synthesis game money, an image name and a description.
	/// </summary>
	[Serializable]
	public class MasterCharacterPartsResponseDtoMock : CommonResponseDto
	{
		public int id;

		public int itemId;

		public int hitPoint;

		public int attack;

		public int magic;

		public int defense;

		public int saleGivingGameMoney;

		public int synthesisGameMoney;

		public string imageName;

		public string description;

		public string remoteClass = "App_Dto_Response_Master_MasterCharacterParts";
	}
}
