/*
 * Serializable entry describing one friend by ids, name, rank, character level and parts;
 * FriendListResponseDtoMock and YesterdayLikeUserListResponseDtoMock both hold lists of it.
 */
using System;

namespace Net.Friend
{
	[Serializable]
	public class UserFriendListResponseDtoMock : CommonResponseDto
	{
		public int id;

		public string friendUserName;

		public int friendUserId;

		public int rankId;

		/// <summary>
		/// Kept as a raw string; nothing here parses or checks its format.
		/// </summary>
		public string lastDate;

		public int characterId;

		public int characterLevelNum;

		public int characterPartsId;

		public string remoteClass = "App_Dto_Response_Friend_UserFriendList";
	}
}
