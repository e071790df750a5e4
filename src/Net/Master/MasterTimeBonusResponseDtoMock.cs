using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row for a time bonus: an int week, start and end times as strings, and
	/// area and bonus type ids.
	/// </summary>
	[Serializable]
	public class MasterTimeBonusResponseDtoMock : CommonResponseDto
	{
		public int id;

		public int week;

		public string startTime;

		public string endTime;

		public int areaId;

		public int bonusTypeId;

		public string remoteClass = "App_Dto_Response_Master_MasterTimeBonus";
	}
}
