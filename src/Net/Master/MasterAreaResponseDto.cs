using System;
namespace Net.Master
{
/*
 * マスター取得 : エリアマスター
 */
[Serializable]
public class MasterAreaResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// 名称
	public string name;
	
	// エリアタイプID
	public int areaTypeId;
	
	// 画像名
	public string imageName;
	
	// ストーリー画像名
	public string storyImageName;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterArea";
};
}
