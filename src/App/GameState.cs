/*
 * Keeps the logged-in player's server responses (profile, mail, friends, helpers, collection
 * books, stage and decoration data) in static fields and answers game-wide questions from them,
 * mostly by scanning user.userCharacterList and user.userItemList and looking up master records
 * through MasterDataCache. Deck layout is not stored anywhere: GetDeckSlots rebuilds it on every
 * call from each character's orderNum plus the helper position kept in SaveCache, and the other
 * deck methods all go through it. Character stats are derived from master data and cached by list
 * index in statusCache. Favorites and the local mailbox live in SaveCache, and SaveMailbox writes
 * it out.
 */
using System;
using System.Collections.Generic;


namespace App
{
	/// <summary>
	/// Most members dereference user, user.userCharacterList or user.userItemList without a null
	/// check, so they need a login response already stored in user.
	/// </summary>
	public static class GameState
	{
		public static bool IsInitialized = false;
		public static Engine.TextManager TextProvider = null;
		public static Net.User.LoginResponseDto				user = null;
		public static Net.Mail.MailListResponseDto			mail = null;
		public static Net.Friend.FriendListResponseDto			friend = null;
		public static Net.Area.HelpListResponseDto			helper = null;
		/// <summary>
		/// Unlike the other responses this one starts as an empty object, so it is non-null before
		/// any pending-friend data arrives.
		/// </summary>
		public static Net.Friend.PendingFriendListResponseDto	pending = new Net.Friend.PendingFriendListResponseDto();

		public static Net.User.CharacterBookResponseDto		book = null;
		public static Net.User.ItemBookResponseDto			ItemBook = null;

		/// <summary>
		/// Written by AddCharacter with the added character's characterId as key and true as value.
		/// </summary>
		public static Dictionary<int, bool> CharacterRegistry = new Dictionary<int, bool>();
		public static Net.Area.StageStartResponseDto			StageStart = null;
		public static float							LastSyncSeconds = -1.0f;


		public static int							IntSlotA = 0;
		public static int							IntSlotB = 0;
		public static int							IntSlotC = 0;

		public static bool							FlagA = false;
		public static int							IntSlotD = 0;
		public static int							IntSlotE = 0;
		public static int							IntSlotF = 0;

		public static Net.Config.GameConfigResponseDto		gameConfigResponseDto = null;
		public static bool							FlagB = false;
		public static Net.Decoseal.DecosealLoadResponseDto	DecosealLoad = null;

		/// <summary>
		/// Keyed by position in user.userCharacterList at the time of caching, not by character id,
		/// so an entry describes whichever character sat at that index when CacheCharacterStatus
		/// ran.
		/// </summary>
		private static Dictionary<int, CharacterStatus> statusCache = new Dictionary<int, CharacterStatus>();


		/// <summary>
		/// Stats computed by BuildCharacterStatus: master base values plus level corrections plus
		/// matching parts bonuses.
		/// </summary>
		public class CharacterStatus
		{
			public Net.Master.MasterCharacterLevelResponseDto	lvinfo;
			public int	GlobalId = 0;

			public int	HitPoints = 0;
			public int	attack = 0;
			public int	defense = 0;
			public int	magic = 0;
			public int	SaleMoney = 0;
		}

		//object以外のオブジェクトの参照を消して、gcを誘発
		public static void Optimize()
		{
			// Any exception, such as a null list reached by one of the loops below, is swallowed
			// and ends the pass, so the responses after that point keep their remoteClass values.
			try
			{
				if (GameState.user != null)
				{
					GameState.user.remoteClass = string.Empty;

					if (GameState.user.user != null)
					{
						GameState.user.user.remoteClass = string.Empty;
					}

					if (GameState.user.userArea != null)
					{
						GameState.user.userArea.remoteClass = string.Empty;
					}

					for (int ii = 0; ii < GameState.user.userCharacterList.Count; ++ii)
					{
						GameState.user.userCharacterList[ii].remoteClass = string.Empty;
					}

					if (GameState.user.userContinueLoginBonuses != null)
					{
						GameState.user.userContinueLoginBonuses.remoteClass = string.Empty;
					}

					for (int ii = 0; ii < GameState.user.userDecosealList.Count; ++ii)
					{
						GameState.user.userDecosealList[ii].remoteClass = string.Empty;
					}

					for (int ii = 0; ii < GameState.user.userFavoriteList.Count; ++ii)
					{
						GameState.user.userFavoriteList[ii].remoteClass = string.Empty;
					}

					if (GameState.user.userFriendPoint != null)
					{
						GameState.user.userFriendPoint.remoteClass = string.Empty;
					}

					for (int ii = 0; ii < GameState.user.userItemList.Count; ++ii)
					{
						GameState.user.userItemList[ii].remoteClass = string.Empty;
					}

					if (GameState.user.userRank != null)
					{
						GameState.user.userRank.remoteClass = string.Empty;
					}

					if (GameState.user.userStage != null)
					{
						GameState.user.userStage.remoteClass = string.Empty;
					}

					if (GameState.user.userTotalLoginBonuses != null)
					{
						GameState.user.userTotalLoginBonuses.remoteClass = string.Empty;
					}
				}

				if (GameState.mail != null)
				{
					GameState.mail.remoteClass = string.Empty;
					for (int ii = 0; ii < GameState.mail.mailList.Count; ++ii)
					{
						GameState.mail.mailList[ii].remoteClass = string.Empty;
					}
				}

				if (GameState.friend != null)
				{
					GameState.friend.remoteClass = string.Empty;
					for (int ii = 0; ii < GameState.friend.userFriendList.Count; ++ii)
					{
						GameState.friend.userFriendList[ii].remoteClass = string.Empty;
					}
				}

				if (GameState.helper != null)
				{
					GameState.helper.remoteClass = string.Empty;
					for (int ii = 0; ii < GameState.helper.helpList.Count; ++ii)
					{
						GameState.helper.helpList[ii].remoteClass = string.Empty;
					}
				}

				if (GameState.pending != null)
				{
					GameState.pending.remoteClass = string.Empty;
					for (int ii = 0; ii < GameState.pending.pendingFriendList.Count; ++ii)
					{
						GameState.pending.pendingFriendList[ii].remoteClass = string.Empty;
					}
				}

				if (GameState.book != null)
				{
					GameState.book.remoteClass = string.Empty;
					for (int ii = 0; ii < GameState.book.userCharacterBookList.Count; ++ii)
					{
						GameState.book.userCharacterBookList[ii].remoteClass = string.Empty;
					}
				}

				if (GameState.ItemBook != null)
				{
					GameState.ItemBook.remoteClass = string.Empty;
					for (int ii = 0; ii < GameState.ItemBook.userItemBookList.Count; ++ii)
					{
						GameState.ItemBook.userItemBookList[ii].remoteClass = string.Empty;
					}
				}

				if (GameState.StageStart != null)
				{
					GameState.StageStart.remoteClass = string.Empty;
					for (int ii = 0; ii < GameState.StageStart.stageMonsterList.Count; ++ii)
					{
						GameState.StageStart.stageMonsterList[ii].remoteClass = string.Empty;
					}
				}

				if (GameState.gameConfigResponseDto != null)
				{
					GameState.gameConfigResponseDto.remoteClass = string.Empty;
				}

				if (GameState.DecosealLoad != null)
				{
					GameState.DecosealLoad.remoteClass = string.Empty;
					for (int ii = 0; ii < GameState.DecosealLoad.roomCharacterList.Count; ++ii)
					{
						GameState.DecosealLoad.roomCharacterList[ii].remoteClass = string.Empty;
					}
					for (int ii = 0; ii < GameState.DecosealLoad.userDecosealList.Count; ++ii)
					{
						GameState.DecosealLoad.userDecosealList[ii].remoteClass = string.Empty;
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Requires DecosealLoad to be set. Makes one SealItem per saved decoration in list order,
		/// each holding one user item id and its stored x/y as a Point.
		/// </summary>
		public static List<SealBoxScene.SealItem> BuildDecosealPlacements()
		{
			List<SealBoxScene.SealItem> ss = new List<SealBoxScene.SealItem>();
			foreach (Net.Decoseal.UserDecosealResponseDto	user_deco in DecosealLoad.userDecosealList)
			{
				SealBoxScene.SealItem	s = new SealBoxScene.SealItem();
				s.ItemId = user_deco.itemId;
				// When the entry's itemId is 0 its decosealId is used as the item id instead.
				if (s.ItemId == 0)
				{
					s.ItemId = user_deco.decosealId;
				}
				s.UserItemIds.Push(user_deco.userItemId);
				s.Location = new Microsoft.Xna.Framework.Point(user_deco.xPosition, user_deco.yPosition);
				ss.Add(s);
			}
			return ss;
		}

		/// <summary>
		/// Returns the owned item entries whose master item has category 11, in list order; one
		/// master lookup per owned item.
		/// </summary>
		public static List<Net.User.UserItemResponseDto> GetSealItems()
		{
			List<Net.User.UserItemResponseDto>	list = new List<Net.User.UserItemResponseDto>();

			for (int ii = 0; ii < user.userItemList.Count; ++ii)
			{
				Net.Master.MasterItemResponseDto	m = MasterDataCache.Item(user.userItemList[ii].itemId);
				if (m.itemCategoryId == 11)
				{
					list.Add(user.userItemList[ii]);
				}
			}

			return list;
		}

		/// <summary>
		/// Counts owned items whose master category is 8, 10 or 11, one per list entry, so
		/// duplicates each count.
		/// </summary>
		public static int CountDisplayableItems()
		{
			int	num = 0;
			for (int ii = 0; ii < user.userItemList.Count; ++ii)
			{
				Net.Master.MasterItemResponseDto	m = MasterDataCache.Item(user.userItemList[ii].itemId);
				if (m.itemCategoryId == 8 || m.itemCategoryId == 10 || m.itemCategoryId == 11)
				{
					++num;
				}
			}
			return num;
		}

		/// <summary>
		/// Same scan as CountDisplayableItems, limited to category 8.
		/// </summary>
		public static int CountCategory8Items()
		{
			int	num = 0;
			for (int ii = 0; ii < user.userItemList.Count; ++ii)
			{
				Net.Master.MasterItemResponseDto	m = MasterDataCache.Item(user.userItemList[ii].itemId);
				if (m.itemCategoryId == 8)
				{
					++num;
				}
			}
			return num;
		}

		/// <summary>
		/// Counts entries with category 11, the same set GetSealItems returns.
		/// </summary>
		public static int CountSealItems()
		{
			int	num = 0;
			for (int ii = 0; ii < user.userItemList.Count; ++ii)
			{
				Net.Master.MasterItemResponseDto	m = MasterDataCache.Item(user.userItemList[ii].itemId);
				if (m.itemCategoryId == 11)
				{
					++num;
				}
			}
			return num;
		}

		/// <summary>
		/// Counts entries with category 13, the category GetItemSprite loads from
		/// wallpaperthumbnail.
		/// </summary>
		public static int CountWallpaperItems()
		{
			int	num = 0;
			for (int ii = 0; ii < user.userItemList.Count; ++ii)
			{
				Net.Master.MasterItemResponseDto	m = MasterDataCache.Item(user.userItemList[ii].itemId);
				if (m.itemCategoryId == 13)
				{
					++num;
				}
			}
			return num;
		}

		/// <summary>
		/// Like CountDisplayableItems without category 11.
		/// </summary>
		public static int CountCategory8Or10Items()
		{
			int	num = 0;
			for (int ii = 0; ii < user.userItemList.Count; ++ii)
			{
				Net.Master.MasterItemResponseDto	m = MasterDataCache.Item(user.userItemList[ii].itemId);
				if (m.itemCategoryId == 8 || m.itemCategoryId == 10)
				{
					++num;
				}
			}
			return num;
		}

		/// <summary>
		/// The only character accessor here that returns a safe 0 when user or its list is null.
		/// </summary>
		public static int GetCharacterCount()
		{
			if (user == null)	return 0;
			if (user.userCharacterList == null)	return 0;
			return user.userCharacterList.Count;
		}

		/// <summary>
		/// An index at or past the end returns a new empty DTO rather than null, so callers can
		/// read fields without a null check; a negative index or a null list still throws.
		/// </summary>
		public static Net.User.UserCharacterResponseDto Kitty(int no)
		{
			if (user == null)	return new Net.User.UserCharacterResponseDto();
			if (user.userCharacterList.Count <= no)	return new Net.User.UserCharacterResponseDto();
			return user.userCharacterList[no];
		}

		/// <summary>
		/// Linear search on the server id field; returns null when no character matches, and
		/// callers such as GetCharacterSprite dereference the result directly.
		/// </summary>
		public static Net.User.UserCharacterResponseDto FindCharacterByDbId(int db_id)
		{
			foreach (Net.User.UserCharacterResponseDto user_kitty in user.userCharacterList)
			{
				if (user_kitty.id == db_id)	return user_kitty;
			}
			return null;
		}

		/// <summary>
		/// Removes matching entries from the list only; statusCache indexes and orderNum values of
		/// other characters are left as they were.
		/// </summary>
		public static void RemoveCharacterByDbId(int db_id)
		{
			for (int ii = 0; ii < user.userCharacterList.Count; ++ii)
			{
				if (user.userCharacterList[ii].id == db_id)
				{
					user.userCharacterList.RemoveAt(ii);
				}
			}
		}

		/// <summary>
		/// Out-of-range indexes reach FindCharacter with the characterId of an empty DTO, via
		/// Kitty.
		/// </summary>
		public static Net.Master.MasterCharacterResponseDto GetMasterCharacterByIndex(int no)
		{
			Net.Master.MasterCharacterResponseDto cc = MasterDataCache.FindCharacter(Kitty(no).characterId);
			return cc;
		}


		/// <summary>
		/// Recomputes the status for list index no, stores it under that index and returns the same
		/// object.
		/// </summary>
		public static CharacterStatus CacheCharacterStatus(int no)
		{
			return statusCache[no] = BuildCharacterStatus(Kitty(no));
		}

		/// <summary>
		/// Returns an empty CharacterStatus (lvinfo null) if kitty or the parts master list is
		/// missing. As a side effect it writes the level number back onto kitty. Example: base
		/// attack 40 with attackCorrection 10 gives 50; a parts row whose itemId equals
		/// characterPartsId with attack 5 raises it to 55. SaleMoney is base sale money times the
		/// correction, truncated: 300 × 1.5 gives 450.
		/// </summary>
		public static CharacterStatus BuildCharacterStatus(Net.User.UserCharacterResponseDto kitty)
		{
			if (kitty == null || MasterDataCache.data == null || MasterDataCache.data.masterCharacterPartsList == null)	return new CharacterStatus();

			Net.Master.MasterCharacterLevelResponseDto lvinfo = MasterDataCache.FindCharacterLevelForUser(kitty);
			Net.Master.MasterCharacterResponseDto cc = MasterDataCache.FindCharacter(kitty.characterId);

			kitty.characterLevelNum = lvinfo.levelNum;

			CharacterStatus		cprm = new CharacterStatus();

			cprm.lvinfo = lvinfo;
			cprm.GlobalId = kitty.id;
			cprm.HitPoints = (int)(cc.hitPoint + lvinfo.hitPointCorrection);
			cprm.attack = (int)(cc.attack + lvinfo.attackCorrection);
			cprm.defense = (int)(cc.defense + lvinfo.defenseCorrection);
			cprm.magic = (int)(cc.magic + lvinfo.magicCorrection);
			cprm.SaleMoney = (int)(cc.saleGivingGameMoney * lvinfo.saleGameMoneyCorrection);

			int	parts_id = kitty.characterPartsId;
			// Every parts row with a matching itemId is added, so two matching rows add their
			// bonuses twice.
			foreach (Net.Master.MasterCharacterPartsResponseDto mp in MasterDataCache.data.masterCharacterPartsList)
			{
				if (mp.itemId == parts_id)
				{
					cprm.HitPoints += mp.hitPoint;
					cprm.attack += mp.attack;
					cprm.defense += mp.defense;
					cprm.magic += mp.magic;
				}
			}
			return cprm;
		}

		/// <summary>
		/// Refills statusCache for every list index from 0 to the current character count minus
		/// one.
		/// </summary>
		public static void CacheAllCharacterStatuses()
		{
			for (int deck_no = 0; deck_no < GetCharacterCount(); ++ deck_no)
			{
				CacheCharacterStatus(deck_no);
			}
		}

		/// <summary>
		/// Recomputes and recaches on every call instead of reading statusCache; returns null when
		/// no character has this id.
		/// </summary>
		public static CharacterStatus FindCharacterStatusByGid(int gid)
		{
			for (int ii = 0; ii < user.userCharacterList.Count; ++ii)
			{
				if (user.userCharacterList[ii].id == gid)
				{
					return CacheCharacterStatus(ii);
				}
			}
			return null;
		}

		/// <summary>
		/// Throws KeyNotFoundException if CacheCharacterStatus has not yet run for this index.
		/// </summary>
		public static CharacterStatus GetCachedCharacterStatus(int no)
		{
			return statusCache[no];
		}

		public static CharacterStatus GetCharacterStatusByGid(int gid)
		{
			return FindCharacterStatusByGid(gid);
		}

		/// <summary>
		/// Expects gid to exist and master data to be loaded: a null status or a status with null
		/// lvinfo throws here.
		/// </summary>
		public static bool IsMaxLevelCharacter(int gid)
		{
			GameState.CharacterStatus	kl = GameState.FindCharacterStatusByGid(gid);
			if (kl.lvinfo.maxLevelFlag == 1)	return true;
			return false;
		}

		// ランクの状態 参照優先
		public static Net.Master.MasterRankResponseDto  GetUserMasterRank()
		{
			Net.Master.MasterRankResponseDto rank = MasterDataCache.FindRank(user.userRank.rankId);
			return rank;
		}

		public static Net.Master.MasterRankResponseDto  GetUserMasterRankDetail()
		{
			Net.Master.MasterRankResponseDto rank = MasterDataCache.FindNextRank(user.userRank.rankId);
			return rank;
		}

		/// <summary>
		/// Chooses the image source by master category: 11 from sealthumbnail, 13 from
		/// wallpaperthumbnail, 3 from the image path with kitty/ replaced by kittyui/, and anything
		/// else from the item/item atlas if it holds the trimmed name, else from that path. If any
		/// of x, y, w, h is non-zero all four are applied, zeros included; all zero leaves the
		/// sprite at 0,0 with its default size.
		/// </summary>
		public static Engine.Sprite GetItemSprite(int id, int x = 0, int y = 0, int w = 0, int h = 0)
		{
			try
			{
				if (MasterDataCache.Item(id).itemCategoryId == 11)
				{
					if (x !=0 || y != 0 || w != 0 || h !=0)
					{
						return Engine.Sprite.CreateFromPath("sealthumbnail/" + MasterDataCache.Item(id).imageName, 0, 0).SetPosition(x, y).SetSize(w, h);
					}
					return Engine.Sprite.CreateFromPath("sealthumbnail/" + MasterDataCache.Item(id).imageName, 0, 0);
				}
				else if (MasterDataCache.Item(id).itemCategoryId == 13)
				{
					if (x !=0 || y != 0 || w != 0 || h !=0)
					{
						return Engine.Sprite.CreateFromPath("wallpaperthumbnail/" + MasterDataCache.Item(id).imageName, 0, 0).SetPosition(x, y).SetSize(w, h);
					}
					return Engine.Sprite.CreateFromPath("wallpaperthumbnail/" + MasterDataCache.Item(id).imageName, 0, 0);
				}
				else if (MasterDataCache.Item(id).itemCategoryId == 3)
				{
					if (x !=0 || y != 0 || w != 0 || h !=0)
					{
						return Engine.Sprite.CreateFromPath(MasterDataCache.Item(id).imageName.Replace("kitty/", "kittyui/"), 0, 0).SetPosition(x, y).SetSize(w, h);
					}
					return Engine.Sprite.CreateFromPath(MasterDataCache.Item(id).imageName.Replace("kitty/", "kittyui/"), 0, 0);
				}
				else
				{
					Engine.AnimatedSprite	tex = null;
					if (x !=0 || y != 0 || w != 0 || h !=0)
					{
						tex = Engine.AnimatedSprite.Pool("item/item", x, y, w, h);
						if (tex.isTexture(MasterDataCache.Item(id).imageName.Trim()))	return tex.Sprite(MasterDataCache.Item(id).imageName.Trim());
						return Engine.Sprite.CreateFromPath(MasterDataCache.Item(id).imageName.Trim(), 0, 0).SetPosition(x, y).SetSize(w, h);
					}
					tex = Engine.AnimatedSprite.Cache("item/item");
					if (tex.isTexture(MasterDataCache.Item(id).imageName.Trim()))	return tex.Sprite(MasterDataCache.Item(id).imageName.Trim());
					return Engine.Sprite.CreateFromPath(MasterDataCache.Item(id).imageName.Trim(), 0, 0);
				}
			}
			catch (Exception)
			{
				// Any failure above, such as an unknown id, falls back to the atlas sprite of
				// master item 2001.
				return Engine.AnimatedSprite.Cache("item/item").Sprite(MasterDataCache.Item(2001).imageName);
			}
		}

		/// <summary>
		/// Builds a ScrewSprite from id and screw; 2001 is the default when screw is omitted.
		/// GetCharacterSprite passes a characterId and a parts id through these parameters.
		/// </summary>
		public static Engine.Sprite CreateItemSprite(int id, int screw = 2001)
		{
			return new Engine.ScrewSprite(id, screw);
		}

		public static Engine.Sprite GetCharacterSprite(int gid)
		{
			// Looks the character up twice; an unknown gid returns null and throws here.
			return CreateItemSprite(FindCharacterByDbId(gid).characterId, FindCharacterByDbId(gid).characterPartsId);
		}

		public static int GetPlayTimeSeconds()
		{
			return (int)AppLifecycle.GetPlayTimeSeconds();
		}

		/// <summary>
		/// Left at MinValue, GetRemainingTime is hugely negative and GetRemainingTimeText shows
		/// 00:00:00.
		/// </summary>
		public static DateTime EndTime = DateTime.MinValue;

		public static long StartTicks = System.Environment.TickCount;
		/// <summary>
		/// Minutes are not capped at 59: 125 seconds give 02:05 and 6000 seconds give 100:00.
		/// </summary>
		public static string GetPlayTimeText()
		{
			int totalseconds = GetPlayTimeSeconds();
			int minutes = totalseconds / 60;
			int seconds = totalseconds % 60;
			return minutes.ToString("D02") + ":" + seconds.ToString("D02");
		}

		/// <summary>
		/// Positive while EndTime lies ahead of Engine.Utility.GetRegionalTime().
		/// </summary>
		public static TimeSpan GetRemainingTime()
		{
			return EndTime - Engine.Utility.GetRegionalTime();
		}

		public static string GetRemainingTimeText()
		{
			TimeSpan ts = GetRemainingTime();
			// Zero or past deadlines print as all zeros instead of negative parts.
			if (ts.TotalSeconds <= 0)
			{
				return "00:00:00";
			}

			int H = ts.Hours;
			if (H < 0)
				H = 0;
			int i = ts.Minutes;
			if (i < 0)
				i = 0;
			int s = ts.Seconds;
			if (s < 0)
				s = 0;

			return string.Format("{0:D2}:{1:D2}:{2:D2}", H, i, s);
		}

		#region ﾃﾞｯｷ
		/// <summary>
		/// Deck slots are numbered 1 to 4 here; each GetDeckCharacter call rebuilds the whole slot
		/// array.
		/// </summary>
		public static bool IsCharacterInDeck(int gid)
		{
			for (int deck_no = 1; deck_no <= 4; ++ deck_no)
			{
				Net.User.UserCharacterResponseDto kitty = GetDeckCharacter(deck_no);
				if (kitty != null && kitty.id == gid)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the 1-based slot holding gid, or -1 when it is in no slot; the helper slot never
		/// matches.
		/// </summary>
		public static int GetDeckSlotOfCharacter(int gid)
		{
			for (int deck_no = 1; deck_no <= 4; ++ deck_no)
			{
				Net.User.UserCharacterResponseDto kitty = GetDeckCharacter(deck_no);
				if (kitty != null && kitty.id == gid)
				{
					return deck_no;
				}
			}
			return -1;
		}

		//デッキ番号になっている配列
		public static int[]	GetDeckSlots()
		{
			int[] deckno = new int[4];
			for (int kk = 0; kk < deckno.Length; ++kk)
			{
				deckno[kk] = -1;
			}

			for (int no = 0; no < user.userCharacterList.Count; ++no)
			{
				if (Kitty(no).orderNum != 0)
				{
					if (deckno.Length > Kitty(no).orderNum - 1)
					{
						deckno[Kitty(no).orderNum - 1] = no;
					}
				}
			}

			deckno[SaveCache.GetInstance().helper_character_position] = -2;

			return deckno;
		}

		//デッキ番号になってないKitty
		public static int[]	GetUnassignedCharacterIndices()
		{
			int[] deckno = GetDeckSlots();
			List<int> list = new List<int>();

			for (int no = 0; no < user.userCharacterList.Count; ++no)
			{
				bool flag = false;
				for (int i = 0; i < deckno.Length; ++i)
				{
					if (deckno[i] == no)
					{
						flag = true;
					}
				}

				if (!flag)
				{
					list.Add(no);
				}
			}

			return list.ToArray();
		}
		#endregion

		/// <summary>
		/// Takes a 1-based slot and returns the raw entry, which may be -1 or -2.
		/// </summary>
		public static int GetDeckCharacterIndex(int i)
		{
			int[] Kitties = GetDeckSlots();
			return Kitties[i - 1];
		}

		/// <summary>
		/// Takes a 1-based slot; returns null for an empty or helper slot.
		/// </summary>
		public static Net.User.UserCharacterResponseDto GetDeckCharacter(int i)
		{
			int[] list = GetDeckSlots();
			if (list[i-1] >= 0)
				return GameState.Kitty(list[i-1]);
			return null;
		}

		/// <summary>
		/// Returns the 1-based slot of list index no, or 0 when it is not in the deck.
		/// </summary>
		public static int GetDeckPositionOfIndex(int no)
		{
			int[] list = GetDeckSlots();
			for (int i = 0; i < list.Length; ++i)
			{
				if (list[i] == no)
				{
					return 1 + i;
				}
			}
			return 0;
		}

		/// <summary>
		/// Appends to the end, so the returned value is the new character's list index.
		/// </summary>
		public static int AddCharacter(Net.User.UserCharacterResponseDto kitty)
		{
			CharacterRegistry[kitty.characterId] = true;
			user.userCharacterList.Add(kitty);
			return user.userCharacterList.Count-1;
		}

		/// <summary>
		/// Unlike the getters, deckno is 0-based here. kittyno -2 moves the helper to this slot,
		/// clearing the orderNum of the character that sat there; kittyno 0 or more gives that
		/// character orderNum deckno + 1 after clearing the previous occupant. A character moved
		/// from another slot needs no extra step, because slots are derived from orderNum.
		/// </summary>
		public static void SetDeckSlot(int deckno, int kittyno)
		{
			int[] list = GetDeckSlots();

			if (kittyno == -2)
			{
				if (list[deckno] >= 0)
				{
					GameState.Kitty(list[deckno]).orderNum = 0;
				}
				SaveCache.GetInstance().helper_character_position = deckno;
				// Marks the local snapshot too, so the check below sees -2 and does not touch a
				// character.
				list[SaveCache.GetInstance().helper_character_position] = -2;
			}


			if (list[deckno] >= 0)
			{
				GameState.Kitty(list[deckno]).orderNum = 0;
			}
			if (kittyno >= 0)
			{
				GameState.Kitty(kittyno).orderNum = deckno + 1;
			}

		}

		/// <summary>
		/// True once one character with this characterId is found that is not in the deck and is at
		/// max level; IsMaxLevelCharacter recaches that character's status along the way.
		/// </summary>
		public static bool HasAvailableCharacterForJob(int job_id)
		{
			bool pipipi = false;

			for (int idx = 0; idx < user.userCharacterList.Count; ++idx)
			{
				if (job_id == user.userCharacterList[idx].characterId)
				{
					if (!IsCharacterInDeck(user.userCharacterList[idx].id))
					{
						if (IsMaxLevelCharacter(user.userCharacterList[idx].id))
						{
							pipipi = true;
							break;
						}
					}
				}
			}

			return pipipi;
		}

		/// <summary>
		/// Rank base limit plus the user's own friendCapacity.
		/// </summary>
		public static int GetMaxFriendCount()
		{
			return GetUserMasterRank().maxFriend + user.userRank.friendCapacity;
		}

		public static void AddItem(Net.User.UserItemResponseDto item)
		{
			user.userItemList.Add(item);
		}

		/// <summary>
		/// Searches by the per-copy id, not the master itemId; returns null when absent.
		/// </summary>
		public static Net.User.UserItemResponseDto FindItemByUserItemId(int useritemid)
		{
			for (int i = 0; i < user.userItemList.Count; ++i)
			{
				if (user.userItemList[i].id == useritemid)
				{
					return user.userItemList[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Removes only the first entry with this id and does nothing when none matches.
		/// </summary>
		public static void RemoveItemByUserItemId(int useritemid)
		{
			for (int i = 0; i < user.userItemList.Count; ++i)
			{
				if (user.userItemList[i].id == useritemid)
				{
					user.userItemList.RemoveAt(i);
					return;
				}
			}
		}

		/// <summary>
		/// Adds an item with a locally drawn random id from Engine.Utility.Random(int.MaxValue),
		/// since no server id is given.
		/// </summary>
		public static void ItemAddNotUserItemID(int itemid)
		{
			Net.User.UserItemResponseDto	uitem = new Net.User.UserItemResponseDto();
			uitem.id = Engine.Utility.Random(int.MaxValue);
			uitem.itemId = itemid;
			user.userItemList.Add(uitem);
		}

		/// <summary>
		/// Removes one copy of a master item: the first entry whose itemId matches.
		/// </summary>
		public static void RemoveFirstItemOfType(int itemid)
		{
			for (int i = 0; i < user.userItemList.Count; ++i)
			{
				if (user.userItemList[i].itemId == itemid)
				{
					user.userItemList.RemoveAt(i);
					return;
				}
			}
		}

		/// <summary>
		/// Returns the first failing check's localized message, or null when the deck is valid.
		/// Checks run in order: slot 1 occupied, helper present, then total cost. Example: slot
		/// costs 8, 6 and 5 give 19, which fails against a maxCharacterCost of 18; the helper slot
		/// adds no cost.
		/// </summary>
		public static string ValidateDeck()
		{
			//ﾃﾞｯｷﾁｪｯｸ
			int[] deck = GameState.GetDeckSlots();
			if (deck[0] < 0)
			{
				return GameState.TextProvider.GetText("DECK_CHECK_MESSAGE1");
			}

			bool hasHelper = false;
			for (int ii = 0; ii < deck.Length; ++ii)
			{
				if (deck[ii] == -2)	hasHelper = true;
			}
			if (! hasHelper)
			{
				return GameState.TextProvider.GetText("DECK_CHECK_MESSAGE2");
			}


			int cost = 0;
			for (int ii = 0; ii < deck.Length; ++ii)
			{
				if (deck[ii] >= 0)
				{
					cost += GetMasterCharacterByIndex(deck[ii]).cost;
				}
			}
			if (cost > GetUserMasterRank().maxCharacterCost)
			{
				return GameState.TextProvider.GetText("DECK_CHECK_MESSAGE3");
			}
			return null;
		}


		/// <summary>
		/// Needs both userId and status to match; a miss returns a new empty DTO instead of null.
		/// </summary>
		public static Net.Area.HelpUserResponseDto FindHelpUser(int userid, int status_)
		{
			foreach (Net.Area.HelpUserResponseDto h2 in helper.helpList)
			{
				if (h2.userId == userid)
				{
					if (h2.status == status_)
					{
						return h2;
					}
				}
			}
			return new Net.Area.HelpUserResponseDto();
		}

		/// <summary>
		/// Removes only the first helper entry with this userId.
		/// </summary>
		public static void RemoveHelpUser(int userid)
		{
			for (int i = 0; i < helper.helpList.Count; ++i)
			{
				if (helper.helpList[i].userId == userid)
				{
					helper.helpList.RemoveAt(i);
					return;
				}
			}
		}

		/// <summary>
		/// Reads the favorites list kept in SaveCache; an id with no entry counts as not favorite.
		/// </summary>
		public static bool IsFriendFavorite(int friendId)
		{
			bool flag = false;
			SaveCache c = SaveCache.GetInstance();
			List<Net.Friend.FavoriteResultFriendRequestDto> dtoArray = c.friend_favorite;
			int size_ = dtoArray.Count;
			for (int i = 0; i < size_; ++i)
			{
				if (dtoArray[i].friendUserId == friendId)
				{
					flag = dtoArray[i].favoriteFlag;
					break;
				}
			}
			return flag;
		}

		/// <summary>
		/// Updates the flag of an existing entry for this id, or appends a new entry; SaveCache is
		/// not saved here.
		/// </summary>
		public static void SetFriendFavorite(int friendId, bool sw)
		{
			SaveCache c = SaveCache.GetInstance();
			List<Net.Friend.FavoriteResultFriendRequestDto> dtoArray = c.friend_favorite;
			int size_ = dtoArray.Count;
			for (int i = 0; i < size_; ++i)
			{
				if (dtoArray[i].friendUserId == friendId)
				{
					if (sw == true)
					{
						dtoArray[i].friendUserId = friendId;
						dtoArray[i].favoriteFlag = sw;
					}
					else
					{
						dtoArray[i].friendUserId = friendId;
						dtoArray[i].favoriteFlag = sw;
					}
					return;
				}
			}
			Net.Friend.FavoriteResultFriendRequestDto favtorite = new Net.Friend.FavoriteResultFriendRequestDto();
			favtorite.friendUserId = friendId;
			favtorite.favoriteFlag = sw;
			dtoArray.Add(favtorite);
		}

		/// <summary>
		/// Uses the same DTO type as friends, with the character's global id stored in
		/// friendUserId.
		/// </summary>
		public static bool IsKittyFavorite(int globalId)
		{
			bool flag = false;
			SaveCache c = SaveCache.GetInstance();
			List<Net.Friend.FavoriteResultFriendRequestDto> dtoArray = c.kitty_favorite;
			int size_ = dtoArray.Count;
			for (int i = 0; i < size_; ++i)
			{
				if (dtoArray[i].friendUserId == globalId)
				{
					flag = dtoArray[i].favoriteFlag;
					break;
				}
			}
			return flag;
		}

		/// <summary>
		/// Upsert into kitty_favorite, same pattern as SetFriendFavorite.
		/// </summary>
		public static void SetKittyFavorite(int globalId, bool sw)
		{
			SaveCache c = SaveCache.GetInstance();
			List<Net.Friend.FavoriteResultFriendRequestDto> dtoArray = c.kitty_favorite;
			int size_ = dtoArray.Count;
			for (int i = 0; i < size_; ++i)
			{
				if (dtoArray[i].friendUserId == globalId)
				{
					dtoArray[i].friendUserId = globalId;
					dtoArray[i].favoriteFlag = sw;
					return;
				}
			}

			Net.Friend.FavoriteResultFriendRequestDto favtorite = new Net.Friend.FavoriteResultFriendRequestDto();
			favtorite.friendUserId = globalId;
			favtorite.favoriteFlag = sw;
			dtoArray.Add(favtorite);
		}

		/// <summary>
		/// Counts entries whose master itemId is 7; same loop as GetItemCount(7).
		/// </summary>
		public static int CountItemsId7()
		{
			List<Net.User.UserItemResponseDto> items = user.userItemList;
			int cc = 0;
			foreach (Net.User.UserItemResponseDto item in items)
			{
				if (item.itemId == 7)
				{
					cc ++;
				}
			}
			return cc;
		}

		/// <summary>
		/// Counts entries whose master itemId is 5; same loop as GetItemCount(5).
		/// </summary>
		public static int CountItemsId5()
		{
			List<Net.User.UserItemResponseDto> items = user.userItemList;
			int cc = 0;
			foreach (Net.User.UserItemResponseDto item in items)
			{
				if (item.itemId == 5)
				{
					cc ++;
				}
			}
			return cc;
		}

		public static int GetItemCount(int ItemId)
		{
			List<Net.User.UserItemResponseDto> items = user.userItemList;
			int cc = 0;
			foreach (Net.User.UserItemResponseDto item in items)
			{
				if (item.itemId == ItemId)
				{
					cc ++;
				}
			}
			return cc;
		}

		/// <summary>
		/// Checks the largest non-zero unit first: 1 day 3 hours gives DAY_AFTER with 1, 2 hours 40
		/// minutes gives HOURS_AGO with 2. Under a minute, or a negative span, gives MINUTES_AGO
		/// with 0.
		/// </summary>
		public static string FormatElapsedText(TimeSpan ts)
		{
			if (ts.Days > 0)
			{
				return TextProvider.GetText("DAY_AFTER", ts.Days);
			}
			if (ts.Hours > 0)
			{
				return TextProvider.GetText("HOURS_AGO", ts.Hours);
			}
			if (ts.Minutes > 0)
			{
				return TextProvider.GetText("MINUTES_AGO", ts.Minutes);
			}
			return TextProvider.GetText("MINUTES_AGO", 0);
		}

		/// <summary>
		/// Position of gid's id among all character ids sorted ascending. Example: ids 30, 10, 20
		/// sort to 10, 20, 30, so gid 20 returns 1. An unknown gid makes FindCharacterByDbId return
		/// null and throws.
		/// </summary>
		public static int GetCharacterSortedIndex(int gid)
		{
			int i = 0;
			int[] cgid = new int[GetCharacterCount()];
			for (int ii = 0; ii < GetCharacterCount(); ++ii)
			{
				cgid[ii] = Kitty(ii).id;
			}
			System.Array.Sort(cgid);
			for (int ii = 0; ii < GetCharacterCount(); ++ii)
			{
				if (cgid[ii] == FindCharacterByDbId(gid).id)
				{
					i = ii;
				}
			}
			return i;
		}


		// メールはローカルにも保存する
		public static void SaveMailbox()
		{
			SaveCache cc = SaveCache.GetInstance();
			int size = mail.mailList.Count;
			if (size > 0)
			{
				if (cc.mail != null)
				{
					if (cc.mail.mailList == null)
					{
						cc.mail.mailList = new List<Net.Mail.MailResponseDto>();
					}

					List<Net.Mail.MailResponseDto> ml = cc.mail.mailList;
					for (int i = 0; i < size; ++i)
					{
						if (! IsMailInList(mail.mailList[i].userMailId, ml))
						{
							Net.Mail.MailResponseDto mt = mail.mailList[i];
							mt.date = Engine.Utility.GetRegionalTime().ToString();
							ml.Insert(0, mt);
						}
					}

					// Status-2 entries are dropped from the tail first; only if the list is still
					// over 50 is it cut from the tail. Example: 55 entries with 3 of status 2
					// become 52, then 50.
					FilterUnRead(ml);
					FilterTail(ml);
				}

				SaveCache.Save();

			}
		}


		/// <summary>
		/// Keeps the first 50 entries, dropping the oldest from the end.
		/// </summary>
		private static void FilterTail(List<Net.Mail.MailResponseDto> ml)
		{
			while (ml.Count > 50)
			{
				ml.RemoveAt(ml.Count - 1);
			}
		}
		/// <summary>
		/// Stops as soon as no status-2 entry is left, even if the list is still over 50.
		/// </summary>
		private static void FilterUnRead(List<Net.Mail.MailResponseDto> ml)
		{
			while (ml.Count > 50)
			{
				if(!ForwardingUnRead(ml))return;
			}
		}
		/// <summary>
		/// Removes the status-2 entry nearest the end, the oldest, and reports whether one was
		/// found.
		/// </summary>
		private static bool ForwardingUnRead(List<Net.Mail.MailResponseDto> ml)
		{
			for(int ii = ml.Count - 1; ii >= 0; --ii)
			{
				if (ml[ii].status == 2)
				{
					ml.Remove(ml[ii]);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A null list counts as not containing the mail.
		/// </summary>
		public static bool IsMailInList(int mailid, List<Net.Mail.MailResponseDto> ml)
		{
			if (ml == null)	return false;
			foreach (Net.Mail.MailResponseDto mm in ml)
			{
				if (mm.userMailId == mailid)
				{
					return true;
				}
			}
			return false;
		}

		#region フレンド/ペンディング/メール

		/// <summary>
		/// Matches on friendUserId; requires friend to be loaded.
		/// </summary>
		public static bool IsFriendUser(int id)
		{
			foreach (Net.Friend.UserFriendListResponseDto dto in friend.userFriendList)
			{
				if (dto.friendUserId == id) return true;
			}
			return false;
		}

		/// <summary>
		/// True when at least one pending request is stored; null data or any exception gives
		/// false.
		/// </summary>
		public static bool HasPendingFriendRequests()
		{
			bool bPend = false;
			try
			{
				SaveCache cc = SaveCache.GetInstance();

				if (pending == null)	return false;
				if (pending.pendingFriendList == null)	return false;
				List<Net.Friend.UserPendingFriendResponseDto>	plist = GameState.pending.pendingFriendList;
				if (plist.Count > 0)
				{
					bPend = true;
				}
			}
			catch (Exception )
			{
			}

			return bPend;
		}

		/// <summary>
		/// Reads the locally saved mailbox, not the server response; any entry with status 1 makes
		/// it true.
		/// </summary>
		public static bool HasUnreadMail()
		{
			SaveCache cc = SaveCache.GetInstance();
			if (cc.mail == null)	return false;
			List<Net.Mail.MailResponseDto> mailList = cc.mail.mailList;
			if (mailList == null)	return false;
			foreach (Net.Mail.MailResponseDto m in mailList)
			{
				if (m.status == 1)
				{
					return true;
				}
			}
			return false;
		}

		#endregion
		/// <summary>
		/// Sets the given stage's status unless it already has status 2, then sets every matching
		/// area to 2 when all its stages have status 2, else 1. The all-clear test runs in the same
		/// pass after the update, so the stage just set to 2 counts. An area with no listed stages
		/// gets 2.
		/// </summary>
		public static void UpdateSpecialStageStatus(int areaId, int stageId, int status)
		{
			if (MasterDataCache.SpecialStages == null)	return;
			bool allclear = true;
			foreach (Net.Area.SpecialStageResponseDto s in MasterDataCache.SpecialStages.specialStageList)
			{
				if (s.areaId == areaId && s.stageId == stageId)
				{
					if (s.status != 2)
					{
						s.status = status;
					}
				}

				if (s.areaId == areaId && s.status != 2)
				{
					allclear = false;
				}
			}
			foreach (Net.Area.SpecialAreaResponseDto a in MasterDataCache.SpecialStages.specialAreaList)
			{
				if (a.areaId == areaId)
				{
					a.status = (allclear) ? 2 : 1;
				}
			}

		}

		/// <summary>
		/// With CONST.SkipTutorialFlag set, the key gains the WWTICKET_ prefix; otherwise it is
		/// returned unchanged.
		/// </summary>
		public static string WWTicketString(string Key)
		{
			if (CONST.SkipTutorialFlag)
			{
				return "WWTICKET_" + Key;
			}else
			{
				return Key;
			}
		}

		public static bool isFirstStageClear()
		{
			// True once the stored stageId is above 3.
			return GameState.user.userStage.stageId > 3;
		}
}
}
