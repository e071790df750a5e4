/*
 * Serializable user rank data with rank id, experience and friend capacity.
 */
using System;

namespace Net.User
{
	[Serializable]
	public class UserRankResponseDto : CommonResponseDto
	{
		public int	rankId;
		public int	experience;
		public int	friendCapacity;
		public string remoteClass = "App_Dto_Response_User_UserRank";
	}
}
