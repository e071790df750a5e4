/*
 * Request-side monster entry sent in StageResult's stageMonsterList; it holds only a key.
 */
namespace Net.RankingArea
{
	public class StageMonsterRequestDto : CommonRequestDto
	{
		public string remoteClass = "App_Dto_Request_RankingArea_StageMonster";
		public int key;
	}
}
