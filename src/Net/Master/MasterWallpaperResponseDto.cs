using System;
namespace Net.Master
{
/*
 * マスター取得 : 本棚背景マスター
 */
[Serializable]
public class MasterWallpaperResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// アイテムID
	public int itemId;
	
	// 画像名
	public string imageName;
	
	// インベントリ売却時ゲームコイン
	public int saleGivingGameMoney;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterWallpaper";
};
}
