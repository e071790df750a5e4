/*
 * Give-up request with stage and helper ids; the response returns userAction as a float, not an
 * int.
 */
using System;

namespace Net.Area
{
	public class StageGiveupRequestDto : CommonRequestDto{
		public int stageId;
		public int helpUserId;
		public String remoteClass = "App_Dto_Request_Area_StageGiveup";
	}
	
	[Serializable]
	public class StageGiveupResponseDto : CommonResponseDto{
		public float userAction;
		public String remoteClass = "App_Dto_Response_Area_StageGiveup";
	}
}
