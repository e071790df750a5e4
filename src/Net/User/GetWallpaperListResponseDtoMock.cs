/*
 * Wraps a list of wallpaper entries, each pairing an item id with a status. The list starts null.
 */
using System;
using System.Collections.Generic;

namespace Net.User
{
    [Serializable]
    public class GetWallpaperListResponseDtoMock : CommonResponseDto
    {
        public List<WallpaperDataResponseDtoMock> wallpaperList;

        public String remoteClass = "App_Dto_Response_User_GetWallpaperList";
    }
}
