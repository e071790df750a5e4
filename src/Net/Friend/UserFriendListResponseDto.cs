using System;
 
namespace Net.Friend
{
    /// <summary>
    /// ユーザーフレンドリストレスポンスクラス
    /// </summary>
    [Serializable()]
    public class UserFriendListResponseDto :CommonResponseDto
    {
        /// <summary>
        /// ユーザーフレンドID
        /// </summary>
        public int id;
        /// <summary>
        /// フレンドユーザー名
        /// </summary>
        public string friendUserName;
        /// <summary>
        /// フレンドユーザーID
        /// </summary>
        public int friendUserId;
        /// <summary>
        /// ランクID
        /// </summary>
        public int rankId;
        /// <summary>
        /// 最終ログイン日時
        /// </summary>
        public string lastDate;
        /// <summary>
        /// キャラクターID
        /// </summary>
        public int characterId;
        /// <summary>
        /// キャラクターレベル
        /// </summary>
        public int characterLevelNum;
        /// <summary>
        /// キャラクターパーツID
        /// </summary>
        public int characterPartsId;
        /// <summary>
        /// リモートClass名
        /// </summary>
        public string remoteClass = "App_Dto_Response_Friend_UserFriendList";
    }
}
