/*
 * Request body for a weekly stage start: the stage id and helper user id.
 */
namespace Net.WeeklyArea
{
	public class StageStartRequestDto : CommonRequestDto
	{
		public int stageId;
		public int helpUserId;
		public string remoteClass = "App_Dto_Request_WeeklyArea_StageStart";
	}
}
