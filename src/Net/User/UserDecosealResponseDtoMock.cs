/*
 * Holds one decoseal record: ids for the record, user, user item and decoseal, its name and image
 * name, and integer x and y positions.
 */
using System;

namespace Net.User
{
    [Serializable]
    public class UserDecosealResponseDtoMock : CommonResponseDto
    {
        public int id;
        public int userId;
        public int userItemId;
        public int decosealId;
        public string name;
        public string imageName;
        public int xPosition;
        public int yPosition;

        public String remoteClass = "App_Dto_Response_User_UserDecoseal";
    }
}
