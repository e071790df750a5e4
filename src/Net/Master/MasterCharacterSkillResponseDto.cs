using System;
namespace Net.Master
{
/*
 * マスター取得 : キャラクタースキルマスター
 */
[Serializable]
public class MasterCharacterSkillResponseDto : CommonResponseDto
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
	
	// 画像名
	public string imageName;
	
	// フレーム
	public int frame;
	
	// 幅
	public int width;
	
	// 高さ
	public int height;
	
	// description
	public string description;
	
	// 付加フラグ
	public int addtionFlag;
	
	// 回転フラグ
	public int rotateFlag;
	
	// 移動回転フラグ
	public int moveRotateFlag;
	
	// サイズ変更フラグ
	public int sizeChangeFlag;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterCharacterSkill";
};
}
