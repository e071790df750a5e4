/*
 * Wraps an item book as a list of item-id and status entries. The list stays null until it is
 * assigned.
 */
using System;
using System.Collections.Generic;

namespace Net.User
{
    [Serializable]
    public class ItemBookResponseDtoMock : CommonResponseDto
    {
        public List<UserItemBookResponseDtoMock> userItemBookList;

        public String remoteClass = "App_Dto_Response_User_ItemBook";
    }
}
