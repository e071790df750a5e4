/// <summary>
/// String codes the server returns in CommonResponseDto.resultCode. They are compared as text, so
/// "10" is a code but the number 10 is not. Business codes run from "0" to "54" without gaps, while
/// ServerError "300", NO_CONNECT "-1" and INACCURATE_TARGET_SERVER "9999" lie outside that run.
/// Each value appears once, so a code maps back to a single name.
/// </summary>
internal class ResultCode
{
	/// <summary>
	/// 成功
	/// </summary>
	public const string SUCCESS = "0";

	/// <summary>
	/// 失敗
	/// </summary>
	public const string FAILED = "1";

	/// <summary>
	/// NGワードエラー
	/// </summary>
	public const string NG_WORD = "2";

	/// <summary>
	/// すれ違い会話時、フレンド関係でない場合
	/// </summary>
	public const string NOT_FRIEND = "3";

	/// <summary>
	/// ユーザー名重複エラー
	/// </summary>
	public const string USER_EXIST = "4";

	/// <summary>
	/// 承認キー不正（認証エラー）
	/// </summary>
	public const string INVALID_KEY = "5";

	/// <summary>
	/// ログイン中（既ログイン失敗）
	/// </summary>
	public const string USER_LOGIN = "6";

	/// <summary>
	/// Codes 7 to 9 and 11 to 50 have no summaries; their names are the only description here.
	/// </summary>
	public const string ItemNotOwned = "7";
	public const string UserNotFound = "8";
	public const string ItemLimitExceeded = "9";

	/// <summary>
	/// フレンドポイント不足
	/// </summary>
	public const string FRIEND_POINT_LACK = "10";

	public const string CharacterLocked = "11";
	public const string StageNotCleared = "12";
	public const string StageLocked = "13";
	public const string TicketLack = "14";
	public const string GemLack = "15";
	public const string GachaUnavailable = "16";
	public const string GachaExpired = "17";
	public const string PurchaseFailed = "18";
	public const string ReceiptInvalid = "19";
	public const string MailNotFound = "20";
	public const string GiftNotFound = "21";
	public const string MaxCountReached = "22";
	public const string LevelTooLow = "23";
	public const string EventClosed = "24";
	public const string RequestExpired = "25";
	public const string SessionInvalid = "26";
	public const string VersionMismatch = "27";
	public const string ServerBusy = "28";
	public const string MaintenanceMode = "29";
	public const string ClientOutdated = "30";
	public const string NameInvalid = "31";
	public const string FriendFull = "32";
	public const string FriendRequestPending = "33";
	public const string PresentLimit = "34";
	public const string PresentExpired = "35";
	public const string ShopClosed = "36";
	public const string PriceChanged = "37";
	public const string InventoryFull = "38";
	public const string DeckInvalid = "39";
	public const string PartyFull = "40";
	public const string BattleInProgress = "41";
	public const string BattleNotStarted = "42";
	public const string BattleTimeout = "43";
	public const string RewardClaimed = "44";
	public const string RewardUnavailable = "45";
	public const string CodeInvalid = "46";
	public const string CodeUsed = "47";
	public const string CodeExpired = "48";
	public const string SEARCH_USER_SELF = "49";
	public const string SearchNoResult = "50";
	/// <summary>
	/// ServerError sits at 300, apart from the 0 to 54 business range, so a range check over the
	/// business codes does not cover it.
	/// </summary>
	public const string ServerError = "300";

	/// <summary>
	/// ErrorCode不明
	/// </summary>
	public const string NO_CONNECT = "-1";
	
	/// <summary>
	/// Codes 51 to 54 are declared below the out-of-range values but continue the sequence right
	/// after SearchNoResult.
	/// </summary>
	public const string INACCURATE_TARGET_SERVER = "9999";

	/// <summary>
	/// 他の端末からユーザー登録を行った場合
	/// </summary>
	public const string USER_ALREADY_MOVED = "51";

	/// <summary>
	/// バンされた場合
	/// </summary>
	public const string USER_BANNED = "52";

	/// <summary>
	/// アイテムショップ購入時、アイテムがTransitionLogで使用中の場合
	/// </summary>
	public const string SALE_ITEM_IS_USING = "53";

	/// <summary>
	/// いいね！連打の場合
	/// </summary>
	public const string ALREADY_NICED = "54";

}
