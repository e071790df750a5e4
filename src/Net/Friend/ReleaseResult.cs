 
/*
 * Tells the server the result of a visit to a friend. The constructor sets up the inherited auth
 * client for an encrypted POST to the releaseResult endpoint. ApiRequest puts the given
 * userFriendId into a ReleaseResultRequestDto, sends it as JSON and turns the reply into a
 * ReleaseResultResponseDto.
 */
namespace Net.Friend
{
    /// <summary>
    /// 遊びに行ったと結果を送るAPIクラス
    /// </summary>
    public class ReleaseResult:BaseClient
    {
        /// <summary>
        /// コンストラクタ（暗号化ON）
        /// </summary>
        public ReleaseResult()
        {
            // URL設定
            url = NetUtil.GetApiRequestUrl("/friend/releaseResult");
 
            // 認証情報設定
            auth.SetMethod("POST");
            auth.SetUrl(url);
            auth.SetAppId("YOUR_APP_ID");
            auth.SetAuthNonce(NetUtil.GetNonce());
            auth.SetAuthVersion("1.0");
            auth.SetAuthToken(NetUtil.GetAuthToken());
            auth.EncryptModeOn("ReleaseResult");
            // 秘密鍵を設定する
            auth.SetSecretKey("YOUR_SECRET_KEY");
        }
 
        /// <summary>
        /// 遊びに行ったと結果を送るAPIをコールする
        /// </summary>
        /// <returns>遊びに行ったと結果を送るレスポンスDTOクラス</returns>
        public ReleaseResultResponseDto ApiRequest(int userFriendId)
        {
            // POSTデータを作る
            ReleaseResultRequestDto requestDto = new ReleaseResultRequestDto();
            // The id must be set before serializing, because the JSON string is built from the
            // DTO's fields as they are at that moment.
            requestDto.userFriendId = userFriendId;
            string postData = JsonUtil.GetSerialize(requestDto);
            auth.SetPostData(postData);
 
            // APIをコールする
            string responseText = auth.AuthRequest();
            // A null response text gives a null DTO instead of an exception, so callers must check
            // the result before using it.
            if (responseText == null)
            {
                return null;
            }
            ReleaseResultResponseDto responseDto = JsonUtil.GetDeserialize<ReleaseResultResponseDto>(responseText);
            return responseDto;
        }
    }
}
