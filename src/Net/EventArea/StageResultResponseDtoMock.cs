/*
 * Serializable event-area stage result. Like the bonus-area version it has no last stage fields.
 * Its lists resolve to the Net.EventArea item and character mocks.
 */
using System;
using System.Collections.Generic;

namespace Net.EventArea
{
	[Serializable]
	public class StageResultResponseDtoMock : CommonResponseDto
	{
		public List<UserItemResponseDtoMock> userItemList;
		public List<UserCharacterResponseDtoMock> userCharacterList;
		public int userRank;
		public int userExperience;
		public int userGameMoney;
		public int userFriendPoint;
		public float userAction;
		public string remoteClass = "App_Dto_Response_EventArea_StageResult";
	}
}
