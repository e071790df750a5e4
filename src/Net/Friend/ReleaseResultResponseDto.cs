using System;
 
namespace Net.Friend
{
    /// <summary>
    /// 遊びに行ったと結果を送るレスポンスクラス
    /// </summary>
    [Serializable()]
    public class ReleaseResultResponseDto:CommonResponseDto
    {
        /// <summary>
        /// リモートClass名
        /// </summary>
        public string remoteClass = "App_Dto_Response_Friend_ReleaseResult";
    }
}
