/*
 * Serializable wallpaper entry with an item id and status.
 */
using System;

namespace Net.User
{
	[Serializable]
	public class WallpaperDataResponseDto : CommonResponseDto
	{
		public int	itemId;
		public int	status;
		public string remoteClass = "App_Dto_Response_User_WallpaperData";
	}
}
