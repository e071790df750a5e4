/*
 * Serializable agreement response; it adds nothing to CommonResponseDto except its remoteClass
 * tag.
 */
using System;

namespace Net.Friend
{
	[Serializable]
	public class AgreementResultResponseDtoMock : CommonResponseDto
	{
		public string remoteClass = "App_Dto_Response_Friend_AgreementResult";
	}
}
