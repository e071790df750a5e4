/*
 * Describes a user found by search id: name, character id, parts and level, rank, and friend
 * counts. searchUserId is a string while userId is an integer, and lastDate stays unparsed text.
 */
using System;

namespace Net.User
{
    [Serializable]
    public class IdSearchResponseDtoMock : CommonResponseDto
    {
        public String searchUserId;
        public int userId;
        public string userName;
        public int characterId;
        public int characterPartsId;
        public int characterLevelNum;
        public int rankId;
        public string lastDate;
        public int friendCount;
        public int maxFriendCount;

        public String remoteClass = "App_Dto_Response_User_IdSearch";
    }
}
