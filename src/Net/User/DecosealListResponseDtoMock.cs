/*
 * Groups a decoseal list with rank and friend-point records. It reuses the same Net.User types
 * that LoginResponseDtoMock embeds.
 */
using System;
using System.Collections.Generic;

namespace Net.User
{
    [Serializable]
    public class DecosealListResponseDtoMock : CommonResponseDto
    {
        public List<UserDecosealResponseDtoMock> userDecosealList;
        public UserRankResponseDtoMock userRank;
        public UserFriendPointResponseDtoMock userFriendPoint;

        public String remoteClass = "App_Dto_Response_User_DecosealList";
    }
}
