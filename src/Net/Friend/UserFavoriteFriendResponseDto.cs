using System;
 
namespace Net.Friend
{
    /// <summary>
    /// お気に入りフレンド登録確認レスポンスクラス
    /// </summary>
    [Serializable()]
    public class UserFavoriteFriendResponseDto:CommonResponseDto
    {
        /// <summary>
        /// フレンドユーザーID
        /// </summary>
        public int friendUserId;
        /// <summary>
        /// ステータス 0:送信中 1:申請中 2:フレンド
        /// </summary>
        public int status;
        /// <summary>
        /// お気に入りフラグ
        /// </summary>
        public bool favoriteFlag;
        /// <summary>
        /// リモートClass名
        /// </summary>
        public string remoteClass = "App_Dto_Response_Friend_UserFavoriteFriend";
    }
    
}
