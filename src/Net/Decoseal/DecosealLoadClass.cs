/*
 * Request and response shapes for the decosealLoad call: the request sends a userId, and the
 * response brings back the user's placed decoseals, room characters, wallpaper ids, name and rank.
 */
using System;
using System.Collections.Generic;

namespace Net.Decoseal
{
	/// <summary>
	/// マイルーム情報取得 Request用Class
	/// </summary>
	public class DecosealLoadRequestDto : CommonRequestDto
	{
		// userId
		public int userId;
		/// <summary>
		/// Each DTO here carries its own fixed remoteClass string.
		/// </summary>
		public String remoteClass = "App_Dto_Request_Decoseal_DecosealLoad";
	}
		
	/// <summary>
	/// マイルーム情報取得 Response用Class
	/// </summary>
	[Serializable]
	public class DecosealLoadResponseDto : CommonResponseDto
	{
		public System.Collections.Generic.List<UserDecosealResponseDto> userDecosealList;
		public System.Collections.Generic.List<RoomCharacterDtoResponseDto> roomCharacterList;
		//ユーザーの部屋で使われている壁紙
		public int wallpaperItemId;
		public int wallpaperId;
		//ユーザーの名前
		public string userName;
		//ユーザーのランク
		public int rank;

		public String remoteClass = "App_Dto_Response_Decoseal_DecosealLoad";
	}
}
