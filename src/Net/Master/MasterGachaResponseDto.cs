using System;
namespace Net.Master
{
/*
 * マスター取得 : ガチャマスター
 */
[Serializable]
public class MasterGachaResponseDto : CommonResponseDto
{
	// ガチャID
	public int id;
	
	// ガチャ名
	public string name;
	
	// ガチャカテゴリID
	public int gachaCategoryId;
	
	// アイテムID
	public int itemId;
	
	// アイテム数
	public int amount;
	
	// ガチャ抽選レートグループID
	public int gachaRateGroupId;
	
	// イメージファイル名
	public string imageName;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterGacha";
};
}
