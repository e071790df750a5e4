/*
 * Performs the startup server sequence that signs in and fills GameState and the save cache.
 * Request runs the steps in a fixed order: master data from the cache file if not loaded, game
 * config, a new unique key on first run, login, then friends, pending friends, helpers, mail,
 * decoration room and special stages. Login runs before the later calls, and LoadDecoseal reads
 * GameState.user, which Login assigns. Each step writes resultCode and throws ServerErrorException
 * on failure, so the first failing step stops all later ones.
 */
using System;
using System.Collections.Generic;
using Net;
using Net.User;
using Net.Payment;

using Net.Character;

using Engine;
using Net.Friend;
using Net.Mail;

namespace App
{
	/// <summary>
	/// ホーム画面表示の通信を行う
	/// </summary>
	
	public class StartupLoadTask
	:ApiRequestBase
	{
		
		/// <summary>
		/// When true, Request creates a new unique key before login.
		/// </summary>
		private bool first;


		public StartupLoadTask(bool first)
		{
			
			this.first=first;
	
		}
		




		public override void Request ()
		{
			// マスターデータを読み込む
			if (MasterDataCache.data == null) {
				MasterDataCache.LoadCacheFile ();
			}

			// ゲームコンフィグ情報を読み込む
			this.LoadGameConfig ();

			if (this.first) {
				// Stores a new uuid in the save cache, which Login then sends.
				CreateUniqueKey ();
			}

			//ログイン
			Login ();
			LoadFriendList ();
			

			LoadPendingFriends ();	// Notification
			LoadHelpList ();	// Help
			LoadMail ();	// Mail
			LoadDecoseal ();	// Decoseal

			LoadSpecialStages ();
			
			// Reached only when every step above succeeded.
			GameState.IntSlotF = 0;
		}

		private void LoadSpecialStages() {

			Net.Area.SpecialStageList call = new Net.Area.SpecialStageList();

			Net.Area.SpecialStageListResponseDto response_dto = call.ApiRequest();

			if (response_dto == null)
			{
				response_dto = new Net.Area.SpecialStageListResponseDto();
			}
			
			// Because of the IsError override, codes "4" and "6" also count as success here and in
			// every other step.
			this.resultCode = response_dto.resultCode;
			
			if (this.IsError ())
			{
				throw new ServerErrorException ();
			}
			else
			{
                MasterDataCache.SpecialStages = response_dto;
				MasterDataCache.BuildSpecialAreaLists(false);
			}
		}

		private void LoadHelpList() {

			Net.Area.HelpList call = new Net.Area.HelpList();

			Net.Area.HelpListResponseDto response_dto = call.ApiRequest();
			
			if (response_dto == null)
			{
				response_dto = new Net.Area.HelpListResponseDto();
			}
			
			this.resultCode = response_dto.resultCode;
			
			if (this.IsError ())
			{
				throw new ServerErrorException ();
			}
			else
			{
				GameState.helper = response_dto;
			}
		}
		
		private void LoadPendingFriends() {

			Net.Friend.PendingFriendList call = new Net.Friend.PendingFriendList();

			Net.Friend.PendingFriendListResponseDto response_dto = call.ApiRequest();
			
			if (response_dto == null)
			{
				response_dto = new Net.Friend.PendingFriendListResponseDto();
			}
			
			this.resultCode = response_dto.resultCode;
			
			if (this.IsError ())
			{
				throw new ServerErrorException ();
			}
			else
			{
                // The list is assigned as received, without the null substitution that
                // LoadDecoseal does.
                List<Net.Friend.UserPendingFriendResponseDto> pfl = response_dto.pendingFriendList;
				GameState.pending.pendingFriendList = pfl;
			}
		}
		
		private void LoadFriendList() {

			Net.Friend.FriendList call = new Net.Friend.FriendList();

			Net.Friend.FriendListResponseDto response_dto = call.ApiRequest();
			
			if (response_dto == null)
			{
				response_dto = new Net.Friend.FriendListResponseDto();
			}
			
			this.resultCode = response_dto.resultCode;
			
			if (this.IsError ())
			{
				throw new ServerErrorException ();
			}
			else
			{
				
				GameState.friend = response_dto;
			}
		}


		private string LoadMail ()
		{
		
			// 	メール情報を読み込む。
			Net.Mail.MailList call = new Net.Mail.MailList ();

			Net.Mail.MailListResponseDto response_dto = call.ApiRequest ();
			
			if (response_dto == null)
			{
				response_dto = new Net.Mail.MailListResponseDto();
			}
			
			this.resultCode = response_dto.resultCode;
			
			if (this.IsError ())
			{
				throw new ServerErrorException ();
			}
			else
			{
				GameState.mail = response_dto;
				// Saved right after assignment so the stored mailbox matches the reply.
				GameState.SaveMailbox();
			}
			
			return this.resultCode;
		}

		private string LoadDecoseal ()
		{
			// 　	デコレールの部屋を読み込む。

			Net.Decoseal.DecosealLoad call = new Net.Decoseal.DecosealLoad ();

			// Reads GameState.user, so this must run after Login.
			Net.Decoseal.DecosealLoadResponseDto response_dto = call.ApiRequest (GameState.user.user.id);
		
			if (response_dto == null)
			{
                response_dto = new Net.Decoseal.DecosealLoadResponseDto();
			}

            if (response_dto.roomCharacterList == null)
            {
                response_dto.roomCharacterList = new System.Collections.Generic.List<Net.Decoseal.RoomCharacterDtoResponseDto>();
            }

            if (response_dto.userDecosealList == null)
            {
                response_dto.userDecosealList = new System.Collections.Generic.List<Net.Decoseal.UserDecosealResponseDto>();
            }
			
			this.resultCode = response_dto.resultCode;
			
			if (this.IsError ())
			{
				throw new ServerErrorException ();
			}
			else
			{
				GameState.DecosealLoad = response_dto;
			}
			
			return this.resultCode;
		}

		private void Login() {
			
			Net.User.Login call = new Net.User.Login ();
			Net.User.LoginResponseDto response_dto = call.ApiRequest (SaveCache.GetInstance ().uuid, Engine.Environment.DeviceID.deviceid);
			
			if (response_dto == null) {
				response_dto = new Net.User.LoginResponseDto ();
			}
			
			this.resultCode = response_dto.resultCode;
			
			if (this.IsError()) {
				// Codes "5" and "51" also wipe the local save and reinitialize it before the
				// exception is thrown.
				if ( this.resultCode.Equals("5") || this.resultCode.Equals("51") ) {
					SaveCache.DeleteSave();
					SaveCache.Init();
					MainGame.CacheChecked = true;
					ImageBuffer.Delete("custombackground");
				}
				//	error !
				throw new ServerErrorException ();
			} else {
				
				GameState.user = response_dto;
				
				
				// Clamps an oversized friend point value to 99999.
				if(  GameState.user.userFriendPoint.friendPoint > 99999 ){ //　予期せぬオーバーフロー
					GameState.user.userFriendPoint.friendPoint = 99999;
				}
				
				
				GameState.user.userCharacterList = response_dto.userCharacterList;
				GameState.user.userItemList = response_dto.userItemList;
				
				// The server slot number is converted to a zero-based position; for example,
				// helpSlotNum 3 gives 2.
				SaveCache.GetInstance ().helper_character_position = response_dto.helpSlotNum - 1; // 0始まりのペットが入ってないとこ
				
				// -1 marks that no sync time has been stored yet; a value already set, for example
				// by a stage start, is kept.
				if (GameState.LastSyncSeconds == -1){
					GameState.LastSyncSeconds=response_dto.user.action;
				}
				
				int i = 0;
				for (i = 0; i < response_dto.userCharacterList.Count; i++) {
					// Marks each owned characterId as registered; a duplicate id just sets the
					// same key again.
					GameState.CharacterRegistry [response_dto.userCharacterList [i].characterId] = true;
				}
				

				// ここから お気に入りデータを保存しておく

				SaveCache temp_cache = SaveCache.GetInstance();


				
				// Favorites are seeded from the server only when the local cache has none, so
				// local choices already stored are not overwritten.
				if (temp_cache.kitty_favorite.Count == 0)
				{
					//S:お気に入り情報を初期化
					for (int j = 0; j < response_dto.userCharacterList.Count; j++)
					{
						GameState.SetKittyFavorite(response_dto.userCharacterList[j].id, response_dto.userCharacterList[j].favoriteFlag);
					}
				}
				
				
				if (temp_cache.friend_favorite.Count == 0)
				{
					for (int j = 0; j < response_dto.userFavoriteList.Count; j++)
					{
						GameState.SetFriendFavorite(response_dto.userFavoriteList[j].friendUserId, true);
					}
				}
				
				// The numeric user id is sent as a string.
				NetUtil.SetAuthRequestorId (response_dto.user.id + "");
				NetUtil.SetSessionKey (response_dto.sessionKey);
				
				SaveCache.GetInstance ().created_at = Utility.GetRegionalTime ();
				SaveCache.GetInstance ().user_id = response_dto.user.id;
				SaveCache.GetInstance ().searchUserId = response_dto.user.searchUserId;
				SaveCache.GetInstance ().chargeMoney = response_dto.user.chargeMoney;
				SaveCache.GetInstance ().gameMoney = response_dto.user.gameMoney;
				
				
				GameState.user.userTotalLoginBonuses = response_dto.userTotalLoginBonuses;
				GameState.user.userContinueLoginBonuses = response_dto.userContinueLoginBonuses;
				GameState.user.userTotalLogins = response_dto.userTotalLogins;

				// Debug-only override; it needs at least one character in the list.
				if ( DEBUG.DebugFlagX ) {
					GameState.user.userCharacterList[0].characterLevelNum = MasterDataCache.GetMaxCharacterLevel(GameState.user.userCharacterList[0].characterId).levelNum;
					GameState.user.userCharacterList[0].characterId = 114;
				}

			}
		}

		private void CreateUniqueKey() {


			// ソーシャルIDを作成して報告する
			Net.User.CreateUniqueKey call = new Net.User.CreateUniqueKey ();


			Net.User.CreateUniqueKeyResponseDto response_dto = null;

			// Sends platform code 2 on iPhone and 1 on every other OS, together with device id,
			// country and language.
			if (Engine.Environment.os == Engine.Environment.OS.IPHONE) {
				response_dto = call.ApiRequest (2, Engine.Environment.DeviceID.deviceid, Engine.Environment.Country, Engine.Environment.Language );
			}else{
				response_dto = call.ApiRequest (1, Engine.Environment.DeviceID.deviceid, Engine.Environment.Country, Engine.Environment.Language );
			}


			if (response_dto == null) {
				response_dto = new Net.User.CreateUniqueKeyResponseDto ();
			}

			this.resultCode = response_dto.resultCode;
			
			if (this.IsError ()) {
				//	error !
				throw new ServerErrorException ();
			} else {
				SaveCache.GetInstance ().uuid = response_dto.uuId;

			}

		}

		
		
		private void LoadGameConfig() {
			
			Net.Config.GameConfig call = new Net.Config.GameConfig ();


			
			Net.Config.GameConfigResponseDto response_dto = call.ApiRequest();


            if (response_dto == null)
            {
                response_dto = new Net.Config.GameConfigResponseDto();

            }

			this.resultCode=response_dto.resultCode;
			
			if (this.IsError())
			{
				//	error !
				throw new ServerErrorException ();
			}else{

				GameState.gameConfigResponseDto = response_dto;

				// Debug-only override that turns the payment flag off after the config is stored.
				if ( DEBUG.DebugFlagY ) {
					GameState.gameConfigResponseDto.paymentExecuteFlag = false;
				}
				
		
			}

			
		}
		
		
		/// <summary>
		/// Treats "0", "4" and "6" as success and any other code, including null, as an error.
		/// </summary>
		public override bool IsError ()
		{
			if (this.resultCode == "0") {
				return (false);
			}
			if ( this.resultCode == "4" ) {
				return (false);
			}
			if ( this.resultCode == "6" ) {
				return (false);
			}
			
			return true;
		}
		
		
		
	}
}
