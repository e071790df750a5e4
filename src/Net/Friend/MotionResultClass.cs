/*
 * The request carries a single userId; the response declares nothing beyond its remoteClass
 * string.
 */
using System;

namespace Net.Friend
{
	/// <summary>
	/// モーションリザルト Request用Class
	/// </summary>
	public class MotionResultRequestDto : CommonRequestDto
	{
		public int userId;
		
		public String remoteClass = "App_Dto_Request_Friend_MotionResult";
	}
		
	/// <summary>
	/// モーションリザルト Response用Class
	/// </summary>
	[Serializable]
	public class MotionResultResponseDto : CommonResponseDto
	{
		public String remoteClass = "App_Dto_Response_Friend_MotionResult";
	}
}
