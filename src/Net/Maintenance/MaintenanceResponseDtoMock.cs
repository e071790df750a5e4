using System;

namespace Net.Maintenance
{
	/// <summary>
	/// Serializable response carrying one text string alongside its remote class name.
	/// </summary>
	[Serializable]
	public class MaintenanceResponseDtoMock : CommonResponseDto
	{
		public string text;

		public string remoteClass = "App_Dto_Response_Maintenance_Maintenance";
	}
}
