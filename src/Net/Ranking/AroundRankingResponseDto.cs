using System;
namespace Net.Ranking
{
/*
 * ランキング : 周辺ランキング取得
 */
[Serializable]
public class AroundRankingResponseDto : CommonResponseDto
{
	// プレイヤーID
	public int userId;
	
	// ランキング順位
	public int rankNum;
	
	// プレイヤー名
	public string userName;
	
	// 選択キャラクターID
	public int characterId;
	
	// 最大記録値
	public int distance;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Ranking_AroundRanking";
};
}
