using System;
namespace Net.Master
{
/*
 * マスター取得 : キャラクター攻撃マスター
 */
[Serializable]
public class MasterCharacterAttackResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// 名称
	public string name;
	
	// 属性ID
	public int attributeId;
	
	// 攻撃タイプ
	public int attackType;
	
	// 画像名
	public string imageName;
	
	// 待機時間
	public int wait;
	
	// 距離
	public int distance;
	
	// フレーム
	public int frame;
	
	// 幅
	public int width;
	
	// 高さ
	public int height;
	
	// スピード
	public int speed;
	
	// ジャンプ
	public int jump;
	
	// 倍率
	public int scale;
	
	// 付加フラグ
	public int addtionFlag;
	
	// 回転フラグ
	public int rotateFlag;
	
	// 移動回転フラグ
	public int moveRotateFlag;
	
	// サイズ変更フラグ
	public int sizeChangeFlag;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterCharacterAttack";
};
}
