using System;
namespace Net.Master
{
/*
 * マスター取得 : ステージモンスターボス逃亡HPマスター
 */
[Serializable]
public class MasterStageMonsterBossEscapeHitPointResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// ステージモンスターボスID
	public int stageMonsterBossId;
	
	// ボス逃亡HP
	public int bossEscapeHitPoint;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterStageMonsterBossEscapeHitPoint";
};
}
