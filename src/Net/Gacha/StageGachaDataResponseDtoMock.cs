using System;
using System.Collections.Generic;

namespace Net.Gacha
{
	/// <summary>
	/// Serializable stage gacha payload whose two lists hold the normal gacha item and character
	/// record types, not the stage gacha ones; both lists are null until assigned.
	/// </summary>
	[Serializable]
	public class StageGachaDataResponseDtoMock : CommonResponseDto
	{
		public List<NormalGachaItemResponseDtoMock> givingItemList;

		public List<NormalGachaCharacterResponseDtoMock> givingCharacterList;

		public string remoteClass = "App_Dto_Response_Gacha_StageGachaData";
	}
}
