/*
 * Request body for a weekly-area stage continue: the stage id and helper user id.
 */
namespace Net.WeeklyArea
{
	public class StageContinueRequestDto : CommonRequestDto
	{
		public int stageId;
		public int helpUserId;
		public string remoteClass = "App_Dto_Request_WeeklyArea_StageContinue";
	}
}
