 
namespace Net.Friend
{
    /// <summary>
    /// 次に遊びに行くユーザー取得アクセスクラス
    /// </summary>
    public class NextVisitUserRequestDto:CommonRequestDto
    {
        /// <summary>
        /// 現在記録されているユーザーID
        /// </summary>
        public int nowVisitUserId;
        /// <summary>
        /// リモートClass名
        /// </summary>
        public string remoteClass = "App_Dto_Request_Friend_NextVisitUser";
    }
}
