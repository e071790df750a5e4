/*
 * Serializable weekly-area give-up response with a float userAction value.
 */
using System;
namespace Net.WeeklyArea
{
	[Serializable]
	public class StageGiveupResponseDto : CommonResponseDto
	{
		public float userAction;
		public string remoteClass = "App_Dto_Response_WeeklyArea_StageGiveup";
	}
}
