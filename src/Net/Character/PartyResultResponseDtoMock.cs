/*
 * Serializable party response with Net.Character party and favorite character lists and a help
 * slot count.
 */
using System;
using System.Collections.Generic;

namespace Net.Character
{
	[Serializable]
	public class PartyResultResponseDtoMock : CommonResponseDto
	{
		public List<UserCharacterPartyResponseDtoMock> userCharacterPartyList;
		public List<UserCharacterFavoriteResponseDtoMock> userCharacterFavoriteList;
		public int helpSlotNum;
		public string remoteClass = "App_Dto_Response_Character_PartyResult";
	}
}
