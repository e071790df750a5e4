using System;
namespace Net.Master
{
/*
 * マスター取得 : モンスター部位マスター
 */
[Serializable]
public class MasterMonsterPartsResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// モンスター部位名
	public string name;
	
	// モンスター画像名
	public string imageName;
	
	// description
	public string description;
	
	// モンスター部位効果タイプ
	public int effectType;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterMonsterParts";
};
}
