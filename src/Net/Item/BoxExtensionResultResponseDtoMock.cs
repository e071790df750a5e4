using System;

namespace Net.Item
{
	/// <summary>
	/// Serializable box extension result holding the characterBox value and a chargeMoney value,
	/// both as ints.
	/// </summary>
	[Serializable]
	public class BoxExtensionResultResponseDtoMock : CommonResponseDto
	{
		public int characterBox;

		public int chargeMoney;

		public string remoteClass = "App_Dto_Response_Item_BoxExtensionResult";
	}
}
