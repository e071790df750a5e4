/*
 * Serializable friend favorite response that holds a list of UserFavoriteFriendResponseDtoMock
 * entries under the field userFrinedList.
 */
using System;
using System.Collections.Generic;

namespace Net.Friend
{
	[Serializable]
	public class FavoriteResultResponseDtoMock : CommonResponseDto
	{
		public List<UserFavoriteFriendResponseDtoMock> userFrinedList;
		public string remoteClass = "App_Dto_Response_Friend_FavoriteResult";
	}
}
