/*
 * The request holds the stage id and the helper user id; the response returns userGems, the only
 * value it declares besides remoteClass.
 */
using System;

namespace Net.EventArea
{
	/// <summary>
	/// イベントエリアゲームコンティニュー Request用Class
	/// </summary>
	public class StageContinueRequestDto : CommonRequestDto
	{
		public int stageId;
		public int helpUserId;
		public String remoteClass = "App_Dto_Request_EventArea_StageContinue";
	}
		
	/// <summary>
	/// イベントエリアゲームコンティニュー Response用Class
	/// </summary>
	[Serializable]
	public class StageContinueResponseDto : CommonResponseDto
	{
		public int userGems;
		public String remoteClass = "App_Dto_Response_EventArea_StageContinue";
	}
}
