using System;
namespace Net.Master
{
/*
 * マスター取得 : アイテムマスター
 */
[Serializable]
public class MasterItemResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// アイテム名
	public string name;
	
	// アイテムカテゴリID
	public int itemCategoryId;
	
	// イメージファイル名
	public string imageName;
	
	// description
	public string description;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterItem";
};
}
