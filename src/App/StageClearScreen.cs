/*
 * Shows the result screen after a stage, sends the stage result to the server, and walks the
 * player through experience, drops, new characters, friend points and an optional friend request.
 * The constructor copies the rank data before anything changes it. LoadContent may advance the
 * user's stage progress and either sends the result at once or first shows a message. Update and
 * Touch then run a state machine on mode, from Begin or 経験値 through 宝箱, CharacterReward, フレンドポイント,
 * フレンド申請 and SendFriendRequest to 終了, where Exit applies the rewards and loads the next scene.
 * clearmsgbox and loadingScreen are shared by every step, and while either is set Update does
 * little else.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Engine;
using Engine.Anime;

using Net.Area;
using Net.Master;
using Net.User;

namespace App
{
	/// <summary>
	/// A touch screen whose whole progress lives in fields. The value of mode decides what Update
	/// and Touch do, and ChangeMode runs the setup for each mode as it is entered.
	/// </summary>
	class StageClearScreen : Engine.TouchScreen
	{
		/// <summary>
		/// Stores the battle outcome, finds and then drops the help user, and copies the rank
		/// values field by field into new objects. Because these are separate objects, later
		/// changes to GameState's rank objects do not alter the saved starting point.
		/// </summary>
		public StageClearScreen(Net.Area.SpecialAreaResponseDto area,
				 Net.Master.MasterStageResponseDto stg,
				 int helpUserId,
				 int helpUserType,
				 int experience,
				 int gameMoney,
				 List<Net.Area.StageMonsterRequestDto> ScoreMonstres,
				 bool bossdie,
				 string message,
				 List<AdventureScene.MonsterDrop> monsterDrops,
				 int distance)
		{
			this.area = area;
			this.stage = stg;
			this.helpUserId = helpUserId;
			this.helpUserType = helpUserType;
			this.gameMoney = gameMoney;
			// The stage bonus is added here. For example, 120 battle experience with
			// stageExperience 30 stores 150. ShowExperience later replaces this field with the
			// gain reported by the server.
			this.experience = experience + stg.stageExperience;
			this.stageMonsterRequestDtoList = ScoreMonstres;
			this.bossdie = bossdie;
			this.message = message;
			this.monsterDrops = monsterDrops;
			this.distance = distance;

			friendRequestSent = false;

			// get_exp keeps the same sum only for the on-screen figure, because the experience
			// field is overwritten later.
			get_exp = experience + stg.stageExperience;

			// ヘルプユーザーの取得
			helper = GameState.FindHelpUser(helpUserId, helpUserType);
			// If there is no helper, or the helper's userId is 0, both the name fix and the
			// friend-point bump are skipped, so pts stays at its default of 5.
			if (helper != null && helper.userId != 0) {

				// ヘルパーの名前チェック
				if (helper.name.Trim().Length == 0) {
					// Names made only of whitespace are also replaced, because the check is done
					// after Trim.
					helper.name = GameState.TextProvider.GetText("NONAME");
				}

				// ヘルパーがフレンドの場合
				if (helper.status == 1) {

					// フレンドポイントを10にする
					pts = 10;
				}
			}
			// The help user is removed whether or not a helper was found.
			GameState.RemoveHelpUser(helpUserId);

			// ランク更新チェック

			// 前データ
			previousRank = new Net.Master.MasterRankResponseDto();
			// previousRank is read by ShowRankUp to work out how much stamina, friend and cost
			// limits rose.
			previousRank.experience = GameState.GetUserMasterRank().experience;
			previousRank.id = GameState.GetUserMasterRank().id;
			previousRank.maxAction = GameState.GetUserMasterRank().maxAction;
			previousRank.maxCharacterCost = GameState.GetUserMasterRank().maxCharacterCost;
			previousRank.maxDecoseal = GameState.GetUserMasterRank().maxDecoseal;
			previousRank.maxFriend = GameState.GetUserMasterRank().maxFriend;
			previousRank.maxRankFlag = GameState.GetUserMasterRank().maxRankFlag;
			previousRank.name = GameState.GetUserMasterRank().name;
			previousRank.rankNum = GameState.GetUserMasterRank().rankNum;

            // 次データ
            nextRank = new Net.Master.MasterRankResponseDto();
			nextRank.experience = GameState.GetUserMasterRankDetail().experience;
			nextRank.id = GameState.GetUserMasterRankDetail().id;
			nextRank.maxAction = GameState.GetUserMasterRankDetail().maxAction;
			nextRank.maxCharacterCost = GameState.GetUserMasterRankDetail().maxCharacterCost;
			nextRank.maxDecoseal = GameState.GetUserMasterRankDetail().maxDecoseal;
			nextRank.maxFriend = GameState.GetUserMasterRankDetail().maxFriend;
			nextRank.maxRankFlag = GameState.GetUserMasterRankDetail().maxRankFlag;
			nextRank.name = GameState.GetUserMasterRankDetail().name;
			nextRank.rankNum = GameState.GetUserMasterRankDetail().rankNum;

            // The rank id and experience from before the result is sent become the starting point
            // of the animated gauge in ShowExperience.
            previousUserRank = new Net.User.UserRankResponseDto();
            previousUserRank.experience = GameState.user.userRank.experience;
            previousUserRank.friendCapacity = GameState.user.userRank.friendCapacity;
            previousUserRank.rankId = GameState.user.userRank.rankId;

            GameState.RemoveCharacterByDbId(int.MinValue);
		}

		/// <summary>
		/// Releases the cached battle sprite folders and draws the header. Only areas with
		/// areaTypeId 1 can move the user's stage progress or show a message before the result is
		/// sent.
		/// </summary>
		public override void LoadContent()
		{
			base.LoadContent();

			// イメージの削除
			Sprite.ReleaseCached("bg/", false);
			Sprite.ReleaseCached("boss/", false);
			Sprite.ReleaseCached("effect/", false);
			Sprite.ReleaseCached("eft/", false);
			Sprite.ReleaseCached("enemy/", false);
			Sprite.ReleaseCached("kitty/", false);
			Sprite.ReleaseCached("obs/", false);
			Sprite.ReleaseCached("obs/", false);

			float y = 5.0f;
			SpriteGroup.AddSprite("header/header_bg").SetSize(Engine.ScreenInfo.GetAdjustedWidth(), 0).MoveToTop();
			SpriteGroup.AddSprite("header/header_title_stageclear").MoveToTop().Move(0.0f, y);

			bool movedArea = false;

			if (area.areaTypeId == 1) {

				// The event-area lists are rebuilt with false before the search below and with
				// true after it, so the search works on the list built with false.
				MasterDataCache.BuildSpecialAreaLists(false);

				// Progress moves only when the boss died and the cleared stage is the user's
				// current stage. Replaying an older stage leaves userStage unchanged.
				if (bossdie && GameState.user.userStage.stageId == stage.id) {

					FirstClear = true;

					// ユーザデータを更新して
					GameState.user.userStage.stageId = stage.nextStageId;
					GameState.user.userStage.status = 4; // ステージをクリアした	
					
					// 特別エリアに行った場合の確認
					for (int i = 0; i < MasterDataCache.EventAreaStages.Count; i++) {
						for (int j = 0; j < MasterDataCache.EventAreaStages[ i ].Count; j++) {
							if (MasterDataCache.EventAreaStages[ i ][ j ].id == stage.nextStageId) {
								if (GameState.user.userStage.areaId != MasterDataCache.EventAreaStages[ i ][ j ].areaId) {
									GameState.user.userStage.status = 5;
									Achievements.UnlockByProgress( Achievements.AchievementType.Stage, area.areaId );
								}
								GameState.user.userStage.areaId = MasterDataCache.EventAreaStages[ i ][ j ].areaId;
								movedArea = true;
							}
						}
					}
				}
				MasterDataCache.BuildSpecialAreaLists(true);

				// During a tutorial without a boss kill the message is dropped. After a boss kill
				// it is kept only when the next stage lies in an event area, in which case
				// movedArea is true.
				if(Tutorial.CanRunTutorial() && !bossdie)
				{
					message = null;
				}

				if (bossdie && !movedArea)
				{
					message = null;
				}

				// With no message the result goes out now. Otherwise the popup waits, and its OK
				// button triggers SendResult in Update, because mode is still Begin, the enum's
				// first value, which the field holds until a mode is set.
				if (message == null) {
					SendResult();
				} else {
					clearmsgbox = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02").SetLocalizedText(message);
					SpriteGroup.Add(clearmsgbox);
				}
			} else {
				SendResult();
			}
		}

		/// <summary>
		/// Wraps the result in a StageResultRequest run by a LoadingScreen. Update polls that
		/// screen and reads the response once loading succeeds. helpUserType 5 is sent with help
		/// user id 0.
		/// </summary>
		private void SendResult()
		{
			int resultHelpUserId = helpUserId;
			if (helpUserType == 5) {
				resultHelpUserId = 0;
			}
			resultRequest = new StageResultRequest(area, stage, resultHelpUserId, experience, gameMoney, stageMonsterRequestDtoList, monsterDrops, distance);
			loadingScreen = new LoadingScreen(resultRequest, null, false);
			Manager.AddScreen(loadingScreen);
		}

		/// <summary>
		/// The order of the checks matters. An open popup blocks everything else, then tutorial
		/// handling runs, then the friend-request poll, then the result download, and only then the
		/// per-mode steps.
		/// </summary>
		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			// Always passes false in place of the real coveredByOtherScreen value, even while a
			// loading or detail screen has been added on top of this one.
			base.Update(gameTime, otherScreenHasFocus, false);

			if (clearmsgbox != null)
			{
				// What OK does depends on the mode. In Begin it sends the result. In フレンドポイント it
				// moves on to the friend request. In SendFriendRequest it ends if the request was
				// sent and otherwise reopens the yes/no dialog. In 経験値 it only closes the rank-up
				// popup, so the gauge resumes.
				if (clearmsgbox.IsButtonPressed(PopupDialog.Button.OK))
				{
					clearmsgbox.visible = false;
					clearmsgbox.Delete = true;
					clearmsgbox = null;
					if (mode == StageClearScreen.MODE.Begin)
					{
						SendResult();
					}
					else if (mode == StageClearScreen.MODE.フレンドポイント)
					{
						ChangeMode(StageClearScreen.MODE.フレンド申請);
					}
					else if (mode == StageClearScreen.MODE.SendFriendRequest)
					{
						if (friendRequestSent)
						{
							ChangeMode(StageClearScreen.MODE.終了);
						}
						else
						{
							ChangeMode(StageClearScreen.MODE.フレンド申請);
						}
					}
				}else if(clearmsgbox.IsButtonPressed(PopupDialog.Button.CLOSE)){
					clearmsgbox.visible = false;
					clearmsgbox.Delete = true;
					clearmsgbox = null;
					ChangeMode(StageClearScreen.MODE.終了);
				}
				// While a popup exists nothing below runs, so the gauge, chest countdown and
				// reward steps all pause.
				return;
			}

			if (Tutorial.IsPopupExiting()) {

				Tutorial.ClosePopupMessage();
				Tutorial.RetryConnection();
				return;
			}

			Tutorial.Update();
			// When the tutorial script reports it is done, this is how Begin moves on to the
			// experience display.
			if (Tutorial.exec()){
				ChangeMode(StageClearScreen.MODE.経験値);
				return;
			}

			// The friend request is polled here, before the generic loading block below, which
			// would otherwise treat it as the stage result.
			if (mode == StageClearScreen.MODE.SendFriendRequest)
			{
				motion_update();
				return;
			}

			// When the result download succeeds, the response and the character book are kept and
			// the loading screen is released. A stage in area type 2 is marked with status 2. The
			// mode becomes 経験値, or Begin when a tutorial can run. Until then Update returns each
			// frame.
			if (loadingScreen != null) {
				if (loadingScreen.IsLoadSucceeded()) {
					stageResultResponseDto = resultRequest.GetResult();
					characterBookResponseDto = resultRequest.GetCharacterBook();
					loadingScreen.ExitScreen();
					loadingScreen = null;

					if (area.areaTypeId == 2) {
						GameState.UpdateSpecialStageStatus(area.areaId, stage.id, 2);
					}

					if (!Tutorial.CanRunTutorial())
					{
						ChangeMode(StageClearScreen.MODE.経験値);
					}
					else
					{
						ChangeMode(StageClearScreen.MODE.Begin);
					}
				}
				return;
			}

			if (mode == StageClearScreen.MODE.経験値) {

				if (stageResultResponseDto != null) {

					// 以前のランキング
					Net.Master.MasterRankResponseDto CurRank = MasterDataCache.FindRank(displayRankId);

                    if (clearmsgbox == null)
                    {
                        // The gauge is finished once the displayed rank matches the current rank
                        // and the displayed experience reaches the user's experience. It then
                        // waits until the counter passes FPS(1) before opening the chest.
                        if (CurRank.rankNum == currentRank.rankNum && displayExperience >= currentUserRank.experience)
                        {
                            displayExperience = currentUserRank.experience;
                            spnext_text_wait++;
                            if (spnext_text_wait > Engine.Utility.FPS(1))
                            {
                                ChangeMode(StageClearScreen.MODE.宝箱);
                            }
                        }
                        else if (displayExperience >= CurRank.experience)
                        {
                            // The displayed experience has filled this rank. The screen shows the
                            // rank-up text, restarts the bar at 0, moves to the next rank and
                            // opens the rank-up popup, which pauses this loop until OK is pressed.
                            Sprite rankUpText = SpriteGroup.AddSprite("result/result_txt_rankup").SetPosition(122.0f, -36.0f);
                            Anime.Add(rankUpText, new AnimeWait(5), new AnimeEffect(5), new AnimeFadeOut(5), new Engine.Anime.削除());
                            Anime.Add(rankUpText, new MoveAnime(30, 0, -25), new Engine.Anime.削除());

                            displayExperience = 0;
                            displayRankId = MasterDataCache.FindNextRank(displayRankId).id;
                            clearmsgbox = ShowRankUp(true);
                            SpriteGroup.Add(clearmsgbox);
                        }
                        else
                        {
                            // Each frame adds CurRank.experience / FPS(3), so one full rank fills
                            // in FPS(3) frames. For example, if FPS(3) were 180 and the rank needs
                            // 300, each frame adds about 1.67. Going from 250 toward 300, the
                            // value is clamped at 300, and the next frame takes the rank-up
                            // branch.
                            float s = (float)CurRank.experience / (float)(Engine.Utility.FPS(3));
                            displayExperience += s;
                            if (displayExperience >= CurRank.experience)
                            {
                                displayExperience = CurRank.experience;
                            }

                            if (CurRank.rankNum == currentRank.rankNum && displayExperience >= currentUserRank.experience)
                            {
                                displayExperience = currentUserRank.experience;
                            }
                        }
                    }

                    // The gauge shows the displayed share of the rank. The label shows the amount
                    // still missing, cast to int and right-aligned to width 9.
                    gauge.SetGauge(displayExperience / CurRank.experience);
                    spnext_num.SetText( "skynum13", String.Format("{0, 9}",(int)(CurRank.experience - displayExperience)) );
				}
				return;
			}

			// Counts down the chestWait frames set by ShowChest. If any characters dropped the
			// character reward step follows, otherwise the friend-point popup.
			if (mode == StageClearScreen.MODE.宝箱) {
				chestWait--;
				if (chestWait < 0) {
					if (stageResultResponseDto.userCharacterList.Count > 0) {
						ChangeMode(StageClearScreen.MODE.CharacterReward);
						// The two arrays have 20 slots each and are reset to false and -1 every
						// time this step starts.
						rewardShown = new bool[20];
						rewardCharacterIds = new int[20];
						for (int i = 0; i < 20; i++) {
							rewardShown[i] = false;
							rewardCharacterIds[i] = -1;
						}
						return;
					}
					ChangeMode(StageClearScreen.MODE.フレンドポイント);
				}
				return;
			}

			if (mode == StageClearScreen.MODE.CharacterReward) {

				// 図鑑に未登録のキャラがいれば 演出を行う

				if (scs != null && scs.IsActive) {
					// 演出中はチェックしない
				}
				else {
					if (rewardIndex >= stageResultResponseDto.userCharacterList.Count) {
						ChangeMode(StageClearScreen.MODE.フレンドポイント);
						return;
					}
					else {
						// Without a character book no detail screens are opened, and every reward
						// is passed over.
						if( characterBookResponseDto == null ){
							scs = null;
						}else{
							// A character counts as new unless the book has an entry for it with
							// status 1 or it was already shown on this screen. So two copies of
							// the same new character in one result open the screen once.
							bool isNew = true;
							//図鑑チェック
							for (int bookIndex = 0; bookIndex < characterBookResponseDto.userCharacterBookList.Count; bookIndex++) {
								if (characterBookResponseDto.userCharacterBookList[bookIndex].characterId == stageResultResponseDto.userCharacterList[rewardIndex].characterId) {
									if( characterBookResponseDto.userCharacterBookList[bookIndex].status == 1 ){
										isNew = false;
										break;	
									}
								}
							}
							
							//表示済みチェック
							for( int shownIndex=0; shownIndex<shownCharacterIds.Count; shownIndex++ ){
								if( shownCharacterIds[ shownIndex ] == stageResultResponseDto.userCharacterList[ rewardIndex ].characterId ){
									isNew = false;
									break;
								}
							}

							if (isNew) {
								shownCharacterIds.Add( stageResultResponseDto.userCharacterList[ rewardIndex ].characterId );

								rewardCharacterIds[ rewardIndex ] = stageResultResponseDto.userCharacterList[ rewardIndex ].characterId;
								Net.User.UserCharacterResponseDto char_data = CreateUserCharacter(rewardIndex);
								scs = Manager.AddScreen(new KittyDetailScreen(char_data)) as KittyDetailScreen;
								// The counter grows by one for each newly shown character and is
								// passed as progress to the collection achievement.
								Achievements.Counter++;
								Achievements.UnlockByProgress( Achievements.AchievementType.Collection, Achievements.Counter );
							}
							else {
								scs = null;
							}
						}
					}
					rewardIndex++;
				}
				return;
			}

			// These modes wait for their popup, handled above, or for touches handled in Touch.
			if (mode == StageClearScreen.MODE.フレンドポイント) {
				return;
			}

			if (mode == StageClearScreen.MODE.フレンド申請) {
				return;
			}
		}

		/// <summary>
		/// Copies eight fields of the i-th dropped character into a new UserCharacterResponseDto.
		/// Both the detail screen and ApplyRewards use it.
		/// </summary>
		private Net.User.UserCharacterResponseDto CreateUserCharacter(int i)
		{
			Net.User.UserCharacterResponseDto cx = new Net.User.UserCharacterResponseDto() {
				characterId = stageResultResponseDto.userCharacterList[i].characterId,
				characterLevelExperience = stageResultResponseDto.userCharacterList[i].characterLevelExperience,
				characterLevelNum = stageResultResponseDto.userCharacterList[i].characterLevelNum,
				characterPartsId = stageResultResponseDto.userCharacterList[i].characterPartsId,
				id = stageResultResponseDto.userCharacterList[i].id,
				orderNum = stageResultResponseDto.userCharacterList[i].orderNum,
				status = stageResultResponseDto.userCharacterList[i].status,
				userItemId = stageResultResponseDto.userCharacterList[i].userItemId
			};

			return cx;
		}

		/// <summary>
		/// Sets mode and then runs that mode's setup. The フレンド申請 case may call ChangeMode again, so
		/// one call can pass through two modes.
		/// </summary>
		private void ChangeMode(StageClearScreen.MODE m)
		{
			mode = m;

			// 開始モード　チュートリアルを実行する
			if (mode == StageClearScreen.MODE.Begin) {
				Tutorial.Run();
			}

			if (mode == StageClearScreen.MODE.経験値) {
				ShowResultFrame();
				ShowExperience();
			}

			// 宝箱表示モード
			if (mode == StageClearScreen.MODE.宝箱) {
				ShowChest();
			}

			// フレンドポイントモード
			if (mode == StageClearScreen.MODE.フレンドポイント) {

				string message;
				// A friend-point total of exactly 99999 picks the _MAX text. Both texts receive
				// pts and the current total.
				if( GameState.user.userFriendPoint.friendPoint == 99999 ){
					message = GameState.TextProvider.GetText("GET_FRIEND_POINT_MAX", pts, GameState.user.userFriendPoint.friendPoint);
				}else{
					message = GameState.TextProvider.GetText("GET_FRIEND_POINT", pts, GameState.user.userFriendPoint.friendPoint);
				}
				clearmsgbox = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02").SetLocalizedText(message);
				SpriteGroup.Add(clearmsgbox);
			}

			// フレンド申請
			if (mode == StageClearScreen.MODE.フレンド申請) {
				// Only a helper with status 4 gets the yes/no dialog. Any other status goes
				// straight to 終了 and its OK button.
				if (helper.status != 4) {

					// 申請できる相手でなければ確認ダイアログは表示しない
					ChangeMode(StageClearScreen.MODE.終了);
				}
				else {
					ShowFriendRequest();
				}
			}

			// フレンド申請を送信するモード
			if (mode == StageClearScreen.MODE.SendFriendRequest) {
				HideFriendRequest();
				// The same loadingScreen field now carries the friend request for helper.userId.
				// motion_update polls it while mode is SendFriendRequest.
				loadingScreen = new LoadingScreen(new MotionResultTask(helper.userId), null, false);
				Manager.AddScreen(loadingScreen);
			}

			// 終了
			if (mode == StageClearScreen.MODE.終了) {
				ShowOkButton();
			}
		}

		/// <summary>
		/// While a tutorial script is active, every touch goes to the tutorial and nothing else
		/// reacts.
		/// </summary>
		public override void Touch(Engine.TouchPoint tl, int Count)
		{
			if (Tutorial.HasScript())
			{
				Tutorial.HasPopup();
				return;
			}

			if (mode == StageClearScreen.MODE.経験値) {
				// && binds tighter than ||, so the rank-up sprite and popup are removed when OK is
				// pressed on an open popup, or whenever a resume or activation is pending.
				if (clearmsgbox != null && clearmsgbox.IsButtonPressed(PopupDialog.Button.OK)
					|| Engine.MainGame.GetInstance().ResumePending 
					|| Engine.MainGame.GetInstance().ActivationPending)
				{
					ShowRankUp(false);
				}
				return;
			}

			// フレンド申請画面
			if (mode == StageClearScreen.MODE.フレンド申請) {

				if (tl.IsQuickTap(36)) {

					// No ボタン
					Sprite button = SpriteGroup.Search("btn_no");
					// A pending resume or activation also counts as NO, so the dialog is closed
					// and the screen ends instead of waiting.
					if (button != null && button.Hit(tl, true)
						|| Engine.MainGame.GetInstance().ResumePending 
						|| Engine.MainGame.GetInstance().ActivationPending) {

						Sound.QueueSe( 2 );
						HideFriendRequest();
						ChangeMode(StageClearScreen.MODE.終了);

					}
					else {

						// YES ボタン
						button = SpriteGroup.Search("btn_yes");
						if (button != null && button.Hit(tl, true)) {

							Sound.QueueSe( 1 );
							HideFriendRequest();
							ChangeMode(StageClearScreen.MODE.SendFriendRequest);
						}
					}
				}
				return;
			}

			// 終了
			if (mode == StageClearScreen.MODE.終了)
			{
				// OK ボタン
				if (tl.IsQuickTap(36) && okbutton != null && okbutton.Hit(tl, true)) {

					Exit();
				}
			}
		}

		/// <summary>
		/// The rewardsReceived flag makes any second call do nothing. The first call adds the
		/// rewards, opens GachaScene and exits this screen.
		/// </summary>
		public void ReceiveRewards()
		{
			if (!rewardsReceived){
				rewardsReceived = true;

				ApplyRewards();

				Manager.AddScreen(new GachaScene());
				ExitScreen();
			}
			
		}

		/// <summary>
		/// Collects dropped characters (category 1) and items (category 2), sorts them by ascending
		/// DropType and lays out at most 10 in a grid with 5 columns. For example, index 7 lands on
		/// row 1, column 2, at (-120 + 120, 65 + 70) = (0, 135).
		/// </summary>
		private void ShowChest()
		{
			SpriteGroup.AddSprite("stage/kakutoku_takara").SetPosition(-160, 15).SetOrigin(Sprite.Anchor.MiddleLeft);

			// 獲得アイテム数
			int itemCount = stageResultResponseDto.userCharacterList.Count + stageResultResponseDto.userItemList.Count;
			int column = 0;
			int row = 0;
			List<ChestItem> items = new List<ChestItem>();
			for (int i = 0; i < stageResultResponseDto.userCharacterList.Count; i++) {
				ChestItem chest = new ChestItem();
				chest.CategoryType = 1;
				chest.id = stageResultResponseDto.userCharacterList[ i ].characterId;

				chest.DropType = stageResultResponseDto.userCharacterList[ i ].dropType;

				items.Add(chest);
			}

			for (int i = 0; i < stageResultResponseDto.userItemList.Count; i++) {
                ChestItem chest = new ChestItem();
				chest.CategoryType = 2;
				chest.id = stageResultResponseDto.userItemList[ i ].itemId;

				chest.DropType = stageResultResponseDto.userItemList[ i ].dropType;

				items.Add(chest);
			}
			
			items.Sort( delegate( ChestItem mca1, ChestItem mca2 ) { return mca1.DropType - mca2.DropType; } );

			// Only the first 10 are drawn, but itemCount still counts every drop, so the animation
			// timings and chestWait use the full count.
			for (int i = 0; i < itemCount && i < 10; i++) {
				if (column >= 5) {
					column = 0;
					row++;
				}
                ChestItem chest = items[ i ];

				Sprite box = null;
				Sprite icon = null;

                box = SpriteGroup.AddSprite(ChestItem.GetIconPath((ChestItem.ChestVariant)chest.DropType));
				box.SetPosition(-120 + 60 * column, 65 + 70 * row);
                box.SetVisible(false);
                // Each box's animation timings are built from 8 * i and 8 * itemCount, so later
                // boxes are offset by 8 per index. The icon's timing, 8 * itemCount + 16 * i + 16,
                // is offset by 16 per index.
                Anime.Add(box, new AnimeEffect(8 * i), new AnimeWait(8), new AnimeEffect(8 * itemCount + 8 * i), new ColorFlash(8, Color.White), new AnimeFadeOut(8), new 削除());

                if (chest.CategoryType == 1) {
					// Characters are drawn with parts id 2001. Items are centred and placed 10
					// pixels lower, and both are then scaled to 0.9 and raised by 20.
					icon = SpriteGroup.Add(GameState.CreateItemSprite(chest.id, 2001));
					icon.SetPosition(-120 + 60 * column, 65 + 70 * row);
                }
                else {
					icon = SpriteGroup.Add(GameState.GetItemSprite(chest.id)).SetOrigin(Sprite.Anchor.Center);
					icon.SetPosition(-120 + 60 * column , 65 + 70 * row + 10);
                }
                icon.SetScale( 0.9f ).Move( 0, -20 );
                icon.SetColor( Color.White );

                icon.SetVisible(false);
				Anime.Add(icon, new AnimeEffect(8 * itemCount + 16 * i + 16), new AnimeWait(8));

				column++;
			}

			// This gives 40 frames per drop. For example, 3 drops wait 120 frames. With no drops
			// it is 0, so the first decrement in Update already moves on.
			chestWait = 8 * itemCount + 32 * itemCount;
		}

		private void ShowOkButton()
		{
			okbutton = SpriteGroup.AddSprite("common/button_ok").SetPosition(0, 210);
		}

		/// <summary>
		/// Saves the current rank objects the gauge loop compares against, starts the display at
		/// the saved earlier rank and experience, and draws the area and stage names, money, earned
		/// experience, the gauge and the remaining-experience label.
		/// </summary>
		private void ShowExperience()
		{
			currentRank = GameState.GetUserMasterRank();
			currentRankDetail = GameState.GetUserMasterRankDetail();
			currentUserRank = GameState.user.userRank;

			displayRankId = previousUserRank.rankId;

			displayExperience = previousUserRank.experience;
			// experience becomes the server-side gain. For example, 250 before and 330 now gives
			// 80.
			experience = GameState.user.userRank.experience - previousUserRank.experience;

			SpriteGroup.AddText(area.name).SetOrigin(Sprite.Anchor.MiddleLeft).SetPosition(-140, -155).SetScale(0.7f).SetColor( new Color( 104, 239, 255 ) );
			SpriteGroup.AddText(stage.name).SetOrigin(Sprite.Anchor.MiddleLeft).SetPosition(-140, -135).SetScale(0.7f).SetColor( new Color( 194, 255, 140 ) );
			SpriteGroup.AddSprite("stage/stage_kakutoku_apple").SetPosition(-160, -95).SetOrigin(Sprite.Anchor.MiddleLeft);
			SpriteGroup.AddFontText("skynum13", String.Format("{0, 9}",gameMoney)).SetPosition(80, -83).SetOrigin(Sprite.Anchor.MiddleRight);
			SpriteGroup.AddSprite("stage/kakutoku_exp").SetPosition(-160, -63).SetOrigin(Sprite.Anchor.MiddleLeft);
			SpriteGroup.AddFontText("skynum13", String.Format("{0, 9}", get_exp)).SetPosition(80, -57).SetOrigin(Sprite.Anchor.MiddleRight);

			gauge = GaugeBar.Create("mypage/mypage_rankgauge_bg", // 背景
						 "mypage/mypage_rankgauge_frame",
						 "mypage/mypage_rankgauge_gauge");
			SpriteGroup.Add(gauge).SetPosition(60, -44);
			gauge.SetGauge(0);

			spnext_text = SpriteGroup.AddSprite("stage/result_at").SetPosition(-30, -19).SetOrigin(Sprite.Anchor.MiddleLeft).SetVisible( true );
			spnext_num = (NumberLabel)SpriteGroup.AddFontText("skynum13", String.Format("{0, 9}", 0)).SetPosition(80, -12).SetOrigin(Sprite.Anchor.MiddleRight).SetVisible( true );
		}

		private void ShowResultFrame()
		{
			SpriteGroup.AddSprite("common/button_menu_blank").SetPosition(0, basey);

			SpriteGroup.AddSprite("stage/result_win").SetPosition(0, 25);
		}

		/// <summary>
		/// Fills all 12 slots of requestSprites, so HideFriendRequest can remove the whole dialog.
		/// Layers rise from 0.75 so the window stays behind its text, portrait and buttons. The
		/// buttons are named so Touch can find them with Search.
		/// </summary>
		private void ShowFriendRequest()
		{
			float layer = 0.75f;
			int baseX = 24;
			int baseY = -50;

			string text = GameState.TextProvider.GetText("FRIEND_REQUEST");
			string confirmation = GameState.TextProvider.GetText("FRIEND_REQUEST_CONFIRMATION");

			requestSprites[0] = SpriteGroup.AddSprite("common/popupwindow_01"            ).Move( 0,0).SetLayer(layer);
			requestSprites[1] = SpriteGroup.AddText(text                                ).Move(0, -130).SetLayer(layer + 0.09f);
			requestSprites[2] = SpriteGroup.AddText(confirmation                        ).Move(0,  50).SetScale(0.7f).SetLayer(layer + 0.03f);

			baseY = -30;

			requestSprites[3] = SpriteGroup.AddSprite("common/kittylist_bg"               ).Move(0, baseY).SetLayer(layer + 0.01f);

			// 名前
			requestSprites[4] = SpriteGroup.Add(new TextSprite(helper.name, 256, 32, TextSprite.FONTSIZE.MINI)).Move(baseX + 50, baseY + -16).SetLayer(layer + 0.02f);

			// ランク
			text = GameState.TextProvider.GetText("RANK_DRAW", helper.rankId);
			requestSprites[5] = SpriteGroup.AddText(text).SetOrigin(Sprite.Anchor.TopLeft).Move(baseX -65, baseY + -9).SetScale(0.7f).SetColor(new Color(255, 251, 149, 255)).SetLayer(layer + 0.02f);

			// レベル
			text = GameState.TextProvider.GetText("HELPER_LEVEL", helper.characterLevelNum);
			requestSprites[6] = SpriteGroup.AddText(text).SetOrigin(Sprite.Anchor.TopLeft).Move(baseX - 65, baseY + 10).SetScale(0.7f).SetColor(new Color(101, 198, 247, 255)).SetLayer(layer + 0.02f);

			// キャラクター
			requestSprites[7] = SpriteGroup.Add(GameState.CreateItemSprite(helper.characterId, helper.characterPartsId)).Move(baseX - 126, baseY - 18).SetScale(1f).SetLayer(layer + 0.04f);

			// レベル
			int levelX = baseX - 115 - 10;
			// A two-digit level moves the label 15 pixels further left: levelX goes from 24 - 125
			// = -101 to -116.
			if (helper.characterLevelNum >= 10) {
				levelX-=15;
			}
			requestSprites[8] = SpriteGroup.AddSprite("kittybox/kittybox_txt_lv").SetPosition(levelX, baseY + 26).SetLayer(layer + 0.05f);
			requestSprites[9] = (NumberLabel)SpriteGroup.AddFontText("kittybox_txt_lv", string.Format("" + helper.characterLevelNum) ).SetPosition( levelX +34, baseY + 34 ).SetLayer(layer + 0.05f);

			// YES/NO ボタン
			requestSprites[10] = SpriteGroup.AddSprite("common/button_yes").Move(-130, 118).SetLayer(layer + 0.06f).SetName("btn_yes").SetButton(true);
			requestSprites[11] = SpriteGroup.AddSprite("common/button_no"). Move( 130, 118).SetLayer(layer + 0.06f).SetName("btn_no" ).SetButton(true);
		}

		private void HideFriendRequest()
		{
			for (int i = 0; i < requestSprites.Length; i++) {
				SpriteGroup.Remove( requestSprites[ i ] );
			}
		}

		/// <summary>
		/// Once the friend request has finished, this reads the result code and error message,
		/// releases the loading screen and shows the outcome in clearmsgbox. Only code "0" sets
		/// friendRequestSent, which the popup's OK handler uses to choose between ending and
		/// reopening the dialog.
		/// </summary>
		private void motion_update() {

			// フレンド申請送信完了
			if (loadingScreen.GetState() == ApiRequestBase.状態.通信終了) {

				// 電文取得
				string result = loadingScreen.GetResultCode();
				string errorMessage = loadingScreen.GetErrorMessage();

				loadingScreen.ExitScreen(); //  通信クラス解除
				loadingScreen = null;

				string rc = GetFriendErrorKey(result);

				//送信成功
				if (result.Equals("0")) {
					
					//ﾀﾞｲｱﾛｸﾞ表示
					dlg_result(GameState.TextProvider.GetText(rc));
					friendRequestSent = true;
				}//エラー
				else if (rc == null) {
					// With no text key, the server's own error message is shown as it is.
					dlg_result(errorMessage);
				}else{
					//ﾀﾞｲｱﾛｸﾞ表示
					dlg_result(GameState.TextProvider.GetText(rc));
				}
			}
		}

		// 送信結果確認
		public static string GetFriendErrorKey(string result) {

			// "0" 成功
			if (result.Equals("0")) {
				// Result codes are matched by exact string. "0", "28", "29", "30", "33" and "34"
				// have their own keys, and any other code falls back to RESULTCODE_1.
				return "FRIEND_SEND";
			}

			if (result.Equals("28")) {
				return "FRIEND_FRIEND";
			}

			if (result.Equals("29")) {
				return "FRIEND_MOTION";
			}

			if (result.Equals("30")) {
				return "FRIEND_AGREEMENT";
			}

			// "33" あなたのフレンド数が上限に達しています
			if (result.Equals("33")) {
				return "FRIEND_OWN_MAX";
			}

			// "34" 相手のフレンド数が上限に達しています
			if (result.Equals("34")) {
				return "FRIEND_PARTNER_MAX";
			}
			return "RESULTCODE_1";
		}

		/// <summary>
		/// Adds each dropped character to the user's characters through GameState. Each item
		/// becomes a new entry in the user's item list with only id and itemId filled in.
		/// </summary>
		private void ApplyRewards()
		{
			for (int i = 0; i < stageResultResponseDto.userCharacterList.Count; i++) {
				Net.User.UserCharacterResponseDto cx = CreateUserCharacter(i);
				GameState.AddCharacter(cx);
			}

			for (int i = 0; i < stageResultResponseDto.userItemList.Count; i++) {
				Net.User.UserItemResponseDto ix = new Net.User.UserItemResponseDto();
				ix.id = stageResultResponseDto.userItemList[i].id;
				ix.itemId = stageResultResponseDto.userItemList[i].itemId;
				GameState.user.userItemList.Add(ix);
			}
		}

		// 終了
		private void Exit()
		{
			// Applies the rewards and then loads the next scene. Without a tutorial this is stage
			// select, given 0 for area type 1 and 1 otherwise, and the user's areaId, which
			// LoadContent may have changed. With a tutorial it is My Page, and the stage status is
			// set to 5.
			ApplyRewards();

			if (!Tutorial.CanRunTutorial()){
				Screens.LoadingScreen.Load(Manager, true, null, new Screens.GameScreen[] { new StageSelectScene(area.areaTypeId == 1 ? 0 : 1, GameState.user.userStage.areaId, 0) });
			}
			else {
				Screens.LoadingScreen.Load(Manager, true, null, new Screens.GameScreen[] { new MyPageScene(false) });
                GameState.user.userStage.status = 5;
			}
		}

		public override void Draw(GameTime gameTime)
		{
			// The using block ends the sprite batch scope once the sprite group has been drawn.
			using ( new Engine.SpriteBatchScope(Engine.SpriteBatchScope.DrawMode2.DEFAULT) ) {
				SpriteGroup.Draw(Manager.SpriteBatch);
			}
		}

		/// <summary>
		/// Replaces clearmsgbox with a new OK popup. Update watches that field and reacts to the
		/// button according to the current mode.
		/// </summary>
		private void dlg_result(string str){
			clearmsgbox = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02").SetLocalizedText(str);
			SpriteGroup.Add(clearmsgbox);
		}

		private void dlg_result_close(string str){
			clearmsgbox = new PopupDialog(PopupDialog.DialogType.CLOSE, "common/popupwindow_02").SetLocalizedText(str);
			SpriteGroup.Add(clearmsgbox);
		}

		/// <summary>
		/// With true, builds the rank-up popup. The text is RANK_UP_MSG, a line for each of
		/// stamina, friend and cost limits that rose over previousRank, STAMINA_FULL_MSG, and one
		/// newline for each limit that did not rise. For example, if only stamina rose, two
		/// newlines are added. The comparison is with GameState's current rank, not displayRankId,
		/// so every popup during a multi-rank climb shows the same totals. With false, removes the
		/// sprite and closes the popup.
		/// </summary>
		private PopupDialog ShowRankUp(bool flagOnOff)
		{
			if (flagOnOff){
				rankUpSprite = SpriteGroup.AddSprite("stage/rank_ver1").SetPosition(0, basey + 40).SetLayer(3.5f);

				int missing = 0;

				string mes = GameState.TextProvider.GetText("RANK_UP_MSG");

				int staminaUp = 0;
				if (previousRank.maxAction < GameState.GetUserMasterRank().maxAction) {
					staminaUp = GameState.GetUserMasterRank().maxAction - previousRank.maxAction;
					mes += GameState.TextProvider.GetText("STAMINA_UP_MSG", staminaUp);
				}
				else {
					missing++;
				}

				int friendUp = 0;
				if (previousRank.maxFriend < GameState.GetUserMasterRank().maxFriend) {
					friendUp = GameState.GetUserMasterRank().maxFriend - previousRank.maxFriend;
					mes += GameState.TextProvider.GetText("FRIEND_UP_MSG", friendUp);
				}
				else {
					missing++;
				}

				int costUp = 0;
				if (previousRank.maxCharacterCost < GameState.GetUserMasterRank().maxCharacterCost) {
					costUp = GameState.GetUserMasterRank().maxCharacterCost - previousRank.maxCharacterCost;
					mes += GameState.TextProvider.GetText("COST_UP_MSG", costUp);
				}
				else {
					missing++;
				}

				mes += GameState.TextProvider.GetText("STAMINA_FULL_MSG");

				string padding = new string('\n', missing);
				mes += padding;

				PopupDialog dialog = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02").SetTextOffset(8);

				dialog.LineWidth = 20;
				dialog.SetTextScale(0.8f);
				dialog.SetLocalizedText(mes);
				return dialog;

			}
			else {
				if (rankUpSprite != null) {
					SpriteGroup.Remove(rankUpSprite);
					rankUpSprite = null;
				}

				if (clearmsgbox != null) {
					clearmsgbox.visible = false;
					clearmsgbox.Delete = true;
					clearmsgbox = null;
				}
				return null;
			}
		}

		enum MODE
		{
			Begin,
			経験値,
			宝箱,
			CharacterReward,
			フレンドポイント,
			フレンド申請,
			SendFriendRequest,
			ランキング,
			終了
		}

		private const int DisplayLimit = 4;

		/// <summary>
		/// Until ChangeMode is first called this holds Begin, the enum's first value, which
		/// Update's OK handler treats as "result not yet sent".
		/// </summary>
		private MODE mode;

		bool rewardsReceived = false;

		// バトルそのもの情報
		private SpecialAreaResponseDto area;
		private MasterStageResponseDto stage;

		private int helpUserId;
		private int helpUserType;

		private int gameMoney;
		/// <summary>
		/// First the battle experience plus the stage bonus, which is what SendResult sends. After
		/// ShowExperience it holds the gain reported by the server.
		/// </summary>
		private int experience;
		private int distance;

		private int get_exp;

		// スコア情報
		private readonly List<StageMonsterRequestDto> stageMonsterRequestDtoList;

		// 結果情報
		private StageResultResponseDto stageResultResponseDto;

		// 図鑑
		private CharacterBookResponseDto characterBookResponseDto;

		// 演出ｵﾌﾞｼﾞｪｸﾄ
		private KittyDetailScreen scs;

		//経験値
		private const int basey = -145;
		private Engine.GaugeBar gauge;
		private StageResultRequest resultRequest;
		private PopupDialog msgbox;
		/// <summary>
		/// Used in turn by the result download and the friend request. While it is set, Update does
		/// nothing but poll it.
		/// </summary>
		private LoadingScreen loadingScreen;

		//確認メッセージ
		private string message;

		/// <summary>
		/// The single popup the flow waits on. Setting it pauses Update's mode steps until OK or
		/// CLOSE is pressed.
		/// </summary>
		private PopupDialog clearmsgbox;
		/// <summary>
		/// Friend points shown in the popup: 5 by default, and 10 when the helper's status is 1.
		/// </summary>
		private int pts = 5;

		// フレンド申請
		private Net.Area.HelpUserResponseDto helper;
		private bool friendRequestSent;

		// キャラクター獲得演出
		private int rewardIndex;
		private bool[] rewardShown;
		private int[] rewardCharacterIds;
		/// <summary>
		/// Character ids already given a detail screen here, so duplicates in one result are shown
		/// once.
		/// </summary>
		private readonly List<int> shownCharacterIds = new List<int>();

		private MessageScreen scene_msgbox;
		private Sprite okbutton;

		// ランクアップ表示
		private Sprite rankUpSprite;

		// 宝箱の表示カウンタ
		private int chestWait;
		private List<AdventureScene.MonsterDrop> monsterDrops;

		private bool FirstClear = false;

		// 前ランク情報
		private Net.Master.MasterRankResponseDto previousRank;

		// 獲得後ランク情報
		private Net.Master.MasterRankResponseDto nextRank;

		// 前ユーザーランク情報
		private Net.User.UserRankResponseDto previousUserRank;
		
		// 現在ランク
		private Net.Master.MasterRankResponseDto currentRank;
		private Net.Master.MasterRankResponseDto currentRankDetail;
		
		// 現在ユーザーランク
		private Net.User.UserRankResponseDto currentUserRank;

		int spnext_text_wait = 0;
		Sprite spnext_text;
		NumberLabel spnext_num;

        /// <summary>
        /// Holds int.MinValue until ShowExperience copies in the earlier rank id.
        /// </summary>
        private int displayRankId = int.MinValue;
		/// <summary>
		/// Kept as a float so the small per-frame steps add up. It is cast to int only for the
		/// label.
		/// </summary>
		float displayExperience;

        private static Comparison<ChestItem> lv;

        // フレンド申請画面のスプライト
        readonly Sprite [] requestSprites = new Sprite[12];

		/// <summary>
		/// Overwritten by the constructor argument.
		/// </summary>
		private bool bossdie = true;

	}
}
