 
namespace Net.Friend
{
    /// <summary>
    /// 遊びに行ったと結果を送るアクセスクラス
    /// </summary>
    public class ReleaseResultRequestDto:CommonRequestDto
    {
        /// <summary>
        /// ユーザーフレンドID
        /// </summary>
        public int userFriendId;
        /// <summary>
        /// リモートClass名
        /// </summary>
        public string remoteClass = "App_Dto_Request_Friend_ReleaseResult";
    }
}
