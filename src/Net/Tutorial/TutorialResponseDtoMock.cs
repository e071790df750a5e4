/*
 * Declares a tutorial response with no fields of its own besides the preset remoteClass type tag.
 */
using System;

namespace Net.Tutorial
{
    [Serializable]
    public class TutorialResponseDtoMock : CommonResponseDto
    {
        public String remoteClass = "App_Dto_Response_Tutorial_Tutorial";
    }
}
