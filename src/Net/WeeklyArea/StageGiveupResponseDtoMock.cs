/*
 * Carries a float userAction for a WeeklyArea stage give-up, plus the type tag.
 */
using System;

namespace Net.WeeklyArea
{
    [Serializable]
    public class StageGiveupResponseDtoMock : CommonResponseDto
    {
        public float userAction;

        public String remoteClass = "App_Dto_Response_WeeklyArea_StageGiveup";
    }
}
