using System;
namespace Net.Master
{
/*
 * マスター取得 : ステージモンスターグループマスター
 */
[Serializable]
public class MasterStageMonsterGroupResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// 名称
	public string name;
	
	// 最小モンスター制限数
	public int minMonsterLimit;
	
	// 最大モンスター制限数
	public int maxMonsterLimit;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterStageMonsterGroup";
};
}
