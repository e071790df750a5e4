/*
 * Serializable response that holds a list of HelpUserResponseDtoMock entries and a fixed
 * remoteClass tag.
 */
using System;
using System.Collections.Generic;

namespace Net.Area
{
	[Serializable]
	public class HelpListResponseDtoMock : CommonResponseDto
	{
		public List<HelpUserResponseDtoMock> helpList;
		public string remoteClass = "App_Dto_Response_Area_HelpList";
	}
}
