/*
 * Holds a wallpaper master record as public fields. remoteClass is preset, so every new instance
 * carries the same type tag.
 */
using System;

namespace Net.Master
{
    [Serializable]
    public class MasterWallpaperResponseDtoMock : CommonResponseDto
    {
        public int id;
        public int itemId;
        public string imageName;
        public int saleGivingGameMoney;

        public String remoteClass = "App_Dto_Response_Master_MasterWallpaper";
    }
}
