/*
 * Bodies for the help list call; each class carries a fixed remoteClass string that JsonFx
 * serializes along with its other public fields. The response lists one HelpUserResponseDto per
 * user, with name, rank, character, level, experience, parts and status values.
 */
using System;
using System.Collections.Generic;

namespace Net.Area
{
	public class HelpListRequestDto : CommonRequestDto{
		public String remoteClass = "App_Dto_Request_Area_HelpList";
	}
	
	[Serializable]
	public class HelpListResponseDto : CommonResponseDto{
		public List<HelpUserResponseDto> helpList;
		public String remoteClass = "App_Dto_Response_Area_HelpList";
	}
	
	[Serializable]
	public class HelpUserResponseDto : CommonResponseDto {
		public int userId;
		public String name;
		public int rankId;
		public int characterId;
		public int characterLevelNum;
		public int characterLevelExperience;
		public int characterPartsId;
		public int status;
		public String remoteClass = "App_Dto_Response_Area_HelpUser";
	}
}
