/*
 * Serializable user stage entry with area id, stage id and status.
 */
using System;

namespace Net.User
{
	[Serializable]
	public class UserStageResponseDto : CommonResponseDto
	{
		public int areaId;
		public int stageId;
		public int status;
		public string remoteClass = "App_Dto_Response_User_UserStage";
	}
}
