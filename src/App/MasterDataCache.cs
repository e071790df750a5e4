/*
 * Holds the server's master data in one static field and answers lookups over it, mostly by linear
 * scans of its lists. Update asks the server for master data, sending the current hash, and
 * replaces the data only when the reply carries an area list; it then writes a cache file on a
 * background thread, and LoadCacheFile reads that file back, decrypting it first when
 * UseEncryption is set. BuildSpecialAreaLists derives the event, delivery and bonus area lists
 * from the data, the user's stage progress and the regional time, so it needs data loaded first.
 * GetStageMonsters and GetShops each keep a one-entry memo keyed by the last group or category
 * asked for. The Validate methods walk the lists, calling the same lookups, and catch any
 * exception per entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml.Serialization;

using Net.Area;
using Net.Master;
using Net.User;

using Engine;

namespace App
{
	public class MasterDataCache
	{		
		/// <summary>
		/// When true, the cache exists on disk only as the encrypted file: WriteCacheFile encrypts
		/// and then deletes the plain XML, LoadCacheFile decrypts before reading, and
		/// CacheFileExists checks the encrypted path.
		/// </summary>
		public static bool UseEncryption = true;
		
		/// <summary>
		/// The whole master data set; null until Update or LoadCacheFile fills it, and HasData
		/// tests only this field. Most finders read it without a null check and throw when it is
		/// null.
		/// </summary>
		public static MasterDataListResponseDto data;
		/// <summary>
		/// Private alias for data; methods below use Data and data interchangeably, and both read
		/// and write the same field.
		/// </summary>
		static MasterDataListResponseDto Data {
			get { return data; } set { data = value; }
		}
		
		/// <summary>
		/// Filled by BuildSpecialAreaLists; each area list runs parallel to its Stages list, so
		/// EventAreaStages[i] holds the stages of EventAreas[i]. All these lists stay null until
		/// that method has run with data present.
		/// </summary>
		public static List<SpecialAreaResponseDto> EventAreas ;
		public static List<List<MasterStageResponseDto>> EventAreaStages ;
		public static List<SpecialAreaResponseDto> DeliveryAreas ;
		public static List<List<MasterStageResponseDto>> DeliveryAreaStages ;

		public static List<SpecialAreaResponseDto> BonusAreas ;
		public static List<List<MasterStageResponseDto>> BonusAreaStages ;

		/// <summary>
		/// Delivery areas and stage statuses read by BuildSpecialAreaLists; if its specialAreaList
		/// is null, the delivery pass returns early.
		/// </summary>
		public static SpecialStageListResponseDto SpecialStages= new SpecialStageListResponseDto();
		
		/// <summary>
		/// Last list built by GetStageMonsters, valid for cachedStageMonsterGroupId. Neither Update
		/// nor LoadCacheFile clears it, so a list built before new data arrives is still returned
		/// for the same group.
		/// </summary>
		static List<MasterStageMonsterResponseDto> cachedStageMonsters;
		
		/// <summary>
		/// Starting key of -1 makes the first call build the list, except that a first call asking
		/// for group -1 gets the still-null list.
		/// </summary>
		static int cachedStageMonsterGroupId = -1;

		/// <summary>
		/// Last list built by GetShops, valid for cachedShopCategory; kept across data reloads like
		/// the stage monster cache.
		/// </summary>
		static List<MasterShopResponseDto> cachedShops;
		
		/// <summary>
		/// Same -1 starting key as cachedStageMonsterGroupId: a first GetShops(-1) returns null.
		/// </summary>
		static int cachedShopCategory = -1;
		
		public static void Optimize()
		{
		}
		
		/// <summary>
		/// Rebuilds the three area/stage list pairs. With userdata true, event areas and stages are
		/// cut to the user's progress; with false, every event area and stage is kept. Returns at
		/// once when no data is loaded, leaving earlier lists as they were.
		/// </summary>
		public static void BuildSpecialAreaLists(bool userdata)
		{
			if (!HasData()) {
				return;
			}
			App.SaveCache.GetInstance();
			if (userdata) {
				// Creates an empty stage record so the progress checks below can read areaId and
				// stageId without a null reference.
				if (GameState.user.userStage == null) {
					GameState.user.userStage = new UserStageResponseDto();
				}
			}
			// When the flag is set, each area's imageName is overwritten with its storyImageName
			// in the shared master data, so the change lasts beyond this call and goes into any
			// later cache write.
			if (CONST.エリアまとめ) {
				for (int i = 0; i < Data.masterAreaList.Count; i++) {
					Data.masterAreaList[i].imageName = Data.masterAreaList[i].storyImageName;
				}
			}
			
			// The lists are replaced with new objects rather than cleared, so references callers
			// held to the old lists keep the old contents.
			EventAreas = new List<SpecialAreaResponseDto>();
			EventAreaStages = new List<List<MasterStageResponseDto>>();
			// Event areas have areaTypeId 1. With userdata, an area is kept only if its id is at
			// most the user's areaId, and area 1 is also skipped while GameState.IntSlotB is 0.
			foreach (MasterAreaResponseDto item in Data.masterAreaList) {
				if (item.areaTypeId == 1) {
					if ((!userdata) || (item.id <= GameState.user.userStage.areaId)) {
						if ((item.id != 1) || (GameState.IntSlotB != 0)) {
							SpecialAreaResponseDto item2 = new SpecialAreaResponseDto();
							item2.areaId = item.id;
							item2.areaTypeId = item.areaTypeId;
							item2.name = item.name;
							EventAreas.Add(item2);
							List<MasterStageResponseDto> list = new List<MasterStageResponseDto>();
							foreach (MasterStageResponseDto item3 in Data.masterStageList) {
								if (item3.areaId == item.id) {
									// Every stage of an area the user has passed (area id below
									// the user's areaId) is kept; in the user's current area, only
									// stages with id up to the user's stageId are kept. Example:
									// user at area 3, stage 25: area 2 lists all its stages, area
									// 3 lists only stage ids 25 and lower.
									if ((!userdata) || (item.id < GameState.user.userStage.areaId)) {
										list.Add(item3);
									} else if ((!userdata) || (item3.id <= GameState.user.userStage.stageId)) {
										list.Add(item3);
									}
								}
							}
							EventAreaStages.Add(list);
						}
					}
				}
			}
			
			DeliveryAreas = new List<SpecialAreaResponseDto>();
			DeliveryAreaStages = new List<List<MasterStageResponseDto>>();
			// On Windows the log is cleared first and each delivery area, with every matching
			// special area, is written to it; the exclusion messages further down are logged on
			// every platform.
			if (Engine.Environment.os == Engine.Environment.OS.WINDOWS) {
				Log.ClearLog();
			}
			foreach (MasterAreaResponseDto item4 in Data.masterAreaList) {
				// Delivery areas have areaTypeId 2. An area is listed only through its matching
				// entry in SpecialStages.specialAreaList, and that entry itself, not a new object,
				// is what gets added.
				if (item4.areaTypeId == 2) {
					if (Engine.Environment.os == Engine.Environment.OS.WINDOWS) {
						Log.LogInfo(string.Empty);
						string str = "(マスターデータのエリア)";
						str = str + "[ name = " + item4.name + " ]	";
						str = str + "[ areaTypeId = " + item4.areaTypeId + " ]	";
						str = str + "[ id = " + item4.id + " ]	";
						str = str + "[ imageName = " + item4.imageName + " ]	";
						Log.LogInfo(str);
					}
					// Returning here ends the whole method: DeliveryAreas stays empty, and
					// BonusAreas and BonusAreaStages are not rebuilt, keeping their previous
					// values (null on a first run).
					if (SpecialStages.specialAreaList == null) {
						return;
					}
					// An area with several matching special entries is added once for each entry
					// that passes the date, time and weekday tests.
					foreach (SpecialAreaResponseDto item5 in SpecialStages.specialAreaList) {
						if (item4.id != item5.areaId) {
							continue;
						}
						if (Engine.Environment.os == Engine.Environment.OS.WINDOWS) {
							string str2 = "	(発見した配信エリア)";
							str2 = str2 + "[ name = " + item5.name + " ]	";
							str2 = str2 + "[ areaId = " + item5.areaId + " ]	";
							str2 = str2 + "[ areaTypeId = " + item5.areaTypeId + " ]	";
							str2 = str2 + "[ startDate = " + item5.startDate + " ]	";
							str2 = str2 + "[ endDate = " + item5.endDate + " ]	";
							str2 = str2 + "[ startTime = " + item5.startTime + " ]	";
							str2 = str2 + "[ endTime = " + item5.endTime + " ]	";
							str2 = str2 + "[ weekId = " + item5.weekId + " ]	";
							str2 = str2 + "[ orderNum = " + item5.orderNum + " ]	";
							str2 = str2 + "[ specialAreaTypeId = " + item5.specialAreaTypeId + " ]	";
							Log.LogInfo(str2);
						}
						
						// Date window: the entry is dropped when the regional time is before
						// startDate or after endDate. DateTime.Parse throws on a malformed string,
						// and nothing in this method catches it.
						DateTime dateTime = DateTime.Parse(item5.startDate);
						DateTime dateTime2 = DateTime.Parse(item5.endDate);
						if ((Utility.GetRegionalTime() < dateTime) || (Utility.GetRegionalTime() > dateTime2)) {
							Log.LogInfo("		↑配信条件と現在日時が異なるので除外");
						} else {
							// Only the clock part of startTime and endTime is kept; it is moved
							// onto today's regional date so a daily window can be compared.
							// Example: startTime 10:00 and endTime 22:00 list the area from 10:00
							// to 22:00 on each day inside the date window.
							DateTime dateTime3 = DateTime.Parse(item5.startTime);
							DateTime dateTime4 = DateTime.Parse(item5.endTime);
							dateTime3 = new DateTime(Utility.GetRegionalTime().Year, Utility.GetRegionalTime().Month, Utility.GetRegionalTime().Day, dateTime3.Hour, dateTime3.Minute, dateTime3.Second);
							dateTime4 = new DateTime(Utility.GetRegionalTime().Year, Utility.GetRegionalTime().Month, Utility.GetRegionalTime().Day, dateTime4.Hour, dateTime4.Minute, dateTime4.Second);
							if ((Utility.GetRegionalTime() < dateTime3) || (Utility.GetRegionalTime() > dateTime4)) {
								Log.LogInfo("		↑配信時刻と現在時刻が異なるので除外");
							} else {
								// weekId 7 means every day; 0 is Sunday and 1 to 6 are Monday to
								// Saturday, so on a Sunday only weekId 0 or 7 passes. Any other
								// value never passes.
								bool flag = false;
								if (item5.weekId == 7) {
									flag = true;
								}
								if ((Utility.GetRegionalTime().DayOfWeek == DayOfWeek.Monday) && (item5.weekId == 1)) {
									flag = true;
								}
								if ((Utility.GetRegionalTime().DayOfWeek == DayOfWeek.Tuesday) && (item5.weekId == 2)) {
									flag = true;
								}
								if ((Utility.GetRegionalTime().DayOfWeek == DayOfWeek.Wednesday) && (item5.weekId == 3)) {
									flag = true;
								}
								if ((Utility.GetRegionalTime().DayOfWeek == DayOfWeek.Thursday) && (item5.weekId == 4)) {
									flag = true;
								}
								if ((Utility.GetRegionalTime().DayOfWeek == DayOfWeek.Friday) && (item5.weekId == 5)) {
									flag = true;
								}
								if ((Utility.GetRegionalTime().DayOfWeek == DayOfWeek.Saturday) && (item5.weekId == 6)) {
									flag = true;
								}
								if ((Utility.GetRegionalTime().DayOfWeek == DayOfWeek.Sunday) && (item5.weekId == 0)) {
									flag = true;
								}
								if (!flag) {
									Log.LogInfo("		↑配信曜日と現在曜日が異なるので除外");
								} else {
									DeliveryAreas.Add(item5);
									List<MasterStageResponseDto> list2 = new List<MasterStageResponseDto>();
									// Stages are taken in masterStageList order; each stage of the
									// area with a matching special stage gets that entry's status
									// written onto the shared master stage object and is added
									// once per match. specialStageList must not be null here.
									foreach (MasterStageResponseDto item6 in Data.masterStageList) {
										if (item6.areaId == item5.areaId) {
											foreach (SpecialStageResponseDto item7 in SpecialStages.specialStageList) {
												if (item7.stageId == item6.id) {
													item6.status = item7.status;
													list2.Add(item6);
												}
											}
										}
									}
									DeliveryAreaStages.Add(list2);
								}
							}
						}
					}
				}
			}

			// Bonus areas (areaTypeId 3) are all listed, regardless of the user's progress or the
			// time.
			BonusAreas = new List<SpecialAreaResponseDto>();
			BonusAreaStages = new List<List<MasterStageResponseDto>>();
			foreach (MasterAreaResponseDto item8 in Data.masterAreaList) {
				if (item8.areaTypeId == 3) {
					SpecialAreaResponseDto item9 = new SpecialAreaResponseDto();
					item9.areaId = item8.id;
					item9.areaTypeId = item8.areaTypeId;
					item9.name = item8.name;
					BonusAreas.Add(item9);
					List<MasterStageResponseDto> list3 = new List<MasterStageResponseDto>();
					foreach (MasterStageResponseDto item10 in Data.masterStageList) {
						if (item10.areaId == item8.id) {
							// Each bonus stage's useAction is set on the shared master object: 0
							// when lastStageGachaState is 6 or 7, otherwise 10.
							if ((GameState.user.lastStageGachaState == 6) || (GameState.user.lastStageGachaState == 7)) {
								item10.useAction = 0;
							} else {
								item10.useAction = 10;
							}
							list3.Add(item10);
						}
					}
					BonusAreaStages.Add(list3);
				}
			}
		}
		
		/// <summary>
		/// Matches on itemId, not id; the first match wins and null means none. Throws when no data
		/// is loaded.
		/// </summary>
		public static MasterDecosealResponseDto FindDecosealByItemId(int itemId)
		{
			foreach (MasterDecosealResponseDto item in data.masterDecosealList) {
				if (item.itemId == itemId) {
					return item;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Returns the first area with the id or null; data must be loaded, as it is read without a
		/// check.
		/// </summary>
		public static MasterAreaResponseDto FindArea(int id)
		{
			foreach (MasterAreaResponseDto item in data.masterAreaList) {
				if (item.id == id) {
					return item;
				}
			}
			return null;
		}
		
		public static int GetCharacterCount()
		{
			return data.masterCharacterList.Count;
		}
		
		/// <summary>
		/// Looks a character up by its itemId rather than its id; null when no data is loaded or
		/// nothing matches.
		/// </summary>
		public static MasterCharacterResponseDto KittyJobItemID(int id)
		{
			if (data == null) {
				return null;
			}
			foreach (MasterCharacterResponseDto item in data.masterCharacterList) {
				if (item.itemId == id) {
					return item;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Null when no data is loaded or no character has the id; the finders below read fields of
		/// this result directly, so an unknown character id throws there.
		/// </summary>
		public static MasterCharacterResponseDto FindCharacter(int id)
		{
			if (data == null) {
				return null;
			}
			foreach (MasterCharacterResponseDto item in data.masterCharacterList) {
				if (item.id == id) {
					return item;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Takes a character id, not an attack id: the character's characterAttackId picks the
		/// attack. When no attack matches, a new empty object is returned instead of null. The
		/// skill, support skill and party skill finders below follow the same pattern.
		/// </summary>
		public static MasterCharacterAttackResponseDto FindCharacterAttack(int id)
		{
			int characterAttackId = FindCharacter(id).characterAttackId;
			foreach (MasterCharacterAttackResponseDto item in data.masterCharacterAttackList) {
				if (item.id == characterAttackId) {
					return item;
				}
			}
			return new MasterCharacterAttackResponseDto();
		}
		
		public static MasterCharacterSkillResponseDto FindCharacterSkill(int id)
		{
			int characterSkillId = FindCharacter(id).characterSkillId;
			foreach (MasterCharacterSkillResponseDto item in data.masterCharacterSkillList) {
				if (item.id == characterSkillId) {
					return item;
				}
			}
			return new MasterCharacterSkillResponseDto();
		}
		
		public static MasterCharacterSupportSkillResponseDto FindCharacterSupportSkill(int id)
		{
			int characterSupportSkillId = FindCharacter(id).characterSupportSkillId;
			foreach (MasterCharacterSupportSkillResponseDto item in data.masterCharacterSupportSkillList) {
				if (item.id == characterSupportSkillId) {
					return item;
				}
			}
			return new MasterCharacterSupportSkillResponseDto();
		}
		
		public static MasterCharacterPartySkillResponseDto FindCharacterPartySkill(int id)
		{
			int characterPartySkillId = FindCharacter(id).characterPartySkillId;
			foreach (MasterCharacterPartySkillResponseDto item in data.masterCharacterPartySkillList) {
				if (item.id == characterPartySkillId) {
					return item;
				}
			}
			return new MasterCharacterPartySkillResponseDto();
		}

		/// <summary>
		/// Needs both the character's level group and the user's level number to match. Returns an
		/// empty object when level data is missing and one with levelNum 1 when no row matches, so
		/// callers never get null here.
		/// </summary>
		public static MasterCharacterLevelResponseDto FindCharacterLevelForUser(Net.User.UserCharacterResponseDto kitty)
		{
			if ((Data == null) || (Data.masterCharacterLevelList == null)) {
				return new MasterCharacterLevelResponseDto();
			}
			int characterLevelGroupId = FindCharacter(kitty.characterId).characterLevelGroupId;
			foreach (MasterCharacterLevelResponseDto item in Data.masterCharacterLevelList) {
				if ((item.characterLevelGroupId == characterLevelGroupId) && (kitty.characterLevelNum == item.levelNum)) {
					return item;
				}
			}
			return new MasterCharacterLevelResponseDto {
				levelNum = 1
			};
		}
		
		/// <summary>
		/// Matches on the level row's own id; null when absent.
		/// </summary>
		public static MasterCharacterLevelResponseDto FindCharacterLevelById(int lvid)
		{
			foreach (MasterCharacterLevelResponseDto item in Data.masterCharacterLevelList) {
				if (item.id == lvid) {
					return item;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Gives the row flagged maxLevelFlag 1 in the character's level group, falling back to the
		/// first level row when the group has none; an empty level list makes that fallback throw.
		/// </summary>
		public static MasterCharacterLevelResponseDto GetMaxCharacterLevel(int id)
		{
			int characterLevelGroupId = FindCharacter(id).characterLevelGroupId;
			MasterCharacterLevelResponseDto characterLevelGroupMaxLv = FindMaxLevelInGroup(characterLevelGroupId);
			if (characterLevelGroupMaxLv != null) {
				return characterLevelGroupMaxLv;
			}
			return Data.masterCharacterLevelList[0];
		}
		
		/// <summary>
		/// First row of the group with maxLevelFlag 1, or null; ValidateCharacters also calls it.
		/// </summary>
		static MasterCharacterLevelResponseDto FindMaxLevelInGroup(int characterLevelGroupId)
		{
			foreach (MasterCharacterLevelResponseDto item in Data.masterCharacterLevelList) {
				if ((item.characterLevelGroupId == characterLevelGroupId) && (item.maxLevelFlag == 1)) {
					return item;
				}
			}
			return null;
		}
		
		public static MasterRankResponseDto FindRank(int rankid)
		{
			foreach (MasterRankResponseDto item in Data.masterRankList) {
				if (item.id == rankid) {
					return item;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Resolves rankid to its rankNum and returns the rank one rankNum higher. Example: the
		/// rank with rankNum 5 gives the one with rankNum 6; at the top rank nothing matches and
		/// the first rank in the list is returned. An unknown rankid throws, because FindRank
		/// returns null.
		/// </summary>
		public static MasterRankResponseDto FindNextRank(int rankid)
		{
			int rankNum = FindRank(rankid).rankNum;
			foreach (MasterRankResponseDto item in data.masterRankList) {
				if (item.rankNum == rankNum + 1) {
					return item;
				}
			}
			return data.masterRankList[0];
		}
		
		/// <summary>
		/// Falls back to the first difficulty row when the id is unknown, so the result is never
		/// null while the list has entries.
		/// </summary>
		public static MasterStageDifficultyResponseDto FindStageDifficulty(int id)
		{
			foreach (MasterStageDifficultyResponseDto item in Data.masterStageDifficultyList) {
				if (item.id == id) {
					return item;
				}
			}
			return Data.masterStageDifficultyList[0];
		}
		
		/// <summary>
		/// Returns the master list itself, not a copy, so changes a caller makes show up in the
		/// cache; the same holds for the list getters below.
		/// </summary>
		public static List<MasterCharacterResponseDto> GetCharacterList()
		{
			return Data.masterCharacterList;
		}
		
		/// <summary>
		/// Works on a copy, so removals leave the master payment list intact. itemId 0 or below
		/// returns every payment; otherwise only those with that itemId. Removal runs from the end
		/// so the indexes still to be visited stay valid.
		/// </summary>
		public static List<MasterPaymentResponseDto> GetPaymentList(int itemId)
		{
			List<MasterPaymentResponseDto> list = new List<MasterPaymentResponseDto>(Data.masterPaymentList);
			if (itemId > 0) {
				for (int i = list.Count - 1; i >= 0; i--) {
					if (list[i].itemId != itemId) {
						list.RemoveAt(i);
					}
				}
			}
			return list;
		}

		public static List<MasterItemResponseDto> ItemList()
		{
			return data.masterItemList;
		}
		
		public static List<MasterCharacterEvolveGroupResponseDto> GetCharacterEvolveGroupList()
		{
			return data.masterCharacterEvolveGroupList;
		}
		
		public static List<MasterCharacterEvolveResponseDto> GetCharacterEvolveList()
		{
			return data.masterCharacterEvolveList;
		}
		
		public static List<MasterCharacterEvolveItemResponseDto> GetCharacterEvolveItemList()
		{
			return data.masterCharacterEvolveItemList;
		}
		
		/// <summary>
		/// Indexes the evolve item list and resolves that entry's itemId through Item; an index out
		/// of range throws.
		/// </summary>
		public static MasterItemResponseDto GetEvolveItemByIndex(int no)
		{
			return Item(GetCharacterEvolveItemList()[no].itemId);
		}
		
		/// <summary>
		/// When no item matches, a product build gets a new item with empty name and description
		/// and a fixed image name; other builds get null.
		/// </summary>
		public static MasterItemResponseDto Item(int itemid)
		{
			foreach (MasterItemResponseDto item in data.masterItemList) {
				if (item.id == itemid) {
					return item;
				}
			}
			if (GameConfig.BUILD == GameConfig.BuildKind.PRODUCT) {
				return new MasterItemResponseDto {
					description = string.Empty,
					imageName = "anywhay/blank",
					name = string.Empty
				};
			}
			return null;
		}
		
		public static MasterKeyItemResponseDto FindKeyItem(int itemid)
		{
			foreach (MasterKeyItemResponseDto item in data.masterKeyItemList) {
				if (item.itemId == itemid) {
					return item;
				}
			}
			return null;
		}
		
		/// <summary>
		/// List.Find returns the first group with the id, or null when none matches.
		/// </summary>
		public static MasterStageMonsterGroupResponseDto FindStageMonsterGroup(int groupid)
		{
			return data.masterStageMonsterGroupList.Find((MasterStageMonsterGroupResponseDto m) => m.id == groupid);
		}
		
		public static MasterMonsterResponseDto Monster(int monstarid)
		{
			foreach (MasterMonsterResponseDto item in data.masterMonsterList) {
				if (item.id == monstarid) {
					return item;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Collects every distance row of the boss in list order; the result is an empty list,
		/// never null, when none match. GetBossEscapeHitPoints works the same way.
		/// </summary>
		public static List<MasterStageMonsterBossDistanceResponseDto> GetBossDistances(int bossid)
		{
			List<MasterStageMonsterBossDistanceResponseDto> list = new List<MasterStageMonsterBossDistanceResponseDto>();
			foreach (MasterStageMonsterBossDistanceResponseDto item in data.masterStageMonsterBossDistanceList) {
				if (item.stageMonsterBossId == bossid) {
					list.Add(item);
				}
			}
			return list;
		}
		
		public static List<MasterStageMonsterBossEscapeHitPointResponseDto> GetBossEscapeHitPoints(int bossid)
		{
			List<MasterStageMonsterBossEscapeHitPointResponseDto> list = new List<MasterStageMonsterBossEscapeHitPointResponseDto>();
			foreach (MasterStageMonsterBossEscapeHitPointResponseDto item in data.masterStageMonsterBossEscapeHitPointList) {
				if (item.stageMonsterBossId == bossid) {
					list.Add(item);
				}
			}
			return list;
		}
		
		/// <summary>
		/// Returns the cached list when the group equals the last one asked for; otherwise rebuilds
		/// it. The cached object is returned directly, so a caller that changes it changes later
		/// results for that group. Example: GetStageMonsters(4) twice scans once;
		/// GetStageMonsters(5) then replaces the cache, and a further GetStageMonsters(4) scans
		/// again.
		/// </summary>
		public static List<MasterStageMonsterResponseDto> GetStageMonsters(int group)
		{
			if (cachedStageMonsterGroupId == group) {
				return cachedStageMonsters;
			}
			cachedStageMonsters = new List<MasterStageMonsterResponseDto>();
			foreach (MasterStageMonsterResponseDto item in data.masterStageMonsterList) {
				if (item.stageMonsterGroupId == group) {
					cachedStageMonsters.Add(item);
				}
			}
			return cachedStageMonsters;
		}
		
		/// <summary>
		/// Same one-entry cache as GetStageMonsters, keyed by shop category.
		/// </summary>
		public static List<MasterShopResponseDto> GetShops(int category)
		{
			if (cachedShopCategory == category) {
				return cachedShops;
			}
			cachedShops = new List<MasterShopResponseDto>();
			foreach (MasterShopResponseDto item in data.masterShopList) {
				if (item.categoryId == category) {
					cachedShops.Add(item);
				}
			}
			return cachedShops;
		}
		
		/// <summary>
		/// Returns the first time bonus of the area whose startTime to endTime range, both ends
		/// included, contains the current regional time; the strings are parsed on each check, and
		/// a malformed one throws.
		/// </summary>
		public static MasterTimeBonusResponseDto FindTimeBonus(int a_areaID)
		{
			DateTime value = Utility.GetRegionalTime();
			foreach (MasterTimeBonusResponseDto item in data.masterTimeBonusList) {
				if ((item.areaId == a_areaID) && (DateTime.Parse(item.startTime) <= value) && (DateTime.Parse(item.endTime) >= value)) {
					return item;
				}
			}
			return null;
		}
		
		public static MasterGachaResponseDto FindGacha(int id)
		{
			foreach (MasterGachaResponseDto item in data.masterGachaList) {
				if (item.id == id) {
					return item;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Charge money of the first shop in the category; an empty category throws on the index.
		/// </summary>
		public static int GetShopChargeMoney(int category)
		{
			List<MasterShopResponseDto> list = GetShops(category);
			return list[0].chargeMoney;
		}
		
		public static bool HasData()
		{
			return data != null;
		}
		
		/// <summary>
		/// Sends the current hash, empty when nothing is loaded. A null reply counts as failure,
		/// and a reply without masterAreaList keeps the current data and writes no cache. Every
		/// failure, including from the request, is rethrown as a plain Exception without the
		/// original, so true is returned only on success.
		/// </summary>
		public static bool Update()
		{
			try {
				ApiRequestBase.ConfigureServer(false);
				string masterDataHash = string.Empty;
				if (data != null) {
					masterDataHash = data.masterDataHash;
				}
				MasterDataList request = new MasterDataList();
				MasterDataListResponseDto response = request.ApiRequest(masterDataHash);
				if (response == null) {
					throw new Exception();
				}
				if (response.masterAreaList != null) {
					// data is replaced before the cache write starts, so the background writer
					// serializes the new object.
					data = response;
					SaveCache();
				}
			} catch (Exception) {
				throw new Exception();
			}
			return true;
		}
		
		/// <summary>
		/// Returns at once; the write runs on a background thread, so the process can exit before
		/// the file is complete.
		/// </summary>
		public static void SaveCache()
		{
			new Thread(WriteCacheFile) {
				IsBackground = true,
				Priority = ThreadPriority.Highest
			}.Start();
		}
		
		/// <summary>
		/// Locks the data object for the write, so two writes of the same object run one after the
		/// other. Writes the XML file, then, with UseEncryption, encrypts it to the .enc file and
		/// deletes the XML. Every exception is swallowed, so a failed write reports nothing.
		/// </summary>
		static void WriteCacheFile()
		{
			try {
				if (data == null) {
					return;
				}
				lock (data) {
					new Benchmark();
					StreamWriter sw;
					// false opens the file for overwrite, so it holds only the latest snapshot.
					using (sw = new StreamWriter(GetFileName(), false, System.Text.Encoding.UTF8)) {
						XmlSerializer xmlSerializer2 = new XmlSerializer(typeof(MasterDataListResponseDto));
						xmlSerializer2.Serialize(sw, data);
					}
					if (UseEncryption) {
						new Benchmark();
						FileCrypto.EncryptFile(GetFileName(), GetEncryptedFileName(), GetCacheKey());
						File.Delete(GetFileName());
					}
				}
			} catch (Exception) {
			}
		}
		
		/// <summary>
		/// Starts LoadCacheFile on a background thread and returns at once, so data may still be
		/// unset when this returns.
		/// </summary>
		public static void LoadCacheAsync(bool Blocking = false)
		{
			new Thread(LoadCacheFile) {
				IsBackground = true,
				Priority = ThreadPriority.Highest
			}.Start();
		}
		
		/// <summary>
		/// Does nothing when the cache file is missing. With encryption, any old XML is deleted and
		/// the .enc file decrypted to it before reading. Any failure is swallowed and data keeps
		/// its previous value.
		/// </summary>
		public static void LoadCacheFile()
		{
			if (CacheFileExists()) {
				try {
					if (UseEncryption) {
						File.Delete(GetFileName());
						FileCrypto.DecryptFile(GetEncryptedFileName(), GetFileName(), GetCacheKey());
					}
					new Benchmark();
					using (StreamReader sr = new StreamReader(GetFileName(), System.Text.Encoding.UTF8)) {
						XmlSerializer xmlSerializer = new XmlSerializer(typeof(MasterDataListResponseDto));
						data = xmlSerializer.Deserialize(sr) as MasterDataListResponseDto;
					}
				} catch (Exception) {
				}
			}
		}
		
		/// <summary>
		/// Plain XML cache path under the engine's cache folder; the writer and the loader both use
		/// it.
		/// </summary>
		static string GetFileName()
		{
			string path = Engine.Environment.GetCachePath("mastercache.xml");
			return path;
		}
		
		static string GetEncryptedFileName()
		{
			return Engine.Environment.GetCachePath("mastercache.enc");
		}
		
		/// <summary>
		/// The same key encrypts in WriteCacheFile and decrypts in LoadCacheFile, so changing it
		/// stops files written with the earlier key from loading.
		/// </summary>
		static string GetCacheKey()
		{
			return "YOUR_MASTER_CACHE_KEY";
		}
		
		/// <summary>
		/// Checks whichever file the current UseEncryption setting loads from.
		/// </summary>
		public static bool CacheFileExists()
		{
			if (UseEncryption) {
				return File.Exists(GetEncryptedFileName());
			}
			return File.Exists(GetFileName());
		}
		
		/// <summary>
		/// Caps money at 99999999, the largest eight-digit value; lower values, negatives included,
		/// pass unchanged. Example: 123456789 becomes 99999999.
		/// </summary>
		public static int ClampMoney(int money)
		{
			int result = money;
			if (result > 99999999) {
				result = 99999999;
			}
			return result;
		}
		
		/// <summary>
		/// Walks every character and calls the lookups for it. Each character has its own try, so
		/// an exception from one, such as a null from FindMaxLevelInGroup, is swallowed and the
		/// walk goes on; data is not changed.
		/// </summary>
		public static void ValidateCharacters()
		{
			if (data == null) {
				return;
			}
			for (int i = 0; i < data.masterCharacterList.Count; i++) {
				try {
					MasterCharacterResponseDto chara = data.masterCharacterList[i];
					for (int j = 0; j < data.masterCharacterList.Count; j++) {
						int id = data.masterCharacterList[j].id;
					}
					MasterItemResponseDto item = Item(chara.itemId);
					if (item != null) {
						chara.name.Equals(item.name);
						chara.imageName.Equals(item.imageName);
					}
					MasterCharacterAttackResponseDto attack = FindCharacterAttack(chara.characterAttackId);
					attack.id.Equals(chara.characterAttackId);
					MasterCharacterPartySkillResponseDto partyskill = FindCharacterPartySkill(chara.id);
					partyskill.id.Equals(chara.characterPartySkillId);
					MasterCharacterSkillResponseDto skill = FindCharacterSkill(chara.id);
					skill.id.Equals(chara.characterSkillId);
					MasterCharacterSupportSkillResponseDto support = FindCharacterSupportSkill(chara.id);
					support.id.Equals(chara.characterSupportSkillId);
					MasterCharacterLevelResponseDto level = FindMaxLevelInGroup(chara.characterLevelGroupId);
					level.characterLevelGroupId.Equals(chara.characterLevelGroupId);
					for (int j = 0; j < data.masterCharacterList.Count; j++) {
						if (chara.orderNum != data.masterCharacterList[j].orderNum) {
						}
					}
					ImageExists(ScrewSprite.GetImageName(chara.id));
					IsValidAttribute(chara.attributeId);
				} catch (Exception) {
				}
			}
		}
		
		/// <summary>
		/// Walks each key item and resolves its item through Item; an exception for one entry is
		/// caught and the next is tried.
		/// </summary>
		public static void ValidateKeyItems()
		{
			if (data == null) {
				return;
			}
			for (int i = 0; i < data.masterKeyItemList.Count; i++) {
				try {
					MasterKeyItemResponseDto keyitem = data.masterKeyItemList[i];
					for (int j = 0; j < data.masterKeyItemList.Count; j++) {
						if (keyitem.id != data.masterKeyItemList[j].id) {
						}
					}
					MasterItemResponseDto item = Item(keyitem.itemId);
					if (item != null) {
						item.itemCategoryId.Equals(0);
					}
				} catch (Exception) {
				}
			}
		}
		
		/// <summary>
		/// Same per-entry walk as ValidateKeyItems, over the decoseal list.
		/// </summary>
		public static void ValidateDecosegs()
		{
			if (data == null) {
				return;
			}
			for (int i = 0; i < data.masterDecosealList.Count; i++) {
				try {
					MasterDecosealResponseDto decoseal = data.masterDecosealList[i];
					for (int j = 0; j < data.masterDecosealList.Count; j++) {
						if (decoseal.id != data.masterDecosealList[j].id) {
						}
					}
					MasterItemResponseDto item = Item(decoseal.itemId);
					if (item != null) {
						item.itemCategoryId.Equals(0);
					}
				} catch (Exception) {
				}
			}
		}
		
		/// <summary>
		/// Walks each area, passing its name to Utility.CheckText and its imageName to ImageExists;
		/// an exception for one area is caught and the next is tried.
		/// </summary>
		public static void ValidateAreas()
		{
			if (data == null) {
				return;
			}
			for (int i = 0; i < data.masterAreaList.Count; i++) {
				try {
					MasterAreaResponseDto area = data.masterAreaList[i];
					for (int j = 0; j < data.masterAreaList.Count; j++) {
						if (area.id != data.masterAreaList[j].id) {
						}
						if (area.name.Equals(data.masterAreaList[j].name)) {
						}
					}
					Utility.CheckText(area.name);
					ImageExists(area.imageName);
					if (area.areaTypeId == 1) {
						area.areaTypeId.Equals(1);
					} else if (area.areaTypeId == 2) {
						area.areaTypeId.Equals(2);
					} else if (area.areaTypeId == 3) {
						area.areaTypeId.Equals(3);
					}
				} catch (Exception) {
				}
			}
		}
		
		/// <summary>
		/// Walks each stage with the same per-entry catch. The call to GetStageMonsters replaces
		/// that method's one-entry cache with this stage's group, so after a run the cache holds
		/// the last stage's monsters.
		/// </summary>
		public static void ValidateStages()
		{
			if (data == null) {
				return;
			}
			for (int i = 0; i < data.masterStageList.Count; i++) {
				try {
					MasterStageResponseDto stage = data.masterStageList[i];
					for (int j = 0; j < data.masterStageList.Count; j++) {
						if (stage.id != data.masterStageList[j].id) {
						}
						if (stage.name.Equals(data.masterStageList[j].name)) {
						}
					}
					Utility.CheckText(stage.name);
					int id = -1;
					for (int k = 0; k < data.masterAreaList.Count; k++) {
						if (stage.areaId == data.masterAreaList[k].id) {
							id = k;
							break;
						}
					}
					ImageExists(stage.groundImageName);
					ImageExists(stage.backImageName);
					ImageExists(stage.skyImageName);
					if ((id >= 0) && (data.masterAreaList[id].areaTypeId == 1)) {
						int nextIndex = -1;
						for (int l = 0; l < data.masterStageList.Count; l++) {
							if (stage.nextStageId == data.masterStageList[l].id) {
								nextIndex = l;
								break;
							}
						}
					}
					MasterStageDifficultyResponseDto 難易度 = FindStageDifficulty(stage.stageDifficultyGroupId);
					stage.stageDifficultyGroupId.Equals(難易度.id);
					List<MasterStageMonsterResponseDto> モンスター = GetStageMonsters(stage.stageMonsterGroupId);
					モンスター.Count.Equals(0);
				} catch (Exception) {
				}
			}
		}
		
		/// <summary>
		/// Walks each support skill and branches on skillEffectiveFlag 0 to 6; IsValidAttribute is
		/// called only for flag 0 with a non-negative attributeId. Exceptions are caught per entry.
		/// </summary>
		public static void ValidateSupportSkills()
		{
			if (data == null) {
				return;
			}
			for (int i = 0; i < data.masterCharacterSupportSkillList.Count; i++) {
				try {
					MasterCharacterSupportSkillResponseDto support = data.masterCharacterSupportSkillList[i];
					for (int j = 0; j < data.masterCharacterSupportSkillList.Count; j++) {
						if (support.id != data.masterCharacterSupportSkillList[j].id) {
						}
						if (support.name.Equals(data.masterCharacterSupportSkillList[j].name)) {
						}
					}
					if (support.skillEffectiveFlag == 0) {
						if (support.attributeId >= 0) {
							IsValidAttribute(support.attributeId);
						}
						if (support.power < 100) {
						}
					} else if (support.skillEffectiveFlag == 1) {
						if (support.power <= 100) {
							support.power.Equals(0);
						}
					} else if (support.skillEffectiveFlag == 2) {
						if (support.power < 0) {
						}
					} else if (support.skillEffectiveFlag == 3) {
						if (support.power < 100) {
						}
					} else if (support.skillEffectiveFlag == 4) {
						if (support.power < 0) {
						}
					} else if (support.skillEffectiveFlag == 5) {
						if (support.power < 0) {
						}
					} else if (support.skillEffectiveFlag == 6) {
						support.power.Equals(0);
					}
				} catch (Exception) {
				}
			}
		}
		
		/// <summary>
		/// True only for attribute ids 1 through 5; 0, negatives and 6 or more give false.
		/// </summary>
		static bool IsValidAttribute(int attributeId)
		{
			bool flag = false;
			if (attributeId == 1) {
				flag = true;
			}
			if (attributeId == 2) {
				flag = true;
			}
			if (attributeId == 3) {
				flag = true;
			}
			if (attributeId == 4) {
				flag = true;
			}
			if (attributeId == 5) {
				flag = true;
			}
			return flag;
		}
		
		/// <summary>
		/// Tries png, then jpg, then jpeg under the relative Content folder, so the result depends
		/// on the current working directory; simage is given without an extension.
		/// </summary>
		static bool ImageExists(string simage)
		{
			if (File.Exists("Content/" + simage + ".png")) {
				return true;
			}
			if (File.Exists("Content/" + simage + ".jpg")) {
				return true;
			}
			if (File.Exists("Content/" + simage + ".jpeg")) {
				return true;
			}
			return false;
		}
	}
}
