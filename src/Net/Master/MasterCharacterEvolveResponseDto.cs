using System;
namespace Net.Master
{
/*
 * マスター取得 : キャラクター進化マスター
 */
[Serializable]
public class MasterCharacterEvolveResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// 名称
	public string name;
	
	// 進化素材グループマスターID
	public int evolveMaterialGroupId;
	
	// キャラクター進化グループマスターID
	public int characterEvolveGroupId;
	
	// キャラクターID
	public int characterId;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterCharacterEvolve";
};
}
