/*
 * Serializable favorite result response; it adds nothing to CommonResponseDto except its
 * remoteClass tag.
 */
using System;

namespace Net.Character
{
	[Serializable]
	public class FavoriteResultResponseDtoMock : CommonResponseDto
	{
		public string remoteClass = "App_Dto_Response_Character_FavoriteResult";
	}
}
