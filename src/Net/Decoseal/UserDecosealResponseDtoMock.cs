/*
 * Serializable user decoseal entry. It links user, user item, decoseal and item ids to a name, an
 * image name and integer x and y positions.
 */
using System;

namespace Net.Decoseal
{
	[Serializable]
	public class UserDecosealResponseDtoMock : CommonResponseDto
	{
		public int id;
		public int userId;
		public int userItemId;
		public int decosealId;
		public int itemId;
		public string name;
		public string imageName;
		public int xPosition;
		public int yPosition;
		public string remoteClass = "App_Dto_Response_Decoseal_UserDecoseal";
	}
}
