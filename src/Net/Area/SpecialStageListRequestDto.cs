/*
 * Bodies for the special stage list call. The response holds two separate lists, special areas and
 * per-user special stages, which can be matched through their shared areaId.
 */
using System;
using System.Collections.Generic;

namespace Net.Area
{
	public class SpecialStageListRequestDto : CommonRequestDto{
		public String remoteClass = "App_Dto_Request_Area_SpecialStageList";
	}

	[Serializable]
	public class SpecialStageListResponseDto : CommonResponseDto{
		public List<SpecialAreaResponseDto> specialAreaList;
		public List<SpecialStageResponseDto> specialStageList;
		public String remoteClass = "App_Dto_Response_Area_SpecialStageList";
	}

	[Serializable]
	public class SpecialAreaResponseDto : CommonResponseDto {
		public int areaId;
		public int orderNum;
		public string name;
		public int areaTypeId;
		/// <summary>
		/// Dates, times and weekId arrive as raw strings and integers; nothing in these classes
		/// parses or checks them.
		/// </summary>
		public string startDate;
		public string endDate;
		public string startTime;
		public string endTime;
		public int weekId;
		public int specialAreaTypeId;
		public int status;
		public String remoteClass = "App_Dto_Response_Area_SpecialArea";
	}
	
	[Serializable]
	public class SpecialStageResponseDto : CommonResponseDto {
		public int userId;
		public int areaId;
		public int stageId;
		public int status;
		public String remoteClass = "App_Dto_Response_Area_SpecialStage";
	}
}
