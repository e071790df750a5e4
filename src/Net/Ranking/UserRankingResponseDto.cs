/*
 * The requesting user's ranking entry. Its fields match TopRankingResponseDto one for one, but it
 * is a separate type.
 */
using System;
namespace Net.Ranking
{
	[Serializable]
	public class UserRankingResponseDto : CommonResponseDto
	{
		public string remoteClass = "App_Dto_Response_Ranking_UserRanking";
		public int userId;
		public int rankNum;
		public string userName;
		public int characterId;
		public int distance;
	}
}
