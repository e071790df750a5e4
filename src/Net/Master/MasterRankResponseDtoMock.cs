using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row for a rank: experience, a rank number, an int max-rank flag, and max
	/// values for friends, character cost, action and decoseals.
	/// </summary>
	[Serializable]
	public class MasterRankResponseDtoMock : CommonResponseDto
	{
		public int id;

		public string name;

		public int experience;

		public int rankNum;

		public int maxRankFlag;

		public int maxFriend;

		public int maxCharacterCost;

		public int maxAction;

		public int maxDecoseal;

		public string remoteClass = "App_Dto_Response_Master_MasterRank";
	}
}
