/*
 * Serializable save response; it adds nothing to CommonResponseDto except its remoteClass tag.
 */
using System;

namespace Net.Decoseal
{
	[Serializable]
	public class DecosealSaveResponseDtoMock : CommonResponseDto
	{
		public string remoteClass = "App_Dto_Response_Decoseal_DecosealSave";
	}
}
