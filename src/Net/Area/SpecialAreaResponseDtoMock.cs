/*
 * Serializable response for one special area. Its dates and times are kept as strings, so the code
 * that reads them has to parse them.
 */
using System;

namespace Net.Area
{
	[Serializable]
	public class SpecialAreaResponseDtoMock : CommonResponseDto
	{
		public int areaId;
		public int orderNum;
		public string name;
		public int areaTypeId;
		public string startDate;
		public string endDate;
		public string startTime;
		public string endTime;
		public int weekId;
		public int specialAreaTypeId;
		public int status;
		public string remoteClass = "App_Dto_Response_Area_SpecialArea";
	}
}
