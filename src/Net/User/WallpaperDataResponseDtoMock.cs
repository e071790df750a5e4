/*
 * Holds one wallpaper entry pairing an item id with a status, listed by
 * GetWallpaperListResponseDtoMock.
 */
using System;

namespace Net.User
{
    [Serializable]
    public class WallpaperDataResponseDtoMock : CommonResponseDto
    {
        public int itemId;
        public int status;

        public String remoteClass = "App_Dto_Response_User_WallpaperData";
    }
}
