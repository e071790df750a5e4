/*
 * Serializable response for giving up an area stage; userAction is a float.
 */
using System;

namespace Net.Area
{
	[Serializable]
	public class StageGiveupResponseDtoMock : CommonResponseDto
	{
		public float userAction;
		public string remoteClass = "App_Dto_Response_Area_StageGiveup";
	}
}
