/*
 * Describes one WeeklyArea result item: item ids plus dropType, identical in shape to the
 * RankingArea item record.
 */
using System;

namespace Net.WeeklyArea
{
    [Serializable]
    public class UserItemResponseDtoMock : CommonResponseDto
    {
        public int id;
        public int itemId;
        public int dropType;

        public String remoteClass = "App_Dto_Response_WeeklyArea_UserItem";
    }
}
