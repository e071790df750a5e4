/*
 * Fetches the list of pending friend requests. The constructor sets up the inherited auth client
 * for an encrypted POST to the pendingFriendList endpoint. ApiRequest then serializes a request
 * DTO to JSON, sends it and deserializes the reply into a PendingFriendListResponseDto.
 */
namespace Net.Friend
{
    public class PendingFriendList:BaseClient
    {
        /// <summary>
        /// コンストラクタ（暗号化ON）
        /// </summary>
        public PendingFriendList()
        {
            // URL設定
            url = NetUtil.GetApiRequestUrl("/friend/pendingFriendList");
 
            // 認証情報設定
            auth.SetMethod("POST");
            auth.SetUrl(url);
            auth.SetAppId("YOUR_APP_ID");
            auth.SetAuthNonce(NetUtil.GetNonce());
            auth.SetAuthVersion("1.0");
            auth.SetAuthToken(NetUtil.GetAuthToken());
            auth.EncryptModeOn("PendingFriendList");
            // 秘密鍵を設定する
            auth.SetSecretKey("YOUR_SECRET_KEY");
        }
 
        /// <summary>
        /// 申請中リスト取得APIをコールする
        /// </summary>
        /// <returns>申請中リスト取得DTOクラス</returns>
        public PendingFriendListResponseDto ApiRequest()
        {
            // POSTデータを作る
            PendingFriendListRequestDto requestDto = new PendingFriendListRequestDto();
            // The body carries only the DTO's remoteClass name plus any fields from
            // CommonRequestDto; no caller input goes into it.
            string postData = JsonUtil.GetSerialize(requestDto);
            auth.SetPostData(postData);
 
            // APIをコールする
            string responseText = auth.AuthRequest();
            // A null response text is passed back as a null result rather than an exception, so
            // callers must check for null before reading pendingFriendList.
            if (responseText == null)
            {
                return null;
            }
            PendingFriendListResponseDto responseDto = JsonUtil.GetDeserialize<PendingFriendListResponseDto>(responseText);
            return responseDto;
        }
    }
}
