using System;

namespace Net.Item
{
	/// <summary>
	/// Serializable response returning a single int chargeMoney value along with its remote class
	/// name.
	/// </summary>
	[Serializable]
	public class ActionRecoverResponseDtoMock : CommonResponseDto
	{
		public int chargeMoney;

		public string remoteClass = "App_Dto_Response_Item_ActionRecover";
	}
}
