using System;

namespace Net.Gacha
{
	/// <summary>
	/// Serializable item record from a rare gacha draw, shaped like NormalGachaItemResponseDtoMock
	/// except for its remote class name.
	/// </summary>
	[Serializable]
	public class RareGachaItemResponseDtoMock : CommonResponseDto
	{
		public int id;

		public int itemId;

		public string remoteClass = "App_Dto_Response_Gacha_RareGachaItem";
	}
}
