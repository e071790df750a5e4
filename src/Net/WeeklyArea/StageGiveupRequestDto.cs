/*
 * Request body for a weekly-area give-up, with the same two ids as the continue request.
 */
namespace Net.WeeklyArea
{
	public class StageGiveupRequestDto : CommonRequestDto
	{
		public int stageId;
		public int helpUserId;
		public string remoteClass = "App_Dto_Request_WeeklyArea_StageGiveup";
	}
}
