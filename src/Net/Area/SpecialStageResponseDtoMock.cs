/*
 * Serializable response for one user's special stage entry, with user, area, stage and status
 * integers.
 */
using System;

namespace Net.Area
{
	[Serializable]
	public class SpecialStageResponseDtoMock : CommonResponseDto
	{
		public int userId;
		public int areaId;
		public int stageId;
		public int status;
		public string remoteClass = "App_Dto_Response_Area_SpecialStage";
	}
}
