using System;
namespace Net.Master
{
/*
 * マスター取得 : キャラクターマスター
 */
[Serializable]
public class MasterCharacterResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// モンスター図鑑用キャラクター識別番号
	public int characterNum;
	
	// キャラ名
	public string name;
	
	// アイテムID
	public int itemId;
	
	// 属性ID
	public int attributeId;
	
	// レアリティID
	public int rarityId;
	
	// 成長タイプ
	public int growType;
	
	// HP
	public int hitPoint;
	
	// 攻撃力
	public int attack;
	
	// 魔法火力
	public int magic;
	
	// 防御力
	public int defense;
	
	// 回復力
	public int recoverPoint;
	
	// キャラクターカテゴリマスタID
	public int characterCategoryId;
	
	// キャラクターレベルグループID
	public int characterLevelGroupId;
	
	// キャラクター攻撃ID
	public int characterAttackId;
	
	// キャラクター移動攻撃ID
	public int characterSkillId;
	
	// キャラクターサポートスキルID
	public int characterSupportSkillId;
	
	// キャラクターパーティスキルId
	public int characterPartySkillId;
	
	// キャラクター進化グループID
	public int characterEvolveGroupId;
	
	// 売却時ゲームコイン
	public int saleGivingGameMoney;
	
	// 最大合成経験値
	public int synthesisExperience;
	
	// 合成時に与える経験値
	public int givingSynthesisExperience;
	
	// 最大合成経験値を得るための素材合成費用
	public int synthesisGameMoney;
	
	// クエスト編成用のcost
	public int cost;
	
	// キャラクター画像名
	public string imageName;
	
	// description
	public string description;
	
	// 最大進化で+2になる：0/１
	public int maxEvolveFlag;
	
	// 表示順
	public int orderNum;
	
	// hpバーのオフセット
	public int hpBarOffset;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterCharacter";
};
}
