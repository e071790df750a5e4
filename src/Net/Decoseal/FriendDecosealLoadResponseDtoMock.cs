/*
 * Serializable response for loading a friend's decoseal layout: the friend's decoseals, room
 * characters, name, friend point value and wallpaper id.
 */
using System;
using System.Collections.Generic;

namespace Net.Decoseal
{
	[Serializable]
	public class FriendDecosealLoadResponseDtoMock : CommonResponseDto
	{
		public List<FriendDecosealResponseDtoMock> friendDecosealList;
		public List<RoomCharacterDtoResponseDtoMock> roomCharacterList;
		public string friendName;
		public int friendPoint;
		public int wallpaperId;
		public string remoteClass = "App_Dto_Response_Decoseal_FriendDecosealLoad";
	}
}
