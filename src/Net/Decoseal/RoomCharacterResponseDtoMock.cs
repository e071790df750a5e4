/*
 * Serializable response that wraps a list of RoomCharacterDtoResponseDtoMock entries under the
 * name roomCharacterDtoList.
 */
using System;
using System.Collections.Generic;

namespace Net.Decoseal
{
	[Serializable]
	public class RoomCharacterResponseDtoMock : CommonResponseDto
	{
		public List<RoomCharacterDtoResponseDtoMock> roomCharacterDtoList;
		public string remoteClass = "App_Dto_Response_Decoseal_RoomCharacter";
	}
}
