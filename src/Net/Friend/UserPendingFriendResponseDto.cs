using System;
 
namespace Net.Friend
{
    /// <summary>
    /// ユーザー申請中フレンドレスポンスクラス
    /// </summary>
    [Serializable()]
    public class UserPendingFriendResponseDto:CommonResponseDto
    {
        /// <summary>
        /// ユーザーID
        /// </summary>
        public int userId;
        /// <summary>
        /// フレンドユーザー名
        /// </summary>
        public string friendUserName;
        /// <summary>
        /// フレンドユーザーID
        /// </summary>
        public int friendUserId;
        /// <summary>
        /// ステータス 0:送信中 1:申請中 2:フレンド
        /// </summary>
        public int status;
        /// <summary>
        /// ランクID
        /// </summary>
        public int rankId;
        /// <summary>
        /// 受信日時
        /// </summary>
        public string receiveDate;
        /// <summary>
        /// 最終ログイン日時
        /// </summary>
        public string lastDate;
        /// <summary>
        /// キャラクターID
        /// </summary>
        public int characterId;
        /// <summary>
        /// キャラクターパーツID
        /// </summary>
        public int characterPartsId;
        /// <summary>
        /// キャラクターレベル
        /// </summary>
        public int characterLevelNum;
        /// <summary>
        /// リモートClass名
        /// </summary>
        public string remoteClass = "App_Dto_Response_Friend_UserPendingFriend";
    }
}
