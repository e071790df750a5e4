/*
 * The request names the caller and the friend by user id; the response holds the friend's placed
 * decoseals with positions, their room characters, name, friend points and wallpaper id.
 */
using System;
using System.Collections.Generic;

namespace Net.Decoseal
{
	/// <summary>
	/// フレンド部屋取得情報取得 Request用Class
	/// </summary>
	public class FriendDecosealLoadRequestDto : CommonRequestDto
	{
		// userId
		public int userId;					// 自分のユーザーID
		// friendUserId
		public int friendUserId;			// フレンドのユーザーID
		public String remoteClass = "App_Dto_Request_Decoseal_FriendDecosealLoad";
	}
		
	/// <summary>
	/// フレンド部屋取得情報取得 Response用Class
	/// </summary>
	[Serializable]
	public class FriendDecosealLoadResponseDto : CommonResponseDto
	{
		/// <summary>
		/// Entries are FriendDecosealResponseDto, which keeps only decosealId and the x and y
		/// position.
		/// </summary>
		public System.Collections.Generic.List<FriendDecosealResponseDto> friendDecosealList;
		public System.Collections.Generic.List<RoomCharacterDtoResponseDto> roomCharacterList;
		// ユーザーの名前
		public string friendName;
		// 友達ポイント
		public int friendPoint;
		// 部屋の壁紙
		public int wallpaperId;
		
		public String remoteClass = "App_Dto_Response_Decoseal_FriendDecosealLoad";
	}
}
