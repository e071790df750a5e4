using System;
using System.Collections.Generic;
 
namespace Net.Friend
{
    /// <summary>
    /// 申請中リスト取得レスポンスクラス
    /// </summary>
    [Serializable()]
    public class PendingFriendListResponseDto :CommonResponseDto
    {
        /// <summary>
        /// 申請中ユーザーのリスト
        /// </summary>
        public List<UserPendingFriendResponseDto> pendingFriendList;
        /// <summary>
        /// リモートClass名
        /// </summary>
        public string remoteClass = "App_Dto_Response_Friend_PendingFriendList";
    }
}
