/*
 * Body sent to continue a stage, carrying stage and helper ids, and the reply, which carries the
 * user's gem count.
 */
using System;

namespace Net.Area
{
	public class StageContinueRequestDto : CommonRequestDto{
		public int stageId;
		public int helpUserId;
		public String remoteClass = "App_Dto_Request_Area_StageContinue";
	}
	
	[Serializable]
	public class StageContinueResponseDto : CommonResponseDto{
		public int userGems;
		public String remoteClass = "App_Dto_Response_Area_StageContinue";
	}
}
