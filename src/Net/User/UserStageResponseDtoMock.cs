/*
 * Holds a stage progress record, with area id, stage id and status, nested as userStage in the
 * login response.
 */
using System;

namespace Net.User
{
    [Serializable]
    public class UserStageResponseDtoMock : CommonResponseDto
    {
        public int areaId;
        public int stageId;
        public int status;

        public String remoteClass = "App_Dto_Response_User_UserStage";
    }
}
