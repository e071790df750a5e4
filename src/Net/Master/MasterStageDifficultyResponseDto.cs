using System;
namespace Net.Master
{
/*
 * マスター取得 : ステージ難易度マスター
 */
[Serializable]
public class MasterStageDifficultyResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// フィールドに配置される地上モンスターの最低配置数
	public float groundMin;
	
	// フィールドに配置される地上モンスターの最大配置数
	public float groundMax;
	
	// フィールドに配置される浮遊モンスターの最低配置数
	public float heightMin;
	
	// フィールドに配置される浮遊モンスターの最大配置数
	public float heightMax;
	
	// モンスターとモンスターの間の最低配置間隔
	public float widthMin;
	
	// モンスターとモンスターの間の最大配置間隔
	public float widthMax;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterStageDifficulty";
};
}
