/*
 * Serializable sale response that returns a single game money value.
 */
using System;

namespace Net.Character
{
	[Serializable]
	public class SaleResultResponseDtoMock : CommonResponseDto
	{
		public int gameMoney;
		public string remoteClass = "App_Dto_Response_Character_SaleResult";
	}
}
