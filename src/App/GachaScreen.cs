/*
 * Runs the gacha screen: a top menu of draw windows (three in Japanese builds, two otherwise), a
 * popup to choose how to pay, a server request shown through a LoadingScreen, a flash effect of
 * the result, and a detail view of the prize. Flow is a state machine on stat. Popups set stat
 * directly, while other steps queue the next state through ChangeState, and Update applies it at
 * its next transition step. Update first runs the tutorial and server-request handlers, checks box
 * capacity on the first frame, and then dispatches by state. Touch filters taps and hands them to
 * HandleTouch, where an open dlg or msgbox takes priority. scMode, selectedWindow and the
 * connect_* tasks are shared: the Start* and Show* methods set them, connect_start,
 * ReadGachaResult and status_update read them, and gacha_top resets scMode to TOP.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

using Net.Master;
using Engine;

namespace App
{
	/// <summary>
	/// Holds every sprite, dialog and request task of the gacha flow; Dispose releases only
	/// loadingScreen.
	/// </summary>
	class GachaScreen : TouchScreen, IDisposable
	{
		/// <summary>
		/// scMode decides which request task connect_start builds, which text the confirm dialog
		/// shows and which background and box textures the effect loads.
		/// </summary>
		public enum MODE{
			TOP,
			FRIEND,
			RARE,
			TICKET,
			FriendRare,
			SEAL,
		};
		protected MODE scMode;
		
		/// <summary>
		/// Index of the tapped top window, 0 to 2, or -1 before any tap; window 0 draws gacha 1 and
		/// any other window draws gacha 4 in connect_start and StartFriendGacha.
		/// </summary>
		private int selectedWindow = -1;

		private Sprite supportButton;
		/// <summary>
		/// While true, Touch drops every tap except the footer close button, which clears it again.
		/// </summary>
		private bool supportOpened;
		/// <summary>
		/// stat picks both the per-frame branch in Update and the touch branch in HandleTouch; NONE
		/// is the top menu, and FRIEND, PurchaseSelect and BoxFull only react to touches.
		/// </summary>
		public enum STATE{
			NONE,
			ConnectStart,
			CONNECT,
			EffectPlaying,
			RESULT,
			STATUS,
			ItemResult,
			RetryPrompt,
			PurchaseSelect,
			FRIEND,
			BoxFull,
			ReturnPending,
		};

		/// <summary>
		/// Tutorial.Offset seen on the previous frame, so the refresh at offset 6 runs only on the
		/// frame the offset changes to 6.
		/// </summary>
		private int lastTutorialOffset;

		/// <summary>
		/// When the tutorial can run, isLocked disables the full-view buttons, start windows 0 and
		/// 1, and the gems button, so only window 2 and the ticket button stay usable.
		/// </summary>
		public GachaScreen()
		{
			if(Tutorial.CanRunTutorial())
			{
				isLocked = true;
			}
			// The top menu is not built here; the first Update frame builds it after the
			// box-capacity checks.
			scMode = MODE.TOP;
			stat = STATE.NONE;
			stateChangeRequested = false;
			dlg = null;
			showConfirmDialog = false;
		}

		/// <summary>
		/// Current state; ShowRarePopup, ShowFriendPopup, gacha_top and the box-full checks write
		/// it directly, so those changes take effect at once.
		/// </summary>
		private STATE stat;
		/// <summary>
		/// Set by ChangeState and consumed at the transition step of Update; a ChangeState made
		/// during the dispatch step waits until the next frame.
		/// </summary>
		private bool stateChangeRequested;
		private STATE nextState;

		/// <summary>
		/// Creates the footer, a hidden support button, and the hidden windows and banners; Update
		/// makes the windows and banners visible on frame 0 only when no box is full.
		/// </summary>
		public override void LoadContent()
		{
			base.LoadContent();

			Manager.AddScreen(FooterScreen.CreateInstance(this));
			supportButton = SpriteGroup.AddSprite("common/button_blank_yellow_large", 0, 0).SetPosition(-180, -165).SetVisible(false);
			FooterScreen.GetInstance().SetHintFormatted(true, "HINT_GACHA");
			FooterScreen.GetInstance().SetTitleSprite("header/header_title_gasha");

			// Window index 2 is the leftmost (x -215), index 0 is in the middle (x -3) and index 1
			// is on the right (x 209).
			gachaWindows[0] = SpriteGroup.AddSprite("gasha/gasha_win_frend", 0, 0).SetPosition(-3, -20).SetLayer(0.4f).SetVisible(false);
			gachaWindows[1] = SpriteGroup.AddSprite("gasha/gasha_win_code", 0, 0).SetPosition(209, -20).SetLayer(0.4f).SetVisible(false);
			gachaWindows[2] = SpriteGroup.AddSprite("gasha/gasha_win_rea", 0, 0).SetPosition(-215, -20).SetLayer(0.4f).SetVisible(false);

			if(MasterDataCache.FindGacha(1).imageName == null || MasterDataCache.FindGacha(1).imageName.Length < 2)
			{
				//先ネットが回ってくるのを待つとレイアウトがおかしくなるので
				// とりあえずのデータを作成
				// マスター参照が想定外に無くとも動作するよう。
				MasterDataCache.FindGacha(1).imageName = "gasha/gasha_banner_friend_01";
			}
			// The same fallback is applied to gacha ids 4 and 2, which feed banners 1 and 2, so
			// every banner has an image name before AddSprite runs.
			if(MasterDataCache.FindGacha(4).imageName == null || MasterDataCache.FindGacha(4).imageName.Length < 2)
			{
				MasterDataCache.FindGacha(4).imageName = "gasha/gasha_banner_seal_01";
			}
			if(MasterDataCache.FindGacha(2).imageName == null || MasterDataCache.FindGacha(2).imageName.Length < 2)
			{
				MasterDataCache.FindGacha(2).imageName = "gasha/gasha_banner_rare_01";
			}


			// Banners follow the same id order as the windows (1, 4, 2 for windows 0, 1, 2), sit
			// 25 px higher at y -45, and draw above them at layer 0.45.
			gachaBanners[0] = SpriteGroup.AddSprite(MasterDataCache.FindGacha(1).imageName, 0, 0).SetPosition(-3, -45).SetLayer(0.45f).SetVisible(false);
			gachaBanners[1] = SpriteGroup.AddSprite(MasterDataCache.FindGacha(4).imageName, 0, 0).SetPosition(209, -45).SetLayer(0.45f).SetVisible(false);
			gachaBanners[2] = SpriteGroup.AddSprite(MasterDataCache.FindGacha(2).imageName, 0, 0).SetPosition(-215, -45).SetLayer(0.45f).SetVisible(false);

			// Outside Japanese builds slot 2 is replaced by a blank sprite, which keeps both
			// arrays full for the loop on frame 0, and the other two are centred: window 0 moves
			// from x -3 to -143 and window 1 from 209 to 139.
			if(!Engine.Environment.IsJapanese())
			{
				SpriteGroup.Remove(gachaWindows[2]);
				gachaWindows[2] = SpriteGroup.AddSprite("anywhay/blank", 0, 0);
				gachaWindows[0].Move(-140, 0);
				gachaWindows[1].Move(-70, 0);
				SpriteGroup.Remove(gachaBanners[2]);
				gachaBanners[2] = SpriteGroup.AddSprite("anywhay/blank", 0, 0);
				gachaBanners[0].Move(-140, 0);
				gachaBanners[1].Move(-70, 0);
			}

			// Starts the tutorial against this screen and runs its first step once the sprites it
			// may refer to exist.
			Tutorial.Begin(this);
			Tutorial.Run();

			if(true == CONST.SkipTutorialFlag)
			{
				FooterScreen.GetInstance().TryShowHelp(FooterScreen.HELPLIST.WW_GATYA_01, false, false, true);
			}
		}

		/// <summary>
		/// Brings the footer screen to the front again once the first frame begins.
		/// </summary>
		public override void OnFirstFrame()
		{
			base.OnFirstFrame();

			Manager.BringToFront(FooterScreen.CreateInstance(this));
		}

		/// <summary>
		/// Clears the tutorial scene when this screen unloads.
		/// </summary>
		public override void UnloadContent()
		{
			base.UnloadContent();
			Tutorial.ClearScene();
		}

		/// <summary>
		/// Releases cached sprite textures for each listed name prefix before the screen warms up.
		/// </summary>
		public override void OnWarmup()
		{
			Engine.Sprite.ReleaseCached("item/", false);
			Engine.Sprite.ReleaseCached("kitty/", false);
			Engine.Sprite.ReleaseCached("mypage/", false);
			Engine.Sprite.ReleaseCached("screw/", false);
			Engine.Sprite.ReleaseCached("adventure/", false);
			Engine.Sprite.ReleaseCached("areaimage/", false);
			Engine.Sprite.ReleaseCached("data/", false);
			Engine.Sprite.ReleaseCached("friends/", false);
			Engine.Sprite.ReleaseCached("idsearch/", false);
			Engine.Sprite.ReleaseCached("keyitem/", false);
			Engine.Sprite.ReleaseCached("kittybox/", false);
			Engine.Sprite.ReleaseCached("kittyui/", false);
			Engine.Sprite.ReleaseCached("market/", false);
			Engine.Sprite.ReleaseCached("other/", false);
			Engine.Sprite.ReleaseCached("result/", false);
			Engine.Sprite.ReleaseCached("stage/", false);
			Engine.Sprite.ReleaseCached("startstage/", false);
			Engine.Sprite.ReleaseCached("screw/", false);
			Engine.Sprite.ReleaseCached("box_", false);
			Engine.Sprite.ReleaseCached("element", false);
			Engine.Sprite.ReleaseCached("splash", false);
		}

		/// <summary>
		/// Counts Update frames spent in effect stage 4; a tap ends the effect only after more than
		/// 30 frames, and the counter is then reset to 0.
		/// </summary>
		private int waitCounter;
		/// <summary>
		/// Each early return skips base.Update for that frame, and base.Update always receives
		/// false as coveredByOtherScreen, whatever value was passed in.
		/// </summary>
		public override void Update(Microsoft.Xna.Framework.GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			if(Tutorial.CanRunTutorial())
			{
				// Refreshes the window layout when the tutorial offset has just become 6.
				if(lastTutorialOffset != Tutorial.Offset)
				{
					//ホームから遷移時のガシャ画面対策
					if(6 == Tutorial.Offset)
					{
						UpdateWindowVisibility();
					}
				}
				lastTutorialOffset = Tutorial.Offset;
			}

			// When a tutorial popup is closing, the popup is closed and the tutorial connection
			// retried, and the rest of the frame is skipped; when Tutorial.exec reports true, the
			// screen exits to MyPageScene.
			if(Tutorial.IsPopupExiting())
			{
				Tutorial.ClosePopupMessage();
				Tutorial.RetryConnection();return;
			}
			else
			{
				Tutorial.Update();
				if(Tutorial.exec())
				{
					HideWindow();
					ExitScreen();
					Manager.AddScreen(new MyPageScene(false));
					return;
				}
			}

			// The shared request handler works the same way; while exec reports true, nothing else
			// on this screen updates.
			if(ServerRequestHandler.IsMessageBoxExiting())
			{
				ServerRequestHandler.CloseMessageBox();
				ServerRequestHandler.RetryLastRequest();return;
			}
			else
			{
				ServerRequestHandler.Update();
				if(ServerRequestHandler.exec())
				{
					return;
				}
			}

			//初期処理
			if(FrameCount == 0)
			{
				//箱がいっぱいのときのエラー
				if(GameState.GetCharacterCount() >= GameState.user.user.characterBox)
				{
					// Characters, category-8 items and seal items are each compared with the same
					// characterBox limit, and the first count at or over it puts up a box-full
					// dialog instead of the menu; for example, 100 characters with a limit of 100
					// shows KITTY_BOX_FULL.
					stat = STATE.BoxFull;
					dlg = new PopupDialog(PopupDialog.DialogType.Synthesis, "common/popupwindow_02").SetLocalizedText("KITTY_BOX_FULL");
					SpriteGroup.Add(dlg);
				}
				else if(GameState.CountCategory8Items() >= GameState.user.user.characterBox)
				{
					stat = STATE.BoxFull;
					dlg = new PopupDialog(PopupDialog.DialogType.Synthesis, "common/popupwindow_02").SetLocalizedText("ITEM_BOX_FULL");
					SpriteGroup.Add(dlg);
				}
				else if(GameState.CountSealItems() >= GameState.user.user.characterBox)
				{
					stat = STATE.BoxFull;
					dlg = new PopupDialog(PopupDialog.DialogType.Synthesis, "common/popupwindow_02").SetLocalizedText("ITEM_BOX_FULL");
					SpriteGroup.Add(dlg);
				}
				else
				{
					// Only when all three counts are under the limit do the windows and banners
					// appear and the top menu get built.
					for(int i = 0; i < gachaWindows.Length; i++)
					{
						gachaWindows[i].SetVisible(true);
						gachaBanners[i].SetVisible(true);
					}
					create_top_menu();
				}
			}

			//画面遷移
			if(stateChangeRequested)
			{
				// Clearing the flag first means a ChangeState made later in this same frame is
				// applied on the next frame rather than lost.
				stateChangeRequested = false;
				stat = nextState;

				switch(stat)
				{
				case STATE.NONE:
					create_top_menu();
					break;
				// Nothing happens here for ConnectStart; the dispatch below queues CONNECT, so
				// connect_update starts running one frame later.
				case STATE.ConnectStart:
					break;
				}
			}

			// Builds the Yes/No confirm dialog for the current mode; in HandleTouch, YES calls
			// connect_start and NO goes back to the top menu.
			if(showConfirmDialog)
			{
				dlg = new PopupDialog(PopupDialog.DialogType.YesNo, "common/popupwindow_02");
				if(scMode == MODE.FRIEND)
				{
					FooterScreen.GetInstance().SetTitleSprite("header/header_title_gashafriends");
					dlg.SetLocalizedText("GACHA_FRIEND1");
				}
				else if(scMode == MODE.RARE)
				{
					FooterScreen.GetInstance().SetTitleSprite("header/header_title_reagasha");
					// The rare text takes the cost of gacha 2 and the user's chargeMoney as its
					// two arguments.
					dlg.SetLocalizedText(GameState.WWTicketString("GACHA_RARE"), MasterDataCache.FindGacha(2).amount, GameState.user.user.chargeMoney);
				}
				else if(scMode == MODE.TICKET)
				{
					FooterScreen.GetInstance().SetTitleSprite("header/header_title_reagasha");
					// The ticket text states a cost of 1 and the count returned by CountItemsId7,
					// the same count StartTicketGacha checks.
					dlg.SetLocalizedText("GACHA_RARE_TICKET", 1, GameState.CountItemsId7());
				}
				SpriteGroup.Add(dlg);
				showConfirmDialog = false;
			}

			switch(stat)
			{
			case STATE.ConnectStart:
				ChangeState(STATE.CONNECT);
				break;
			case STATE.CONNECT:
				connect_update();
				break;
			case STATE.EffectPlaying:
				gacha_effect_update();
				break;
			case STATE.RESULT:
				gacha_result_update();
				break;
			case STATE.STATUS:
				status_update();
				break;
			case STATE.ItemResult:
				itemst_update();
				break;
			// Set when a full-view button starts a footer request; once the footer's
			// IsTouchBlocked reports true, the request is stopped, the popups are closed and the
			// top menu is queued.
			case STATE.ReturnPending:
				if(FooterScreen.GetInstance().IsTouchBlocked())
				{
					FooterScreen.GetInstance().StopServerRequest();
					ClosePopupSprites();
					gacha_top();
					UpdateWindowVisibility();
					return;
				}
				break;
			}
			base.Update(gameTime, otherScreenHasFocus, false);
		}

		/// <summary>
		/// Order matters: a LoadingScreen on the stack blocks all taps, then the footer close
		/// button, then the support button, then the supportOpened block, and only then normal
		/// handling.
		/// </summary>
		public override void Touch(Engine.TouchPoint tl, int Count)
		{
			if (Manager.ContainsScreenOfType(typeof(LoadingScreen)))
			{
				return;
			}

			if(FooterScreen.GetInstance().IsCloseButtonVisible() && FooterScreen.GetInstance().IsTouchBlocked(tl))
			{
				Sound.QueueSe(2);
				FooterScreen.GetInstance().StopServerRequest();
				supportOpened = false;
				return;
			}
			// The support button responds only to a quick tap while it is visible, which happens
			// only with the Japanese rare popup open.
			if(tl.IsQuickTap(36) && supportButton != null && !supportOpened && supportButton.visible && supportButton.Hit(tl, true))
			{
				supportOpened = true;
				MarketGridScreen.OpenSupportPage();
				return;
			}
			if(supportOpened)
			{
				return;
			}

			// A pending resume is passed through even without a tap, so the NONE branch of
			// HandleTouch can leave to MyPageScene.
			if(tl.IsQuickTap(36) || Engine.MainGame.GetInstance().ResumePending)
			{
				if(Tutorial.CanRunTutorial())
				{	// ガシャを引く or Add
					// While a tutorial script is active, taps are dropped unless the tutorial is
					// waiting in state 7284 or 51010, the two states HandleTouch checks for.
					if (Tutorial.GetWaitState() != 7284 &&
						Tutorial.GetWaitState() != 51010 &&
						Tutorial.HasScript() == true)
					{
						Tutorial.HasPopup();
						return;
					}
				}
				HandleTouch(tl);
			}
		}

		/// <summary>
		/// An open dlg takes priority over every state; otherwise the branch for stat runs, and for
		/// the states that break out, a final check handles the footer's blocked area.
		/// </summary>
		private void HandleTouch (Engine.TouchPoint tl)
		{
			int x = tl.GetX();
			int y = tl.GetY();

			if(dlg != null)
			{
				// OK and NO both dismiss the dialog and run gacha_top, which re-runs the box
				// checks, so the box-full dialog reappears if a box is still full.
				if(dlg.IsButtonPressed(PopupDialog.Button.OK))
				{
					Sound.QueueSe(1);
					SpriteGroup.Remove(dlg);
					dlg = null;
					gacha_top();
					return;
				}

				if(dlg.IsButtonPressed(PopupDialog.Button.YES))
				{
					Sound.QueueSe(1);
					SpriteGroup.Remove(dlg);
					dlg = null;
					// YES on a RetryPrompt dialog only returns to the top menu; YES on any other
					// dialog starts the request for the current scMode.
					if(stat == STATE.RetryPrompt)
					{
						gacha_top();
					}
					else
					{
						connect_start();
					}
					return;
				}

				if(dlg.IsButtonPressed(PopupDialog.Button.NO))
				{
					Sound.QueueSe(2);
					SpriteGroup.Remove(dlg);
					dlg = null;
					gacha_top();
					return;
				}

				//箱総数を超えている場合は
				if(stat == STATE.BoxFull)
				{
					HandleMessageBoxButtons(tl, dlg);
				}
				return;
			}
			else
			{
				switch(stat)
				{
				case STATE.NONE:
					// A resume arriving after frame 5 on the top menu leaves for MyPageScene
					// instead of handling the tap.
					if (Engine.MainGame.GetInstance().ResumePending && FrameCount > 5)
					{
						FooterScreen.GetInstance().ChangeScreen(new MyPageScene(true));
						return;
					}
					// Full-view buttons start a footer request instead of a draw: index 0 uses the
					// normal URL, 1 the coordinate URL and 2 the rare URL. While locked, all three
					// are skipped.
					for(int i = 0; i < 3; i++)
					{
						//isLocked
						if(isLocked == true)
						{
							continue;
						}
						//
						if(!Engine.Environment.IsJapanese())
						{
							//WWは1種類なので飛ばす
							if(i == 2)
							{
								continue;
							}
						}
						if(fullViewButtons[i].HitTouchPoint(true))
						{
							Sound.QueueSe(1);
							stat = STATE.ReturnPending;
							if(i == 0)
							{
								FooterScreen.GetInstance().StartServerRequest(CONST.NormalGachaUrl, null, true);
							}
							if(i == 2)
							{
								FooterScreen.GetInstance().StartServerRequest(CONST.RareGachaUrl, null, true);
							}
							if(i == 1)
							{
								FooterScreen.GetInstance().StartServerRequest(CONST.CoordinateGachaUrl, null, true);
							}
							return;
						}
					}
					// Start buttons are found by the names given in create_top_menu; the lock
					// skips only windows 0 and 1, and non-Japanese builds skip window 2.
					for(int i = 0; i < 3; i++)
					{
						//isLocked
						if(i == 0 || i == 1 )
						{
							if(isLocked == true)
							{
								continue;
							}
						}
						//
						if(!Engine.Environment.IsJapanese())
						{
							//WWは1種類なので飛ばす
							if(i == 2)
							{
								continue;
							}
						}
						Sprite s = SpriteGroup.Search("window11_" + i);
						if(s != null && s.Hit(x, y))
						{
							// ガシャを引く or Add
							if(Tutorial.CanRunTutorial() == true &&
								Tutorial.GetWaitState() == 7284)
							{
								if(i != 2)
								{
									return;//ダイアログを無視
								}
								Tutorial.ClosePopup();
								GameState.IntSlotB = 21;
							}
							Sound.QueueSe(1);
							selectedWindow = i;
							// Windows 0 and 1 both open the friend popup, whose text and cost
							// depend on selectedWindow; window 2 runs the next tutorial step and
							// opens the rare popup.
							if(i == 0)
							{
								delete_top_menu();
								ShowFriendPopup();
								return;
							}
							else if(i == 2)
							{
								delete_top_menu();
								Tutorial.Run();
								ShowRarePopup();
								return;
							}
							else if(i == 1)
							{
								delete_top_menu();
								ShowFriendPopup();
								return;
							}
							else
							{
								delete_top_menu();
								break;
							}
						}
					}
					break;

				// The friend-point button closes the popup and tries the draw; if points are
				// short, msgbox appears and stat stays FRIEND, so the next tap lands in the msgbox
				// handling below.
				case STATE.FRIEND:
					Sprite friendButton = SpriteGroup.Search("btn_friend_point");
					if(friendButton != null && friendButton.Hit(tl, true))
					{
						Sound.QueueSe(1);
						ClosePopupSprites();
						StartFriendGacha();
						return;
					}

					// HandleMessageBoxButtons returns true whenever msgbox exists, so OK is
					// checked separately to dismiss it and return to the top menu.
					if(HandleMessageBoxButtons(tl, msgbox))
					{
						if(msgbox.IsButtonPressed(PopupDialog.Button.OK))
						{
							Sound.QueueSe(1);
							SpriteGroup.Remove(msgbox);
							msgbox = null;
							gacha_top();
						}
					}
					break;

				case STATE.PurchaseSelect:
					Sprite purchaseButton = SpriteGroup.Search("btn_gems");
					// The gems button does nothing while locked, which matches the darkened colour
					// set in ShowRarePopup.
					if(purchaseButton != null && purchaseButton.Hit(tl, true) && isLocked == false)
					{
						Sound.QueueSe(1);
						ClosePopupSprites();
						StartRareGacha();
						return;
					}

					purchaseButton = SpriteGroup.Search("btn_ticket");
					if(purchaseButton != null && purchaseButton.Hit(tl, true))
					{
						// In tutorial wait state 51010, the ticket tap closes the tutorial popup
						// and sets IntSlotB to 22.
						if(Tutorial.CanRunTutorial() == true &&
								Tutorial.GetWaitState() == 51010)
						{
							Tutorial.ClosePopup();
							GameState.IntSlotB = 22;
						}
						Sound.QueueSe(1);
						ClosePopupSprites();
						StartTicketGacha();
						return;
					}

					if(HandleMessageBoxButtons(tl, msgbox))
					{
						if(msgbox.IsButtonPressed(PopupDialog.Button.OK))
						{
							Sound.QueueSe(1);
							SpriteGroup.Remove(msgbox);
							msgbox = null;
							// openMarketOnClose is set only when chargeMoney is short, so OK on
							// that message leaves for the market scene, while other messages
							// return to the top menu.
							if(openMarketOnClose)
							{
								openMarketOnClose = false;
								ExitScreen();
								Manager.AddScreen(MarketScene.Create(MarketScene.MODE.NORMAL, 2));
								return;
							}
							else
							{
								gacha_top();
							}
						}
					}
					break;

				// Any tap in RESULT moves on to the status view.
				case STATE.RESULT:
					Sound.QueueSe(1);
					status_start();
					break;

				case STATE.ItemResult:
					// The OK button named btn_ok is created by ShowItemDetail.
					Sprite okButton = SpriteGroup.Search("btn_ok");
					if(okButton.Hit(tl, true))
					{
						Sound.QueueSe(1);
						ClosePopupSprites();
						gacha_top();
					}
					break;

				case STATE.EffectPlaying:
					break;

				case STATE.ReturnPending:
					return;
				}
			}
			// A touch on the footer's blocked area cancels the friend or purchase popup and goes
			// back to the top menu; in other states it only plays the cancel sound.
			if(FooterScreen.GetInstance().IsTouchBlocked(tl))
			{
				Sound.QueueSe(2);
				if(stat == STATE.PurchaseSelect)
				{
					ClosePopupSprites();
					gacha_top();
					return;
				}
				else if(stat == STATE.FRIEND)
				{
					ClosePopupSprites();
					gacha_top();
				}
			}
		}

		/// <summary>
		/// msgbox is not added to SpriteGroup (unlike dlg), so it is drawn here inside the same
		/// batch scope.
		/// </summary>
		public override void Draw(Microsoft.Xna.Framework.GameTime gameTime)
		{
			using(new Engine.SpriteBatchScope(Engine.SpriteBatchScope.DrawMode2.DEFAULT))
			{
				SpriteGroup.Draw(Manager.SpriteBatch);

				if(msgbox != null)
				{
					msgbox.Draw(Manager.SpriteBatch);
				}
			}

			// Draws the effect after the batch scope and advances it one frame per Draw, so
			// gacha_effect_update sees Frame move at the draw rate.
			if(xfl != null)
			{
				xfl.Draw(Manager.SpriteBatch, xfl_movie, 0, 0, false);
				xfl.NextFrame();
			}
		}

		/// <summary>
		/// Defers the change; Update applies nextState at its next transition step, and a NONE
		/// transition rebuilds the top menu.
		/// </summary>
		private void ChangeState(STATE _stat)
		{
			nextState = _stat;
			stateChangeRequested = true;
		}

		//トップ情報
		private readonly Sprite[] startButtons = new Sprite[3];
		private readonly Sprite[] topSprites = new Sprite[3];
		/// <summary>
		/// Transparent, hidden 180x120 hit areas placed above each start button; for a start button
		/// 40 px high at y 105, the area ends up at y 105 - 45 - 100 = -40.
		/// </summary>
		private readonly Sprite[] fullViewButtons = new Sprite[3];
		/// <summary>
		/// Set only by the constructor when the tutorial can run; it darkens buttons in
		/// create_top_menu and ShowRarePopup and gates taps in HandleTouch.
		/// </summary>
		private bool isLocked = false;//Lock

		/// <summary>
		/// ClearTopMenu runs first, so each NONE transition rebuilds the buttons without stacking
		/// copies.
		/// </summary>
		private void create_top_menu()
		{
			ClearTopMenu();

			// Each start button gets the name window11_ plus its index, which HandleTouch searches
			// for; the x positions match the windows above them.
			startButtons[0] = SpriteGroup.AddSprite("gasha/gasha_btn_start", 0, 0).SetName("window11_" + 0).SetPosition(-3, 105).SetLayer(0.5f).SetButton(true);
			startButtons[1] = SpriteGroup.AddSprite("gasha/gasha_btn_start", 0, 0).SetName("window11_" + 1).SetPosition(209, 105).SetLayer(0.5f).SetButton(true);
			startButtons[2] = SpriteGroup.AddSprite("gasha/gasha_btn_start", 0, 0).SetName("window11_" + 2).SetPosition(-215, 105).SetLayer(0.5f).SetButton(true);

			fullViewButtons[0] = SpriteGroup.AddSprite("gasha/gasha_btn_fullview", 0, 0).Move(startButtons[0]).SetSize(180, 120).Move(0, -(startButtons[0].H + 5) - 100).SetAlpha(0).SetVisible(false);
			fullViewButtons[1] = SpriteGroup.AddSprite("gasha/gasha_btn_fullview", 0, 0).Move(startButtons[1]).SetSize(180, 120).Move(0, -(startButtons[1].H + 5) - 100).SetAlpha(0).SetVisible(false);
			fullViewButtons[2] = SpriteGroup.AddSprite("gasha/gasha_btn_fullview", 0, 0).Move(startButtons[2]).SetSize(180, 120).Move(0, -(startButtons[2].H + 5) - 100).SetAlpha(0).SetVisible(false);

			// Outside Japanese builds, button 2 is hidden and buttons 0 and 1 shift by the same
			// -140 and -70 as their windows.
			if(!Engine.Environment.IsJapanese())
			{
				startButtons[2].SetVisible(false);
				fullViewButtons[2].SetVisible(false);
				
				startButtons[0].Move(-140, 0);
				fullViewButtons[0].Move(-140, 0);
				startButtons[1].Move(-70, 0);
				fullViewButtons[1].Move(-70, 0);
			}
			if(Tutorial.CanRunTutorial())
			{
				// During the tutorial, start button 2 flashes between white and black, 15 frames
				// each, until ShowRarePopup clears the animations.
				Anime.Add(startButtons[2], new Anime.無限(new Anime.ColorFlash(15, Color.White), new Anime.ColorFlash(15, Color.Black)));
			}

			FooterScreen.GetInstance().SetTitleSprite("header/header_title_gasha");

			if(isLocked == true)
			{
				startButtons[0].SetColor(Color.DarkGray);
				startButtons[1].SetColor(Color.DarkGray);
				fullViewButtons[0].SetColor(Color.DarkGray);
				fullViewButtons[1].SetColor(Color.DarkGray);
				fullViewButtons[2].SetColor(Color.DarkGray);
			}

			FooterScreen.GetInstance().SetBackButtonVisible(false);

			UpdateWindowVisibility();
		}

		/// <summary>
		/// Removes the top-menu buttons and hides the back button before a popup opens.
		/// </summary>
		private void delete_top_menu()
		{
			ClearTopMenu();
			FooterScreen.GetInstance().SetBackButtonVisible(false);

			HideWindow();
		}

		/// <summary>
		/// scMode and selectedWindow must be set before this call; each branch builds the matching
		/// task and loadingScreen, which is pushed as a screen before ConnectStart is queued.
		/// </summary>
		private void connect_start()
		{
			if(scMode == MODE.FRIEND)
			{
				if(0 == selectedWindow)
				{
					connect_fr = new NormalGachaTask(1);
				}
				else
				{
					connect_fr = new NormalGachaTask(4);
				}
				loadingScreen = new LoadingScreen(connect_fr, null, false);
			}
			else if(scMode == MODE.RARE)
			{
				connect_ra = new RareGachaTask();
				loadingScreen = new LoadingScreen(connect_ra, null, false);
			}
			else if(scMode == MODE.TICKET)
			{
				connect_ti = new RareGacha();
				loadingScreen = new LoadingScreen(connect_ti, null, false);
			}
			else if(scMode == MODE.FriendRare)
			{
				if(0 == selectedWindow)
				{
					connect_fr = new NormalGachaTask(1);
				}
				else
				{
					connect_fr = new NormalGachaTask(4);
				}
				loadingScreen = new LoadingScreen(connect_fr, null, false);
			}

			Manager.AddScreen(loadingScreen);
			ChangeState(STATE.ConnectStart);
		}

		/// <summary>
		/// Polls the loading screen each frame. Once its state reaches 通信終了, it reads the result,
		/// exits and drops the loading screen, and with loadingScreen null the early return keeps
		/// CONNECT idle afterwards.
		/// </summary>
		private void connect_update()
		{
			if(loadingScreen == null)
			{
				return;
			}
			if(loadingScreen.GetState() == ApiRequestBase.状態.通信終了)
			{
				string resultCode = loadingScreen.GetResultCode();
				string errorMsg = loadingScreen.GetErrorMessage();
				loadingScreen.ExitScreen();
				loadingScreen = null;
				// A result code of "0" starts the effect with the footer hidden; any other code
				// shows the server's error text in an OK dialog, whose OK returns to the top menu.
				if(resultCode.Equals("0"))
				{
					FooterScreen.GetInstance().SetFooterVisible(false);
					gacha_effect_start();
				}
				else
				{
					dlg = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02");
					dlg.SetText(errorMsg);
					SpriteGroup.Add(dlg);
				}
			}
		}

		/// <summary>
		/// Shared countdown: effect start sets it to 30 and status_start sets it to 1, so the
		/// status and item handlers do their one-time setup on the frame it reads 1.
		/// </summary>
		private int cou;

		//ガシャ演出情報
		private int xfl_movie;
		/// <summary>
		/// Effect stage 0 is the opening; its finish switches xfl_movie to rare_movie: 1 for items,
		/// 2 for rarity-4 characters and 3 for other characters. Stage 4 waits for the final tap.
		/// </summary>
		private int rare_movie;
		/// <summary>
		/// Set by ReadGachaResult: true when the draw returned no character, so the prize is an
		/// item.
		/// </summary>
		private bool isItemResult;
		private bool isNewKitty;
		/// <summary>
		/// Created in gacha_effect_start and set back to null when the effect ends; Draw renders it
		/// only while it is not null.
		/// </summary>
		private Engine.FlashMovie xfl;

		/// <summary>
		/// Queues EffectPlaying, hides the footer below, loads the gatya movie and fills its
		/// texture slots from the draw result: slot 0 or 12 holds the prize image, 3 the
		/// background, 4 and 5 the box, and 6 to 9 and 11 the labels.
		/// </summary>
		private void gacha_effect_start()
		{
			ChangeState(STATE.EffectPlaying);
			cou = 30;
			FooterScreen.GetInstance().IsVisibleBelow = false;

			xfl = new Engine.FlashMovie("gatya");
			xfl_movie = 0;
			//ガシャname
			int gachaname = ReadGachaResult();

			if(!isItemResult)//GOTキャラ
			{
				Net.Master.MasterCharacterResponseDto characterMaster = MasterDataCache.FindCharacter(gachaname);
				// Only rarity 4 plays symbol 2; rarities up to 3 and above 4 both play symbol 3.
				if(characterMaster.rarityId <= 3)
				{
					rare_movie = 3;
				}
				else
				{
					if(characterMaster.rarityId == 4)
					{
						rare_movie = 2;
					}
					else
					{
						rare_movie = 3;
					}
				}

				xfl.SetTexture( 0, Engine.ScrewSprite.GetImageName(characterMaster.id));

				xfl.SetTexture(12, "anywhay/blankpanel");
				xfl.SetTexture( 1, "anywhay/blankpanel");
				xfl.SetTexture( 2, "anywhay/blankpanel");

				if(scMode == MODE.FRIEND)
				{
					xfl.SetTexture(3, "gasya/gasya_friend_bg");
				}
				if(scMode == MODE.RARE)
				{
					xfl.SetTexture(3, "gasya/gasya_rea_bg");
				}
				if(scMode == MODE.TICKET)
				{
					xfl.SetTexture(3, "gasya/gasya_rea_bg");
				}

				if(scMode == MODE.FRIEND)
				{
					if(0 == selectedWindow)
					{
						xfl.SetTexture(4, "gasya/box_friend_01");
					}
					else if(1 == selectedWindow)
					{
						xfl.SetTexture(4, "gasya/box_dec_01");
					}
				}
				if(scMode == MODE.RARE)
				{
					xfl.SetTexture(4, "gasya/box_rea_01");
				}
				if(scMode == MODE.TICKET)
				{
					xfl.SetTexture(4, "gasya/box_rea_01");
				}
				if(scMode == MODE.SEAL)
				{
					xfl.SetTexture(4, "gasya/box_dec_01");
				}

				if(scMode == MODE.FRIEND)
				{
					xfl.SetTexture(5, "gasya/box_friend_02");
				}
				// Slot 5 first follows selectedWindow whatever the mode (window 0 friend box,
				// window 1 decoration box); RARE, TICKET and SEAL then override it, so a rare draw
				// from window 2 ends on box_rea_02.
				if(0 == selectedWindow)
				{
					xfl.SetTexture(5, "gasya/box_friend_02");
				}
				else	if(1 == selectedWindow)
				{
					xfl.SetTexture(5, "gasya/box_dec_02");
				}
				if(scMode == MODE.RARE)
				{
					xfl.SetTexture(5, "gasya/box_rea_02");
				}
				if(scMode == MODE.TICKET)
				{
					xfl.SetTexture(5, "gasya/box_rea_02");
				}
				if(scMode == MODE.SEAL)
				{
					xfl.SetTexture(5, "gasya/box_dec_02");
				}

				// The rarity label is built from the id, so rarity 4 loads gasya/get_rea4, and
				// slot 9 below then uses get_kitty3.
				xfl.SetTexture( 6, "gasya/get_rea"+characterMaster.rarityId);

				if(isNewKitty)
				{
					xfl.SetTexture( 7, "gasya/txt_new");
				}
				else
				{
					xfl.SetTexture( 7, "anywhay/blankpanel");
				}
				xfl.SetTexture( 8, "screw/"+GetPrizeItemId());

				// Rarities below 3 use get_kitty1, rarity 3 uses get_kitty2, and higher ones use
				// get_kitty3; only the first two also blank slot 11.
				if(characterMaster.rarityId < 3)
				{
					xfl.SetTexture( 9, "gasya/get_kitty1");
					xfl.SetTexture(11, "anywhay/blankpanel");
				}
				else if(characterMaster.rarityId < 4)
				{
					xfl.SetTexture( 9, "gasya/get_kitty2");
					xfl.SetTexture(11, "anywhay/blankpanel");
				}
				else
				{
					xfl.SetTexture( 9, "gasya/get_kitty3");
				}
			}
			else
			{
				// Item prizes play symbol 1. Category 8 draws from the item sheet into slot 12,
				// category 11 puts the seal thumbnail in slot 0 and category 13 puts the wallpaper
				// in slot 12, with the other slot blanked. item is kept for ShowItemDetail.
				rare_movie = 1;

				item = MasterDataCache.Item(gachaname);
				if(item.itemCategoryId == 8)//Item
				{
					xfl.SetTexture(0, "anywhay/blankpanel");
					xfl.SetTextureFromSheet(12, "item/item", item.imageName);
				}
				else if(item.itemCategoryId == 11)//Seal
				{
					xfl.SetTexture(12, "anywhay/blankpanel");
					xfl.SetTexture(0 , "sealthumbnail/" + item.imageName);
				}
				else if(item.itemCategoryId == 13)//Back
				{
					xfl.SetTexture(0, "anywhay/blankpanel");
					xfl.SetTexture(12 , "wallpaperthumbnail/" + item.imageName);
				}

				xfl.SetTexture( 1, "anywhay/blankpanel");
				xfl.SetTexture( 2, "anywhay/blankpanel");

				if(scMode == MODE.FRIEND)
				{
					xfl.SetTexture(3, "gasya/gasya_friend_bg");
				}
				if(scMode == MODE.RARE)
				{
					xfl.SetTexture(3, "gasya/gasya_rea_bg");
				}
				if(scMode == MODE.TICKET)
				{
					xfl.SetTexture(3, "gasya/gasya_rea_bg");
				}

				if(scMode == MODE.FRIEND)
				{
					if(0 == selectedWindow)
					{
						xfl.SetTexture(4, "gasya/box_friend_01");
					}
					else if(1 == selectedWindow)
					{
						xfl.SetTexture(4, "gasya/box_dec_01");
					}
				}
				if(scMode == MODE.RARE)
				{
					xfl.SetTexture(4, "gasya/box_rea_01");
				}
				if(scMode == MODE.TICKET)
				{
					xfl.SetTexture(4, "gasya/box_rea_01");
				}
				if(scMode == MODE.SEAL)
				{
					xfl.SetTexture(4, "gasya/box_dec_01");
				}

				if(scMode == MODE.FRIEND)
				{
					if(0 == selectedWindow)
					{
						xfl.SetTexture(5, "gasya/box_friend_02");
					}
					else if(1 == selectedWindow)
					{
						xfl.SetTexture(5, "gasya/box_dec_02");
					}
				}
				if(scMode == MODE.RARE)
				{
					xfl.SetTexture(5, "gasya/box_rea_02");
				}
				if(scMode == MODE.TICKET)
				{
					xfl.SetTexture(5, "gasya/box_rea_02");
				}
				if(scMode == MODE.SEAL)
				{
					xfl.SetTexture(5, "gasya/box_dec_02");
				}

				xfl.SetTexture(6, "gasya/get_item");
				xfl.SetTexture(7, "blank");
				xfl.SetTexture(8, "anywhay/blankpanel");
				xfl.SetTexture(9, "gasya/get_item_txt");
				xfl.SetTexture(11, "anywhay/blankpanel");
			}
		}

		/// <summary>
		/// Returns the first character id from the task for the current mode, or the first item id
		/// when the character list is empty, and sets isItemResult and isNewKitty to match; a new
		/// character also advances the collection achievement counter.
		/// </summary>
		private int ReadGachaResult ()
		{
			int gachaname = 0;
			isNewKitty = false;
			if(scMode == MODE.FRIEND)
			{
				if(connect_fr.GetCharacters().Count > 0)
				{
					isItemResult = false;
					gachaname = connect_fr.GetCharacters()[0].characterId;
					isNewKitty = connect_fr.GetCharacters()[0].newFlag;
				}
				else
				{
					// If the friend draw returned neither a character nor a non-null first item,
					// the id stays 0.
					isItemResult = true;
					//なんか空っぽの時あるよね
					//予備データ
					if(connect_fr.GetItems()[0] != null)
					{
						gachaname = connect_fr.GetItems()[0].itemId;
					}
				}
			}
			else if(scMode == MODE.RARE)
			{
				if(connect_ra.GetCharacters().Count > 0)
				{
					isItemResult = false;
					gachaname = connect_ra.GetCharacters()[0].characterId;
					isNewKitty = connect_ra.GetCharacters()[0].newFlag;
				}
				else
				{
					isItemResult = true;
					gachaname = connect_ra.GetItems()[0].itemId;
				}
			}
			else if(scMode == MODE.TICKET)
			{
				if(connect_ti.GetKittys().Count > 0)
				{
					isItemResult = false;
					gachaname = connect_ti.GetKittys()[0].characterId;
					isNewKitty = connect_ti.GetKittys()[0].newFlag;
				}
				else
				{
					isItemResult = true;
					gachaname = connect_ti.GetItems()[0].itemId;
				}
			}if(isNewKitty)
			{
				Achievements.Counter++;
				Achievements.UnlockByProgress(Achievements.AchievementType.Collection, Achievements.Counter);	//仲良し登場
			}
			return gachaname;
		}

		/// <summary>
		/// Returns a fixed id, which makes slot 8 of the effect load screw/2001.
		/// </summary>
		private static int GetPrizeItemId ()
		{
			int prize_item_id = 2001;
			return prize_item_id;
		}

		/// <summary>
		/// Advances the effect by stage. In stage 0, frame 18 loops back to 0 until a tap before
		/// frame 21 jumps to 21; for example, a tap at frame 10 jumps to 21, and the sound plays at
		/// frame 32. A quick tap after frame 29 skips straight to stage 4.
		/// </summary>
		private void gacha_effect_update()
		{
			if(xfl_movie == 0)
			{
				//出現
				if(xfl.Frame == 18)
				{
					xfl.Frame = 0;
				}

				if(xfl.Frame == 32)
				{
					Sound.QueueSe(8);
				}

				// When the opening symbol finishes, the rarity or item symbol starts from frame 0
				// with its sound.
				if(xfl.IsSymbolFinished(xfl_movie))
				{
					xfl.Frame = 0;
					xfl_movie = rare_movie;
					Sound.QueueSe(15);
				}

				if(TouchManager.GetFirstTouch().IsTapped() && xfl.Frame < 21)
				{
					xfl.Frame = 21;
					Sound.QueueSe(1);
				}
				else if(TouchManager.GetFirstTouch().IsQuickTap(36) && xfl.Frame > 29)
				{
					//次へ
					xfl.Frame = 0;
					xfl_movie = 4;
				}
			}
			else if(xfl_movie == 1 || xfl_movie == 2 || xfl_movie == 3)
			{
				// Stages 1 to 3 end on their own finish or on a quick tap, and both lead to the
				// wait stage 4.
				if(xfl.IsSymbolFinished(xfl_movie))
				{
					xfl.Frame = 0;
					xfl_movie = 4;
				}

				if(TouchManager.GetFirstTouch().IsQuickTap(36))
				{
					xfl.Frame = 0;
					xfl_movie = 4;
				}

			}
			else if(xfl_movie == 4)
			{
				//wait time loop
				waitCounter++;
				// After more than 30 frames in stage 4, a quick tap restores the footer, frees the
				// effect textures and moves to the result.
				if(waitCounter > 30 && TouchManager.GetFirstTouch().IsQuickTap(36))
				{
					waitCounter = 0;
					FooterScreen.GetInstance().IsVisibleBelow = true;

					xfl.DisposeTextures();
					xfl = null;

					gacha_result_start();
				}
			}
		}

		/// <summary>
		/// Goes straight to status_start, so the effect ends in STATUS or ItemResult.
		/// </summary>
		private void gacha_result_start()
		{
			status_start();
		}

		/// <summary>
		/// Counts cou down to 0.
		/// </summary>
		private void gacha_result_update()
		{
			if (cou > 0)
			{
				cou--;
			}
		}

		/// <summary>
		/// Shows the footer and queues the character or item view; cou = 1 makes the next handler
		/// run its setup once.
		/// </summary>
		private void status_start()
		{
			FooterScreen.GetInstance().SetFooterVisible(true);
			
			if(isItemResult)
			{
				ChangeState(STATE.ItemResult);
				cou = 1;
			}
			else
			{
				ChangeState(STATE.STATUS);
				cou = 1;
			}
		}

		/// <summary>
		/// On the frame cou is 1, pushes a KittyDetailScreen for the first drawn character; it then
		/// waits until that screen is no longer active before running the tutorial step and
		/// returning to the top menu.
		/// </summary>
		private void status_update()
		{
			if(cou > 0)
			{
				switch(cou)
				{
				case 1:
					FooterScreen.GetInstance().SetBackButtonVisible(true);
					if(scMode == MODE.FRIEND)
					{
						if(connect_fr.GetCharacters().Count > 0)
						{
							detailScreen = new KittyDetailScreen(connect_fr.GetCharacters()[0]);
							Manager.AddScreen(detailScreen);
						}
					}
					else if(scMode == MODE.RARE)
					{
						if(connect_ra.GetCharacters().Count > 0)
						{
							detailScreen = new KittyDetailScreen(connect_ra.GetCharacters()[0]);
							Manager.AddScreen(detailScreen);
						}
					}
					else if(scMode == MODE.TICKET)
					{
						if(connect_ti.GetKittys().Count > 0)
						{
							detailScreen = new KittyDetailScreen(connect_ti.GetKittys()[0]);
							Manager.AddScreen(detailScreen);
						}
					}
					break;
				default:
					break;
				}

				cou--;
			}
			else
			{
				// STATUS is reached only when isItemResult is false, which ReadGachaResult sets
				// only when the character list has an entry, so detailScreen is assigned by this
				// point.
				if(!detailScreen.IsActive)
				{
					Tutorial.Run();
					gacha_top();
				}
			}
		}

		/// <summary>
		/// Popup slots indexed by role (window, buttons, texts, icon, OK); each popup fills a
		/// subset, and ClosePopupSprites removes all 20 entries.
		/// </summary>
		private readonly Sprite[] popupSprites = new Sprite[20];

		/// <summary>
		/// Builds the item detail once, on the frame cou is 1.
		/// </summary>
		private void itemst_update()
		{
			if(cou > 0)
			{
				if(cou == 1)
				{
					ShowItemDetail();
				}
				cou--;
			}
		}

		/// <summary>
		/// Repeats the three capacity checks from frame 0, since a draw can fill a box. Otherwise
		/// it resets scMode to TOP, shows the footer, hides the support button and queues NONE,
		/// which rebuilds the menu on the next Update.
		/// </summary>
		private void gacha_top()
		{
			if(GameState.GetCharacterCount() >= GameState.user.user.characterBox)
			{
				stat = STATE.BoxFull;
				dlg = new PopupDialog(PopupDialog.DialogType.Synthesis, "common/popupwindow_02").SetLocalizedText("KITTY_BOX_FULL");
				SpriteGroup.Add(dlg);
			}
			else if(GameState.CountCategory8Items() >= GameState.user.user.characterBox)
			{
				stat = STATE.BoxFull;
				dlg = new PopupDialog(PopupDialog.DialogType.Synthesis, "common/popupwindow_02").SetLocalizedText("ITEM_BOX_FULL");
				SpriteGroup.Add(dlg);
			}
			else if(GameState.CountSealItems() >= GameState.user.user.characterBox)
			{
				stat = STATE.BoxFull;
				dlg = new PopupDialog(PopupDialog.DialogType.Synthesis, "common/popupwindow_02").SetLocalizedText("ITEM_BOX_FULL");
				SpriteGroup.Add(dlg);
			}
			else
			{
				scMode = MODE.TOP;
				FooterScreen.GetInstance().SetFooterVisible(true);
				ChangeState(STATE.NONE);
				supportButton.visible = false;
			}
		}

		/// <summary>
		/// Handles the box-full dialog buttons: GOUSEI opens the mix screen, SELL the exchange
		/// screen and Expansion the box screen, each clearing the hint and exiting. It returns true
		/// whenever a dialog exists, pressed or not.
		/// </summary>
		public  bool HandleMessageBoxButtons(Engine.TouchPoint tl, PopupDialog msgbox_)
		{
			if(msgbox_ != null)
			{
				if(msgbox_.IsButtonPressed(PopupDialog.Button.GOUSEI))
				{
					Sound.QueueSe(1);
					Manager.AddScreen(new KittyMixScreen());
					FooterScreen.GetInstance().SetHintFormatted(false, string.Empty);
					ExitScreen();
				}
				if(msgbox_.IsButtonPressed(PopupDialog.Button.SELL))
				{
					Sound.QueueSe(1);
					Manager.AddScreen(new ExchangeScreen());
					FooterScreen.GetInstance().SetHintFormatted(false, string.Empty);
					ExitScreen();
				}
				if(msgbox_.IsButtonPressed(PopupDialog.Button.Expansion))
				{
					Sound.QueueSe(1);
					Manager.AddScreen(new KittyBoxScene2());
					FooterScreen.GetInstance().SetHintFormatted(false, string.Empty);
					ExitScreen();
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Indexed like the start buttons; index 2 is the rare window, replaced by a blank sprite
		/// outside Japanese builds.
		/// </summary>
		private readonly Sprite[] gachaWindows = new Sprite[3];
		private readonly Sprite[] gachaBanners = new Sprite[3];

		private void UpdateWindowVisibility()
		{
		}

		private void HideWindow()
		{
		}

		/// <summary>
		/// Lays out the item window around the origin: the description at (-186, -4), an 80x80 icon
		/// at (-146, -68) chosen by category, the name at (-100, -85), and the OK button at (0, 96)
		/// on top.
		/// </summary>
		private void ShowItemDetail()
		{
			int num = 0;
			int num2 = 0;
			float num3 = 1f;

			popupSprites[0] = SpriteGroup.AddSprite("kittybox/item_detailwindow", 0, 0).Move(num, num2).SetLayer(num3);
			popupSprites[1] = SpriteGroup.AddText(item.description, 0, 0).SetOrigin(Sprite.Anchor.TopLeft).Move(num - 144 - 42, num2 - 4).SetScale(0.8f).SetLayer(num3 + 0.01f);

			if(item.itemCategoryId == 8)//Item
			{
				popupSprites[4] = SpriteGroup.Add(GameState.GetItemSprite(item.id, 0, 0, 0, 0)).Move(num - 100 - 46, num2 - 68).SetLayer(num3 + 0.03f).SetSize(80, 80);
			}
			else if(item.itemCategoryId == 11)//Seal
			{
				popupSprites[4] = SpriteGroup.AddSprite("sealthumbnail/" + item.imageName, 0, 0).Move(num - 100 - 46, num2 - 68).SetLayer(num3 + 0.03f).SetSize(80, 80);
			}
			else if(item.itemCategoryId == 13)//Back
			{
				popupSprites[4] = SpriteGroup.AddSprite("wallpaperthumbnail/" + item.imageName, 0, 0).Move(num - 100 - 46, num2 - 68).SetLayer(num3 + 0.03f).SetSize(80, 80);
			}

			popupSprites[6] = SpriteGroup.AddText(item.name, 0, 0).SetOrigin(Sprite.Anchor.MiddleLeft).Move(num - 50 - 50, num2 - 85).SetScale(0.8f).SetColor(new Color(194,255,140)).SetLayer(num3 + 0.01f);

			popupSprites[9] = SpriteGroup.AddSprite("common/button_ok", 0, 0).Move(num, num2 + 96).SetLayer(num3 + 0.5f).SetName("btn_ok").SetButton(true);

			ClearTopMenu();
		}

		private void ClearTopMenu()
		{
			for(int i = 0; i < 3; i++)
			{
				SpriteGroup.Remove(startButtons[i]);
				SpriteGroup.Remove(fullViewButtons[i]);
				SpriteGroup.Remove(topSprites[i]);
				startButtons[i] = null;
				fullViewButtons[i] = null;
				topSprites[i] = null;
			}
		}

		/// <summary>
		/// Builds the rare popup with the gems button at x -80 and the ticket button at x +80. The
		/// gems button is darkened while locked and the ticket button flashes during the tutorial.
		/// stat becomes PurchaseSelect at once.
		/// </summary>
		private void ShowRarePopup()
		{
			//手動のためアニメ外す
			if (Tutorial.CanRunTutorial() == true)
			{
				Anime.Clear();
			}

			FooterScreen.GetInstance().SetBackButtonVisible(true);

			int num = 0;
			int num2 = 0;
			float num3 = 1f;

			popupSprites[0] = SpriteGroup.AddSprite("common/popupwindow_02", 0, 0).Move(num, num2).SetLayer(num3);
			popupSprites[1] = SpriteGroup.AddSprite("gasha/btn_gems", 0, 0).Move(num - 80, num2 + 102).SetName("btn_gems").SetLayer(num3 + 0.01f).SetButton(true);
			popupSprites[2] = SpriteGroup.AddSprite("gasha/btn_ticket", 0, 0).Move(num + 80, num2 + 102).SetName("btn_ticket").SetLayer(num3 + 0.01f).SetButton(true);

			if(isLocked == true)
			{
				popupSprites[1].SetColor(Color.DarkGray);
			}
			if(Tutorial.CanRunTutorial())
			{
				Anime.Add(popupSprites[2], new Anime.無限(new Anime.ColorFlash(15, Color.White), new Anime.ColorFlash(15, Color.Black)));
			}

			popupSprites[3] = SpriteGroup.AddText(GameState.TextProvider.GetText("GACHA_RARE_TEXT"), 0, 0).SetOrigin(Sprite.Anchor.TopLeft).Move(num - 124, num2 - 112).SetScale(0.8f).SetLayer(num3 + 0.01f);
			// Shows the gacha 2 cost against chargeMoney and, on the next line, the ticket count
			// from CountItemsId7.
			popupSprites[4] = SpriteGroup.AddText(GameState.TextProvider.GetText(GameState.WWTicketString("GACHA_RARE"), MasterDataCache.FindGacha(2).amount, GameState.user.user.chargeMoney), 0, 0).SetOrigin(Sprite.Anchor.TopLeft).Move(num - 64 - 30, num2 - 42 - 5).SetScale(0.8f).SetColor(new Color(111,190,248)).SetLayer(num3 + 0.01f);
			popupSprites[5] = SpriteGroup.AddText(GameState.TextProvider.GetText("GACHA_RARE_TICKET", new object[] { GameState.CountItemsId7() }), 0, 0).SetOrigin(Sprite.Anchor.TopLeft).Move(num - 64 - 30, num2 + 8).SetScale(0.8f).SetColor(new Color(142,253,170)).SetLayer(num3 + 0.01f);

			stat = STATE.PurchaseSelect;
			// The support button appears only in Japanese builds; ClosePopupSprites and gacha_top
			// hide it again.
			if(Engine.Environment.IsJapanese())
			{
				supportButton.visible = true;
			}
			ClearTopMenu();
		}

		/// <summary>
		/// Window 1 shows GACHA_FRIEND3 with the gacha 4 cost; any other window shows GACHA_FRIEND1
		/// with the gacha 1 cost, both beside the user's friend points.
		/// </summary>
		private void ShowFriendPopup()
		{
			FooterScreen.GetInstance().SetBackButtonVisible(true);

			int num = 0;
			int num2 = 0;
			float num3 = 1f;

			popupSprites[0] = SpriteGroup.AddSprite("common/popupwindow_02", 0, 0).Move(num, num2).SetLayer(num3);
			popupSprites[1] = SpriteGroup.AddSprite("gasha/btn_friend_point_p", 0, 0).Move(num, num2 + 102).SetName("btn_friend_point").SetLayer(num3 + 0.01f).SetButton(true);

			string text = "GACHA_FRIEND1";
			if(1 == selectedWindow)
			{
				text = "GACHA_FRIEND3";
			}
			popupSprites[3] = SpriteGroup.AddText(GameState.TextProvider.GetText(text), 0, 0).SetOrigin(Sprite.Anchor.TopLeft).Move(num - 144, num2 - 112).SetScale(0.8f).SetLayer(num3 + 0.01f);
			if(1 == selectedWindow)
			{
				popupSprites[4] = SpriteGroup.AddText(GameState.TextProvider.GetText("GACHA_FRIEND2", new object[] { MasterDataCache.FindGacha(4).amount, GameState.user.userFriendPoint.friendPoint }), 0, 0).SetOrigin(Sprite.Anchor.TopLeft).Move(num - 90 - 50, num2 - 42).SetScale(0.8f).SetColor(new Color(245,90,151)).SetLayer(num3 + 0.01f);
			}
			else
			{
				popupSprites[4] = SpriteGroup.AddText(GameState.TextProvider.GetText("GACHA_FRIEND2", new object[] { MasterDataCache.FindGacha(1).amount, GameState.user.userFriendPoint.friendPoint }), 0, 0).SetOrigin(Sprite.Anchor.TopLeft).Move(num - 90 - 50, num2 - 42).SetScale(0.8f).SetColor(new Color(245,90,151)).SetLayer(num3 + 0.01f);

			}

			stat = STATE.FRIEND;
			supportButton.visible = false;
			ClearTopMenu();
		}

		/// <summary>
		/// Removes every popup slot, hides the back button and the support button; the array
		/// entries are left as they are.
		/// </summary>
		private void ClosePopupSprites()
		{
			FooterScreen.GetInstance().SetBackButtonVisible(false);

			for(int i = 0; i < popupSprites.Length; i++)
			{
				SpriteGroup.Remove(popupSprites[i]);
			}
			supportButton.visible = false;
		}

		/// <summary>
		/// Sets scMode to RARE before checking, so a later confirm or retry uses the rare task. If
		/// chargeMoney is below the gacha 2 cost (for example 30 against 50), a message offers the
		/// market; if payment is disabled, NOT_PAYMENT is shown instead.
		/// </summary>
		private void StartRareGacha()
		{
			scMode = MODE.RARE;

			if(GameState.user.user.chargeMoney < MasterDataCache.FindGacha(2).amount)
			{
				msgbox = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02").SetLocalizedText(GameState.WWTicketString("MARKET_31"));
				openMarketOnClose = true;
			}
			else if(!GameState.gameConfigResponseDto.paymentExecuteFlag)
			{
				msgbox = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02").SetLocalizedText("NOT_PAYMENT");
			}
			else
			{
				connect_start();
			}
		}

		/// <summary>
		/// A ticket draw needs at least one item counted by CountItemsId7; otherwise
		/// TICKET_NOT_ENOUGH is shown.
		/// </summary>
		private void StartTicketGacha()
		{
			scMode = MODE.TICKET;

			if(GameState.CountItemsId7() < 1)
			{
				msgbox = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02").SetLocalizedText("TICKET_NOT_ENOUGH");
			}
			else
			{
				connect_start();
			}
		}

		private void StartFriendGacha()
		{
			scMode = MODE.FRIEND;

			// The cost checked is that of the gacha connect_start draws: 1 for window 0, else 4.
			int gachaId = (0 == selectedWindow) ? 1 : 4;
			// With a cost of 200 and 150 points, FRIEND_POINT_LACK is shown with 200 and 150, and
			// no request starts.
			if(GameState.user.userFriendPoint.friendPoint < MasterDataCache.FindGacha(gachaId).amount)
			{
				msgbox = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02").SetLocalizedText("FRIEND_POINT_LACK", MasterDataCache.FindGacha(gachaId).amount, GameState.user.userFriendPoint.friendPoint);
			}
			else
			{
				connect_start();
			}
		}

		private  bool disposed;

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Managed cleanup runs only on an explicit Dispose; the disposed flag makes any repeated
		/// call do nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					if (null != loadingScreen)
					{
						loadingScreen.Dispose();
					}
				}

				disposed = true;
			}
		}

		~GachaScreen()
		{
			// The finalizer path only sets the flag and touches no other object.
			Dispose(false);
		}

		/// <summary>
		/// Shortage message shown over the friend or purchase popup; it is drawn by Draw and
		/// handled by the FRIEND and PurchaseSelect touch branches.
		/// </summary>
		private PopupDialog msgbox;
		private bool openMarketOnClose;

		/// <summary>
		/// Box-full, confirm and error dialog; it is added to SpriteGroup, and HandleTouch checks
		/// it before any state.
		/// </summary>
		private PopupDialog dlg;
		private bool showConfirmDialog;

		/// <summary>
		/// Detail screen pushed by status_update; STATUS returns to the top menu once it is no
		/// longer active.
		/// </summary>
		private KittyDetailScreen detailScreen;

		private LoadingScreen loadingScreen;

		/// <summary>
		/// Item prize read in gacha_effect_start and shown by ShowItemDetail.
		/// </summary>
		private Net.Master.MasterItemResponseDto item;

		/// <summary>
		/// Friend-point draw task, built by connect_start with gacha id 1 or 4 and read by
		/// ReadGachaResult and status_update.
		/// </summary>
		private NormalGachaTask connect_fr;
		/// <summary>
		/// Rare draw task; its results are read through GetCharacters and GetItems.
		/// </summary>
		private RareGachaTask connect_ra;
		/// <summary>
		/// Ticket draw task; its characters come from GetKittys rather than GetCharacters.
		/// </summary>
		private RareGacha connect_ti;
	}
}
