/*
 * Carries item and character lists for a set-attribute result, using the Net.User element types.
 * Both lists start null.
 */
using System;
using System.Collections.Generic;

namespace Net.User
{
    [Serializable]
    public class SetAttributeResultResponseDtoMock : CommonResponseDto
    {
        public List<UserItemResponseDtoMock> userItemList;
        public List<UserCharacterResponseDtoMock> userCharacterList;

        public String remoteClass = "App_Dto_Response_User_SetAttributeResult";
    }
}
