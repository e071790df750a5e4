using System;
namespace Net.Master
{
/*
 * マスター取得 : キャラクターパーティスキルマスター
 */
[Serializable]
public class MasterCharacterPartySkillResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// キャラクターパーティスキルグループID
	public int characterPartySkillGroupId;
	
	// キャラクターID ID0はリーダー指定
	public int characterId;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterCharacterPartySkill";
};
}
