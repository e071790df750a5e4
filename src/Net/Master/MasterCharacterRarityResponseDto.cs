using System;
namespace Net.Master
{
/*
 * マスター取得 : キャラクターレアリティマスター
 */
[Serializable]
public class MasterCharacterRarityResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// 名称
	public string name;
	
	// 表示順
	public int orderNum;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterCharacterRarity";
};
}
