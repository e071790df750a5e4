using System;
namespace Net.Master
{
/*
 * マスター取得 : ランクマスター
 */
[Serializable]
public class MasterRankResponseDto : CommonResponseDto
{
	// ID
	public int id;
	
	// ランク名
	public string name;
	
	// ランクアップ必要経験値
	public int experience;
	
	// ランク番号
	public int rankNum;
	
	// 最大ランク
	public int maxRankFlag;
	
	// 最大フレンド数
	public int maxFriend;
	
	// 最大CP
	public int maxCharacterCost;
	
	// 最大AP
	public int maxAction;
	
	// 最大着せ替え数
	public int maxDecoseal;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterRank";
};
}
