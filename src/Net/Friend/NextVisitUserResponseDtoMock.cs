/*
 * Serializable response carrying one user id, which stays 0 unless set, plus a fixed remote class
 * name.
 */
using System;

namespace Net.Friend
{
	[Serializable]
	public class NextVisitUserResponseDtoMock : CommonResponseDto
	{
		public int userId;

		public string remoteClass = "App_Dto_Response_Friend_NextVisitUser";
	}
}
