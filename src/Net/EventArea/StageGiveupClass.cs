/*
 * The request has the same shape as the continue and start calls, stage and helper ids; the
 * response returns userAction as a float.
 */
using System;

namespace Net.EventArea
{
	/// <summary>
	/// イベントエリアゲームギブアップ Request用Class
	/// </summary>
	public class StageGiveupRequestDto : CommonRequestDto
	{
		public int stageId;
		public int helpUserId;
		public String remoteClass = "App_Dto_Request_EventArea_StageGiveup";
	}
		
	/// <summary>
	/// イベントエリアゲームギブアップ Response用Class
	/// </summary>
	[Serializable]
	public class StageGiveupResponseDto : CommonResponseDto
	{
		public float userAction;
		public String remoteClass = "App_Dto_Response_EventArea_StageGiveup";
	}
}
