/*
 * Reply shape for a decoseal list: the user's decoseal entries, with their rank and friend-point
 * records as nested objects.
 */
using System;
using System.Collections.Generic;

namespace Net.User
{
	[Serializable]
	public class DecosealListResponseDto : CommonResponseDto
	{
		public string remoteClass = "App_Dto_Response_User_DecosealList";
		public System.Collections.Generic.List<UserDecosealResponseDto> userDecosealList;
		public UserRankResponseDto userRank;
		public UserFriendPointResponseDto userFriendPoint;
	}
}
