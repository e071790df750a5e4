/*
 * Carries a userGems count for a WeeklyArea stage continue, plus the type tag.
 */
using System;

namespace Net.WeeklyArea
{
    [Serializable]
    public class StageContinueResponseDtoMock : CommonResponseDto
    {
        public int userGems;

        public String remoteClass = "App_Dto_Response_WeeklyArea_StageContinue";
    }
}
