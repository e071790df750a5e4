using System;
namespace Net.Master
{
/*
 * マスター取得 : キーアイテムマスター
 */
[Serializable]
public class MasterKeyItemResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// アイテムID
	public int itemId;
	
	// インベントリ売却時ゲームコイン
	public int saleGivingGameMoney;
	
	// 合成時に与える経験値
	public int givingSynthesisExperience;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterKeyItem";
};
}
