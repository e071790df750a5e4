/*
 * Sends a finished stage's result to the endpoint for its kind of area and applies the returned
 * experience, friend points, money, rank and sync time to GameState. Request first loads the
 * character book for the collection achievement and then calls one Send*AreaResult method. The
 * special-area senders convert the monster list into their own namespace's types and convert the
 * reply back into a Net.Area StageResultResponseDto, so GetResult returns one type for every area.
 * Afterwards Request refreshes the helper list when fewer than 8 helpers are cached, then the
 * special stage list, mail and pending friends.
 */
using System;
using System.Collections.Generic;
using Net.Area;
using Net.Master;

namespace App
{
	public class StageResultRequest : ApiRequestBase
	{
		/// <summary>
		/// Only stage.id, helpUserId, gameMoney and the monster list are sent to the server, plus
		/// distance for ranking areas; area chooses the endpoint.
		/// </summary>
		public StageResultRequest(SpecialAreaResponseDto area, MasterStageResponseDto stg, int helpUserId, int experience, int gameMoney, List<StageMonsterRequestDto> Monstres, List<AdventureScene.MonsterDrop> monsterDrops, int distance)
		{
			this.area = area;
			this.stage = stg;
			this.helpUserId = helpUserId;
			this.gameMoney = gameMoney;
			this.experience = experience;
			this.stageMonsterRequestDtoList = Monstres;
			this.monsterDrops = monsterDrops;
			this.distance = distance;
		}

		public override void Request()
		{
			// Any exception from the character book load is swallowed so the stage result is still
			// sent, and characterBookResponseDto may then be null for GetCharacterBook.
			try
			{
				this.LoadCharacterBook();
			}
			catch (Exception)
			{
			}
			// areaTypeId 1 takes the normal area path whatever specialAreaTypeId holds. Otherwise
			// specialAreaTypeId 1, 2, 3 or 4 picks weekly, ranking, event or bonus. Any other
			// value sends nothing and leaves the response null until the defaults below.
			if (this.area.areaTypeId == 1)
			{
				this.SendAreaResult();
			}
			else if (this.area.specialAreaTypeId == 1)
			{
				this.SendWeeklyAreaResult();
			}
			else if (this.area.specialAreaTypeId == 2)
			{
				this.SendRankingAreaResult();
			}
			else if (this.area.specialAreaTypeId == 3)
			{
				this.SendEventAreaResult();
			}
			else if (this.area.specialAreaTypeId == 4)
			{
				this.SendBonusAreaResult();
			}
			// These defaults give GetResult a non-null response with non-null lists, also when no
			// branch ran or a special sender returned early on an error code without setting the
			// field.
			if (this.stageResultResponseDto == null)
			{
				this.stageResultResponseDto = new StageResultResponseDto();
			}
			if (this.stageResultResponseDto.userCharacterList == null)
			{
				this.stageResultResponseDto.userCharacterList = new List<UserCharacterResponseDto>();
			}
			if (this.stageResultResponseDto.userItemList == null)
			{
				this.stageResultResponseDto.userItemList = new List<UserItemResponseDto>();
			}
			this.IsError();
			// The helper list is reloaded only when fewer than 8 helpers are cached; its code
			// replaces resultCode, and GameState.helper is replaced only on success.
			if (GameState.helper.helpList.Count < 8)
			{
				HelpListResponseDto helpListResponseDto = null;
				HelpList helpList = new HelpList();
				helpListResponseDto = helpList.ApiRequest();
				this.resultCode = helpListResponseDto.resultCode;
				if (!this.IsError())
				{
					GameState.helper = helpListResponseDto;
				}
			}
			// This call runs even after a failed stage result. On success it replaces the cached
			// special stages and rebuilds the special area lists, passing false.
			SpecialStageList specialStageList = new SpecialStageList();
			SpecialStageListResponseDto specialStageListResponseDto = specialStageList.ApiRequest();
			// This is the last assignment to resultCode in Request, so after Request the error
			// state reflects the special stage list call, not the stage result.
			this.resultCode = specialStageListResponseDto.resultCode;
			if (!this.IsError())
			{
				MasterDataCache.SpecialStages = specialStageListResponseDto;
				MasterDataCache.BuildSpecialAreaLists(false);
			}
			// Neither refresh sets resultCode, and each one swallows its own exceptions, so they
			// cannot change what the caller sees as the outcome.
			this.RefreshMail();
			this.RefreshPendingFriends();
		}

		/// <summary>
		/// Reads the character book, first replacing a null reply or list with empty ones. When the
		/// code is "0" it sets Achievements.Counter to the number of book entries and passes that
		/// count to the Collection achievement check; for example, 12 entries give progress 12 and
		/// an empty book gives 0.
		/// </summary>
		private void LoadCharacterBook()
		{
			Net.User.CharacterBook characterBook = new Net.User.CharacterBook();
			this.characterBookResponseDto = characterBook.ApiRequest();
			if (this.characterBookResponseDto == null)
			{
				this.characterBookResponseDto = new Net.User.CharacterBookResponseDto();
			}
			if (this.characterBookResponseDto.userCharacterBookList == null)
			{
				this.characterBookResponseDto.userCharacterBookList = new List<Net.User.UserCharacterBookResponseDto>();
			}
			// A null resultCode makes Equals throw, and the catch in Request absorbs that.
			if (this.characterBookResponseDto.resultCode.Equals("0"))
			{
				// The counter is reset before counting, so repeated stage results do not add to an
				// old total.
				Achievements.Counter = 0;
				foreach (Net.User.UserCharacterBookResponseDto userCharacterBookResponseDto in this.characterBookResponseDto.userCharacterBookList)
				{
					Achievements.Counter++;
				}
				Achievements.UnlockByProgress(Achievements.AchievementType.Collection, Achievements.Counter);
			}
		}

		/// <summary>
		/// Copies buildVersion, masterDataHash, requestorId and key from each monster entry into
		/// the bonus-area type, calls the bonus endpoint and null-guards the reply. On success it
		/// updates GameState and rebuilds this.stageResultResponseDto as a Net.Area response. On an
		/// error code it returns before setting the field, so Request's defaults leave an empty
		/// result.
		/// </summary>
		private void SendBonusAreaResult()
		{
			List<Net.BonusArea.StageMonsterRequestDto> list = new List<Net.BonusArea.StageMonsterRequestDto>();
			foreach (StageMonsterRequestDto stageMonsterRequestDto in this.stageMonsterRequestDtoList)
			{
				Net.BonusArea.StageMonsterRequestDto stageMonsterRequestDto2 = new Net.BonusArea.StageMonsterRequestDto();
				stageMonsterRequestDto2.buildVersion = stageMonsterRequestDto.buildVersion;
				stageMonsterRequestDto2.masterDataHash = stageMonsterRequestDto.masterDataHash;
				stageMonsterRequestDto2.requestorId = stageMonsterRequestDto.requestorId;
				stageMonsterRequestDto2.key = stageMonsterRequestDto.key;
				list.Add(stageMonsterRequestDto2);
			}
            Net.BonusArea.StageResult stageResult = new Net.BonusArea.StageResult();
			// The bonus endpoint takes no distance.
			Net.BonusArea.StageResultResponseDto stageResultResponseDto = stageResult.ApiRequest(this.stage.id, this.helpUserId, this.gameMoney, list);
			if (stageResultResponseDto == null)
			{
				stageResultResponseDto = new Net.BonusArea.StageResultResponseDto();
			}
			if (stageResultResponseDto.userItemList == null)
			{
				stageResultResponseDto.userItemList = new List<Net.BonusArea.UserItemResponseDto>();
			}
			if (stageResultResponseDto.userCharacterList == null)
			{
				stageResultResponseDto.userCharacterList = new List<Net.BonusArea.UserCharacterResponseDto>();
			}
			this.resultCode = stageResultResponseDto.resultCode;
			if (this.IsError())
			{
				return;
			}
			// The server's totals replace the local values instead of being added to them.
			GameState.user.userRank.experience = stageResultResponseDto.userExperience;
			GameState.user.userFriendPoint.friendPoint = stageResultResponseDto.userFriendPoint;
			GameState.user.user.gameMoney = stageResultResponseDto.userGameMoney;
			GameState.user.userRank.rankId = stageResultResponseDto.userRank;
			GameState.LastSyncSeconds = stageResultResponseDto.userAction;
			// Friend points are capped after assignment; for example, 100250 from the server is
			// stored as 99999.
			if (GameState.user.userFriendPoint.friendPoint > 99999)
			{
				GameState.user.userFriendPoint.friendPoint = 99999;
			}
			// A fresh Net.Area response replaces the field and only its two lists are filled. Its
			// other fields keep their constructor values and are not copied from the bonus reply.
			this.stageResultResponseDto = new StageResultResponseDto();
			this.stageResultResponseDto.userCharacterList = new List<Net.Area.UserCharacterResponseDto>();
			this.stageResultResponseDto.userItemList = new List<Net.Area.UserItemResponseDto>();
			if (stageResultResponseDto.userCharacterList != null)
			{
				foreach (Net.BonusArea.UserCharacterResponseDto userCharacterResponseDto in stageResultResponseDto.userCharacterList)
				{
                    // Each character is copied field by field, including orderNum and dropType, in
                    // the order the server sent.
                    Net.Area.UserCharacterResponseDto item = new Net.Area.UserCharacterResponseDto();
					item.characterId = userCharacterResponseDto.characterId;
					item.characterLevelExperience = userCharacterResponseDto.characterLevelExperience;
					item.characterLevelNum = userCharacterResponseDto.characterLevelNum;
					item.characterPartsId = userCharacterResponseDto.characterPartsId;
					item.id = userCharacterResponseDto.id;
					item.orderNum = userCharacterResponseDto.orderNum;
					item.resultCode = userCharacterResponseDto.resultCode;
					item.status = userCharacterResponseDto.status;
					item.userItemId = userCharacterResponseDto.userItemId;
					item.dropType = userCharacterResponseDto.dropType;
					this.stageResultResponseDto.userCharacterList.Add(item);
				}
			}
			if (stageResultResponseDto.userItemList != null)
			{
				foreach (Net.BonusArea.UserItemResponseDto userItemResponseDto in stageResultResponseDto.userItemList)
				{
                    // Bonus items carry id, itemId and resultCode only; dropType is not copied on
                    // this path.
                    Net.Area.UserItemResponseDto item = new Net.Area.UserItemResponseDto();
					item.id = userItemResponseDto.id;
					item.itemId = userItemResponseDto.itemId;
					item.resultCode = userItemResponseDto.resultCode;
					this.stageResultResponseDto.userItemList.Add(item);
				}
			}
		}

		/// <summary>
		/// Follows the same flow as the bonus path against the event endpoint, with the same
		/// monster fields, GameState updates, cap and conversion.
		/// </summary>
		private void SendEventAreaResult()
		{
            List<Net.EventArea.StageMonsterRequestDto> list = new List<Net.EventArea.StageMonsterRequestDto>();
			foreach (StageMonsterRequestDto stageMonsterRequestDto in this.stageMonsterRequestDtoList)
			{
                Net.EventArea.StageMonsterRequestDto stageMonsterRequestDto2 = new Net.EventArea.StageMonsterRequestDto();
				stageMonsterRequestDto2.buildVersion = stageMonsterRequestDto.buildVersion;
				stageMonsterRequestDto2.masterDataHash = stageMonsterRequestDto.masterDataHash;
				stageMonsterRequestDto2.requestorId = stageMonsterRequestDto.requestorId;
				stageMonsterRequestDto2.key = stageMonsterRequestDto.key;
				list.Add(stageMonsterRequestDto2);
			}
            Net.EventArea.StageResult stageResult = new Net.EventArea.StageResult();
			Net.EventArea.StageResultResponseDto stageResultResponseDto = stageResult.ApiRequest(this.stage.id, this.helpUserId, this.gameMoney, list);
			if (stageResultResponseDto == null)
			{
				stageResultResponseDto = new Net.EventArea.StageResultResponseDto();
			}
			if (stageResultResponseDto.userItemList == null)
			{
				stageResultResponseDto.userItemList = new List<Net.EventArea.UserItemResponseDto>();
			}
			if (stageResultResponseDto.userCharacterList == null)
			{
				stageResultResponseDto.userCharacterList = new List<Net.EventArea.UserCharacterResponseDto>();
			}
			this.resultCode = stageResultResponseDto.resultCode;
			if (this.IsError())
			{
				return;
			}
			// On success the server's totals overwrite GameState directly, as on the other paths.
			GameState.user.userRank.experience = stageResultResponseDto.userExperience;
			GameState.user.userFriendPoint.friendPoint = stageResultResponseDto.userFriendPoint;
			GameState.user.user.gameMoney = stageResultResponseDto.userGameMoney;
			GameState.user.userRank.rankId = stageResultResponseDto.userRank;
			GameState.LastSyncSeconds = stageResultResponseDto.userAction;
			if (GameState.user.userFriendPoint.friendPoint > 99999)
			{
				GameState.user.userFriendPoint.friendPoint = 99999;
			}
			// The reply is rebuilt as a Net.Area response, so GetResult exposes only the two
			// converted lists from this path.
			this.stageResultResponseDto = new StageResultResponseDto();
			this.stageResultResponseDto.userCharacterList = new List<Net.Area.UserCharacterResponseDto>();
			this.stageResultResponseDto.userItemList = new List<Net.Area.UserItemResponseDto>();
			if (stageResultResponseDto.userCharacterList != null)
			{
				foreach (Net.EventArea.UserCharacterResponseDto userCharacterResponseDto in stageResultResponseDto.userCharacterList)
				{
                    Net.Area.UserCharacterResponseDto item = new Net.Area.UserCharacterResponseDto();
					item.characterId = userCharacterResponseDto.characterId;
					item.characterLevelExperience = userCharacterResponseDto.characterLevelExperience;
					item.characterLevelNum = userCharacterResponseDto.characterLevelNum;
					item.characterPartsId = userCharacterResponseDto.characterPartsId;
					item.id = userCharacterResponseDto.id;
					item.orderNum = userCharacterResponseDto.orderNum;
					item.resultCode = userCharacterResponseDto.resultCode;
					item.status = userCharacterResponseDto.status;
					item.userItemId = userCharacterResponseDto.userItemId;
					item.dropType = userCharacterResponseDto.dropType;
					this.stageResultResponseDto.userCharacterList.Add(item);
				}
			}
			if (stageResultResponseDto.userItemList != null)
			{
				foreach (Net.EventArea.UserItemResponseDto userItemResponseDto in stageResultResponseDto.userItemList)
				{
                    Net.Area.UserItemResponseDto item = new Net.Area.UserItemResponseDto();
					item.id = userItemResponseDto.id;
					item.itemId = userItemResponseDto.itemId;
					item.resultCode = userItemResponseDto.resultCode;
					// Event items keep their dropType, as weekly items do, while bonus and ranking
					// items leave it unset.
					item.dropType = userItemResponseDto.dropType;
					this.stageResultResponseDto.userItemList.Add(item);
				}
			}
		}

		/// <summary>
		/// Converts the monsters and the reply like the bonus path, but the ranking endpoint also
		/// receives the run's distance.
		/// </summary>
		private void SendRankingAreaResult()
		{
			List<Net.RankingArea.StageMonsterRequestDto> list = new List<Net.RankingArea.StageMonsterRequestDto>();
			foreach (StageMonsterRequestDto stageMonsterRequestDto in this.stageMonsterRequestDtoList)
			{
                Net.RankingArea.StageMonsterRequestDto stageMonsterRequestDto2 = new Net.RankingArea.StageMonsterRequestDto();
				stageMonsterRequestDto2.buildVersion = stageMonsterRequestDto.buildVersion;
				stageMonsterRequestDto2.masterDataHash = stageMonsterRequestDto.masterDataHash;
				stageMonsterRequestDto2.requestorId = stageMonsterRequestDto.requestorId;
				stageMonsterRequestDto2.key = stageMonsterRequestDto.key;
				list.Add(stageMonsterRequestDto2);
			}
            Net.RankingArea.StageResult stageResult = new Net.RankingArea.StageResult();
			// Arguments go in the order stage id, helper, distance, money, monsters, so distance
			// comes before gameMoney here only.
			Net.RankingArea.StageResultResponseDto stageResultResponseDto = stageResult.ApiRequest(this.stage.id, this.helpUserId, this.distance, this.gameMoney, list);
			if (stageResultResponseDto == null)
			{
				stageResultResponseDto = new Net.RankingArea.StageResultResponseDto();
			}
			if (stageResultResponseDto.userItemList == null)
			{
				stageResultResponseDto.userItemList = new List<Net.RankingArea.UserItemResponseDto>();
			}
			if (stageResultResponseDto.userCharacterList == null)
			{
				stageResultResponseDto.userCharacterList = new List<Net.RankingArea.UserCharacterResponseDto>();
			}
			this.resultCode = stageResultResponseDto.resultCode;
			if (this.IsError())
			{
				return;
			}
			GameState.user.userRank.experience = stageResultResponseDto.userExperience;
			GameState.user.userFriendPoint.friendPoint = stageResultResponseDto.userFriendPoint;
			GameState.user.user.gameMoney = stageResultResponseDto.userGameMoney;
			GameState.user.userRank.rankId = stageResultResponseDto.userRank;
			GameState.LastSyncSeconds = stageResultResponseDto.userAction;
			// Same 99999 friend point cap as the other paths.
			if (GameState.user.userFriendPoint.friendPoint > 99999)
			{
				GameState.user.userFriendPoint.friendPoint = 99999;
			}
			this.stageResultResponseDto = new StageResultResponseDto();
			this.stageResultResponseDto.userCharacterList = new List<Net.Area.UserCharacterResponseDto>();
			this.stageResultResponseDto.userItemList = new List<Net.Area.UserItemResponseDto>();
			if (stageResultResponseDto.userCharacterList != null)
			{
				foreach (Net.RankingArea.UserCharacterResponseDto userCharacterResponseDto in stageResultResponseDto.userCharacterList)
				{
                    Net.Area.UserCharacterResponseDto item = new Net.Area.UserCharacterResponseDto();
					item.characterId = userCharacterResponseDto.characterId;
					item.characterLevelExperience = userCharacterResponseDto.characterLevelExperience;
					item.characterLevelNum = userCharacterResponseDto.characterLevelNum;
					item.characterPartsId = userCharacterResponseDto.characterPartsId;
					item.id = userCharacterResponseDto.id;
					item.orderNum = userCharacterResponseDto.orderNum;
					item.resultCode = userCharacterResponseDto.resultCode;
					item.status = userCharacterResponseDto.status;
					item.userItemId = userCharacterResponseDto.userItemId;
					item.dropType = userCharacterResponseDto.dropType;
					this.stageResultResponseDto.userCharacterList.Add(item);
				}
			}
			if (stageResultResponseDto.userItemList != null)
			{
				foreach (Net.RankingArea.UserItemResponseDto userItemResponseDto in stageResultResponseDto.userItemList)
				{
                    // Ranking items copy id, itemId and resultCode only, without dropType.
                    Net.Area.UserItemResponseDto item = new Net.Area.UserItemResponseDto();
					item.id = userItemResponseDto.id;
					item.itemId = userItemResponseDto.itemId;
					item.resultCode = userItemResponseDto.resultCode;
					this.stageResultResponseDto.userItemList.Add(item);
				}
			}
		}

		/// <summary>
		/// Mirrors the event path against the weekly endpoint, including copying dropType on items.
		/// </summary>
		private void SendWeeklyAreaResult()
		{
            List<Net.WeeklyArea.StageMonsterRequestDto> list = new List<Net.WeeklyArea.StageMonsterRequestDto>();
			foreach (StageMonsterRequestDto stageMonsterRequestDto in this.stageMonsterRequestDtoList)
			{
                Net.WeeklyArea.StageMonsterRequestDto stageMonsterRequestDto2 = new Net.WeeklyArea.StageMonsterRequestDto();
				stageMonsterRequestDto2.buildVersion = stageMonsterRequestDto.buildVersion;
				stageMonsterRequestDto2.masterDataHash = stageMonsterRequestDto.masterDataHash;
				stageMonsterRequestDto2.requestorId = stageMonsterRequestDto.requestorId;
				stageMonsterRequestDto2.key = stageMonsterRequestDto.key;
				list.Add(stageMonsterRequestDto2);
			}
			Net.WeeklyArea.StageResult stageResult = new Net.WeeklyArea.StageResult();
			// Like the bonus and event calls, the weekly call takes no distance.
			Net.WeeklyArea.StageResultResponseDto stageResultResponseDto = stageResult.ApiRequest(this.stage.id, this.helpUserId, this.gameMoney, list);
			if (stageResultResponseDto == null)
			{
				stageResultResponseDto = new Net.WeeklyArea.StageResultResponseDto();
			}
			if (stageResultResponseDto.userItemList == null)
			{
				stageResultResponseDto.userItemList = new List<Net.WeeklyArea.UserItemResponseDto>();
			}
			if (stageResultResponseDto.userCharacterList == null)
			{
				stageResultResponseDto.userCharacterList = new List<Net.WeeklyArea.UserCharacterResponseDto>();
			}
			this.resultCode = stageResultResponseDto.resultCode;
			if (this.IsError())
			{
				return;
			}
			GameState.user.userRank.experience = stageResultResponseDto.userExperience;
			GameState.user.userFriendPoint.friendPoint = stageResultResponseDto.userFriendPoint;
			GameState.user.user.gameMoney = stageResultResponseDto.userGameMoney;
			GameState.user.userRank.rankId = stageResultResponseDto.userRank;
			GameState.LastSyncSeconds = stageResultResponseDto.userAction;
			if (GameState.user.userFriendPoint.friendPoint > 99999)
			{
				GameState.user.userFriendPoint.friendPoint = 99999;
			}
			this.stageResultResponseDto = new StageResultResponseDto();
			this.stageResultResponseDto.userCharacterList = new List<Net.Area.UserCharacterResponseDto>();
			this.stageResultResponseDto.userItemList = new List<Net.Area.UserItemResponseDto>();
			if (stageResultResponseDto.userCharacterList != null)
			{
				foreach (Net.WeeklyArea.UserCharacterResponseDto userCharacterResponseDto in stageResultResponseDto.userCharacterList)
				{
                    Net.Area.UserCharacterResponseDto item = new Net.Area.UserCharacterResponseDto();
					item.characterId = userCharacterResponseDto.characterId;
					item.characterLevelExperience = userCharacterResponseDto.characterLevelExperience;
					item.characterLevelNum = userCharacterResponseDto.characterLevelNum;
					item.characterPartsId = userCharacterResponseDto.characterPartsId;
					item.id = userCharacterResponseDto.id;
					item.orderNum = userCharacterResponseDto.orderNum;
					item.resultCode = userCharacterResponseDto.resultCode;
					item.status = userCharacterResponseDto.status;
					item.userItemId = userCharacterResponseDto.userItemId;
					item.dropType = userCharacterResponseDto.dropType;
					this.stageResultResponseDto.userCharacterList.Add(item);
				}
			}
			if (stageResultResponseDto.userItemList != null)
			{
				foreach (Net.WeeklyArea.UserItemResponseDto userItemResponseDto in stageResultResponseDto.userItemList)
				{
                    Net.Area.UserItemResponseDto item = new Net.Area.UserItemResponseDto();
					item.id = userItemResponseDto.id;
					item.itemId = userItemResponseDto.itemId;
					item.resultCode = userItemResponseDto.resultCode;
					// Weekly items keep their dropType in the converted list.
					item.dropType = userItemResponseDto.dropType;
					this.stageResultResponseDto.userItemList.Add(item);
				}
			}
		}

		/// <summary>
		/// The normal area endpoint takes the monster list as is and returns the Net.Area type
		/// directly. The reply is therefore stored without conversion and keeps every field the
		/// server sent. On an error code the field still holds that reply with its lists defaulted,
		/// and GameState is left unchanged.
		/// </summary>
		private void SendAreaResult()
		{
            Net.Area.StageResult stageResult = new Net.Area.StageResult();
			// The field is assigned before any error check, unlike the special paths, which set it
			// only on success.
			this.stageResultResponseDto = stageResult.ApiRequest(this.stage.id, this.helpUserId, this.gameMoney, this.stageMonsterRequestDtoList);
			if (this.stageResultResponseDto == null)
			{
				this.stageResultResponseDto = new StageResultResponseDto();
			}
			if (this.stageResultResponseDto.userItemList == null)
			{
				this.stageResultResponseDto.userItemList = new List<UserItemResponseDto>();
			}
			if (this.stageResultResponseDto.userCharacterList == null)
			{
				this.stageResultResponseDto.userCharacterList = new List<UserCharacterResponseDto>();
			}
			this.resultCode = this.stageResultResponseDto.resultCode;
			if (!this.IsError())
			{
				GameState.user.userRank.experience = this.stageResultResponseDto.userExperience;
				GameState.user.userFriendPoint.friendPoint = this.stageResultResponseDto.userFriendPoint;
				GameState.user.user.gameMoney = this.stageResultResponseDto.userGameMoney;
				GameState.user.userRank.rankId = this.stageResultResponseDto.userRank;
				GameState.LastSyncSeconds = this.stageResultResponseDto.userAction;
				// Same 99999 cap as the special paths, applied after the server value is stored.
				if (GameState.user.userFriendPoint.friendPoint > 99999)
				{
					GameState.user.userFriendPoint.friendPoint = 99999;
				}
			}
		}

		/// <summary>
		/// Null until Request has run, and afterwards never null, with non-null lists.
		/// </summary>
		public StageResultResponseDto GetResult()
		{
			return this.stageResultResponseDto;
		}

		/// <summary>
		/// Null if Request has not run or if the character book call threw before assigning the
		/// field.
		/// </summary>
		public Net.User.CharacterBookResponseDto GetCharacterBook()
		{
			return this.characterBookResponseDto;
		}

		/// <summary>
		/// Replaces GameState.mail and saves the mailbox only when the code is "0". A null reply
		/// becomes a blank one, and if its resultCode is null Equals throws into the empty catch,
		/// leaving the mail unchanged.
		/// </summary>
		private void RefreshMail()
		{
			try
			{
				Net.Mail.MailList mailList = new Net.Mail.MailList();
				Net.Mail.MailListResponseDto mailListResponseDto = mailList.ApiRequest();
				if (mailListResponseDto == null)
				{
					mailListResponseDto = new Net.Mail.MailListResponseDto();
				}
				// Any code other than "0" keeps the mail already cached.
				if (mailListResponseDto.resultCode.Equals("0"))
				{
					GameState.mail = mailListResponseDto;
					GameState.SaveMailbox();
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Replaces GameState.pending's list with the reply's list when the code is "0"; any
		/// exception, including a null resultCode, is ignored and the old list is kept.
		/// </summary>
		private void RefreshPendingFriends()
		{
			try
			{
				Net.Friend.PendingFriendList pendingFriendList = new Net.Friend.PendingFriendList();
				Net.Friend.PendingFriendListResponseDto pendingFriendListResponseDto = pendingFriendList.ApiRequest();
				if (pendingFriendListResponseDto == null)
				{
					pendingFriendListResponseDto = new Net.Friend.PendingFriendListResponseDto();
				}
				// The reply's list is stored by reference, not copied entry by entry.
				if (pendingFriendListResponseDto.resultCode.Equals("0"))
				{
					List<Net.Friend.UserPendingFriendResponseDto> list = pendingFriendListResponseDto.pendingFriendList;
					GameState.pending.pendingFriendList = list;
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Read only by the ranking path, which sends it to the server.
		/// </summary>
		private int distance;

		private SpecialAreaResponseDto area;

		private MasterStageResponseDto stage;

		private int helpUserId;

		private int gameMoney;

		private int experience;

		/// <summary>
		/// Sent as is by the normal area path and converted entry by entry by each special path.
		/// </summary>
		private List<StageMonsterRequestDto> stageMonsterRequestDtoList;

		private List<AdventureScene.MonsterDrop> monsterDrops;

		/// <summary>
		/// Set by the chosen sender, defaulted in Request and read through GetResult.
		/// </summary>
		private StageResultResponseDto stageResultResponseDto;

		/// <summary>
		/// Set by LoadCharacterBook and read through GetCharacterBook.
		/// </summary>
		private Net.User.CharacterBookResponseDto characterBookResponseDto;
	}
}
