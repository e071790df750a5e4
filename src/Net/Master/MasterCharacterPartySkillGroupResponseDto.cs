using System;
namespace Net.Master
{
/*
 * マスター取得 : キャラクターパーティスキルグループマスター
 */
[Serializable]
public class MasterCharacterPartySkillGroupResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// 名称
	public string name;
	
	// パーティ戦闘力
	public int power;
	
	// スキル詳細
	public string description;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterCharacterPartySkillGroup";
};
}
