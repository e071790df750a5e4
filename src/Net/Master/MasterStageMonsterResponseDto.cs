using System;
namespace Net.Master
{
/*
 * マスター取得 : ステージモンスターマスター
 */
[Serializable]
public class MasterStageMonsterResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// 名称
	public string name;
	
	// ステージモンスターグループID
	public int stageMonsterGroupId;
	
	// モンスターID
	public int monsterId;
	
	// モンスター部位ID
	public int monsterPartsId;
	
	// ステージモンスターボスID
	public int stageMonsterBossId;
	
	// ステージモンスター配置タイプID
	public int stageMonsterTypeId;
	
	// モンスター配置距離下限
	public int minDistance;
	
	// モンスター配置距離上限
	public int maxDistance;
	
	// モンスター配置毎の出現率
	public int rate;
	
	// モンスター配置に対しての下限経験値
	public int minGivingExperience;
	
	// モンスター配置に対しての上限経験値
	public int maxGivingExperience;
	
	// ドロップタイプ(1:item, 2:キャラクター, 3:キーアイテム)
	public int dropType;
	
	// ドロップアイテムID
	public int dropItemId;
	
	// ドロップキャラクターID
	public int dropCharacterId;
	
	// ドロップ数量
	public int dropAmount;
	
	// ドロップ率(100 = 10.0%)
	public int dropRate;
	
	// ドロップキャラクターレベル番号
	public int dropCharacterLevelNum;
	
	// ドロップキャラクター経験値
	public int dropCharacterLevelExperience;
	
	// 表示順
	public int orderNum;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterStageMonster";
};
}
