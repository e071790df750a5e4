/*
 * Serializable entry that places one decoseal id at integer x and y positions.
 */
using System;

namespace Net.Decoseal
{
	[Serializable]
	public class FriendDecosealResponseDtoMock : CommonResponseDto
	{
		public int decosealId;
		public int xPosition;
		public int yPosition;
		public string remoteClass = "App_Dto_Response_Decoseal_FriendDecoseal";
	}
}
