/*
 * Serializable response for loading the user's decoseal layout: placed decoseals, room characters,
 * wallpaper item and id, user name and rank.
 */
using System;
using System.Collections.Generic;

namespace Net.Decoseal
{
	[Serializable]
	public class DecosealLoadResponseDtoMock : CommonResponseDto
	{
		public List<UserDecosealResponseDtoMock> userDecosealList;
		public List<RoomCharacterDtoResponseDtoMock> roomCharacterList;
		public int wallpaperItemId;
		public int wallpaperId;
		public string userName;
		public int rank;
		public string remoteClass = "App_Dto_Response_Decoseal_DecosealLoad";
	}
}
