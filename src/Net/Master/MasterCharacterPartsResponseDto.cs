using System;
namespace Net.Master
{
/*
 * マスター取得 : キャラクターパーツマスター
 */
[Serializable]
public class MasterCharacterPartsResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// アイテムID
	public int itemId;
	
	// HP
	public int hitPoint;
	
	// 攻撃力
	public int attack;
	
	// 魔法火力
	public int magic;
	
	// 防御力
	public int defense;
	
	// インベントリ売却時ゲームコイン
	public int saleGivingGameMoney;
	
	// 合成時ゲームコイン
	public int synthesisGameMoney;
	
	// イメージファイル名
	public string imageName;
	
	// description
	public string description;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterCharacterParts";
};
}
