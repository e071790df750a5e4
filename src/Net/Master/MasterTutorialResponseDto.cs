using System;
namespace Net.Master
{
/*
 * マスター取得 : チュートリアルマスター
 */
[Serializable]
public class MasterTutorialResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// チュートリアル名称
	public string name;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterTutorial";
};
}
