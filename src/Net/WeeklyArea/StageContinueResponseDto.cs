/*
 * Serializable weekly-area continue response that carries the user's gem count.
 */
using System;
namespace Net.WeeklyArea
{
	[Serializable]
	public class StageContinueResponseDto : CommonResponseDto
	{
		public int userGems;
		public string remoteClass = "App_Dto_Response_WeeklyArea_StageContinue";
	}
}
