/*
 * Holds a user item's id, userId and itemId; BuyKeyItem returns one in its userItem field.
 */
using System;

namespace Net.Item
{
	[Serializable]
	public class UserItemResponseDto : CommonResponseDto

	{
		///
		/// レスポンスDTO： App_Dto_Response_Item_UserItem
		/// 
		
		public int id;

		public int userId;

		public int itemId;
		public string remoteClass = "App_Dto_Response_Item_UserItem";

	}
}
