/*
 * Serializable response for an area stage result. It holds user item and character lists, the last
 * stage id and status, and the rank, experience, money, friend point and float action values. The
 * unqualified list element types resolve to the Net.Area mocks because they sit in the same
 * namespace.
 */
using System;
using System.Collections.Generic;

namespace Net.Area
{
	[Serializable]
	public class StageResultResponseDtoMock : CommonResponseDto
	{
		public List<UserItemResponseDtoMock> userItemList;
		public List<UserCharacterResponseDtoMock> userCharacterList;
		public int userLastStageId;
		public int userLastStageStatus;
		public int userRank;
		public int userExperience;
		public int userGameMoney;
		public int userFriendPoint;
		public float userAction;
		public string remoteClass = "App_Dto_Response_Area_StageResult";
	}
}
