using System;
namespace Net.Master
{
/*
 * マスター取得 : キャラクター着せ替えマスター
 */
[Serializable]
public class MasterDecosealResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// アイテムID
	public int itemId;
	
	// 画像名
	public string imageName;
	
	// カテゴリ1:武器
	public int decosealCategory;
	
	// インベントリ売却時ゲームコイン
	public int saleGivingGameMoney;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterDecoseal";
};
}
