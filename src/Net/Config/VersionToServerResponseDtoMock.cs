/*
 * Serializable response with a single server string and a remoteClass tag.
 */
using System;

namespace Net.Config
{
	[Serializable]
	public class VersionToServerResponseDtoMock : CommonResponseDto
	{
		public string server;
		public string remoteClass = "App_Dto_Response_Config_VersionToServer";
	}
}
