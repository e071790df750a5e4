/*
 * Serializable response for continuing an area stage; it carries the user's gem count.
 */
using System;

namespace Net.Area
{
	[Serializable]
	public class StageContinueResponseDtoMock : CommonResponseDto
	{
		public int userGems;
		public string remoteClass = "App_Dto_Response_Area_StageContinue";
	}
}
