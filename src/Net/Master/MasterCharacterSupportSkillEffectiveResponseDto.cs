using System;
namespace Net.Master
{
/*
 * マスター取得 : キャラクターサポートスキル効果マスター
 */
[Serializable]
public class MasterCharacterSupportSkillEffectiveResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// キャラクターサポートスキルID
	public int characterSupportSkillId;
	
	// 効果
	public int effect;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterCharacterSupportSkillEffective";
};
}
