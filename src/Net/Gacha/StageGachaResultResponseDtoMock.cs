using System;

namespace Net.Gacha
{
	/// <summary>
	/// Serializable stage gacha outcome: an int result code, a userAction value and the user's game
	/// money.
	/// </summary>
	[Serializable]
	public class StageGachaResultResponseDtoMock : CommonResponseDto
	{
		public int result;

		/// <summary>
		/// This is a float, while the other numeric fields are ints.
		/// </summary>
		public float userAction;

		public int userGameMoney;

		public string remoteClass = "App_Dto_Response_Gacha_StageGachaResult";
	}
}
