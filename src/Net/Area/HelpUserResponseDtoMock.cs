/*
 * Serializable response for one user entry, with rank, character, level, experience, parts and
 * status fields and a fixed remoteClass tag.
 */
using System;

namespace Net.Area
{
	[Serializable]
	public class HelpUserResponseDtoMock : CommonResponseDto
	{
		public int userId;
		public string name;
		public int rankId;
		public int characterId;
		public int characterLevelNum;
		public int characterLevelExperience;
		public int characterPartsId;
		public int status;
		public string remoteClass = "App_Dto_Response_Area_HelpUser";
	}
}
