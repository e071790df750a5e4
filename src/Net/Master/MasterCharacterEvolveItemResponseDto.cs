using System;
namespace Net.Master
{
/*
 * マスター取得 : キャラクター進化アイテムマスター
 */
[Serializable]
public class MasterCharacterEvolveItemResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// キャラクター進化アイテムグループID
	public int characterEvolveItemGroupId;
	
	// アイテムID
	public int itemId;
	
	// イメージ
	public string imageName;
	
	// description
	public string description;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterCharacterEvolveItem";
};
}
