using System;
namespace Net.Master
{
/*
 * マスター取得 : ステージモンスターボスマスター
 */
[Serializable]
public class MasterStageMonsterBossResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// 名称
	public string name;
	
	// キャラクターID
	public int characterId;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterStageMonsterBoss";
};
}
