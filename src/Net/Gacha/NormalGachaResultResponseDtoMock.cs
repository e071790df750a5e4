using System;
using System.Collections.Generic;

namespace Net.Gacha
{
	/// <summary>
	/// Serializable normal gacha result that keeps given items and given characters in two separate
	/// lists, each null until assigned, plus an int friend point value.
	/// </summary>
	[Serializable]
	public class NormalGachaResultResponseDtoMock : CommonResponseDto
	{
		public List<NormalGachaItemResponseDtoMock> givingItemList;

		public List<NormalGachaCharacterResponseDtoMock> givingCharacterList;

		public int userFriendPoint;

		public string remoteClass = "App_Dto_Response_Gacha_NormalGachaResult";
	}
}
