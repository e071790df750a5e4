using System;
namespace Net.Master
{
/*
 * マスター取得 : キャラクター進化アイテムグループマスター
 */
[Serializable]
public class MasterCharacterEvolveItemGroupResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// 名称
	public string name;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterCharacterEvolveItemGroup";
};
}
