using System;
namespace Net.Master
{
/*
 * マスター取得 : ステージモンスターボス距離マスター
 */
[Serializable]
public class MasterStageMonsterBossDistanceResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// ステージモンスターボスID
	public int stageMonsterBossId;
	
	// ボス出現距離
	public int bossDistance;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterStageMonsterBossDistance";
};
}
