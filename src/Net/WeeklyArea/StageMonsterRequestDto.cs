/*
 * Request entry for one monster in a weekly stage result. It carries only the key, a field name
 * that also appears on StageMonsterResponseDto.
 */
namespace Net.WeeklyArea
{
	public class StageMonsterRequestDto : CommonRequestDto
	{
		public int key;
		public string remoteClass = "App_Dto_Request_WeeklyArea_StageMonster";
	}
}
