using System;
 
namespace Net.Friend
{
    /// <summary>
    /// 遊びに行くユーザー取得レスポンスクラス
    /// </summary>
    [Serializable()]
    public class NextVisitUserResponseDto :CommonResponseDto
    {
        /// <summary>
        /// ユーザーID
        /// </summary>
        public int userId;
        /// <summary>
        /// リモートClass名
        /// </summary>
        public string remoteClass = "App_Dto_Response_Friend_NextVisitUser";
    }
}
