/*
 * Serializable room character entry with its user character, character, parts, status and order
 * values.
 */
using System;

namespace Net.Decoseal
{
	[Serializable]
	public class RoomCharacterDtoResponseDtoMock : CommonResponseDto
	{
		public int userCharacterId;
		public int characterId;
		public int characterPartsId;
		public int status;
		public int orderNum;
		public string remoteClass = "App_Dto_Response_Decoseal_RoomCharacterDto";
	}
}
