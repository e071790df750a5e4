using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Engine;

namespace App
{
	/// <summary>
	/// `stat` holds plain literals (0, 1, 3–10, 15, 30) alongside the named STAT_ constants
	/// declared near the end of the class, and both kinds share one numeric space.
	/// </summary>
	internal class OtherScreen : TouchScreen
	{
		/// <summary>
		/// `mode` defaults to NORMAL. Restricted opens straight on the options page and leaves the
		/// whole screen when that page is closed.
		/// </summary>
		public OtherScreen(OtherScreen.MODE mode = OtherScreen.MODE.NORMAL)
		{
			this.mode = mode;
			this.stat = 0;
			this.statChangeRequested = false;
			this.dlg = null;
			this.showOkDialog = false;
			this.showYesNoDialog = false;
		}

		/// <summary>
		/// Adds the footer, then either jumps to options (Restricted, with header and footer
		/// hidden) or requests state 0. That request makes the first `Update` build the main menu
		/// list even though `stat` is already 0.
		/// </summary>
		public override void LoadContent()
		{
			base.LoadContent();
			// The footer is added here and `OnFirstFrame` removes the result of another
			// `CreateInstance` call; the rest of the class reaches the footer only through
			// `GetInstance`.
			this.Manager.AddScreen(FooterScreen.CreateInstance(this));
			// Page 0, so the main menu opens on its first page when the screen is entered.
			this.inPage = 0;
			if (this.mode == OtherScreen.MODE.Restricted)
			{
				this.option_start();
				FooterScreen.GetInstance().SetFooterVisible(false);
				FooterScreen.GetInstance().SetHeaderVisible(false);
				return;
			}
			FooterScreen.GetInstance().SetHintFormatted(true, "HINT_OTHER", new object[0]);
			this.SetStat(0);
		}

		public override void OnFirstFrame()
		{
			base.OnFirstFrame();
			this.Manager.RemoveScreen(FooterScreen.CreateInstance(this));
		}

		/// <summary>
		/// Restricted mode returns before releasing anything. Otherwise cached sprites are released
		/// by path prefix on warmup.
		/// </summary>
		public override void OnWarmup()
		{
			if (this.mode == OtherScreen.MODE.Restricted)
			{
				return;
			}
			Sprite.ReleaseCached("item/", false);
			Sprite.ReleaseCached("kitty/", false);
			Sprite.ReleaseCached("mypage/", false);
			Sprite.ReleaseCached("screw/", false);
			Sprite.ReleaseCached("adventure/", false);
			Sprite.ReleaseCached("keyitem/", false);
			Sprite.ReleaseCached("screw/", false);
			Sprite.ReleaseCached("element", false);
			Sprite.ReleaseCached("splash", false);
		}

		/// <summary>
		/// `coveredByOtherScreen` is passed to the base as false, so the base update runs as if
		/// uncovered while child screens such as the present box or picture book sit on top.
		/// </summary>
		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			base.Update(gameTime, otherScreenHasFocus, false);
			// Applies a transition requested through `SetStat` exactly once. The builder for the
			// new state runs on the frame after the request, not inside the call that asked for
			// it.
			if (this.statChangeRequested)
			{
				this.statChangeRequested = false;
				this.stat = this.nextStat;
				if (this.stat == 0)
				{
					FooterScreen.GetInstance().SetHintFormatted(true, "HINT_OTHER", new object[0]);
					FooterScreen.GetInstance().SetTitleSprite("header/header_title_other");
					this.CreateMenuList(true);
					FooterScreen.GetInstance().SetBackButtonVisible(false);
					// `openIdPage` is set when the ID dialog is agreed to. Once the main menu is
					// rebuilt, the state is switched straight to WEBPAGE and the request started,
					// so back from there hides the web view and returns to state 0.
					if (this.openIdPage)
					{
						// Assigned directly rather than through `SetStat`, so no builder runs for
						// WEBPAGE and the menu built just above stays in place under the web
						// content.
						this.stat = STAT_WEBPAGE;
						this.openIdPage = false;
						FooterScreen.GetInstance().StartServerRequest(CONST.CheckBnidResistUrl, null, true);
					}
				}
				else if (this.stat == 5)
				{
					this.CreateHowtoMenu();
				}
				else if (this.stat == 30)
				{
					this.CreateHowtoRoomList();
				}
				else if (this.stat == STAT_HOWTO_FRIEND)
				{
					this.CreateHowtoFriendList();
				}
				else if (this.stat == 6)
				{
					this.CreateHowtoBasicList();
				}
				else if (this.stat == 7)
				{
					this.CreateHowtoTechList();
				}
				else if (this.stat == 8)
				{
					this.CreateHowtoUsefulList();
				}
				else if (this.stat == STAT_HOWTO_NEW)
				{
					this.initnewhowto();
				}
				else if (this.stat == STAT_RENAME)
				{
					this.ShowNameChangeDialog();
				}
				else if (this.stat == 1)
				{
					// State 1 has no child to poll. It only adds the connecting text, keeping the
					// sprite in `connectingSprite`.
					this.connectingSprite = this.SpriteGroup.AddText(GameState.TextProvider.GetText("CONNECT_NOW", new object[0]), 0, 0);
				}
			}
			// Popups are created here from flags rather than where they are requested, so
			// `ValidateName`, `ShowNameChangeDialog` and `dlg_result` only set a flag and
			// `dialogMessage`. If both flags are set, the OK dialog wins this frame and the Yes/No
			// one waits for the next.
			if (this.showOkDialog)
			{
				this.dlg = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02");
				this.dlg.SetText(this.dialogMessage);
				this.SpriteGroup.Add(this.dlg);
				this.showOkDialog = false;
			}
			else if (this.showYesNoDialog)
			{
				this.dlg = new PopupDialog(PopupDialog.DialogType.YesNo, "common/popupwindow_02");
				this.dlg.SetText(this.dialogMessage);
				this.SpriteGroup.Add(this.dlg);
				this.showYesNoDialog = false;
			}
			// Per-state polling after any transition and popup. States not listed need nothing
			// each frame.
			switch (this.stat)
			{
			case 0:
				// While the main menu is showing, this drives the shared server request handler.
				// If its message box is on the way out, it is closed and the last request is
				// retried, and the normal update/exec calls are skipped for that frame.
				if (ServerRequestHandler.IsMessageBoxExiting())
				{
					ServerRequestHandler.CloseMessageBox();
					ServerRequestHandler.RetryLastRequest();
					return;
				}
				ServerRequestHandler.Update();
				ServerRequestHandler.exec();
				return;
			// The tips popup closes itself; `stat_back` then rebuilds the category list the tip
			// came from.
			case 9:
				if (!this.tipsPopup.IsPopupOpen)
				{
					this.stat_back();
				}
				return;
			// Once the present box is no longer active, its reference is dropped, a collection is
			// forced, and the main menu is requested again without going through `stat_back`.
			case 10:
				if (!this.presentBox.IsPresentBoxActive)
				{
					this.presentBox = null;
					GC.Collect();
					this.SetStat(0);
				}
				return;
			case STAT_COPYRIGHT:
				if (!this.copyrightScreen.IsActive)
				{
					this.stat_back();
				}
				return;
			case STAT_PICTUREBOOK:
				if (!this.pictureBook.IsPictureBookActive)
				{
					this.stat_back();
				}
				return;
			// The rename request is polled each frame until it finishes.
			case STAT_RENAME_CONNECT:
				this.UpdateNameChange();
				return;
			}
		}

		/// <summary>
		/// Order matters here. A loading screen swallows all touches, then resume-pending jumps to
		/// the my-page scene, then the footer back area acts as back, then non-quick taps are
		/// dropped, then an open `dlg` takes the tap, and only then is the touch routed by `stat`.
		/// </summary>
		public override void Touch(TouchPoint tl, int Count)
		{
			int x = tl.GetX();
			int y = tl.GetY();
			if (this.Manager.ContainsScreenOfType(typeof(LoadingScreen)))
			{
				return;
			}
			// Only in the main menu and after more than 5 frames does a pending resume send any
			// touch to `MyPageScene`.
			if (this.stat == 0 && Engine.MainGame.GetInstance().ResumePending && this.FrameCount > 5)
			{
				FooterScreen.GetInstance().ChangeScreen(new MyPageScene(true));
				return;
			}
			// A touch on the footer's blocked area counts as back in every state except the
			// picture book. It does not return, so the same touch continues through the checks
			// below.
			if (FooterScreen.GetInstance().IsTouchBlocked(tl) && this.stat != STAT_PICTUREBOOK)
			{
				if (this.menuList != null)
				{
					this.menuList.ExitScreen();
				}
				this.stat_back();
			}
			// With no resume pending, a touch goes further only if it is a quick tap (threshold
			// 36).
			if (!tl.IsQuickTap(36) && !Engine.MainGame.GetInstance().ResumePending)
			{
				return;
			}
			// While a `dlg` exists it is modal: every branch ends at the return below, so menus
			// beneath it get no input.
			if (this.dlg != null)
			{
				if (this.dlg.IsButtonPressed(PopupDialog.Button.OK))
				{
					this.dlg.Delete = true;
					this.dlg = null;
					// In the present-box state, OK just closes the dialog and the state is left
					// alone.
					if (this.stat == 10)
					{
						return;
					}
					// After a rename outcome or a "can't change yet" notice, OK goes back to the
					// main menu on its second page.
					if (this.stat == STAT_RENAME || this.stat == STAT_RENAME_DONE)
					{
						this.inPage = 1;
						this.SetStat(0);
						return;
					}
					// After a rejected name, OK returns to RENAME, whose builder shows the input
					// again.
					if (this.stat == STAT_RENAME_ERROR)
					{
						this.inPage = 1;
						this.SetStat(STAT_RENAME);
						return;
					}
					// Any other state with an OK dialog moves to state 1 through `connect_start`.
					this.connect_start();
					return;
				}
				if (this.dlg.IsButtonPressed(PopupDialog.Button.YES))
				{
					if (this.stat == STAT_RENAME_CONFIRM)
					{
						this.dlg.Delete = true;
						this.dlg = null;
						this.StartNameChange();
						return;
					}
				}
				else if (this.dlg.IsButtonPressed(PopupDialog.Button.NO))
				{
					if (this.stat == STAT_RENAME_CONFIRM)
					{
						this.dlg.Delete = true;
						this.dlg = null;
						this.SetStat(0);
						return;
					}
				}
				else if (FooterScreen.GetInstance().IsTouchBlocked(tl) && this.stat == STAT_RENAME_CONFIRM)
				{
					this.dlg.Delete = true;
					this.dlg = null;
					this.SetStat(0);
				}
				return;
			}
			// In the main menu, the pager arrows are checked first, then the tapped item is mapped
			// to a `MENUIDX` through `menuidx`, whose positions line up with `grph_`.
			if (this.stat == 0)
			{
				if (tl.IsQuickTap(36))
				{
					this.HandlePagerTouch(tl);
				}
				if (this.menuList != null)
				{
					OtherScreen.MENUIDX menu = OtherScreen.MENUIDX.NULL;
					int index = this.menuList.GetItemIndexAt(tl, this.pager.page);
					// -1 means no item was hit, so `menu` stays NULL and none of the branches
					// below fire.
					if (index != -1)
					{
						Sound.QueueSe(1);
						menu = this.menuidx[index];
					}
					if (menu == OtherScreen.MENUIDX.OTHER_MENUBUTTON_INFO)
					{
						GameState.FlagA = true;
						this.OpenNews();
						this.SetStat(STAT_WEBPAGE);
					}
					else if (menu == OtherScreen.MENUIDX.OTHER_MENUBUTTON_PRESENTBOX)
					{
						this.presentbox_start();
					}
					else if (menu == OtherScreen.MENUIDX.OTHER_MENUBUTTON_REFERENCEBOOK)
					{
						// Set directly, so no builder runs; `Update` polls `IsPictureBookActive`
						// and calls `stat_back` when it ends.
						this.stat = STAT_PICTUREBOOK;
						this.pictureBook = new PictureBookScreen();
						this.Manager.AddScreen(this.pictureBook);
					}
					else if (menu == OtherScreen.MENUIDX.OTHER_MENUBUTTON_OPTION)
					{
						this.option_start();
					}
					else if (menu == OtherScreen.MENUIDX.OTHER_MENUBUTTON_SUPPORT)
					{
						// The support link is chosen by OS. SUPPORT is excluded in the check
						// below, so the menu stays on screen after the link opens.
						if (Engine.Environment.os == Engine.Environment.OS.IPHONE)
						{
							Utility.OpenUrl(GameState.TextProvider.GetText("SUPPORT_IPOHNE", new object[0]));
						}
						else
						{
							Utility.OpenUrl(GameState.TextProvider.GetText("SUPPORT_ANDROID", new object[0]));
						}
					}
					else if (menu == OtherScreen.MENUIDX.OTHER_MENUBUTTON_HOWTO)
					{
						this.howto_start();
					}
					else if (menu == OtherScreen.MENUIDX.OTHER_MENUBUTTON_RENAME)
					{
						this.SetStat(STAT_RENAME);
					}
					else if (menu == OtherScreen.MENUIDX.OTHER_MENUBUTTON_COPYRIGHT)
					{
						FooterScreen.GetInstance().SetTitleSprite("header/header_title_copyright");
						this.stat = STAT_COPYRIGHT;
						this.copyrightScreen = new CopyrightScreen(0);
						this.Manager.AddScreen(this.copyrightScreen);
					}
					else if (menu == OtherScreen.MENUIDX.OTHER_MENUBUTTON_BACKTOTITLE)
					{
						Screens.LoadingScreen.Load(this.Manager, true, null, new Screens.GameScreen[] { new MainGame() });
					}
					else if (menu == OtherScreen.MENUIDX.OTHER_MENUBUTTON_OPENING)
					{
						Screens.LoadingScreen.Load(this.Manager, true, null, new Screens.GameScreen[] { new OpeningScreen2() });
					}
					else if (menu == OtherScreen.MENUIDX.OTHER_MENUBUTTON_ID)
					{
						// Set directly so the confirm dialog built here is the only thing shown.
						// Its DOUI and CancelAlt buttons are handled in the STAT_ID_DIALOG branch.
						this.stat = STAT_ID_DIALOG;
						this.menuDialog = new PopupDialog(PopupDialog.DialogType.Confirm, "common/popupwindow_02");
						this.SpriteGroup.Add(this.menuDialog);
						this.menuDialog.LineWidth = 34;
						this.menuDialog.Resize(0.88f, 0f);
						this.menuDialog.SetTextScale(0.7f);
						this.menuDialog.SetText(GameState.TextProvider.GetText("ID_SET_DIALOG", new object[0]));
					}
					else if (menu == OtherScreen.MENUIDX.OTHER_MENUBUTTON_CAPTURE)
					{
						// `menu` is reset to NULL, so opening this link keeps the menu and pager
						// alive.
						Utility.OpenUrl(CONST.LibraryUrl);
						menu = OtherScreen.MENUIDX.NULL;
					}
					else if (menu == OtherScreen.MENUIDX.OTHER_MENUBUTTON_TROPHY)
					{
						// If achievements are available they are shown and the menu stays.
						// Otherwise a Yes/No dialog offers to go back to `MainGame` (YES) or stay
						// (NO).
						if (Achievements.IsAvailable())
						{
							Achievements.ShowAchievements();
							menu = OtherScreen.MENUIDX.NULL;
						}
						else
						{
							this.stat = STAT_TROPHY_LOGIN;
							this.menuDialog = new PopupDialog(PopupDialog.DialogType.YesNo, "common/popupwindow_02");
							this.SpriteGroup.Add(this.menuDialog);
							this.menuDialog.SetText(GameState.TextProvider.GetText("ACHIEVEMENT_NO_LOGIN", new object[0]));
						}
					}
					if (menu != OtherScreen.MENUIDX.NULL && menu != OtherScreen.MENUIDX.OTHER_MENUBUTTON_SUPPORT)
					{
						this.inPage = (menu <= OtherScreen.MENUIDX.OTHER_MENUBUTTON_RENAME) ? 0 : 1;
						this.menuList.ExitScreen();
						this.menuList = null;
						this.pager.ExitScreen();
						this.pager = null;
						return;
					}
				}
			}
			else if (this.stat == 3)
			{
				SaveCache save = SaveCache.GetInstance();
				Sprite button = this.SpriteGroup.Search("btn_ok");
				if (button != null && button.Hit(x, y))
				{
					this.stat_back();
					return;
				}
				button = this.SpriteGroup.Search("btn_lang");
				if (button != null && button.Hit(x, y))
				{
					this.RemoveOptionSprites();
					this.lang_start();
					return;
				}
				button = this.SpriteGroup.Search("btn_bgm");
				if (button != null && button.Hit(x, y))
				{
					// Flips BGM, rebuilds both toggle rows to match, plays the tap sound, resumes
					// or pauses music, then persists the choice.
					save.UseBGM = !save.UseBGM;
					this.RefreshOptionButtons();
					Sound.QueueSe(1);
					if (save.UseBGM)
					{
						Sound.ReplayBgm();
					}
					else
					{
						Sound.PauseBgm();
					}
					SaveCache.Save();
					return;
				}
				button = this.SpriteGroup.Search("btn_se");
				if (button != null && button.Hit(x, y))
				{
					// The SE toggle rebuilds and saves the same way. `Sound.QueueSe` is called
					// after the flip, so it runs with the new SE setting.
					save.UseSE = !save.UseSE;
					this.RefreshOptionButtons();
					Sound.QueueSe(1);
					SaveCache.Save();
					return;
				}
			}
			else if (this.stat == 5)
			{
				// The how-to menu has no pager, so items are looked up on page 0. Indexes 0–5
				// follow `grph2_`: rule, technique, useful info, other, room, friend.
				if (this.menuList != null)
				{
					int index = this.menuList.GetItemIndexAt(tl, 0);
					if (index >= 0)
					{
						this.menuList.ExitScreen();
					}
					switch (index)
					{
					case 0:
						this.howto_kihon_start();
						return;
					case 1:
						this.howto_tech_start();
						return;
					case 2:
						this.howto_otoku_start();
						return;
					case 3:
						this.howto_newhowto_start();
						return;
					case 4:
						this.howto_room_start();
						return;
					case 5:
						this.howto_friend_start();
						return;
					}
				}
			}
			else if (this.stat == STAT_HOWTO_FRIEND)
			{
				// The second argument is the category index into the `ht*` arrays: FRIEND 5, 30
				// (room) 4, 6 → 0, 7 → 1, 8 → 2, NEW → 3.
				this.HandleHowtoTouch(tl, 5);
			}
			else if (this.stat == 30)
			{
				this.HandleHowtoTouch(tl, 4);
			}
			else if (this.stat == 6)
			{
				this.HandleHowtoTouch(tl, 0);
			}
			else if (this.stat == 7)
			{
				this.HandleHowtoTouch(tl, 1);
			}
			else if (this.stat == 8)
			{
				this.HandleHowtoTouch(tl, 2);
			}
			else if (this.stat == STAT_HOWTO_NEW)
			{
				this.HandleHowtoTouch(tl, 3);
			}
			else if (this.stat == STAT_RENAME)
			{
				Sprite okButton = this.SpriteGroup.Search("name_update_ok");
				Sprite cancelButton = this.SpriteGroup.Search("name_update_cancel");
				// `CloseNameInput` reads the typed text into `sName` before `ValidateName` checks
				// it, so the two calls must stay in this order.
				if (okButton != null && okButton.Hit(tl, true))
				{
					this.CloseNameInput();
					this.ValidateName();
					return;
				}
				if (cancelButton != null && cancelButton.Hit(tl, true))
				{
					this.CloseNameInput();
					this.inPage = 1;
					this.SetStat(0);
				}
			}
			else if (this.stat == STAT_EXIT_CONFIRM)
			{
				// YES in the exit confirm ends the process outright with code 0.
				if (this.menuDialog.IsButtonPressed(PopupDialog.Button.YES))
				{
					System.Environment.Exit(0);
					return;
				}
				if (this.menuDialog.IsButtonPressed(PopupDialog.Button.NO))
				{
					this.SpriteGroup.Remove(this.menuDialog);
					this.SetStat(0);
				}
			}
			else if (this.stat == STAT_ID_DIALOG)
			{
				// DOUI removes the dialog and requests state 0 with `openIdPage` set, so the next
				// rebuild of the main menu opens the ID web page.
				if (this.menuDialog.IsButtonPressed(PopupDialog.Button.DOUI))
				{
					this.SpriteGroup.Remove(this.menuDialog);
					this.SetStat(0);
					this.openIdPage = true;
					return;
				}
				if (this.menuDialog.IsButtonPressed(PopupDialog.Button.CancelAlt))
				{
					this.SpriteGroup.Remove(this.menuDialog);
					this.SetStat(0);
				}
			}
			else if (this.stat == STAT_TROPHY_LOGIN)
			{
				// YES here leaves for `MainGame` through the loading screen; NO drops the dialog
				// and returns to the main menu.
				if (this.menuDialog.IsButtonPressed(PopupDialog.Button.YES))
				{
					Screens.LoadingScreen.Load(this.Manager, true, null, new Screens.GameScreen[] { new MainGame() });
					return;
				}
				if (this.menuDialog.IsButtonPressed(PopupDialog.Button.NO))
				{
					this.SpriteGroup.Remove(this.menuDialog);
					this.SetStat(0);
				}
			}
		}

		/// <summary>
		/// Arrow 0 steps back and arrow 1 steps forward, clamped to [0, pageCount − 1]. For
		/// example, on page 0 a left tap makes -1, which is reset to 0 with no sound or relayout.
		/// Both arrows are tested against the same touch.
		/// </summary>
		private void HandlePagerTouch(TouchPoint tl)
		{
			if (this.pager == null)
			{
				return;
			}
			if (this.pager.arrowSprites[0].Hit(tl, true))
			{
				this.pager.page--;
				if (this.pager.page < 0)
				{
					this.pager.page = 0;
				}
				else
				{
					Sound.QueueSe(1);
					this.pager.LayoutPager(this.pager.page);
					this.menuList.LayoutPage(this.pager.page);
				}
			}
			if (this.pager.arrowSprites[1].Hit(tl, true))
			{
				this.pager.page++;
				if (this.pager.page >= this.pager.pageCount)
				{
					this.pager.page = this.pager.pageCount - 1;
				}
				else
				{
					Sound.QueueSe(1);
					this.pager.LayoutPager(this.pager.page);
					this.menuList.LayoutPage(this.pager.page);
				}
			}
		}

		/// <summary>
		/// Turns pages first, then looks the tap up on the current page (0 when there is no pager).
		/// A hit stores the current state in `prev_stat` so that back from the tip returns to this
		/// list.
		/// </summary>
		private void HandleHowtoTouch(TouchPoint tl, int index)
		{
			this.HandlePagerTouch(tl);
			int page = 0;
			if (this.pager != null)
			{
				page = this.pager.page;
			}
			int item = this.menuList.GetItemIndexAt(tl, page);
			if (item >= 0)
			{
				this.menuList.ExitScreen();
				this.prev_stat = this.stat;
				this.howto_tips_start(index, item);
			}
			// `howtoPage` is saved on every tap, so a category list rebuilt after a tip reopens on
			// the page the user left.
			this.howtoPage = page;
		}

		public override void Draw(GameTime gameTime)
		{
			using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
			{
				this.SpriteGroup.Draw(this.Manager.SpriteBatch);
			}
		}

		/// <summary>
		/// Defers the transition to the next `Update`. A later call in the same frame replaces the
		/// pending state, and code that assigns `stat` directly skips the builder entirely.
		/// </summary>
		private void SetStat(int _stat)
		{
			this.nextStat = _stat;
			this.statChangeRequested = true;
		}

		/// <summary>
		/// Plays the back sound, stops any footer server request and removes the pager before
		/// choosing where to go. The menu list itself is torn down by callers or by the state's own
		/// touch handling.
		/// </summary>
		private void stat_back()
		{
			Sound.QueueSe(2);
			FooterScreen.GetInstance().StopServerRequest();
			if (this.pager != null)
			{
				this.pager.ExitScreen();
				this.pager = null;
			}
			switch (this.stat)
			{
			case 3:
				// In Restricted mode the options page is the whole screen, so back sets `popDel`,
				// hides the footer back button and exits this screen.
				if (this.mode == OtherScreen.MODE.Restricted)
				{
					FooterScreen.GetInstance().SetBackButtonVisible(false);
					this.popDel = true;
					this.ExitScreen();
					return;
				}
				this.RemoveOptionSprites();
				// Back from options reopens the main menu on its second page.
				this.inPage = 1;
				this.SetStat(0);
				return;
			// State 4 goes back to the options page.
			case 4:
				this.option_start();
				return;
			case 5:
				this.SetStat(0);
				return;
			case 6:
			case 7:
			case 8:
			case STAT_HOWTO_NEW:
			case 30:
			case STAT_HOWTO_FRIEND:
				this.howto_start();
				return;
			// Back from a tip rebuilds the category list recorded in `prev_stat`. The builder
			// restores `howtoPage`, so the list reopens on the same page.
			case 9:
				switch (this.prev_stat)
				{
				case 6:
					this.howto_kihon_start();
					return;
				case 7:
					this.howto_tech_start();
					return;
				case 8:
					this.howto_otoku_start();
					return;
				case STAT_HOWTO_NEW:
					this.howto_newhowto_start();
					return;
				case 30:
					this.howto_room_start();
					return;
				case STAT_HOWTO_FRIEND:
					this.howto_friend_start();
					return;
				default:
					return;
				}
			case STAT_COPYRIGHT:
			case STAT_PICTUREBOOK:
				this.SetStat(0);
				return;
			// States 15 and WEBPAGE both hide the web view before returning to the main menu.
			case 15:
			case STAT_WEBPAGE:
				WebViewBridge.HideWebView(0);
				this.SetStat(0);
				return;
			// Closes the name input and any dialog, then returns to the main menu's second page.
			case STAT_RENAME:
			case STAT_RENAME_DONE:
				this.CloseNameInput();
				if (this.dlg != null)
				{
					this.SpriteGroup.Remove(this.dlg);
				}
				this.inPage = 1;
				this.SetStat(0);
				return;
			case STAT_ID_DIALOG:
				WebViewBridge.HideWebView(0);
				this.SetStat(0);
				return;
			default:
				return;
			}
		}

		/// <summary>
		/// Requests state 1, whose builder adds the connecting text, and sets `cou` to 30.
		/// </summary>
		private void connect_start()
		{
			this.SetStat(1);
			this.cou = 30;
		}

		/// <summary>
		/// `CreateOptionSprites` runs right away while state 3 is applied next frame, because state
		/// 3 has no builder in `Update`. Restricted mode keeps the hint and title unchanged.
		/// </summary>
		private void option_start()
		{
			this.SetStat(3);
			this.CreateOptionSprites();
			FooterScreen.GetInstance().SetBackButtonVisible(true);
			if (this.mode != OtherScreen.MODE.Restricted)
			{
				FooterScreen.GetInstance().SetHintFormatted(true, "HINT_OTHER_OPTION", new object[0]);
				FooterScreen.GetInstance().SetTitleSprite("header/header_title_option");
			}
		}

		/// <summary>
		/// Options layout from base layer z = 0.75 and row baseline num = -85: the BGM row sits at
		/// y = -45 and the SE row at y = 5, each with two sprites at x = 0 and x = 100. For
		/// example, with BGM on, slot 2 shows "buttonon_on" at x = 0 and slot 3 "buttonoff_off" at
		/// x = 100 takes the `btn_bgm` name, so tapping it turns BGM off.
		/// </summary>
		private void CreateOptionSprites()
		{
			float z = 0.75f;
			float num = -85f;
			SaveCache instance = SaveCache.GetInstance();
			this.optionSprites[0] = this.SpriteGroup.AddSprite("other/option_window", 0, 0).Move(0f, -10f).SetLayer(z + 0.001f);
			this.optionSprites[1] = this.SpriteGroup.AddSprite("other/option_txt_option", 0, 0).Move(0f, -100f).SetLayer(z + 0.01f);
			this.optionSprites[2] = this.SpriteGroup.AddSprite((!instance.UseBGM) ? "other/option_buttonoff_on" : "other/option_buttonon_on", 0, 0).Move(0f, num + 40f).SetLayer(z + 0.002f);
			this.optionSprites[3] = this.SpriteGroup.AddSprite((!instance.UseBGM) ? "other/option_buttonon_off" : "other/option_buttonoff_off", 0, 0).Move(100f, num + 40f).SetLayer(z + 0.002f);
			if (instance.UseBGM)
			{
				this.optionSprites[3].SetName("btn_bgm").SetButton(true);
			}
			else
			{
				this.optionSprites[2].SetName("btn_bgm").SetButton(true);
			}
			this.optionSprites[4] = this.SpriteGroup.AddSprite((!instance.UseSE) ? "other/option_buttonoff_on" : "other/option_buttonon_on", 0, 0).Move(0f, num + 90f).SetLayer(z + 0.002f);
			this.optionSprites[5] = this.SpriteGroup.AddSprite((!instance.UseSE) ? "other/option_buttonon_off" : "other/option_buttonoff_off", 0, 0).Move(100f, num + 90f).SetLayer(z + 0.002f);
			if (instance.UseSE)
			{
				this.optionSprites[5].SetName("btn_se").SetButton(true);
			}
			else
			{
				this.optionSprites[4].SetName("btn_se").SetButton(true);
			}
			this.optionSprites[7] = this.SpriteGroup.AddSprite("common/button_close", 0, 0).Move(0f, 70f).SetLayer(z + 0.002f).SetName("btn_ok").SetButton(true);
			this.optionSprites[8] = this.SpriteGroup.AddSprite("other/option_txt_bgm", 0, 0).Move(-110f, num + 40f).SetLayer(z + 0.011f);
			this.optionSprites[9] = this.SpriteGroup.AddSprite("other/option_txt_se", 0, 0).Move(-110f, num + 90f).SetLayer(z + 0.011f);
		}

		/// <summary>
		/// Repeats the toggle-row part of `CreateOptionSprites` for slots 2–5 after a setting
		/// changes. Positions, layers and naming must stay in step with that method.
		/// </summary>
		private void RefreshOptionButtons()
		{
			float z = 0.75f;
			float num = -85f;
			SaveCache instance = SaveCache.GetInstance();
			this.SpriteGroup.Remove(this.optionSprites[2]);
			this.SpriteGroup.Remove(this.optionSprites[3]);
			this.SpriteGroup.Remove(this.optionSprites[4]);
			this.SpriteGroup.Remove(this.optionSprites[5]);
			this.optionSprites[2] = this.SpriteGroup.AddSprite((!instance.UseBGM) ? "other/option_buttonoff_on" : "other/option_buttonon_on", 0, 0).Move(0f, num + 40f).SetLayer(z + 0.002f);
			this.optionSprites[3] = this.SpriteGroup.AddSprite((!instance.UseBGM) ? "other/option_buttonon_off" : "other/option_buttonoff_off", 0, 0).Move(100f, num + 40f).SetLayer(z + 0.002f);
			if (instance.UseBGM)
			{
				this.optionSprites[3].SetName("btn_bgm").SetButton(true);
			}
			else
			{
				this.optionSprites[2].SetName("btn_bgm").SetButton(true);
			}
			this.optionSprites[4] = this.SpriteGroup.AddSprite((!instance.UseSE) ? "other/option_buttonoff_on" : "other/option_buttonon_on", 0, 0).Move(0f, num + 90f).SetLayer(z + 0.002f);
			this.optionSprites[5] = this.SpriteGroup.AddSprite((!instance.UseSE) ? "other/option_buttonon_off" : "other/option_buttonoff_off", 0, 0).Move(100f, num + 90f).SetLayer(z + 0.002f);
			if (instance.UseSE)
			{
				this.optionSprites[5].SetName("btn_se").SetButton(true);
				return;
			}
			this.optionSprites[4].SetName("btn_se").SetButton(true);
		}

		/// <summary>
		/// Removes every slot of `optionSprites`, including slots this class never fills.
		/// </summary>
		private void RemoveOptionSprites()
		{
			for (int i = 0; i < this.optionSprites.Length; i++)
			{
				this.SpriteGroup.Remove(this.optionSprites[i]);
			}
		}

		private void OpenNews()
		{
			FooterScreen.GetInstance().StartServerRequest(CONST.NewsUrl, null, true);
		}

		/// <summary>
		/// State 4 shows a list built by `CreateMenuList` with `pre` false, so `present` is
		/// cleared. Back from it reopens options.
		/// </summary>
		private void lang_start()
		{
			this.SetStat(4);
			FooterScreen.GetInstance().SetBackButtonVisible(true);
			this.CreateMenuList(false);
		}

		/// <summary>
		/// The how-to file is parsed once per screen instance, guarded by `howtoLoaded`. Later
		/// visits reuse the arrays already built.
		/// </summary>
		private void howto_start()
		{
			this.SetStat(5);
			FooterScreen.GetInstance().SetBackButtonVisible(true);
			if (!this.howtoLoaded)
			{
				this.howtoLoaded = true;
				this.LoadHowto();
			}
		}

		/// <summary>
		/// Each category start sets both the pending state and `prev_stat`, so back from a tip in
		/// this category finds its way here.
		/// </summary>
		private void howto_room_start()
		{
			this.SetStat(30);
			this.prev_stat = 30;
			FooterScreen.GetInstance().SetBackButtonVisible(true);
		}

		private void howto_friend_start()
		{
			this.SetStat(STAT_HOWTO_FRIEND);
			this.prev_stat = STAT_HOWTO_FRIEND;
			FooterScreen.GetInstance().SetBackButtonVisible(true);
		}

		private void howto_kihon_start()
		{
			this.SetStat(6);
			this.prev_stat = 6;
			FooterScreen.GetInstance().SetBackButtonVisible(true);
		}

		private void howto_tech_start()
		{
			this.SetStat(7);
			this.prev_stat = 7;
			FooterScreen.GetInstance().SetBackButtonVisible(true);
		}

		private void howto_otoku_start()
		{
			this.SetStat(8);
			this.prev_stat = 8;
			FooterScreen.GetInstance().SetBackButtonVisible(true);
		}

		private void howto_newhowto_start()
		{
			this.SetStat(STAT_HOWTO_NEW);
			this.prev_stat = STAT_HOWTO_NEW;
			FooterScreen.GetInstance().SetBackButtonVisible(true);
		}

		/// <summary>
		/// `kind_` picks a category's heading/tip arrays and `no_` indexes into them. An unknown
		/// `kind_` leaves both strings empty. `Update` waits for the popup to close and then calls
		/// `stat_back`.
		/// </summary>
		private void howto_tips_start(int kind_, int no_)
		{
			this.SetStat(9);
			FooterScreen.GetInstance().SetBackButtonVisible(true);
			string headerText = string.Empty;
			string bodyText = string.Empty;
			switch (kind_)
			{
			case 0:
				headerText = this.ht0_text[no_];
				bodyText = this.ht0_tips[no_];
				break;
			case 1:
				headerText = this.ht1_text[no_];
				bodyText = this.ht1_tips[no_];
				break;
			case 2:
				headerText = this.ht2_text[no_];
				bodyText = this.ht2_tips[no_];
				break;
			case 3:
				headerText = this.ht3_text[no_];
				bodyText = this.ht3_tips[no_];
				break;
			case 4:
				headerText = this.ht4_text[no_];
				bodyText = this.ht4_tips[no_];
				break;
			case 5:
				headerText = this.ht5_text[no_];
				bodyText = this.ht5_tips[no_];
				break;
			}
			this.tipsPopup = new InfoPopupScreen(headerText, bodyText);
			this.Manager.AddScreen(this.tipsPopup);
		}

		/// <summary>
		/// `Update` polls `IsPresentBoxActive` for state 10 and returns to the main menu when the
		/// box closes.
		/// </summary>
		private void presentbox_start()
		{
			this.SetStat(10);
			FooterScreen.GetInstance().SetTitleSprite("header/header_title_presentbox");
			FooterScreen.GetInstance().SetBackButtonVisible(true);
			this.presentBox = new PresentBoxScreen(0);
			this.Manager.AddScreen(this.presentBox);
		}

		/// <summary>
		/// Builds the main or language list from `grph_`/`text_` and reopens on `inPage`. `present`
		/// comes from unread mail only when `pre` is true.
		/// </summary>
		private void CreateMenuList(bool pre = false)
		{
			int inPage = this.inPage;
			this.bData.count = this.menuCount;
			this.bData.x = 0;
			this.bData.y = 0;
			this.bData.itemNames = this.grph_;
			this.bData.subtitles = this.text_;
			if (pre)
			{
				this.bData.present = GameState.HasUnreadMail();
			}
			else
			{
				this.bData.present = false;
			}
			this.menuList = new FriendsStageScreen(this.bData, 0, 0);
			this.Manager.AddScreen(this.menuList);
			if (inPage > 0)
			{
				this.menuList.LayoutPage(inPage);
			}
			// Page count defaults to 2. With `CONST.実績` it is `menuCount`/6 + 1 = 13/6 + 1 = 3,
			// and iPhone forces it back to 2.
			int num = 2;
			if (CONST.実績)
			{
				num = this.menuCount / 6 + 1;
			}
			if (Engine.Environment.os == Engine.Environment.OS.IPHONE)
			{
				num = 2;
			}
			this.pager = new PageIndicatorScreen(0, 130, num, 0, true);
			this.Manager.AddScreen(this.pager);
			if (inPage > 0)
			{
				this.pager.page = inPage;
				this.pager.LayoutPager(inPage);
			}
		}

		/// <summary>
		/// Room category list: one pager page, with the list and pager restored to `howtoPage`.
		/// </summary>
		private void CreateHowtoRoomList()
		{
			this.bData.count = this.howto[4].Count;
			this.bData.x = 0;
			this.bData.y = 0;
			this.bData.itemNames = this.ht4_grph;
			this.bData.subtitles = this.ht4_text;
			this.menuList = new FriendsStageScreen(this.bData, 0, 0);
			this.Manager.AddScreen(this.menuList);
			this.pager = new PageIndicatorScreen(0, 130, 1, 0, true);
			this.Manager.AddScreen(this.pager);
			this.pager.page = this.howtoPage;
			this.pager.LayoutPager(this.howtoPage);
			this.menuList.LayoutPage(this.howtoPage);
		}

		private void CreateHowtoFriendList()
		{
			this.bData.count = this.howto[5].Count;
			this.bData.x = 0;
			this.bData.y = 0;
			this.bData.itemNames = this.ht5_grph;
			this.bData.subtitles = this.ht5_text;
			this.menuList = new FriendsStageScreen(this.bData, 0, 0);
			this.Manager.AddScreen(this.menuList);
			this.pager = new PageIndicatorScreen(0, 130, 1, 0, true);
			this.Manager.AddScreen(this.pager);
			this.pager.page = this.howtoPage;
			this.pager.LayoutPager(this.howtoPage);
			this.menuList.LayoutPage(this.howtoPage);
		}

		/// <summary>
		/// The six fixed how-to entries from `grph2_`. It builds no pager and resets `howtoPage`,
		/// so any category is entered on its first page.
		/// </summary>
		private void CreateHowtoMenu()
		{
			this.bData.count = this.grph2_.Length;
			this.bData.x = 0;
			this.bData.y = 0;
			this.bData.itemNames = this.grph2_;
			this.bData.subtitles = this.text2_;
			// `bData` is shared across builders, so `present` and `newStageCount` are cleared
			// here; builders that don't set them keep whatever the previous list left.
			this.bData.present = false;
			this.bData.newStageCount = 0;
			this.menuList = new FriendsStageScreen(this.bData, 0, 0);
			this.Manager.AddScreen(this.menuList);
			FooterScreen.GetInstance().SetHintFormatted(true, "HINT_OTHER_HOWTO", new object[0]);
			FooterScreen.GetInstance().SetTitleSprite("header/header_title_howto");
			this.howtoPage = 0;
		}

		/// <summary>
		/// Pager pages are count rounded up to groups of six: (count + 5)/6. For example, 13
		/// entries make 3 pages, 6 make 1 and 0 make 0.
		/// </summary>
		private void CreateHowtoBasicList()
		{
			this.bData.count = this.howto[0].Count;
			this.bData.x = 0;
			this.bData.y = 0;
			this.bData.itemNames = this.ht0_grph;
			this.bData.subtitles = this.ht0_text;
			this.menuList = new FriendsStageScreen(this.bData, 0, 0);
			this.Manager.AddScreen(this.menuList);
			this.pager = new PageIndicatorScreen(0, 130, (this.bData.count + 5) / 6, 0, true);
			this.Manager.AddScreen(this.pager);
			this.pager.page = this.howtoPage;
			this.pager.LayoutPager(this.howtoPage);
			this.menuList.LayoutPage(this.howtoPage);
		}

		private void CreateHowtoTechList()
		{
			this.bData.count = this.howto[1].Count;
			this.bData.x = 0;
			this.bData.y = 0;
			this.bData.itemNames = this.ht1_grph;
			this.bData.subtitles = this.ht1_text;
			this.menuList = new FriendsStageScreen(this.bData, 0, 0);
			this.Manager.AddScreen(this.menuList);
			// The technique list uses a fixed two-page pager whatever its entry count.
			this.pager = new PageIndicatorScreen(0, 130, 2, 0, true);
			this.Manager.AddScreen(this.pager);
			this.pager.page = this.howtoPage;
			this.pager.LayoutPager(this.howtoPage);
			this.menuList.LayoutPage(this.howtoPage);
		}

		private void CreateHowtoUsefulList()
		{
			this.bData.count = this.howto[2].Count;
			this.bData.x = 0;
			this.bData.y = 0;
			this.bData.itemNames = this.ht2_grph;
			this.bData.subtitles = this.ht2_text;
			this.menuList = new FriendsStageScreen(this.bData, 0, 0);
			this.Manager.AddScreen(this.menuList);
			this.pager = new PageIndicatorScreen(0, 130, 1, 0, true);
			this.Manager.AddScreen(this.pager);
			this.pager.page = this.howtoPage;
			this.pager.LayoutPager(this.howtoPage);
			this.menuList.LayoutPage(this.howtoPage);
		}

		private void initnewhowto()
		{
			this.bData.count = this.howto[3].Count;
			this.bData.x = 0;
			this.bData.y = 0;
			this.bData.itemNames = this.ht3_grph;
			this.bData.subtitles = this.ht3_text;
			this.menuList = new FriendsStageScreen(this.bData, 0, 0);
			this.Manager.AddScreen(this.menuList);
			this.pager = new PageIndicatorScreen(0, 130, 1, 0, true);
			this.Manager.AddScreen(this.pager);
			this.pager.page = this.howtoPage;
			this.pager.LayoutPager(this.howtoPage);
			this.menuList.LayoutPage(this.howtoPage);
		}

		/// <summary>
		/// A rename is allowed once at least 168 whole hours have passed since `renamed_at`; the
		/// cast truncates, so 167.9 hours counts as 167 and is refused. Refusal only queues an OK
		/// notice, which leads back to the main menu.
		/// </summary>
		private void ShowNameChangeDialog()
		{
			TimeSpan timeSpan = Utility.GetRegionalTime() - SaveCache.GetInstance().renamed_at;
			int totalHours = (int)timeSpan.TotalHours;
			if (totalHours < 168)
			{
				this.showOkDialog = true;
				this.dialogMessage = GameState.TextProvider.GetText("OTHER_NAME_CANTCHANGE", new object[0]);
				return;
			}
			float z = 0.75f;
			int num = -60;
			// Builds the input panel in `nameSprites` slots 0–5, 60 px above centre, with OK and
			// cancel named so the STAT_RENAME touch branch can find them.
			this.nameSprites[0] = this.SpriteGroup.AddWindow("common/popupwindow_3", 500, 254).Move(0f, num).SetLayer(z);
			this.nameSprites[1] = this.SpriteGroup.AddText(GameState.TextProvider.GetText("INPUT_NAME", new object[0]), 0, 0).Move(0f, num - 80).SetScale(0.8f).SetLayer(z + 0.001f);
			this.nameSprites[2] = this.SpriteGroup.AddText(GameState.TextProvider.GetText("INPUT_NAME3", new object[0]), 0, 0).Move(0f, num - 20).SetScale(0.7f).SetLayer(z + 0.001f);
			this.nameSprites[3] = this.SpriteGroup.AddSprite("common/button_ok", 0, 0).SetName("name_update_ok").Move(-80f, num + 80).SetLayer(z + 0.002f).SetButton(true);
			this.nameSprites[4] = this.SpriteGroup.AddSprite("common/button_cancell", 0, 0).SetName("name_update_cancel").Move(80f, num + 80).SetLayer(z + 0.002f).SetButton(true);
			this.nameSprites[5] = this.SpriteGroup.Add(new TextSprite(GameState.TextProvider.GetText("INPUT_NAME4", new object[]
			{
				GameState.user.user.name
			}), 512, 32, TextSprite.FONTSIZE.MIDDLE)).Move(98f, num - 45).SetLayer(z + 0.001f);
			FooterScreen.GetInstance().SetBackButtonVisible(true);
			// The native input is opened with different arguments per OS. On iPhone, the prompt
			// and current-name texts are moved down to make room.
			if (Engine.Environment.os == Engine.Environment.OS.IPHONE)
			{
				NativeTextInput.Show(0, 3, 10);
				this.nameSprites[1].Move(0f, -10f);
				this.nameSprites[2].Move(0f, 40f);
				this.nameSprites[5].Move(0f, 40f);
				return;
			}
			NativeTextInput.Show(0, 1, 0);
		}

		private void ValidateName()
		{
			// The name must be 1 to 16 long, as measured by Utility.GetDisplayWidth, and must come
			// back unchanged from RemoveControlChars. Otherwise an OK dialog is shown and the state
			// becomes RENAME_ERROR, so OK reopens the input.
			if (Utility.GetDisplayWidth(this.sName) < 1 || Utility.GetDisplayWidth(this.sName) > 16)
			{
				this.showOkDialog = true;
				this.dialogMessage = GameState.TextProvider.GetText("INPUT_NAME3", new object[0]);
				// `stat` is assigned directly rather than through `SetStat` so the OK press on the
				// dialog queued above sees RENAME_ERROR and reopens the input.
				this.stat = STAT_RENAME_ERROR;
				return;
			}
			if (!Utility.RemoveControlChars(this.sName).Equals(this.sName))
			{
				this.showOkDialog = true;
				this.dialogMessage = GameState.TextProvider.GetText("INPUT_NAME5", new object[0]);
				this.stat = STAT_RENAME_ERROR;
				return;
			}
			// A valid name queues a Yes/No confirm. YES starts the request and NO returns to the
			// main menu.
			this.showYesNoDialog = true;
			this.dialogMessage = GameState.TextProvider.GetText("OTHER_NAME_CONFIRM", new object[0]);
			this.stat = STAT_RENAME_CONFIRM;
		}

		/// <summary>
		/// `connect_start` requests state 1, but the `SetStat` below replaces that pending value in
		/// the same frame, so RENAME_CONNECT is the state applied and `UpdateNameChange` polls the
		/// loader.
		/// </summary>
		private void StartNameChange()
		{
			this.connect_start();
			this.nameChangeLoader = new LoadingScreen(new UserNameChange(this.sName), null, false);
			this.Manager.AddScreen(this.nameChangeLoader);
			this.SetStat(STAT_RENAME_CONNECT);
		}

		/// <summary>
		/// Waits until the loader reports `状態.通信終了`. The loader is closed and released before the
		/// result is handled.
		/// </summary>
		private void UpdateNameChange()
		{
			if (this.nameChangeLoader.GetState() == ApiRequestBase.状態.通信終了)
			{
				string a = this.nameChangeLoader.GetResultCode();
				string text = this.nameChangeLoader.GetErrorMessage();
				this.nameChangeLoader.ExitScreen();
				this.nameChangeLoader = null;
				// Code "0" is success: the rename time is stamped and saved, which starts the next
				// 168-hour wait, and a success notice is queued whose OK returns to the main menu.
				if (a.Equals("0"))
				{
					this.SetStat(STAT_RENAME_DONE);
					SaveCache.GetInstance().renamed_at = Utility.GetRegionalTime();
					SaveCache.Save();
					this.dlg_result(GameState.TextProvider.GetText("OTHER_NAME_CHANGE_SUCCESS", new object[0]), null);
				}
				else
				{
					this.SetStat(STAT_RENAME_ERROR);
					// Code "2" gets the INVALID_WORD message; any other code shows the server's
					// error text. In both cases the OK press in RENAME_ERROR reopens the input.
					if (a.Equals("2"))
					{
						this.dlg_result(GameState.TextProvider.GetText("INVALID_WORD", new object[0]), new Callback(this.ShowNameChangeDialog));
					}
					else
					{
						this.dlg_result(text, null);
					}
				}
			}
		}

		/// <summary>
		/// Reads the native field before hiding it, since `sName` is what `ValidateName` and
		/// `StartNameChange` use, then removes all 20 `nameSprites` slots.
		/// </summary>
		private void CloseNameInput()
		{
			this.sName = NativeTextInput.GetText(0);
			NativeTextInput.Hide(0);
			for (int i = 0; i < this.nameSprites.Length; i++)
			{
				this.SpriteGroup.Remove(this.nameSprites[i]);
			}
		}

		/// <summary>
		/// Queues an OK dialog with `msg` and stores `method`, or clears `dialogCallback` when
		/// `method` is null.
		/// </summary>
		private void dlg_result(string msg, Callback method = null)
		{
			this.dialogMessage = msg;
			this.showOkDialog = true;
			if (method != null)
			{
				this.dialogCallback = new Callback(method.Invoke);
				return;
			}
			this.dialogCallback = null;
		}

		/// <summary>
		/// Parses the how-to file into `howto`, then copies each of the six categories into
		/// parallel heading/tip/image arrays. Every item uses the blank menu button image, with the
		/// heading as its subtitle.
		/// </summary>
		private void LoadHowto()
		{
			this.Read(Engine.Environment.Language, "howto");
			int count = this.howto[0].Count;
			this.ht0_text = new string[count];
			this.ht0_tips = new string[count];
			this.ht0_grph = new string[count];
			int num = 0;
			while (num < count)
			{
				this.ht0_text[num] = this.howto[0][num].midashi;
				this.ht0_tips[num] = this.howto[0][num].tips;
				this.ht0_grph[num] = "common/button_menu_blank";
				num++;
			}
			count = this.howto[1].Count;
			this.ht1_text = new string[count];
			this.ht1_tips = new string[count];
			this.ht1_grph = new string[count];
			num = 0;
			while (num < count)
			{
				this.ht1_text[num] = this.howto[1][num].midashi;
				this.ht1_tips[num] = this.howto[1][num].tips;
				this.ht1_grph[num] = "common/button_menu_blank";
				num++;
			}
			count = this.howto[2].Count;
			this.ht2_text = new string[count];
			this.ht2_tips = new string[count];
			this.ht2_grph = new string[count];
			num = 0;
			while (num < count)
			{
				this.ht2_text[num] = this.howto[2][num].midashi;
				this.ht2_tips[num] = this.howto[2][num].tips;
				this.ht2_grph[num] = "common/button_menu_blank";
				num++;
			}
			count = this.howto[3].Count;
			this.ht3_text = new string[count];
			this.ht3_tips = new string[count];
			this.ht3_grph = new string[count];
			num = 0;
			while (num < count)
			{
				this.ht3_text[num] = this.howto[3][num].midashi;
				this.ht3_tips[num] = this.howto[3][num].tips;
				this.ht3_grph[num] = "common/button_menu_blank";
				num++;
			}
			count = this.howto[4].Count;
			this.ht4_text = new string[count];
			this.ht4_tips = new string[count];
			this.ht4_grph = new string[count];
			num = 0;
			while (num < count)
			{
				this.ht4_text[num] = this.howto[4][num].midashi;
				this.ht4_tips[num] = this.howto[4][num].tips;
				this.ht4_grph[num] = "common/button_menu_blank";
				num++;
			}
			count = this.howto[5].Count;
			this.ht5_text = new string[count];
			this.ht5_tips = new string[count];
			this.ht5_grph = new string[count];
			num = 0;
			while (num < count)
			{
				this.ht5_text[num] = this.howto[5][num].midashi;
				this.ht5_tips[num] = this.howto[5][num].tips;
				this.ht5_grph[num] = "common/button_menu_blank";
				num++;
			}
		}

		/// <summary>
		/// Reads "text/{Lang}/{File}.txt" and falls back to "text/default/{File}.txt". If neither
		/// exists it returns without touching `howto`.
		/// </summary>
		private void Read(string Lang, string File)
		{
			string[] array = FileStore.ReadLines(string.Concat(new string[]
			{
				"text/",
				Lang,
				"/",
				File,
				".txt"
			}));
			if (array == null)
			{
				array = FileStore.ReadLines("text/default/" + File + ".txt");
				if (array == null)
				{
					return;
				}
			}
			// The category lists are recreated only once a file was found, so loading again
			// replaces rather than appends.
			for (int i = 0; i < this.howto.Length; i++)
			{
				this.howto[i] = new List<CHowTo>();
			}
			for (int i = 0; i < array.Length; i++)
			{
				try
				{
					if (array[i].Length >= 1)
					{
						// Each non-empty line is "category,heading,tip". The category is 1-based,
						// and every field after the heading is rejoined with commas so tips can
						// contain them. For example, "2,Title,a,b" adds heading "Title" with tip
						// "a,b" to `howto[1]`.
						string[] array2 = array[i].Split(new char[]
						{
							','
						});
						int index = int.Parse(array2[0]) - 1;
						CHowTo cHowTo = new CHowTo();
						cHowTo.midashi = array2[1];
						string text = string.Empty;
						for (int j = 2; j < array2.Length; j++)
						{
							if (j > 2)
							{
								text += ",";
							}
							text += array2[j];
						}
						// A literal backslash-n in the file becomes a real line break in the tip.
						cHowTo.tips = text.Replace("\\n", "\n");
						this.howto[index].Add(cHowTo);
					}
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// `menuList` is exited if one is still open before the base unload.
		/// </summary>
		public override void UnloadContent()
		{
			if (this.menuList != null)
			{
				this.menuList.ExitScreen();
			}
			base.UnloadContent();
		}

		/// <summary>
		/// Named states. The unnamed ones are 0 main menu, 1 connecting, 3 options, 4 language
		/// list, 5 how-to menu, 6/7/8 category lists, 9 tip popup, 10 present box and 30 room list.
		/// </summary>
		private const int STAT_EXIT_CONFIRM = 11;

		private const int STAT_ID_DIALOG = 22;

		private const int STAT_TROPHY_LOGIN = 24;

		private const int STAT_COPYRIGHT = 13;

		private const int STAT_PICTUREBOOK = 14;

		private const int STAT_WEBPAGE = 16;

		private const int STAT_RENAME = 17;

		private const int STAT_RENAME_CONNECT = 18;

		private const int STAT_RENAME_DONE = 19;

		private const int STAT_RENAME_ERROR = 20;

		private const int STAT_RENAME_CONFIRM = 21;

		private const int STAT_HOWTO_NEW = 23;

		private const int STAT_HOWTO_FRIEND = 31;

		/// <summary>
		/// Set on the first how-to visit so `LoadHowto` runs once.
		/// </summary>
		private bool howtoLoaded;

		private int stat;

		private bool statChangeRequested;

		/// <summary>
		/// Pending state written by `SetStat` and applied by `Update` when `statChangeRequested` is
		/// set.
		/// </summary>
		private int nextStat;

		/// <summary>
		/// The category list state a tip was opened from, used by `stat_back` to rebuild it.
		/// </summary>
		private int prev_stat;

		private int cou;

		/// <summary>
		/// The popup that makes `Touch` modal while non-null. Touch handlers delete it and null it
		/// out when a button closes it.
		/// </summary>
		private PopupDialog dlg;

		private bool showOkDialog;

		private bool showYesNoDialog;

		private string dialogMessage;

		private Sprite connectingSprite;

		public bool popDel;

		private Callback dialogCallback;

		private InfoPopupScreen tipsPopup;

		private PresentBoxScreen presentBox;

		private PopupDialog menuDialog;

		private CopyrightScreen copyrightScreen;

		private PictureBookScreen pictureBook;

		private LoadingScreen nameChangeLoader;

		private FriendsStageScreen menuList;

		/// <summary>
		/// Shared list description: each builder overwrites count, position, images and subtitles
		/// before constructing a `FriendsStageScreen`.
		/// </summary>
		private FriendsStageScreen.PageData bData;

		private PageIndicatorScreen pager;

		private string[] ht0_text;

		private string[] ht0_tips;

		private string[] ht0_grph;

		private string[] ht1_text;

		private string[] ht1_tips;

		private string[] ht1_grph;

		private string[] ht2_text;

		private string[] ht2_tips;

		private string[] ht2_grph;

		private string[] ht3_text;

		private string[] ht3_tips;

		private string[] ht3_grph;

		private string[] ht4_text;

		private string[] ht4_tips;

		private string[] ht4_grph;

		private string[] ht5_text;

		private string[] ht5_tips;

		private string[] ht5_grph;

		/// <summary>
		/// Main-menu page to reopen on. It is set when an item is chosen and when returning from
		/// options or rename.
		/// </summary>
		private int inPage;

		private string sName;

		/// <summary>
		/// Page of the current how-to category list, kept across tips and reset when the how-to
		/// menu is rebuilt.
		/// </summary>
		private int howtoPage;

		private OtherScreen.MODE mode;

		private bool openIdPage;

		/// <summary>
		/// Six how-to categories, indexed by the file's category number minus one.
		/// </summary>
		private readonly List<CHowTo>[] howto = new List<CHowTo>[6];

		/// <summary>
		/// Options sprites: slots 0–5 and 7–9 are filled by `CreateOptionSprites`.
		/// </summary>
		private readonly Sprite[] optionSprites = new Sprite[16];

		private readonly string[] text_ = new string[]
		{
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty
		};

		/// <summary>
		/// Matches the 13 entries in `grph_` and `menuidx` and feeds the page count in
		/// `CreateMenuList`.
		/// </summary>
		private int menuCount = 13;

		/// <summary>
		/// Button image for each main-menu position, in the same order as `menuidx`.
		/// </summary>
		private string[] grph_ = new string[]
		{
			"other/other_menubutton_info",
			"other/other_menubutton_presentbox",
			"other/other_menubutton_referencebook",
			"other/other_menubutton_capture",
			"other/other_menubutton_support",
			"other/other_menubutton_howto",
			"other/other_menubutton_rename",
			"other/other_menubutton_copyright",
			"other/other_menubutton_backtotitle",
			"other/other_menubutton_opening",
			"other/other_menubutton_id",
			"other/other_menubutton_option",
			"other/other_menubutton_trophy"
		};

		/// <summary>
		/// Maps a main-menu position to its action. For example, position 3 is CAPTURE and position
		/// 11 is OPTION.
		/// </summary>
		private OtherScreen.MENUIDX[] menuidx = new OtherScreen.MENUIDX[]
		{
			OtherScreen.MENUIDX.OTHER_MENUBUTTON_INFO,
			OtherScreen.MENUIDX.OTHER_MENUBUTTON_PRESENTBOX,
			OtherScreen.MENUIDX.OTHER_MENUBUTTON_REFERENCEBOOK,
			OtherScreen.MENUIDX.OTHER_MENUBUTTON_CAPTURE,
			OtherScreen.MENUIDX.OTHER_MENUBUTTON_SUPPORT,
			OtherScreen.MENUIDX.OTHER_MENUBUTTON_HOWTO,
			OtherScreen.MENUIDX.OTHER_MENUBUTTON_RENAME,
			OtherScreen.MENUIDX.OTHER_MENUBUTTON_COPYRIGHT,
			OtherScreen.MENUIDX.OTHER_MENUBUTTON_BACKTOTITLE,
			OtherScreen.MENUIDX.OTHER_MENUBUTTON_OPENING,
			OtherScreen.MENUIDX.OTHER_MENUBUTTON_ID,
			OtherScreen.MENUIDX.OTHER_MENUBUTTON_OPTION,
			OtherScreen.MENUIDX.OTHER_MENUBUTTON_TROPHY
		};

		private readonly string[] text2_ = new string[]
		{
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty
		};

		private readonly string[] grph2_ = new string[]
		{
			"other/howto_menubutton_rule",
			"other/howto_menubutton_technique",
			"other/howto_menubutton_usefulinfo",
			"other/howto_menubutton_other",
			"other/howto_menubutton_room",
			"other/howto_menubutton_friend"
		};

		private readonly Sprite[] nameSprites = new Sprite[20];

		/// <summary>
		/// Values are not positions in the menu. They are compared against RENAME (6) to choose the
		/// page to reopen on, so changing a value changes that choice.
		/// </summary>
		public enum MENUIDX
		{
			NULL = -1,
			OTHER_MENUBUTTON_INFO = 0,
			OTHER_MENUBUTTON_PRESENTBOX = 1,
			OTHER_MENUBUTTON_REFERENCEBOOK = 2,
			OTHER_MENUBUTTON_CAPTURE = 14,
			OTHER_MENUBUTTON_SUPPORT = 4,
			OTHER_MENUBUTTON_HOWTO = 5,
			OTHER_MENUBUTTON_RENAME = 6,
			OTHER_MENUBUTTON_COPYRIGHT = 7,
			OTHER_MENUBUTTON_BACKTOTITLE = 8,
			OTHER_MENUBUTTON_OPENING = 12,
			OTHER_MENUBUTTON_ID = 13,
			OTHER_MENUBUTTON_OPTION = 3,
			OTHER_MENUBUTTON_TROPHY = 15
		}

		public enum MODE
		{
			NORMAL = 0,
			Restricted = 1
		}
	}
}
