using System;
namespace Net.Master
{
/*
 * マスター取得 : キャラクターレベルグループマスター
 */
[Serializable]
public class MasterCharacterLevelGroupResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// 名称
	public string name;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterCharacterLevelGroup";
};
}
