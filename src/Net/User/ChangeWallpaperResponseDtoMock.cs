/*
 * Declares a wallpaper-change response with no fields of its own besides the preset remoteClass
 * type tag.
 */
using System;

namespace Net.User
{
    [Serializable]
    public class ChangeWallpaperResponseDtoMock : CommonResponseDto
    {
        public String remoteClass = "App_Dto_Response_User_ChangeWallpaper";
    }
}
