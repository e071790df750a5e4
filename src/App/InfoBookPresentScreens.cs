/*
 * Three touch screens share one footer, which each adds in LoadContent through
 * FooterScreen.CreateInstance(this) and reaches later through GetInstance. InfoPopupScreen shows a
 * heading and wrapped tip text with an OK button. PictureBookScreen runs a character-book request
 * behind a loading screen, builds one slot per master character, hands the slots to a paged grid
 * and opens a detail screen on tap. PresentBoxScreen runs a state machine over a box scene: it
 * receives a mail item through an API task, shows the mail body, and marks or deletes entries in
 * the saved mail cache. In all three, Touch reacts to input and sets state, and Update advances
 * that state once loading or child screens finish.
 */
using System;
using System.Collections.Generic;
using Net.Master;
using Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace App
{
	//--------------------------------------------------------
	// 見出しとヒントのポップアップ表示
	//--------------------------------------------------------
	class InfoPopupScreen : TouchScreen {
		/// <summary>
		/// CreatePopup fills slots 0 to 3: window, body text, heading and OK button.
		/// </summary>
		private readonly Sprite[] popupSprites = new Sprite[5];
		/// <summary>
		/// When set, Touch ignores every input, including the footer back area.
		/// </summary>
		public bool IsPopupInputBlocked;
		private string midasi;
		private string tips;
		/// <summary>
		/// True from LoadContent until ClosePopup, so callers can poll whether the popup is still
		/// up.
		/// </summary>
		public bool IsPopupOpen;

		public InfoPopupScreen(string midasi_, string tips_) {
			midasi = midasi_;
			tips = tips_;
		}


		/// <summary>
		/// The footer is registered before the sprites are built, so the back button shown at the
		/// end belongs to this popup.
		/// </summary>
		public override void LoadContent() {
			base.LoadContent();
			Manager.AddScreen(FooterScreen.CreateInstance(this));
			CreatePopup(0);
			IsPopupOpen = true;
			FooterScreen.GetInstance().SetBackButtonVisible(true);
		}

		public override void UnloadContent() {
			base.UnloadContent();
		}

		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen) {
			// Passes false for coveredByOtherScreen, so the base update treats the popup as
			// uncovered even with the footer above it.
			base.Update(gameTime, otherScreenHasFocus, false);
		}

		public override void Touch(TouchPoint tl, int Count) {
			var x = tl.GetX();
			var y = tl.GetY();

			if (IsPopupInputBlocked)
				return;

			if (tl.IsTapped())
				Manager.CollectScreenNames();

			// A touch on the footer's back area closes the popup with sound effect 2, and it does
			// so before the quick-tap test, so this path needs no quick tap.
			if (FooterScreen.GetInstance().IsTouchBlocked(tl)) {
				Sound.QueueSe(2);
				ClosePopup();
				return;
			}

			// Only a quick tap (threshold 36, as on every screen here) reaches the OK-button hit
			// test.
			if (!tl.IsQuickTap(36))
				return;

			if (SpriteGroup.Search("btn_ok").Hit(x, y)) {
				ClosePopup();
			}
		}

		public override void Draw(GameTime gameTime) {
			using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
				SpriteGroup.Draw(Manager.SpriteBatch);
		}

		/// <summary>
		/// Layers stack above the window scale of 0.75: text at 0.78 and the button at 0.81, so
		/// both draw over the window. From the top, the body text sits at y = 110 + 12 = 122 and
		/// the heading at 110 - 32 = 78.
		/// </summary>
		private void CreatePopup(int id) {
			var scale = 0.75f;
			var baseY = 110;
			var no_name = tips;

			popupSprites[0] = SpriteGroup.AddSprite("common/popupwindow_01")
				.Move(0, -10)
				.SetLayer(scale);
			var fontSize = 18;
			if (!Engine.Environment.IsJapanese()) {
				fontSize = 18;
			}
			// The tip text is wrapped by PopupDialog.WrapText at font size 18 before it becomes a
			// text sprite.
			popupSprites[1] = SpriteGroup.AddText(PopupDialog.WrapText(no_name, fontSize))
				.MoveToTop()
				.Move(0, baseY + 12)
				.SetLayer(scale + 0.03f)
				.SetScale(1);
			popupSprites[2] = SpriteGroup.AddText(midasi)
				.MoveToTop()
				.Move(0, baseY - 32)
				.SetLayer(scale + 0.03f);
			popupSprites[3] = SpriteGroup.AddSprite("common/button_ok")
				.Move(0, 110)
				.SetLayer(scale + 0.06f)
				.SetName("btn_ok")
				.SetButton();
		}

		private void RemovePopup() {
			for (var i = 0; i < popupSprites.Length; i++) {
				SpriteGroup.Remove(popupSprites[i]);
			}
		}

		/// <summary>
		/// Hides the back button before exiting so the footer does not keep showing it after the
		/// popup leaves.
		/// </summary>
		private void ClosePopup() {
			FooterScreen.GetInstance().SetBackButtonVisible(false);
			IsPopupOpen = false;
			ExitScreen();
		}
	}

	//--------------------------------------------------------
	// 図鑑画面
	//--------------------------------------------------------
	class PictureBookScreen : TouchScreen {
		/// <summary>
		/// A 4 × 2 grid gives 8 slots per page, which is the 8 used for page arithmetic in Touch.
		/// </summary>
		const int Columns = 4;
		const int Rows = 2;

		/// <summary>
		/// 4 × 2 × 3 = 24.
		/// </summary>
		const int PageCapacity = Columns * Rows * 3;

		KittyBoxScreen kittyBox;
		public bool IsPictureBookActive = true;
		KittyBoxMenuScreen.SlotInfo[] kitty_list;
		/// <summary>
		/// Starts true so taps are ignored until the book request succeeds in Update.
		/// </summary>
		bool inputLocked = true;

		LoadingScreen loadingScreen;
		KittyBoxMenuScreen.MenuState menuState;
		CharacterBookTask connect_book;
		KittyDetailScreen detailScreen;

		public PictureBookScreen() { }

		/// <summary>
		/// The footer stays hidden while the loading screen runs, and Update shows it again on
		/// success.
		/// </summary>
		public override void LoadContent() {
			base.LoadContent();
			Manager.AddScreen(FooterScreen.CreateInstance(this));

			connect_start();
			FooterScreen.GetInstance().SetBackButtonVisible(false);
			FooterScreen.GetInstance().SetFooterVisible(false);
		}

		public override void UnloadContent() {
			base.UnloadContent();
			Manager.RemoveScreen(FooterScreen.CreateInstance(this));
			FooterScreen.GetInstance().SetHintFormatted(true, "HEADER_LIBRARY");
			FooterScreen.GetInstance().SetTitleSprite("header/header_title_picturebook");
		}

		/// <summary>
		/// Update polls the loading screen created here to learn when the book task ends.
		/// </summary>
		private void connect_start() {
			connect_book = new CharacterBookTask();
			loadingScreen = new LoadingScreen(connect_book, null);
			Manager.AddScreen(loadingScreen);
		}

		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen) {
			base.Update(gameTime, otherScreenHasFocus);

			// Proceeds only when the request has finished with result code "0". Any other code
			// leaves loadingScreen set, so Touch keeps returning early and no grid is built.
			if (loadingScreen != null && loadingScreen.GetState() == ApiRequestBase.状態.通信終了 && loadingScreen.GetResultCode() == "0") {
				loadingScreen.ExitScreen();
				loadingScreen = null;
				inputLocked = false;

				FooterScreen.GetInstance().SetBackButtonVisible(true);
				FooterScreen.GetInstance().SetFooterVisible(true);

				var master = MasterDataCache.GetCharacterList();		// キティマスタ
				var user = connect_book.GetResult(); // 図鑑情報
				// There is one slot per master character, in master order, so slot index j equals
				// master index j.
				kitty_list = new KittyBoxMenuScreen.SlotInfo[master.Count];

				int i = 0;
				for (var j = 0; j < master.Count; j++) {
					var xxx = false;
					// The search is linear, so the worst case costs master count × book entries
					// comparisons; for example 120 × 50 = 6000.
					for (i = 0; i < user.userCharacterBookList.Count; i++) {
						if (user.userCharacterBookList[i].characterId == master[j].id) {
							xxx = true;
							break;
						}
					}
					kitty_list[j] = new KittyBoxMenuScreen.SlotInfo();
					// A character found in the book gets a Kitty-panel slot, and book status 2
					// draws it as a dark silhouette. A character not found keeps only its index
					// and id after ResetFully.
					if (xxx) {
						var pp = master[j];
						kitty_list[j].id = pp.id;
						kitty_list[j].attribute = pp.attributeId;
						kitty_list[j].indexInPanel = j;
						kitty_list[j].list = KittyBoxMenuScreen.ListKind.BOX;
						kitty_list[j].panel = PossessionScreen.PanelKind.Kitty;
						kitty_list[j].screw = 2001;
						if (user.userCharacterBookList[i].status == 2) {
							kitty_list[j].silhouette = true;
							kitty_list[j].dark = true;
						}
					} else {
						kitty_list[j].ResetFully();
						kitty_list[j].indexInPanel = j;
						kitty_list[j].id = master[j].id;
					}
				}

				// Counts Kitty-panel slots for the menu; for example, 30 found out of 120 master
				// characters gives kty 30 and ktyMax 120.
				var n = 0;
				for (var j = 0; j < kitty_list.Length; j++)
					if (kitty_list[j].panel == PossessionScreen.PanelKind.Kitty)
						n++;

				menuState.tab = 1;
				menuState.kty = n;
				menuState.ktyMax = master.Count;
				menuState.item = 0;
				menuState.exchangeCount = 0;
				kittyBox = new KittyBoxScreen(kitty_list, 0, -95, Columns, Rows, master.Count, menuState, 5);
				Manager.AddScreen(kittyBox);
			}

			// Once the detail screen has gone inactive, the reference is dropped and both grid
			// touch and this screen's input are re-enabled.
			if (detailScreen != null && ! detailScreen.IsActive) {
				detailScreen = null;
				kittyBox.touchActive = true;
				inputLocked = false;

				FooterScreen.GetInstance().SetBackButtonVisible(true);
			}
		}

		public override void Touch(TouchPoint tl, int Count) {
			if (detailScreen != null)
				return;

			if (loadingScreen != null)
				return;

			if (inputLocked)
				return;

			// The back area exits the grid and then this screen, with IsPictureBookActive cleared
			// so callers can see it has left.
			if (FooterScreen.GetInstance().IsBackButtonVisible() && FooterScreen.GetInstance().IsTouchBlocked(tl)) {
				Sound.QueueSe(2);
				FooterScreen.GetInstance().SetBackButtonVisible(true);
				if (kittyBox != null)
					kittyBox.ExitScreen();
				if (loadingScreen != null)
					loadingScreen.ExitScreen();
				IsPictureBookActive = false;
				ExitScreen();
				return;
			}

			// A tap on page slot i (0 to 7) maps to list index i + 8 × currentPage; for example,
			// slot 3 on page 2 is index 19. The tap is dropped if that index is past the list or
			// if the grid has drawn fewer than 4 frames.
			if (tl.IsQuickTap(36)) {
				for (var i = 0; i < 8; i++) {
					var j = 0;
					if (kittyBox != null) {
						j = i + 8 * kittyBox.currentPage;
						if (i < kittyBox.KittySprites.Length) {
							if (j >= kitty_list.Length)
								return;

							if (kittyBox.FrameCount < 4)
								return;

							// The detail DTO carries level 0 and parts id 2001. Only Kitty-panel
							// slots (characters found in the book) open it, and input stays locked
							// until Update sees the detail screen close.
							if (kittyBox.KittySprites[i][0].Hit(tl)) {
								var cdto = new Net.User.UserCharacterResponseDto();
								cdto.characterId = kitty_list[j].id;
								cdto.characterLevelExperience = 0;
								cdto.characterLevelNum = 0;
								cdto.characterPartsId = 2001;
								if (kitty_list[j].panel == PossessionScreen.PanelKind.Kitty) {
									inputLocked = true;
									detailScreen = new KittyDetailScreen(cdto);
									Manager.AddScreen(detailScreen);
									kittyBox.touchActive = false;
								}
								return;
							}
						}
					}
				}
			}
		}

		public override void Draw(GameTime gameTime) {
			using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
				SpriteGroup.Draw(Manager.SpriteBatch);
		}
	}


	//--------------------------------------------------------
	// プレゼント箱＆通知
	//--------------------------------------------------------
	class PresentBoxScreen : TouchScreen {
		/// <summary>
		/// Server result code that pbox_connect_update treats as a full box.
		/// </summary>
		private const string BoxFullCode = "15";
		/// <summary>
		/// TOP means leaving and PRESENTBOX is the list. Receiving and ReceivedWait cover the
		/// request, AskMessage shows a mail, AskDelete confirms a deletion, and ShowResult and
		/// ShowBoxFull show dialogs.
		/// </summary>
		public enum STATE
		{
			TOP,
			PRESENTBOX,
			Receiving,
			ReceivedWait,
			AskMessage,
			AskDelete,
			ShowResult,
			ShowBoxFull
		}

		/// <summary>
		/// Compared with kittyBox.SelectedAction and also used as the constructor mode. With mode
		/// ResultContinue an exit goes through top_start; with any other mode it opens MyPageScene.
		/// </summary>
		public const int ResultExit = -1;
		public const int ResultContinue = 0;

		STATE stat;
		/// <summary>
		/// ChangeState sets nextState and this flag, and Update applies them at the start of its
		/// next call. Direct writes to stat take effect immediately instead.
		/// </summary>
		bool stateChangePending;
		STATE nextState;
		KittyBoxScene kittyBox;

		public bool IsPresentInputBlocked;
		public bool IsPresentBoxActive;

		LoadingScreen loadingScreen;
		PopupDialog msgbox;
		int pbox_id;
		MailItemReceivedTask api_mailitem;
		int mode;

		/// <summary>
		/// Set by print_item_mail to the entry it matched; ShowMailMessage reads its status.
		/// </summary>
		Net.Mail.MailResponseDto uf_ret;

		/// <summary>
		/// ShowMailMessage fills slots 0, 1, 2 and 4, and RemoveMailMessage removes all seven.
		/// </summary>
		private readonly Sprite[] mailSprites = new Sprite[7];

		public PresentBoxScreen(int md = ResultContinue) {
			stat = STATE.TOP;
			stateChangePending = false;
			IsPresentBoxActive = true;
			mode = md;
		}

		public override void LoadContent() {
			base.LoadContent();

			Manager.AddScreen(FooterScreen.CreateInstance(this));
			presentbox_start();
		}

		public override void UnloadContent() {
			base.UnloadContent();

			Manager.RemoveScreen(FooterScreen.CreateInstance(this));
		}

		public override void Touch(TouchPoint tl, int Count) {
			var mx = tl.GetX();
			var my = tl.GetY();
			Sprite sp = null;

			if (IsPresentInputBlocked)
				return;

			// Only quick taps or back-area touches are handled, and what they do depends on the
			// current state.
			if (tl.IsQuickTap(36) || FooterScreen.GetInstance().IsTouchBlocked(tl)) {
				switch (stat) {
					default:
						return;
					case STATE.TOP:
						if (FooterScreen.GetInstance().IsTouchBlocked(tl)) {
							Sound.QueueSe(2);
							WebViewBridge.HideWebView(0);
						}
						break;
					case STATE.PRESENTBOX:
					case STATE.Receiving:
					case STATE.ReceivedWait:
						break;
					// Back or OK closes the mail and rebuilds the list. Delete swaps the mail for
					// a yes/no confirmation.
					case STATE.AskMessage:
						if (FooterScreen.GetInstance().IsTouchBlocked(tl)) {
							Sound.QueueSe(2);
							RemoveMailMessage();
							if (msgbox != null) {
								SpriteGroup.Remove(msgbox);
								msgbox = null;
							}
							presentbox_start();
							return;
						}
						sp = SpriteGroup.Search("btn_ok");
						if (sp != null && sp.Hit(tl)) {
							Sound.QueueSe(1);
							RemoveMailMessage();
							presentbox_start();
							return;
						}
						sp = SpriteGroup.Search("btn_del");
						if (sp != null && sp.Hit(tl)) {
							Sound.QueueSe(1);
							RemoveMailMessage();
							stat = STATE.AskDelete;
							msgbox = new PopupDialog(PopupDialog.DialogType.YesNo, "common/popupwindow_02").SetLocalizedText("ASK_DELETE");
							SpriteGroup.Add(msgbox);
						}
						break;
					// YES deletes the saved entry whose id is kittyBox.SelectedKittyId and
					// rebuilds the list; NO only rebuilds it.
					case STATE.AskDelete:
						if (msgbox.IsButtonPressed(PopupDialog.Button.YES)) {
							Sound.QueueSe(1);
							SpriteGroup.Remove(msgbox);
							pbox_id = kittyBox.SelectedKittyId;
							delete_maillist_item(pbox_id);
							presentbox_start();
						} else if (msgbox.IsButtonPressed(PopupDialog.Button.NO)) {
							Sound.QueueSe(2);
							SpriteGroup.Remove(msgbox);
							presentbox_start();
						}
						break;
					case STATE.ShowResult:
						if (msgbox.IsButtonPressed(PopupDialog.Button.OK)) {
							Sound.QueueSe(1);
							SpriteGroup.Remove(msgbox);
							presentbox_start();
						}
						break;
					// HandleMessageBox checks the quick tap itself, so a back-area touch alone
					// does nothing here.
					case STATE.ShowBoxFull:
						HandleMessageBox(tl, msgbox);
						break;
				}
			}
		}

		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen) {
			var other_screen_has_focus = true;
			var other_id = 0;

			base.Update(gameTime, otherScreenHasFocus);

			// Applies a state queued by ChangeState before this frame's switch runs.
			if (stateChangePending) {
				stateChangePending = false;
				stat = nextState;
			}

			switch(stat) {
				case STATE.PRESENTBOX:
					// Acts only while the box's list is not visible. ResultExit leaves the screen
					// and action 4 starts receiving the selected item.
					other_screen_has_focus = kittyBox.IsListVisible;
					other_id = kittyBox.SelectedKittyId;
					var ret = kittyBox.SelectedAction;
					if(! other_screen_has_focus) {
						switch(ret) {
							case ResultExit:
								if(mode == ResultContinue) {
									top_start();
								} else {
									ExitScreen();
									System.GC.Collect();
									Manager.AddScreen(new MyPageScene(true));
								}
								break;
							case 4:
								pbox_connect_start();
								break;
						}
					}
					break;
				// Receiving lasts one update before polling starts in ReceivedWait.
				case STATE.Receiving:
					stat = STATE.ReceivedWait;
					break;
				case STATE.ReceivedWait:
					pbox_connect_update();
					break;
			}
		}
		
		public override void Draw(GameTime gameTime) {
			using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
				SpriteGroup.Draw(Manager.SpriteBatch);
		}

		void top_start() {
			ChangeState(STATE.TOP);
			kittyBox = null;
			ExitScreen();
			IsPresentBoxActive = false;
		}
		
		void ClearSprites() {
			SpriteGroup.Clear();
		}

		/// <summary>
		/// Replaces any existing box scene with a new KittyBoxScene(3), sets the present hint and
		/// queues PRESENTBOX, so the list is rebuilt each time a mail or dialog closes.
		/// </summary>
		void presentbox_start() {
			if (kittyBox != null) {
				kittyBox.ExitScreen();
				kittyBox = null;
			}
			kittyBox = new KittyBoxScene(3);
			Manager.AddScreen(kittyBox);
			FooterScreen.GetInstance().SetHintFormatted(true, "HINT_OTHER_PRESENT");
			ChangeState(STATE.PRESENTBOX);
			
			IsPresentInputBlocked = false;
		}

		/// <summary>
		/// If the saved mail already holds this id with status 2, the request is skipped and the
		/// message is shown directly. Otherwise, including when the cache has no mail or no
		/// matching entry, the item is requested with input and the back button blocked.
		/// </summary>
		void pbox_connect_start() {
			var item_receive = true;
			pbox_id = kittyBox.SelectedKittyId;
			var data = SaveCache.GetInstance();
			var mail = data.mail;
			if (data.mail != null && mail.mailList != null) {
				for (var i = 0; i < mail.mailList.Count; i++) {
					var dto = mail.mailList[i];
					if (pbox_id == dto.userMailId && dto.status == 2) {
						item_receive = false;
						break;
					}
				}
			}
			if (item_receive) {
				ChangeState(STATE.Receiving);
				IsPresentInputBlocked = true;
				FooterScreen.GetInstance().SetBackButtonVisible(false);
				api_mailitem = new MailItemReceivedTask(pbox_id);
				loadingScreen = new LoadingScreen(api_mailitem, null);
				Manager.AddScreen(loadingScreen);
			} else {
				ask_msg_start();
			}
		}

		/// <summary>
		/// Does nothing until the request finishes. Code "15" shows the box-full dialog and sets
		/// the state immediately; any other error shows its message in an OK dialog.
		/// </summary>
		void pbox_connect_update() {
			if (loadingScreen.GetState() == ApiRequestBase.状態.通信終了) {
				IsPresentInputBlocked = false;
				FooterScreen.GetInstance().SetBackButtonVisible(true);
				var ret = loadingScreen.GetResultCode();
				var error_msg = loadingScreen.GetErrorMessage();
				loadingScreen.ExitScreen();
				loadingScreen = null;

				if (api_mailitem.IsError()) {
					if (ret.Equals(BoxFullCode)) {
						msgbox = new PopupDialog(PopupDialog.DialogType.Synthesis, "common/popupwindow_02").SetLocalizedText("KITTY_BOX_FULL");
						SpriteGroup.Add(msgbox);
						stat = STATE.ShowBoxFull;
						FooterScreen.GetInstance().SetBackButtonVisible(false);
					} else {
						dlg_result(error_msg);
					}
				} else {
					// The message is built before the entry is marked, so it reads status as not
					// yet 2 and shows PRESENT_RECEIVED; the entry is then set to status 2 and
					// saved.
					ask_msg_start();
					readflag_maillist_item(pbox_id);
				}
			}
		}

		private static void OnMailItemReceived(Net.Mail.MailItemReceivedResponseDto responseDto) {
		}

		void ask_msg_start() {
			stat = STATE.AskMessage;
			ShowMailMessage(pbox_id);
		}

		private void ChangeState(STATE _stat) {
			nextState = _stat;
			stateChangePending = true;
		}

		/// <summary>
		/// The shown text is the mail body, a blank line, then a received or already-received line
		/// chosen by uf_ret.status.
		/// </summary>
		void ShowMailMessage(int id) {
			var scale = 0.75f;

			string strxistr = print_item_mail();
			if (uf_ret.status == 2) {
				strxistr += "\n\n" + GameState.TextProvider.GetText("PRESENT_ALREADY_RECEIVED");
			} else {
				strxistr += "\n\n" + GameState.TextProvider.GetText("PRESENT_RECEIVED");
			}

			mailSprites[0] = SpriteGroup.AddWindow("common/popupwindow_3", 384, 256)
					.Move(0, -10)
					.SetLayer(scale);
			mailSprites[1] = SpriteGroup.Add(new TextSprite(strxistr, 512, 256, TextSprite.FONTSIZE.MIDDLE))
					.Move(80, 10)
					.SetLayer(1);
			mailSprites[2] = SpriteGroup.AddSprite("common/button_ok", 0, 0)
					.Move(-100, 70)
					.SetLayer(scale + 0.06f)
					.SetName("btn_ok")
					.SetButton();
			mailSprites[4] = SpriteGroup.AddSprite("common/button_delete", 0, 0)
					.Move(100, 70)
					.SetLayer(scale + 0.06f)
					.SetName("btn_del")
					.SetButton();

			IsPresentInputBlocked = false;
			FooterScreen.GetInstance().SetBackButtonVisible(true);
		}

		void RemoveMailMessage() {
			for (var i = 0; i < mailSprites.Length; i++) {
				SpriteGroup.Remove(mailSprites[i]);
			}
		}

		private static string GetText(string str) {
			return GameState.TextProvider.GetText(str);
		}

		/// <summary>
		/// Marks only the first entry with this id as status 2. The cache is saved whether or not
		/// an entry matched.
		/// </summary>
		static void readflag_maillist_item(int m_id) {
			var data = SaveCache.GetInstance();
			var mail = data.mail;
			if (data.mail != null && mail.mailList != null) {
				for (var i = 0; i < mail.mailList.Count; i++) {
					var dto = mail.mailList[i];
					if (m_id == dto.userMailId) {
						dto.status = 2;
						break;
					}
				}
			}
			SaveCache.Save();
		}

		/// <summary>
		/// Removes only the first entry with this id, then saves the cache even if nothing was
		/// removed.
		/// </summary>
		static void delete_maillist_item(int m_id) {
			var data = SaveCache.GetInstance();
			var mail = data.mail;
			if (data.mail != null && mail.mailList != null) {
				for (var i = 0; i < mail.mailList.Count; i++) {
					var dto = mail.mailList[i];
					if (m_id == dto.userMailId) {
						mail.mailList.RemoveAt(i);
						break;
					}
				}
			}
			SaveCache.Save();
		}

		/// <summary>
		/// Clears uf_ret, then returns the body of the first entry matching pbox_id, or an empty
		/// string if no entry matches.
		/// </summary>
		string print_item_mail() {
			var strxistr = string.Empty;
			uf_ret = null;
			var data = SaveCache.GetInstance();
			var mail = data.mail;
			if (data.mail != null && mail.mailList != null) {
				for (var i = 0; i < mail.mailList.Count; i++) {
					var dto = mail.mailList[i];
					if (pbox_id == dto.userMailId) {
						strxistr = dto.body;
						uf_ret = dto;
						break;
					}
				}
			}

			return strxistr;
		}

		/// <summary>
		/// Unlike ShowBoxFull, the ShowResult state is queued and takes effect on the next Update.
		/// </summary>
		void dlg_result(string msg) {
			msgbox = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02").SetText(msg);
			SpriteGroup.Add(msgbox);
			ChangeState(STATE.ShowResult);
		}

		/// <summary>
		/// Returns true whenever a dialog exists, whether or not a button was pressed. Buttons are
		/// checked on a quick tap or while the main game has ResumePending set, so tl may be null.
		/// Each of the three buttons opens its own screen and exits this one.
		/// </summary>
		public bool HandleMessageBox(TouchPoint tl, PopupDialog msgbox_) {
			if (msgbox_ != null) {
				var hit = false;
				if (tl != null) {
					if (tl.IsQuickTap(36))
						hit = true;
				}
				if (hit || Engine.MainGame.GetInstance().ResumePending) {
					if (msgbox_.IsButtonPressed(PopupDialog.Button.GOUSEI)) {
						Sound.QueueSe(1);
						Manager.AddScreen(new KittyMixScreen());
						FooterScreen.GetInstance().SetHintFormatted(false, string.Empty);
						ExitScreen();
					}
					if (msgbox_.IsButtonPressed(PopupDialog.Button.SELL)) {
						Sound.QueueSe(1);
						Manager.AddScreen(new ExchangeScreen());
						FooterScreen.GetInstance().SetHintFormatted(false, string.Empty);
						ExitScreen();
					}
					if (msgbox_.IsButtonPressed(PopupDialog.Button.Expansion)) {
						Sound.QueueSe(1);
						Manager.AddScreen(new KittyBoxScene2());
						FooterScreen.GetInstance().SetHintFormatted(false, string.Empty);
						ExitScreen();
					}
				}
				return true;
			}
			return false;
		}
	}
}
