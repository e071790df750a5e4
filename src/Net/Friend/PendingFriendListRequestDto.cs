 
namespace Net.Friend
{
    /// <summary>
    /// 申請中リスト取得アクセスクラス
    /// </summary>
    public class PendingFriendListRequestDto:CommonRequestDto
    {
        /// <summary>
        /// リモートClass名
        /// </summary>
        public string remoteClass = "App_Dto_Request_Friend_PendingFriendList";
    }
}
