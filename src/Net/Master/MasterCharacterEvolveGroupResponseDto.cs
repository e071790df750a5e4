using System;
namespace Net.Master
{
/*
 * マスター取得 : キャラクター進化グループマスター
 */
[Serializable]
public class MasterCharacterEvolveGroupResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// 名称
	public string name;
	
	// 次キャラクターID
	public int nextCharacterId;
	
	// キャラクターレベル番号
	public int characterLevelNum;
	
	// 経験値
	public int experience;
	
	// ゲームコイン
	public int gameMoney;
	
	// 進化素材グループID
	public int evolveMaterialGroupId;
	
	// キャラクター進化アイテムグループID
	public int characterEvolveItemGroupId;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterCharacterEvolveGroup";
};
}
