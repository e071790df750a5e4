/*
 * Describes one RankingArea result item: the Net.User item fields plus an integer dropType, with
 * its own type tag.
 */
using System;

namespace Net.RankingArea
{
    [Serializable]
    public class UserItemResponseDtoMock : CommonResponseDto
    {
        public int id;
        public int itemId;
        public int dropType;

        public String remoteClass = "App_Dto_Response_RankingArea_UserItem";
    }
}
