using System;
namespace Net.Master
{
/*
 * マスター取得 : モンスターマスター
 */
[Serializable]
public class MasterMonsterResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// モンスター名
	public string name;
	
	// 属性ID
	public int attributeId;
	
	// 種類 0:無 1:地上移動系 2:浮遊系
	public int activeType;
	
	// モンスターのHP
	public int hitPoint;
	
	// 攻撃力
	public int attack;
	
	// 守備力
	public int defense;
	
	// スピード
	public int speed;
	
	// HP画像の縦位置
	public int height;
	
	// 攻撃間隔 0で攻撃しない
	public int attackSpeed;
	
	// 浮遊距離
	public int flying_distance;
	
	// ジャンプするか 0:しない 1:する
	public int jump;
	
	// ジャンプする間隔(失敗しても加算)
	public int jumpTime;
	
	// 近接攻撃の攻撃感覚(0.01m)
	public int distance;
	
	// ジャンプする秒数
	public int attackTime;
	
	// キャラクターに対してのスケール
	public int scale;
	
	// モンスター画像名
	public string imageName;
	
	// モンスター部位X(モンスターからのオフセット値)
	public int monsterPartsXPosition;
	
	// モンスター部位Y(モンスターからのオフセット値)
	public int monsterPartsYPosition;
	
	// モンスター部位回転(画像の拡大縮小を行うときの初期値補正値)
	public int monsterPartsRotate;
	
	// モンスター部位スケール(画像の拡大縮小を行うときの初期値補正値)
	public int monsterPartsScale;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterMonster";
};
}
