/*
 * Holds the game's fixed numbers, asset paths and feature flags as nested static classes, plus a
 * few values computed on read. Most members are compile-time constants. The image path arrays,
 * KITTY.SPEED and the flags at the end are static fields that can change at runtime. Two methods
 * under RUN.Element map an attacker and defender element id, by one shared table, to either a
 * damage multiplier or a 0/1/2 result. The URL properties join the address from
 * ConnectionUtil.SERVER_ADDR() with a fixed path on every read.
 */
using System;
namespace App
{
	public static class CONST
	{
		public static class USER
		{
			public const int MaxGold = 999999;
			public const int FullRotationDegrees = 360;
			/// <summary>
			/// Shaped like BackgroundImagePaths: both hold seven entries, index 0 is the same blank
			/// image as BlankImagePath, and the last index is the item variant, so an index valid
			/// in one is valid in the other.
			/// </summary>
			public static string[] FrameImagePaths = new string[]
			{
				"anywhay/blank",
				"kittybox/kittyicon_frame_flame",
				"kittybox/kittyicon_frame_water",
				"kittybox/kittyicon_frame_green",
				"kittybox/kittyicon_frame_saint",
				"kittybox/kittyicon_frame_darkness",
				"kittybox/itemicon_frame"
			};
			public static string[] BackgroundImagePaths = new string[]
			{
				"anywhay/blank",
				"kittybox/kittyicon_bg_flame",
				"kittybox/kittyicon_bg_water",
				"kittybox/kittyicon_bg_green",
				"kittybox/kittyicon_bg_saint",
				"kittybox/kittyicon_bg_darkness",
				"kittybox/itemicon_bg"
			};
		}
		public static class RUN
		{
			public const int BaseSpeed = 100;
			public const int GroundTopY = -220;
			public const int METRE = 100;
			public const int StageWidth = 512;
			public const int BAR_Y = -190;
			/// <summary>
			/// Equals -StageWidth / 2 (512 / 2 = 256).
			/// </summary>
			public const int StageLeftLimit = -256;
			public const int ScrollMarginX = 30;
			public const int ScrollMarginY = 20;
			public const float FrictionFactor = 0.9f;
			/// <summary>
			/// Divides by the literal 100, which equals METRE but is not read from it, so changing
			/// METRE does not change this method. Integer division truncates toward zero: 250 gives
			/// 2, 99 gives 0 and -150 gives -1.
			/// </summary>
			public static int PixelsToMetres(int pixel)
			{
				return pixel / 100;
			}
			public static class Element
			{
				/// <summary>
				/// Element ids start at 1. A value of 0, or any value above 5, matches no pair in
				/// the two methods below and gets the neutral result.
				/// </summary>
				public const int 火 = 1;
				public const int 水 = 2;
				public const int 木 = 3;
				public const int 光 = 4;
				public const int 闇 = 5;
				/// <summary>
				/// Compares attacker aa with defender da. 火 (1) against 木 (3), 木 against 水 (2) and
				/// 水 against 火 give 2f, and the reversed pairs give 0.5f. 光 (4) and 闇 (5) give 2f
				/// against each other in both directions. Every other pair, including an element
				/// against itself, gives 1f. Example: aa=3, da=2 gives 2f; aa=2, da=3 gives 0.5f;
				/// aa=4, da=4 gives 1f.
				/// </summary>
				public static float GetDamageMultiplier(int aa, int da)
				{
					float result;
					if (aa == 1 && da == 3)
					{
						result = 2f;
					}
					else
					{
						if (aa == 1 && da == 2)
						{
							result = 0.5f;
						}
						else
						{
							if (aa == 3 && da == 2)
							{
								result = 2f;
							}
							else
							{
								if (aa == 3 && da == 1)
								{
									result = 0.5f;
								}
								else
								{
									if (aa == 2 && da == 1)
									{
										result = 2f;
									}
									else
									{
										if (aa == 2 && da == 3)
										{
											result = 0.5f;
										}
										else
										{
											if (aa == 4 && da == 5)
											{
												result = 2f;
											}
											else
											{
												if (aa == 5 && da == 4)
												{
													result = 2f;
												}
												else
												{
													result = 1f;
												}
											}
										}
									}
								}
							}
						}
					}
					return result;
				}
				/// <summary>
				/// Uses the same pair table as GetDamageMultiplier, coded as 2 where that method
				/// returns 2f, 0 where it returns 0.5f and 1 otherwise. For example, aa=1, da=2
				/// gives 0 and aa=5, da=4 gives 2. Each method repeats the conditions, so a change
				/// to one pair must be made in both.
				/// </summary>
				public static int GetMatchupResult(int aa, int da)
				{
					int result;
					if (aa == 1 && da == 3)
					{
						result = 2;
					}
					else
					{
						if (aa == 1 && da == 2)
						{
							result = 0;
						}
						else
						{
							if (aa == 3 && da == 2)
							{
								result = 2;
							}
							else
							{
								if (aa == 3 && da == 1)
								{
									result = 0;
								}
								else
								{
									if (aa == 2 && da == 1)
									{
										result = 2;
									}
									else
									{
										if (aa == 2 && da == 3)
										{
											result = 0;
										}
										else
										{
											if (aa == 4 && da == 5)
											{
												result = 2;
											}
											else
											{
												if (aa == 5 && da == 4)
												{
													result = 2;
												}
												else
												{
													result = 1;
												}
											}
										}
									}
								}
							}
						}
					}
					return result;
				}
			}
			public static class KITTY
			{
				public const int InitialState = 0;
				public const int FallLimitY = 3000;
				/// <summary>
				/// Unlike its neighbours, SPEED is a mutable static field rather than a const, so
				/// it can be changed while the game runs and readers see the current value.
				/// </summary>
				public static int SPEED = 13;
				public const int BASE_X = -100;
				public const int StartOffsetX = 0;
				public const int JUMP = 16;
				public const int DELAY = 6;
				public const int HitboxWidth = 20;
				public const int GAP_W = 60;
				public const int HitboxOffsetY = -30;
				public const int LandingOffsetY = -50;
			}
			public static class AdventureEffects
			{
				/// <summary>
				/// Ten entries: index 0 is a blank image and indices 1 to 9 are numbered frames in
				/// order, so frame n sits at index n.
				/// </summary>
				public static string[] EffectFramePaths = new string[]
				{
					"adventure/blank",
					"adventure/detheffc0001",
					"adventure/detheffc0002",
					"adventure/detheffc0003",
					"adventure/detheffc0004",
					"adventure/detheffc0005",
					"adventure/detheffc0006",
					"adventure/detheffc0007",
					"adventure/detheffc0008",
					"adventure/detheffc0009"
				};
			}
			public static class ATTACK
			{
				public const int Attack1 = 1;
				public const int Attack2 = 2;
				public const int Attack3 = 3;
				public const int Attack4 = 4;
				public const int Attack5 = 5;
				public const int Attack6 = 6;
				public const int Attack7 = 7;
				public const int Attack8 = 8;
				public const int Attack9 = 9;
				public const int Attack10 = 10;
				public const int Attack11 = 11;
				public const int Attack12 = 12;
				public const int Attack13 = 13;
				public const int Attack14 = 14;
				public const int Attack15 = 15;
				public const int Attack50 = 50;
				public const float DamageBonusRate = 1.2f;
				public const int HitCountA = 3;
				public const int HitCountB = 3;
				public const int HitCountC = 3;
				public const int HitCountD = 4;
				public const int CooldownA = 1;
				public const int CooldownB = 1;
				public const int CooldownC = 1;
				public const int CooldownD = 1;
				public const int RangeA = 3;
				public const int RangeB = 8;
				public const int RangeC = 1;
				public const int RangeD = 1;
				public const int ComboA = 8;
				public const int ComboB = 8;
				public const int ComboC = 16;
				public const int ComboD = 8;
			}
			public static class BOSS
			{
				public const int タイプ1 = 1;
				public const int タイプ2 = 2;
				public const int タイプ3 = 3;
				public const int BossHpA = 50;
				public const int BossHpB = 100;
				public const int BossSpeedA = 3;
				public const int BossSpeedB = 6;
				public const int BossDamageA = 30;
				public const int BossDamageB = 100;
				public const int BossScore = 300;
				public const int BossRange = 100;
				public const int BossPhaseCount = 3;
			}
			public static class ENEMY
			{
				public const int Enemy1 = 1;
				public const int ジャンプ = 2;
				public const int Enemy3 = 3;
				public const int Enemy4 = 4;
				public const int Enemy5 = 5;
				public const int Enemy6 = 6;
				public const int Enemy7 = 7;
				public const int Enemy8 = 8;
				public const int Enemy9 = 9;
				public const int Enemy10 = 10;
				public const int Enemy11 = 11;
				public const int Enemy12 = 12;
				public const int EnemyScoreA = 800;
				public const int EnemyScoreB = 200;
				public const int EnemyRadius = 24;
				public const int EnemySpeed = 20;
			}
			/// <summary>
			/// Shares its name with CONST.ITEM. Inside CONST.RUN the short name ITEM binds to this
			/// class, so the outer ItemIdBase must be written as CONST.ITEM.ItemIdBase there.
			/// Likewise, BOSS inside RUN means RUN.BOSS, not BGM.BOSS.
			/// </summary>
			public static class ITEM
			{
				public const int りんご = 1;
			}
			public static class SkillType
			{
				public const int None = 0;
				public const int 扇 = 1;
				public const int Shot = 2;
				public const int 回復 = 3;
				public const int Shield = 4;
				public const int Bomb = 5;
				public const int Laser = 6;
				public const float DurationFactor = 2f;
				public const int SkillCostA = 20;
				public const int SkillCostB = 10;
				public const int SkillCostC = 15;
			}
			public static class StatusType
			{
				public const int StatusNone = 0;
				public const int StatusA = 1;
				public const int StatusB = 2;
				public const int StatusC = 3;
				public const int StatusD = 4;
				public const int StatusE = 5;
				public const int StatusF = 6;
			}
			/// <summary>
			/// TOP (-240) and BUTTOM (240) span 480 units, the same as UI.UiScreenHeight. RIGHT
			/// (320) is half of ScreenWidth (640), while LeftBound (-50) is not its mirror.
			/// </summary>
			public static class ScreenBounds
			{
				public const int LeftBound = -50;
				public const int BUTTOM = 240;
				public const int TOP = -240;
				public const int RIGHT = 320;
				public const int ScreenWidth = 640;
				public const int CenterX = 200;
				public const int CenterY = 420;
				public const float MarginA = 20f;
				public const float MarginB = 100f;
			}
		}
		public static class BGM
		{
			public const int MAIN = 1;
			public const int GAME = 2;
			public const int BOSS = 3;
		}
		public static class ITEM
		{
			public const int ItemIdBase = 2001;
		}
		public static class SE
		{
			public const int OK = 1;
			public const int CANCEL = 2;
			public const int NG = 3;
			public const int SCROLL = 4;
			public const int MONEY = 5;
			public const int GAUGE = 6;
			public const int USE = 7;
			public const int GASYA = 8;
			public const int Sound9 = 9;
			public const int Sound10 = 10;
			public const int Sound11 = 11;
			public const int Sound12 = 12;
			public const int Sound13 = 13;
			public const int Sound14 = 14;
			public const int Sound15 = 15;
			public const int Sound16 = 16;
			public const int Sound17 = 17;
			public const int GAMEOVER = 18;
			public const int WARNIG = 19;
			public const int JUMP = 20;
			public const int DIE = 21;
			/// <summary>
			/// EffectPlayer passes the literals 22 and 23 to Engine.Sound.QueueSe instead of these
			/// names, so those calls keep their numbers even if Sound22 or Sound23 is renumbered
			/// here.
			/// </summary>
			public const int Sound22 = 22;
			public const int Sound23 = 23;
			public const int Sound24 = 24;
			public const int APPLE = 25;
			public const int Sound26 = 26;
			public const int Sound27 = 27;
			public const int Sound28 = 28;
			public const int Sound29 = 29;
			public const int Sound30 = 30;
			public const int Sound31 = 31;
		}
		public static class UI
		{
			public const int UiSpacingA = 3;
			public const int UiWidthA = 580;
			public const int UiSpacingB = 78;
			public const int UiMaxValue = 999;
			public const int UiWidthB = 800;
			public const int UiPaddingA = 25;
			public const int UiPaddingB = 100;
			public const int UiHeightA = 90;
			public const int UiHeightB = 120;
			public const int UiOffsetA = 50;
			public const int UiScreenWidth = 1104;
			public const int UiScreenHeight = 480;
		}
		public const bool 入手アイテム表示 = true;
		public const int MaxSlotCount = 8;
		/// <summary>
		/// Declared as float, so dividing an int by it gives a fractional result: 250 / DOLLAR_DIV
		/// is 2.5f, not 2.
		/// </summary>
		public const float DOLLAR_DIV = 100f;
		public const string BlankImagePath = "anywhay/blank";
		public const int DefaultPageSize = 16;
		public const int RetryLimit = 10;
		public const int NoneIndex = -2;
		public const int TabCount = 4;
		public static class ScreenId
		{
			public const int ScreenHome = 0;
			public const int ScreenA = 1;
			public const int ScreenB = 2;
			public const int ScreenC = 3;
			public const int ScreenD = 4;
			public const int ScreenE = 5;
			public const int ScreenF = 6;
			public const int FRIEND_LIST = 7;
			public const int FRIEND_ENTRY = 8;
			public const int PRESENT_BOX = 9;
		}
		public static string NewsUrl
		{
			get
			{
				string str = ConnectionUtil.SERVER_ADDR();
				return "http://" + str + "/web/news/news";
			}
		}
		public static string CommercialActUrl
		{
			get
			{
				string str = ConnectionUtil.SERVER_ADDR();
				return "http://" + str + "/web/news/commercialAct";
			}
		}
		public static string PaymentActUrl
		{
			get
			{
				string str = ConnectionUtil.SERVER_ADDR();
				return "http://" + str + "/web/news/paymentAct";
			}
		}
		public static string TermsUrl
		{
			get
			{
				string str = ConnectionUtil.SERVER_ADDR();
				return "http://" + str + "/web/news/terms";
			}
		}
		public static string MaintenanceUrl
		{
			get
			{
				string str = ConnectionUtil.SERVER_ADDR();
				return "http://" + str + "/web/maintenance/maintenance";
			}
		}
		public static string SerialCodeUrl
		{
			get
			{
				string str = ConnectionUtil.SERVER_ADDR();
				return "http://" + str + "/web/serialCode/index";
			}
		}
		public static string GivingItemListUrl
		{
			get
			{
				string str = ConnectionUtil.SERVER_ADDR();
				return "http://" + str + "/web/ranking/givingItemList";
			}
		}
		public static string GachaListUrl
		{
			get
			{
				string str = ConnectionUtil.SERVER_ADDR();
				return "http://" + str + "/web/gacha/gachaList";
			}
		}
		public static string GachaList2Url
		{
			get
			{
				string str = ConnectionUtil.SERVER_ADDR();
				return "http://" + str + "/web/gacha/gachaList2";
			}
		}
		public static string GachaList3Url
		{
			get
			{
				string str = ConnectionUtil.SERVER_ADDR();
				return "http://" + str + "/web/gacha/gachaList3";
			}
		}
		public static string NormalGachaUrl
		{
			get
			{
				string str = ConnectionUtil.SERVER_ADDR();
				return "http://" + str + "/web/gacha/normalGacha";
			}
		}
		public static string RareGachaUrl
		{
			get
			{
				string str = ConnectionUtil.SERVER_ADDR();
				return "http://" + str + "/web/gacha/rareGacha";
			}
		}
		public static string CoordinateGachaUrl
		{
			get
			{
				string str = ConnectionUtil.SERVER_ADDR();
				return "http://" + str + "/web/gacha/coordinateGacha";
			}
		}
		public static string CheckBnidResistUrl
		{
			get
			{
				string str = ConnectionUtil.SERVER_ADDR();
				return "http://" + str + "/web/bnidRedirect/checkBnidResist";
			}
		}
		public static string BnidRedirectUrl
		{
			get
			{
				string str = ConnectionUtil.SERVER_ADDR();
				return "http://" + str + "/web/transferId/bnidRedirect";
			}
		}
		/// <summary>
		/// Unlike the properties above, this does not use SERVER_ADDR(). It picks one of two fixed
		/// hosts by Engine.Environment.IsJapanese(), and only the first of them ends with a slash.
		/// </summary>
		public static string LibraryUrl
		{
			get
			{
				string result;
				if (Engine.Environment.IsJapanese())
				{
					result = "http://kittyrun-library.example/";
				}
				else
				{
					result = "http://kittytapandrun-library.example";
				}
				return result;
			}
		}
		/// <summary>
		/// Chooses by Engine.Environment.os. ANDROID gets a market: scheme link and IPHONE gets an
		/// https store page. Every other OS falls back to an https page carrying the same package
		/// id as the ANDROID case.
		/// </summary>
		public static string WEBVIEW_STORE
		{
			get
			{
				string result;
				if (Engine.Environment.os == Engine.Environment.OS.ANDROID)
				{
					result = "market://details?id=com.example.hkrun3_jp";
				}
				else
				{
					if (Engine.Environment.os == Engine.Environment.OS.IPHONE)
					{
						result = "https://itunes.apple.com/jp/app/harokiti-run!run!run!/id598869825?mt=8";
					}
					else
					{
						result = "https://play.google.com/store/apps/details?id=com.example.hkrun3_jp";
					}
				}
				return result;
			}
		}
		/// <summary>
		/// These four flags are static fields, not const, so unlike 入手アイテム表示 above they can be
		/// switched at runtime.
		/// </summary>
		public static bool 実績 = true;
		public static bool SkipTutorialFlag = false;
		public static bool エリアまとめ = false;
		public static bool マンスリーログインボーナス = false;
	}
}
