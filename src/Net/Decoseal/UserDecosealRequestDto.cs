/*
 * One decoration placement for save requests: the user item and item ids, the decoseal id, and the
 * x and y position.
 */
using System;

namespace Net.Decoseal
{
	public class UserDecosealRequestDto : CommonRequestDto
	{
		// ユーザーアイテムID
		public int userItemId;
		// アイテムID
		public int itemId;
		// つけ貼りID
		public int decosealId;
		// X座標
		public int xPosition;
		// Y座標
		public int yPosition;
		
		public String remoteClass = "App_Dto_Request_Decoseal_UserDecoseal";
	}
}
