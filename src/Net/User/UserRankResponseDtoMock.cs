/*
 * Holds a rank record with rank id, experience and friend capacity, embedded by the login and
 * decoseal-list responses.
 */
using System;

namespace Net.User
{
    [Serializable]
    public class UserRankResponseDtoMock : CommonResponseDto
    {
        public int rankId;
        public int experience;
        public int friendCapacity;

        public String remoteClass = "App_Dto_Response_User_UserRank";
    }
}
