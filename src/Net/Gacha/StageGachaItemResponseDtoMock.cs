using System;

namespace Net.Gacha
{
	/// <summary>
	/// Serializable item record for a stage gacha draw: a record id and an item id.
	/// </summary>
	[Serializable]
	public class StageGachaItemResponseDtoMock : CommonResponseDto
	{
		public int id;

		public int itemId;

		public string remoteClass = "App_Dto_Response_Gacha_StageGachaItem";
	}
}
