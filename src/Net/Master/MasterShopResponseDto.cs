using System;
namespace Net.Master
{
/*
 * マスター取得 : ショップマスター
 */
[Serializable]
public class MasterShopResponseDto : CommonResponseDto
{
	// Id
	public int id;
	
	// カテゴリId
	public int categoryId;
	
	// アイテムId
	public int itemId;
	
	// 商品名
	public string name;
	
	// 商品個数
	public int amount;
	
	// 表示価格
	public int chargeMoney;
	
	// SC価格
	public int gameMoney;
	
	// 表示順
	public int orderNum;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterShop";
};
}
