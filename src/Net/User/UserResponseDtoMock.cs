/*
 * Holds the user profile nested in the login response. action is a float while the money fields
 * are integers, and actionTime, created and modified stay unparsed strings. wallPaper holds an
 * integer rather than a wallpaper record.
 */
using System;

namespace Net.User
{
    [Serializable]
    public class UserResponseDtoMock : CommonResponseDto
    {
        public int id;
        public string searchUserId;
        public string name;
        public int attributeTypeId;
        public float action;
        public string actionTime;
        public int gameMoney;
        public int chargeMoney;
        public bool registrationFlag;
        public int wallPaper;
        public int characterBox;
        public string created;
        public string modified;

        public String remoteClass = "App_Dto_Response_User_User";
    }
}
