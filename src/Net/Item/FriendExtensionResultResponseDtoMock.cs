using System;

namespace Net.Item
{
	/// <summary>
	/// Serializable result holding an int friend capacity and an int chargeMoney value, shaped like
	/// the box extension result.
	/// </summary>
	[Serializable]
	public class FriendExtensionResultResponseDtoMock : CommonResponseDto
	{
		public int friendCapacity;

		public int chargeMoney;

		public string remoteClass = "App_Dto_Response_Item_FriendExtensionResult";
	}
}
