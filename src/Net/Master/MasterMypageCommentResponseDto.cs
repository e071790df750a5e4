using System;
namespace Net.Master
{
/*
 * マスター取得 : マイページコメントマスター
 */
[Serializable]
public class MasterMypageCommentResponseDto : CommonResponseDto
{
	// Id
	public int id;
	
	// テキスト
	public string text;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterMypageComment";
};
}
