using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable response carrying a single master data hash string.
	/// </summary>
	[Serializable]
	public class MasterDataCheckResponseDtoMock : CommonResponseDto
	{
		public string masterDataHash;

		public string remoteClass = "App_Dto_Response_Master_MasterDataCheck";
	}
}
