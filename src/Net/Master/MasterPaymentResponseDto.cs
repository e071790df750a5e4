using System;
namespace Net.Master
{
/*
 * マスター取得 : 課金マスター
 */
[Serializable]
public class MasterPaymentResponseDto : CommonResponseDto
{
	// Id
	public int id;
	
	// アイテムId
	public int itemId;
	
	// 表示金額
	public int displayPrice;
	
	// 決済金額(JPYベース)
	public int price;
	
	// アイテム数
	public int amount;
	
	// プロダクトID
	public string productId;
	
	// 決済画面のアイテム名
	public string wwItemname;
	
	// 決済画面のアイテム画像URL
	public string wwItemimage;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterPayment";
};
}
