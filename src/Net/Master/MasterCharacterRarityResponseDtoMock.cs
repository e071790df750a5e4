using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row for a character rarity: id, name and an int ordering value.
	/// </summary>
	[Serializable]
	public class MasterCharacterRarityResponseDtoMock : CommonResponseDto
	{
		public int id;

		public string name;

		public int orderNum;

		public string remoteClass = "App_Dto_Response_Master_MasterCharacterRarity";
	}
}
