/*
 * Serializable response that pairs a list of special areas with a list of special stage entries,
 * both using the Net.Area mock types.
 */
using System;
using System.Collections.Generic;

namespace Net.Area
{
	[Serializable]
	public class SpecialStageListResponseDtoMock : CommonResponseDto
	{
		public List<SpecialAreaResponseDtoMock> specialAreaList;
		public List<SpecialStageResponseDtoMock> specialStageList;
		public string remoteClass = "App_Dto_Response_Area_SpecialStageList";
	}
}
