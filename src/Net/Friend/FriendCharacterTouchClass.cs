using System;

namespace Net.Friend
{
	/// <summary>
	/// フレンドキャラ触り Request用Class
	/// </summary>
	public class FriendCharacterTouchRequestDto : CommonRequestDto
	{
		/// <summary>
		/// 自分のユーザーID
		/// </summary>
		public int userId;
		/// <summary>
		/// フレンドのユーザーID
		/// </summary>
		public int friendUserId;
		/// <summary>
		/// 触るキャラのユーザーキャラID
		/// </summary>
		public int userCharacterId;
		/// <summary>
		/// The server dispatches on this name.
		/// </summary>
		public String remoteClass = "App_Dto_Request_Friend_FriendCharacterTouch";
	}
		
	/// <summary>
	/// フレンドキャラ触り Response用Class
	/// </summary>
	[Serializable]
	public class FriendCharacterTouchResponseDto : CommonResponseDto
	{
		/// <summary>
		/// This is the friend-point value that comes back in the reply.
		/// </summary>
		public int friendPoint;
		public String remoteClass = "App_Dto_Response_Friend_FriendCharacterTouch";
	}
}
