using System;
namespace Net.Master
{
/*
 * マスター取得 : キャラクターレベルマスター
 */
[Serializable]
public class MasterCharacterLevelResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// キャラクターレベルグループID
	public int characterLevelGroupId;
	
	// 名称
	public string name;
	
	// パス
	public string path;
	
	// HP補正
	public float hitPointCorrection;
	
	// 攻撃補正
	public float attackCorrection;
	
	// 魔法火力補正
	public float magicCorrection;
	
	// 守備補正
	public float defenseCorrection;
	
	// 経験値
	public int experience;
	
	// 次のキャラクターレベルID
	public int nextCharacterLevelId;
	
	// キャラクターレベル番号
	public int levelNum;
	
	// 最大のキャラクターレベル(0:そうじゃない 1:そう)
	public int maxLevelFlag;
	
	// 売却時のゲームコイン補正率
	public float saleGameMoneyCorrection;
	
	// 合成時の与える経験値補正率
	public float givingSynthesisExperienceCorrection;
	
	// 合成時の経験値5倍補正率
	public float synthesisGameMoneyCorrection;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterCharacterLevel";
};
}
