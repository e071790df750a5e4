/*
 * Keeps the table of achievements for the running build and unlocks them on Android, or only logs
 * them on Windows, while on iPhone every public method does nothing or returns false. Init fills
 * the shared static AchievementList, choosing the JP or INT identifier set by language, and must
 * run before UnlockByProgress, which otherwise finds no entries. UnlockByProgress filters the list
 * by type and threshold and hands each match to Unlock. Unlock asks isHave whether the identifier
 * is already stored in SaveCache's PendingMessages, reports the unlock, then stores the identifier
 * there so later calls skip it. IsAvailable gates showing, checking and unlocking.
 */
using System;
using System.Collections.Generic;

namespace App
{
	
	internal static class Achievements
	{
		public enum AchievementType
		{
			Stage,
			Collection
		}

		/// <summary>
		/// One achievement entry: the identifier sent to the service and stored locally on unlock,
		/// its kind, and the number that triggers it.
		/// </summary>
		public class Achievement
		{
			public Achievements.AchievementType type;

			/// <summary>
			/// For Stage entries this is the exact progress value that unlocks the entry (2 to 21
			/// in Init). For Collection entries it is the minimum count (10 to 400).
			/// </summary>
			public int Threshold;

			public string Identifier;

			/// <summary>
			/// Read only by the Windows unlock log. It is null on every other platform, so any code
			/// that reads it off Windows must handle null.
			/// </summary>
			public string DevelopmentName;

			public Achievement(string _Identifier, Achievements.AchievementType _type, int _ConditionsA, string _DevelopmentAchievementNameWindowsOnly)
			{
				this.Identifier = _Identifier;
				this.type = _type;
				this.Threshold = _ConditionsA;
				if (Engine.Environment.os == Engine.Environment.OS.WINDOWS)
				{
					this.DevelopmentName = _DevelopmentAchievementNameWindowsOnly;
				}
				else
				{
					this.DevelopmentName = null;
				}
			}
		}

		/// <summary>
		/// Shared by all callers. Init appends without clearing, so calling it twice puts every
		/// entry in the list twice; Unlock's isHave check still keeps each identifier from being
		/// stored more than once.
		/// </summary>
		public static List<Achievements.Achievement> AchievementList = new List<Achievements.Achievement>();

		/// <summary>
		/// Set by the first RequestSignIn call and not cleared anywhere in this class, so sign-in
		/// is started at most once while this value stays true.
		/// </summary>
		public static bool SignInRequested = false;

		public static int Counter = 0;

		/// <summary>
		/// On iPhone the list stays empty, so UnlockByProgress matches nothing there. Both branches
		/// add the same 29 entries: 20 Stage entries with thresholds 2 through 21 and 9 Collection
		/// entries from 10 to 400. Only the identifier prefix differs between them.
		/// </summary>
		public static void Init()
		{
			if (Engine.Environment.os == Engine.Environment.OS.IPHONE)
			{
				return;
			}
			bool isJapanese = Engine.Environment.IsJapanese();
			if (isJapanese)
			{
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_JP_01", Achievements.AchievementType.Stage, 2, "「あつあつサボテン通り」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_JP_02", Achievements.AchievementType.Stage, 3, "「ぷくぷく海のお散歩」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_JP_03", Achievements.AchievementType.Stage, 4, "「わくわく冒険の野原」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_JP_04", Achievements.AchievementType.Stage, 5, "「ぴゅうぴゅう風吹く谷」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_JP_05", Achievements.AchievementType.Stage, 6, "「さんさん太陽の試練」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_JP_06", Achievements.AchievementType.Stage, 7, "「がらがら空っぽタウン」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_JP_07", Achievements.AchievementType.Stage, 8, "「ぞくぞく緑の森」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_JP_08", Achievements.AchievementType.Stage, 9, "「ぴかぴか輝く海岸」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_JP_09", Achievements.AchievementType.Stage, 10, "「どろどろ溶岩洞窟」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_JP_10", Achievements.AchievementType.Stage, 11, "「ごつごつ石の街」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_JP_11", Achievements.AchievementType.Stage, 12, "「つるつる氷の国」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_JP_12", Achievements.AchievementType.Stage, 13, "「にょきにょき大樹の塔」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_JP_13", Achievements.AchievementType.Stage, 14, "「ぷかぷか空のお城」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_JP_14", Achievements.AchievementType.Stage, 15, "「ふわふわ夢の世界」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_JP_15", Achievements.AchievementType.Stage, 16, "「どきどきおもちゃ箱」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_JP_16", Achievements.AchievementType.Stage, 17, "あつあつ火山の冒険クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_JP_17", Achievements.AchievementType.Stage, 18, "すいすい深海の冒険クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_JP_18", Achievements.AchievementType.Stage, 19, "ざわざわ森林の冒険クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_JP_19", Achievements.AchievementType.Stage, 20, "ひらひら天空のステージクリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_JP_20", Achievements.AchievementType.Stage, 21, "かんかん職人の町クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_JP_21", Achievements.AchievementType.Collection, 10, "キティコレクション10体達成"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_JP_22", Achievements.AchievementType.Collection, 50, "キティコレクション50体達成"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_JP_23", Achievements.AchievementType.Collection, 100, "キティコレクション100体達成"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_JP_24", Achievements.AchievementType.Collection, 150, "キティコレクション150体達成"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_JP_25", Achievements.AchievementType.Collection, 200, "キティコレクション200体達成"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_JP_26", Achievements.AchievementType.Collection, 250, "キティコレクション250体達成"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_JP_27", Achievements.AchievementType.Collection, 300, "キティコレクション300体達成"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_JP_28", Achievements.AchievementType.Collection, 350, "キティコレクション350体達成"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_JP_29", Achievements.AchievementType.Collection, 400, "キティコレクション400体達成"));
			}
			else
			{
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_INT_01", Achievements.AchievementType.Stage, 2, "「あつあつサボテン通り」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_INT_02", Achievements.AchievementType.Stage, 3, "「ぷくぷく海のお散歩」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_INT_03", Achievements.AchievementType.Stage, 4, "「わくわく冒険の野原」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_INT_04", Achievements.AchievementType.Stage, 5, "「ぴゅうぴゅう風吹く谷」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_INT_05", Achievements.AchievementType.Stage, 6, "「さんさん太陽の試練」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_INT_06", Achievements.AchievementType.Stage, 7, "「がらがら空っぽタウン」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_INT_07", Achievements.AchievementType.Stage, 8, "「ぞくぞく緑の森」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_INT_08", Achievements.AchievementType.Stage, 9, "「ぴかぴか輝く海岸」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_INT_09", Achievements.AchievementType.Stage, 10, "「どろどろ溶岩洞窟」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_INT_10", Achievements.AchievementType.Stage, 11, "「ごつごつ石の街」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_INT_11", Achievements.AchievementType.Stage, 12, "「つるつる氷の国」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_INT_12", Achievements.AchievementType.Stage, 13, "「にょきにょき大樹の塔」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_INT_13", Achievements.AchievementType.Stage, 14, "「ぷかぷか空のお城」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_INT_14", Achievements.AchievementType.Stage, 15, "「ふわふわ夢の世界」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_INT_15", Achievements.AchievementType.Stage, 16, "「どきどきおもちゃ箱」クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_INT_16", Achievements.AchievementType.Stage, 17, "あつあつ火山の冒険クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_INT_17", Achievements.AchievementType.Stage, 18, "すいすい深海の冒険クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_INT_18", Achievements.AchievementType.Stage, 19, "ざわざわ森林の冒険クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_INT_19", Achievements.AchievementType.Stage, 20, "ひらひら天空のステージクリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_INT_20", Achievements.AchievementType.Stage, 21, "かんかん職人の町クリア"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_INT_21", Achievements.AchievementType.Collection, 10, "キティコレクション10体達成"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_INT_22", Achievements.AchievementType.Collection, 50, "キティコレクション50体達成"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_INT_23", Achievements.AchievementType.Collection, 100, "キティコレクション100体達成"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_INT_24", Achievements.AchievementType.Collection, 150, "キティコレクション150体達成"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_INT_25", Achievements.AchievementType.Collection, 200, "キティコレクション200体達成"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_INT_26", Achievements.AchievementType.Collection, 250, "キティコレクション250体達成"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_INT_27", Achievements.AchievementType.Collection, 300, "キティコレクション300体達成"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_INT_28", Achievements.AchievementType.Collection, 350, "キティコレクション350体達成"));
				Achievements.AchievementList.Add(new Achievements.Achievement("ACHIEVEMENT_ID_INT_29", Achievements.AchievementType.Collection, 400, "キティコレクション400体達成"));
			}
		}

		/// <summary>
		/// The flag is set before the AndroidFlag and service checks. A call where either check
		/// fails therefore still blocks every later sign-in attempt.
		/// </summary>
		public static void RequestSignIn()
		{
			if (Engine.Environment.os != Engine.Environment.OS.IPHONE)
			{
				if (!Achievements.SignInRequested)
				{
					Achievements.SignInRequested = true;
					if (SaveCache.GetInstance().AndroidFlag && Engine.EntryPointAndroid.GetActivity().GetAchievementService != null)
					{
						Engine.EntryPointAndroid.GetActivity().GetAchievementService.beginUserInitiatedSignIn();
					}
				}
			}
		}

		/// <summary>
		/// Runs for every OS except iPhone, Windows included, because only iPhone is excluded.
		/// </summary>
		public static void OnStart()
		{
			if (Engine.Environment.os != Engine.Environment.OS.IPHONE)
			{
				Engine.EntryPointAndroid.GetActivity().ShowLoginButton();
			}
		}

		/// <summary>
		/// Mirrors OnStart and hides the login button for every OS except iPhone.
		/// </summary>
		public static void OnStop()
		{
			if (Engine.Environment.os != Engine.Environment.OS.IPHONE)
			{
				Engine.EntryPointAndroid.GetActivity().HideLoginButton();
			}
		}

		/// <summary>
		/// Windows always counts as available, which makes the logging path in Unlock reachable
		/// there. Android needs a non-null achievement service that reports signed in. Any other OS
		/// value gives false.
		/// </summary>
		public static bool IsAvailable()
		{
			bool result;
			if (Engine.Environment.os == Engine.Environment.OS.IPHONE)
			{
				result = false;
			}
			else
			{
				if (Engine.Environment.os == Engine.Environment.OS.WINDOWS)
				{
					result = true;
				}
				else
				{
					result = Engine.Environment.os == Engine.Environment.OS.ANDROID && Engine.EntryPointAndroid.GetActivity().GetAchievementService != null && Engine.EntryPointAndroid.GetActivity().GetAchievementService.isSignedIn();
				}
			}
			return result;
		}

		/// <summary>
		/// On Android the activity's achievement list opens only when IsAvailable is true. On
		/// Windows the method only logs a message. An unavailable Android service leads to no
		/// action at all.
		/// </summary>
		public static void ShowAchievements()
		{
			if (Engine.Environment.os != Engine.Environment.OS.IPHONE)
			{
				if (Achievements.IsAvailable())
				{
					if (Engine.Environment.os == Engine.Environment.OS.ANDROID)
					{
						Engine.EntryPointAndroid.GetActivity().ShowAchievement();
					}
					else
					{
						if (Engine.Environment.os == Engine.Environment.OS.WINDOWS)
						{
							Engine.Utility2.Log("Windowsでは実績リストは表示できません");
						}
					}
				}
			}
		}

		/// <summary>
		/// This is a local check only. It returns true when the identifier is already in
		/// SaveCache's PendingMessages, which Unlock fills. It returns false whenever IsAvailable
		/// is false, even for identifiers that are already stored.
		/// </summary>
		public static bool isHave(Achievements.Achievement achievement)
		{
			bool result;
			if (Engine.Environment.os == Engine.Environment.OS.IPHONE)
			{
				result = false;
			}
			else
			{
				if (!Achievements.IsAvailable())
				{
					result = false;
				}
				else
				{
					result = (SaveCache.GetInstance().PendingMessages.IndexOf(achievement.Identifier) >= 0);
				}
			}
			return result;
		}

		/// <summary>
		/// Null entries and identifiers that isHave already reports are ignored.
		/// </summary>
		private static void Unlock(Achievements.Achievement achievement)
		{
			if (Engine.Environment.os != Engine.Environment.OS.IPHONE)
			{
				if (achievement != null)
				{
					if (!Achievements.isHave(achievement))
					{
						// On Windows the unlock is only logged, and the identifier is then stored
						// locally below.
						if (Engine.Environment.os == Engine.Environment.OS.WINDOWS)
						{
							Engine.Utility2.Log("実績を獲得：" + achievement.DevelopmentName);
						}
						else
						{
							if (Engine.Environment.os == Engine.Environment.OS.ANDROID)
							{
								// Android checks sign-in again. If the check fails, the method
								// returns without storing the identifier, so a later call can try
								// again.
								if (Engine.EntryPointAndroid.GetActivity().GetAchievementService != null && Engine.EntryPointAndroid.GetActivity().GetAchievementService.isSignedIn())
								{
									Engine.EntryPointAndroid.GetActivity().GetAchievementService.getGamesClient().UnlockAchievement(achievement.Identifier);
								}
								else
								{
									return;
								}
							}
						}
						// Storing the identifier after it is reported makes isHave true for it, so
						// repeated progress reports do not unlock it again.
						SaveCache.GetInstance().PendingMessages.Add(achievement.Identifier);
					}
				}
			}
		}

		/// <summary>
		/// Does nothing unless IsAvailable is true. Stage entries unlock only on an exact match:
		/// ConditionsA 5 unlocks the entry with Threshold 5 and no other. Collection entries unlock
		/// once their threshold is reached, so a count of 120 unlocks the 10, 50 and 100 entries
		/// together; Unlock skips any of them that are already held.
		/// </summary>
		public static void UnlockByProgress(Achievements.AchievementType type, int ConditionsA)
		{
			if (Engine.Environment.os != Engine.Environment.OS.IPHONE)
			{
				if (Achievements.IsAvailable())
				{
					if (type == Achievements.AchievementType.Stage)
					{
						foreach (Achievements.Achievement current in Achievements.AchievementList)
						{
							if (current.type == type)
							{
								// Equality is required here, so if a stage value is never
								// reported, a later and higher value does not unlock that stage's
								// entry.
								if (ConditionsA == current.Threshold)
								{
									Achievements.Unlock(current);
								}
							}
						}
					}
					else
					{
						if (type == Achievements.AchievementType.Collection)
						{
							foreach (Achievements.Achievement current in Achievements.AchievementList)
							{
								if (current.type == type)
								{
									if (ConditionsA >= current.Threshold)
									{
										Achievements.Unlock(current);
									}
								}
							}
						}
					}
				}
			}
		}
	}
}
