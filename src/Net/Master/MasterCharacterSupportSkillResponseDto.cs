using System;
namespace Net.Master
{
/*
 * マスター取得 : キャラクターサポートスキルマスター
 */
[Serializable]
public class MasterCharacterSupportSkillResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// 名称
	public string name;
	
	// 属性ID
	public int attributeId;
	
	// 攻撃タイプ
	public int attackType;
	
	// 威力
	public int power;
	
	// 1:スキルの効き目が変化する
	public int skillEffectiveFlag;
	
	// 画像名
	public string imageName;
	
	// description
	public string description;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterCharacterSupportSkill";
};
}
