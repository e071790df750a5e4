/*
 * One entry of a top-ranking list, read from the server reply, with a user id, rank number, name,
 * character id and distance.
 */
using System;
namespace Net.Ranking
{
	[Serializable]
	public class TopRankingResponseDto : CommonResponseDto
	{
		public string remoteClass = "App_Dto_Response_Ranking_TopRanking";
		public int userId;
		public int rankNum;
		public string userName;
		public int characterId;
		public int distance;
	}
}
