using System;

namespace Net.Friend
{
	/// <summary>
	/// Serializable entry for one pending friend request; it is the element type of
	/// PendingFriendListResponseDtoMock's list.
	/// </summary>
	[Serializable]
	public class UserPendingFriendResponseDtoMock : CommonResponseDto
	{
		public int userId;

		public string friendUserName;

		public int friendUserId;

		public int status;

		public int rankId;

		/// <summary>
		/// These three character fields start at 1 rather than 0, so an entry built without setting
		/// them holds 1.
		/// </summary>
		public int characterId = 1;

		public int characterPartsId = 1;

		public int characterLevelNum = 1;

		/// <summary>
		/// Both dates are plain strings and are not parsed here.
		/// </summary>
		public string receiveDate;

		public string lastDate;

		public string remoteClass = "App_Dto_Response_Friend_UserPendingFriend";
	}
}
