using System;

namespace Net.Config
{
	/// <summary>
	/// URLｻｰﾊﾞ Request用Class
	/// </summary>
	public class VersionToServerRequestDto : CommonRequestDto
	{
		/// <summary>
		/// The server picks the DTO by this name, so it must match the server-side class exactly.
		/// </summary>
		public String remoteClass = "App_Dto_Request_Config_VersionToServer";
	}
		
	/// <summary>
	/// URLｻｰﾊﾞ Response用Class
	/// </summary>
	[Serializable]
	public class VersionToServerResponseDto : CommonResponseDto
	{
		//URLｻｰﾊﾞ
		public String server;

		/// <summary>
		/// This value is overwritten by whatever the reply carries when the reply is deserialized.
		/// </summary>
		public String remoteClass = "App_Dto_Response_Config_VersionToServer";
	}
}
