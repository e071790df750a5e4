/// <summary>
/// Compile-time constants used across the app: version strings, status, sort and filter codes,
/// paging and retry limits, rates, and many kind, category and type ids. Because the class is
/// internal and the values are const, each use in this assembly gets its own copy of the value at
/// compile time. Several names share one value, which matters when they meet in a single switch or
/// comparison.
/// </summary>
internal class Share
{
	/// <summary>
	/// アプリ版数
	/// </summary>
	public const string AppVersion		= "2.0";

	/// <summary>
	/// These version strings are separate from CommonRequestDto.buildVersion and Common.ApiVersion,
	/// which hold their own values.
	/// </summary>
	public const string MasterDataVersion = "1";
	public const string ProtocolVersion = "1";
	public const string LegacyApiVersion = "v1";
	/// <summary>
	/// An int, so it compares with a numeric HTTP status, unlike the string codes in ResultCode.
	/// </summary>
	public const int HttpOkCode = 200;

	public const int StatusActive = 1;
	public const int StatusInactive = 2;
	public const int StatusSuspended = 3;
	public const int StatusDeleted = 4;
	public const int StatusArchived = 5;

	public const int SortAscending = 1;
	public const int SortDescending = 2;
	public const int SortByDate = 3;
	public const int SortByName = 4;

	public const int FilterAll = 1;
	public const int FilterOwned = 2;
	/// <summary>
	/// FilterNone is 0, below FilterAll and FilterOwned, so a default int field already equals it.
	/// </summary>
	public const int FilterNone = 0;

	public const int PageSize = 50;
	/// <summary>
	/// A float, so arithmetic with int values promotes to float; 100 * ExpMultiplier gives 150f.
	/// </summary>
	public const float ExpMultiplier = 1.5f;

	public const int RewardTierOne = 1;
	public const int RewardTierTwo = 2;
	public const int RewardTierThree = 3;

	public const int MaxStageCount = 87;
	public const int RetryLimit = 10;
	public const int RetryDelaySeconds = 3;

	public const float DropRateBase = 1.0f;
	public const float DropRateBonus = 1.5f;
	public const float DropRateMax = 2.0f;

	public const int FriendSlotsBase = 5;
	public const int FriendSlotsMax = 20;
	/// <summary>
	/// FriendSlotsMax and GuildMemberLimit both hold 20; they are separate names, so changing one
	/// leaves the other.
	/// </summary>
	public const int GuildMemberLimit = 20;
	public const int HelpPerDay = 5;
	public const int MailPerPage = 10;
	public const int NoticePerPage = 5;

	public const int BadgeKindOne = 1;
	public const int BadgeKindTwo = 2;
	public const int BadgeKindThree = 3;
	public const int BadgeKindFour = 4;

	public const int RankOne = 1;
	public const int RankTwo = 2;
	public const int RankThree = 3;
	public const int RankFour = 4;

	public const int SlotOne = 1;
	public const int SlotTwo = 2;
	public const int SlotThree = 3;
	public const int SlotFour = 4;

	public const int ColorOne = 1;
	public const int ColorTwo = 2;
	public const int ColorThree = 3;

	public const int PartyMaxThree = 3;
	public const int PartyMaxTwo = 2;
	public const int PartyMinOne = 1;
	public const int PartyMaxFour = 4;

	public const int MonthLength = 12;

	/// <summary>
	/// ItemCategoryFour holds 6; this group's values are 6, 8, 9, 10, 11 and 13, not a run from 4.
	/// </summary>
	public const int ItemCategoryFour = 6;
	public const int ItemCategoryEight = 8;
	public const int ItemCategoryNine = 9;
	public const int ItemCategoryTen = 10;
	public const int ItemCategoryEleven = 11;
	public const int ITEM_CATEGORY_WALLPAPER = 13;

	public const int ItemKindOne = 1;
	public const int ItemKindTwo = 2;
	public const int ItemKindThree = 3;
	public const int ItemKindFour = 4;
	public const int ItemKindFive = 5;
	/// <summary>
	/// ITEM_ID_FRIEND_EXTENSION sits among the item kinds with value 6, filling the gap between
	/// ItemKindFive and ItemKindSeven.
	/// </summary>
	public const int ITEM_ID_FRIEND_EXTENSION = 6;
	public const int ItemKindSeven = 7;
	public const int ItemKindEight = 8;

	public const int GachaKindOne = 1;
	public const int GachaKindTwo = 2;
	public const int GachaKindThree = 3;
	public const int GACHA_CATEGORY_NORMAL_DECOSEAL = 4;

	public const int GachaTypeOne = 1;
	public const int GachaTypeTwo = 2;

	public const int GachaModeOne = 1;
	public const int GachaModeTwo = 2;
	public const int GachaModeFive = 5;

	public const int GachaLimitBase = 2001;
	/// <summary>
	/// GachaLimitFifty and GachaLimitFiftyTwo both hold 50.
	/// </summary>
	public const int GachaLimitFifty = 50;
	public const int GachaLimitThousand = 1000;
	public const int GachaLimitFiftyTwo = 50;

	public const int MaxCurrency = 99999;

	public const int ShopKindOne = 1;
	public const int ShopKindTwo = 2;
	public const int ShopKindThree = 3;
	public const int ShopKindFour = 4;
	public const int ShopKindFive = 5;
	public const int ShopKindSix = 6;

	public const int SaleKindOne = 1;
	public const int SaleKindTwo = 2;
	public const int SaleKindThree = 3;
	public const int SaleKindFour = 4;

	public const int OrderKindOne = 1;
	public const int OrderKindTwo = 2;

	public const int SexKindOne = 1;
	public const int SexKindTwo = 2;

	public const int ReceiveKindOne = 1;
	public const int ReceiveKindTwo = 2;
	public const int ReceiveKindThree = 3;
	public const int ReceiveKindFour = 4;
	public const int ReceiveKindFive = 5;

	public const int TargetKindOne = 1;
	public const int TargetKindTwo = 2;
	public const int TargetKindThree = 3;
	public const int TargetKindFour = 4;

	public const int TradeKindOne = 1;
	public const int TradeKindTwo = 2;
	public const int TradeKindThree = 3;
	public const int TradeKindFour = 4;
	public const int TradeKindFive = 5;
	/// <summary>
	/// SHOP_CATEGORY_GACHA_TICKET takes 6, the next value after TradeKindFive.
	/// </summary>
	public const int SHOP_CATEGORY_GACHA_TICKET = 6;

	/// <summary>
	/// StageKindTwo, StageKindTwoB and StageKindTwoC all hold 2, and StageKindOne and StageKindOneB
	/// hold 1, so no two names with the same value can both be case labels in one switch;
	/// STAGE_TYPE_GACHA at 3 differs from all of them.
	/// </summary>
	public const int StageKindTwo = 2;
	public const int StageKindOne = 1;
	public const int StageKindTwoB = 2;
	public const int StageKindOneB = 1;
	public const int StageKindTwoC = 2;
	public const int STAGE_TYPE_GACHA = 3;

	public const int LoginKindZero = 0;
	public const int LoginKindOne = 1;
	public const int LoginKindTwo = 2;
	public const int LoginKindThree = 3;
	public const int LoginKindFour = 4;
	public const int LoginKindFive = 5;
	public const int LoginKindSix = 6;
	public const int LoginKindSeven = 7;

	public const int BonusKindOne = 1;
	public const int BonusKindTwo = 2;
	public const int BonusKindThree = 3;
	public const int BonusKindFour = 4;

	/// <summary>
	/// This second bonus group overlaps the first from 1 to 4, so a value alone does not tell which
	/// group it came from.
	/// </summary>
	public const int BonusKindZero = 0;
	public const int BonusKindOneB = 1;
	public const int BonusKindTwoB = 2;
	public const int BonusKindThreeB = 3;
	public const int BonusKindFourB = 4;
	public const int BonusKindFiveB = 5;
	public const int BonusKindSixB = 6;

	public const int RarityOne = 1;
	public const int RarityTwo = 2;
	public const int RarityThree = 3;
	public const int RarityZero = 0;

	public const int CircleDegrees = 360;

	public const int DisplayKindOne = 1;
	public const int DisplayKindTwo = 2;
	public const int LOGIN_BONUS_CATEGORY_MONTHLY = 3;

	public const int DirectionZero = 0;
	public const int DirectionOne = 1;
	public const int DirectionTwo = 2;
	public const int DirectionThree = 3;
	public const int DirectionFour = 4;

	public const int VoteKindOne = 1;
	public const int VoteKindTwo = 2;

	/// <summary>
	/// チュートリアルID
	/// </summary>
	public const int Tutorial01 = 1;
	/// <summary>
	/// Tutorial ids run 1 to 9 in step with the names.
	/// </summary>
	public const int Tutorial02 = 2;
	public const int Tutorial03 = 3;
	public const int Tutorial04 = 4;
	public const int Tutorial05 = 5;
	public const int Tutorial06 = 6;
	public const int Tutorial07 = 7;
	public const int Tutorial08 = 8;
	public const int Tutorial09 = 9;

	public const int	LIKELIST_USER_NUMBER = 100;

	/// <summary>
	/// スペシャルスパシールガチャ開封タイプ
	/// </summary>
	public const int STAGE_GACHA_OPENTYPE_FREE = 1;
	/// <summary>
	/// Open types use 1 to 3 and the result types below use 4 to 7, so the two sets never overlap.
	/// </summary>
	public const int STAGE_GACHA_OPENTYPE_TICKET = 2;
	public const int STAGE_GACHA_OPENTYPE_GEM = 3;
	
	/// <summary>
	/// スペシャルスパシールガチャ結果タイプ
	/// </summary>
	public const int STAGE_GACHA_RESULT_FREE = 4;
	public const int STAGE_GACHA_RESULT_MISS = 5;
	public const int STAGE_GACHA_RESULT_TICKET = 6;
	public const int STAGE_GACHA_RESULT_GEM = 7;
	
	public const int STAGE_GACHA_USE_ACTION = 10;

	/// <summary>
	/// Unlike everything else here, this is a static string field, not a const: it can be
	/// reassigned at run time and cannot serve as a switch label or attribute argument.
	/// </summary>
	public static string ProductType = "product";
}
