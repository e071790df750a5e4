/*
 * The reply of the attribute call, deserialized from JSON into the user's updated item and
 * character lists.
 */
using System;
using System.Collections.Generic;

namespace Net.User {
	[Serializable]
	public class SetAttributeResultResponseDto : CommonResponseDto {
		public string remoteClass = "App_Dto_Response_User_SetAttributeResult";
		public List<UserItemResponseDto> userItemList;
		public List<UserCharacterResponseDto> userCharacterList;
	}
}
