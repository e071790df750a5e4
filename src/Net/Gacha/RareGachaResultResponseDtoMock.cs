using System;
using System.Collections.Generic;

namespace Net.Gacha
{
	/// <summary>
	/// Serializable rare gacha result: lists of given items and characters, each possibly null,
	/// plus an int chargeMoney value where the normal result has friend points.
	/// </summary>
	[Serializable]
	public class RareGachaResultResponseDtoMock : CommonResponseDto
	{
		public List<RareGachaItemResponseDtoMock> givingItemList;

		public List<RareGachaCharacterResponseDtoMock> givingCharacterList;

		public int chargeMoney;

		public string remoteClass = "App_Dto_Response_Gacha_RareGachaResult";
	}
}
