/*
 * Runs one scrollable, paged list screen in five modes: friends, pending friend requests, helpers,
 * a present box of mail and yesterday's visitors. On load it starts a mode-specific request
 * through a LoadingScreen, polls it each frame, copies the reply into LevelRecord entries in
 * ktylst, sorts them and draws four ResultPanel cards per page. State moves only through
 * ChangeStat, which Update applies at the start of the next frame. Touches open a detail overlay,
 * change page or sort order, or close the screen. Closing leaves the result in SelectedAction and
 * SelectedKittyId for the caller.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Engine;

namespace App
{
	/// <summary>
	/// フレンドリストScreen
	/// </summary>
	class KittyBoxScene : TouchScreen
	{
		/// <summary>
		/// Screen modes passed to the constructor and kept in scMode; each picks a request, a card
		/// layout, a set of touch targets and a saved sort slot.
		/// </summary>
		public const int FRIEND_LIST = 0;
		public const int ModeApprove = 1;
		public const int ModeHelper = 2;
		public const int ModePresentBox = 3;
		public const int ModeVisitor = 4;

		/// <summary>
		/// Internal states held in stat; Update applies a new one only on the frame after
		/// ChangeStat asks for it.
		/// </summary>
		private const int StatIdle = 0;
		private const int StatConnectStart = 1;
		private const int StatConnect = 2;
		private const int StatList = 3;
		private const int StatStatus = 4;
		private const int StatDialog = 5;

		/// <summary>
		/// Levels at or above this value move the level label 15 units left to make room for a
		/// second digit.
		/// </summary>
		private const int LevelTwoDigits = 10;
		private const int DetailLeftX = -140;
		private const int DetailIconSize = 72;
		private const int DetailIconSmall = 52;
		private const int InfoColorRed = 104;
		private const int DetailTopY = -20;
		private const int StarSpacing = 22;
		private const int IconOffsetY = -15;
		private const int HeaderAreaY = -190;

		/// <summary>
		/// Values left in SelectedAction when the screen closes; ActionCancel marks a back-out or
		/// an empty list.
		/// </summary>
		public const int ActionCancel = -1;
		public const int ActionSelect = 0;
		public const int ActionApprove = 1;
		public const int ActionRefuse = 2;
		public const int ActionDelete = 3;
		public const int ActionReceive = 4;
		public const int ActionVisit = 5;
		public const int ActionClose = 6;

		private const int FavoriteIconOffsetY = 30;
		private const int ColumnOffsetX = 100;
		/// <summary>
		/// Cards per page; with two columns this gives two rows, and a card's list index is slot +
		/// currentPage * ItemsPerPage.
		/// </summary>
		private const int ItemsPerPage = 4;

		/// <summary>
		/// While true, Touch ignores input, except in present-box mode, where the message box check
		/// runs first.
		/// </summary>
		public bool IsTouchLocked;
		public bool IsListVisible;
		public int SelectedAction;
		public int SelectedKittyId;
		public int CurrentStatus;

		/// <summary>
		/// Mode chosen at construction; it is never changed afterward.
		/// </summary>
		private int scMode;
		private int stat;
		/// <summary>
		/// Set by ChangeStat and cleared by Update, which then copies nextStat into stat.
		/// </summary>
		private bool statChangeRequested;
		private int nextStat;
		private Sprite countLabelSprite;
		private Sprite countTextSprite;
		private Sprite sortButton;
		private Sprite sortText;
		/// <summary>
		/// Sort mode for every mode except the present box; it indexes sSort and is cycled by
		/// prm_sort_setnext.
		/// </summary>
		private SortMode prm_sort;
		/// <summary>
		/// Present-box filter index into sSort2: setup_pbox keeps every mail for 0, only status 1
		/// mails for 1 and only status 2 mails for 2.
		/// </summary>
		private int prm_sort2;
		/// <summary>
		/// Slot in SaveCache.sortNumberSave where this mode stores its sort choice; friend list and
		/// visitor modes share slot 7.
		/// </summary>
		private int sortSaveIndex;
		public PageIndicatorScreen pager;
		/// <summary>
		/// Number of cards drawn on the current page; RemovePageSprites and the row hit tests loop
		/// only this far.
		/// </summary>
		private int frspr_num;
		/// <summary>
		/// Entry whose detail overlay is open; the favorite and friend room buttons act on it.
		/// </summary>
		private LevelRecord pickuplst;
		private bool isPickupOpen;
		/// <summary>
		/// Id of the entry last opened or acted on; it is copied into SelectedKittyId when the
		/// screen closes with an action.
		/// </summary>
		private int look_id;
		private int currentPage;
		private PopupDialog dlg;
		/// <summary>
		/// Set by dlg_result so that Update builds and shows the OK popup on a later frame.
		/// </summary>
		private bool dialogPending;
		private string dialogMessage;
		private Callback dialogCallback;
		private PopupDialog msgbox;
		private LoadingScreen connector;

		public bool isPickup
		{
			get { return isPickupOpen; }
		}

		/// <summary>
		/// Sort label sprites indexed by the integer value of SortMode, so the order must match the
		/// enum.
		/// </summary>
		private readonly string[] sSort = new string[] { "kittybox/kittybox_sorttxt_favo", "kittybox/kittybox_sorttxt_playtime", "kittybox/kittybox_sorttxt_regist", "kittybox/kittybox_sorttxt_property", "kittybox/kittybox_sorttxt_attack", "kittybox/kittybox_sorttxt_special" };
		private readonly string[] sSort2 = new string[] { "kittybox/kittybox_sorttxt_all", "kittybox/kittybox_sorttxt_unreceived", "kittybox/kittybox_sorttxt_received" };
		private readonly List<LevelRecord> ktylst = new List<LevelRecord>();
		private readonly ResultPanel[] frspr = new ResultPanel[6];
		/// <summary>
		/// Fixed slots for the detail overlay; ShowDetail writes chosen indexes and CloseDetail
		/// removes all forty.
		/// </summary>
		private readonly Sprite[] detailSprites = new Sprite[40];
		/// <summary>
		/// Entry count the list is built from; each mode's setup recomputes it before the cards are
		/// drawn.
		/// </summary>
		private int numWin = 4;
		/// <summary>
		/// Makes Update redraw the current page once in helper mode, then it is cleared.
		/// </summary>
		private bool needsHelperRefresh = true;

		/// <summary>
		/// Reads the saved sort choice for the mode's slot; -1 in the cache means nothing has been
		/// saved yet and becomes 0. Any mode not listed keeps slot 0 and sort 0.
		/// </summary>
		public KittyBoxScene(int mode)
		{
			stat = StatIdle;
			statChangeRequested = false;
			// All six panels are created up front because ShowPage reuses them by slot instead of
			// allocating.
			for (int i = 0; i < 6; i++)
			{
				frspr[i] = new ResultPanel();
			}
			prm_sort = SortMode.PlayTime;
			scMode = mode;
			int sortNumber = 0;
			if (scMode == ModeHelper)
			{
				sortSaveIndex = 0;
				sortNumber = SaveCache.GetInstance().sortNumberSave[sortSaveIndex];
				if (sortNumber == -1)
				{
					sortNumber = 0;
				}
			}
			else if (scMode == ModePresentBox)
			{
				sortSaveIndex = 9;
				sortNumber = SaveCache.GetInstance().sortNumberSave[sortSaveIndex];
				if (sortNumber == -1)
				{
					sortNumber = 0;
				}
			}
			else if (scMode == FRIEND_LIST)
			{
				sortSaveIndex = 7;
				sortNumber = SaveCache.GetInstance().sortNumberSave[sortSaveIndex];
				if (sortNumber == -1)
				{
					sortNumber = 0;
				}
			}
			else if (scMode == ModeApprove)
			{
				sortSaveIndex = 8;
				sortNumber = SaveCache.GetInstance().sortNumberSave[sortSaveIndex];
				if (sortNumber == -1)
				{
					sortNumber = 0;
				}
			}
			else if (scMode == ModeVisitor)
			{
				sortSaveIndex = 7;
				sortNumber = SaveCache.GetInstance().sortNumberSave[sortSaveIndex];
				if (sortNumber == -1)
				{
					sortNumber = 0;
				}
			}
			// The saved number becomes the sort mode even in present-box mode, where it is also
			// copied into prm_sort2 below.
			prm_sort = (SortMode)sortNumber;
			IsListVisible = true;
			IsTouchLocked = false;
			// Moves past sort modes this mode does not offer; for example a friend list saved as
			// ORDER (2) comes out as PlayTime (0).
			adjust_sort_mode();
			if (scMode == ModePresentBox)
			{
				prm_sort2 = sortNumber;
			}
		}

		/// <summary>
		/// Registers the footer, hides its back button until the list is ready, starts the tutorial
		/// hook and then the data request.
		/// </summary>
		public override void LoadContent()
		{
			base.LoadContent();
			Manager.AddScreen(FooterScreen.CreateInstance(this));
			FooterScreen.GetInstance().SetBackButtonVisible(false);
			Tutorial.Begin(this);
			// Must come after the footer is added, because list_start can call
			// FooterScreen.GetInstance() right away in helper mode.
			connect_start();
		}

		public override void OnFirstFrame()
		{
			base.OnFirstFrame();
			// Raises the footer above this screen once it has been drawn for the first time.
			Manager.BringToFront(FooterScreen.CreateInstance(this));
		}

		public override void UnloadContent()
		{
			base.UnloadContent();
			Tutorial.ClearScene();
		}

		/// <summary>
		/// A pending state change is applied before anything else; the pending popup is built only
		/// on a frame that has no state change to apply.
		/// </summary>
		public override void Update(Microsoft.Xna.Framework.GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			if (statChangeRequested)
			{
				statChangeRequested = false;
				stat = nextStat;
				// The back button stays hidden while a request is being restarted, for example
				// after the error dialog.
				if (stat != StatIdle && stat == StatConnectStart)
				{
					FooterScreen.GetInstance().SetBackButtonVisible(false);
				}
			}
			else if (dialogPending)
			{
				// dlg_result has already set dlg; it is replaced here by the popup that actually
				// joins SpriteGroup, and the stored message is shown in it.
				dlg = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02");
				dlg.SetText(dialogMessage);
				SpriteGroup.Add(dlg);
				dialogPending = false;
			}
			// Redraws the helper page once, on the first update after load, through the same
			// remove-and-show path the pager uses.
			if (scMode == ModeHelper && needsHelperRefresh)
			{
				RemovePageSprites();
				int pageCount = CalcPageCount(numWin);
				ShowPage(currentPage, pageCount);
				needsHelperRefresh = false;
			}
			switch (stat)
			{
				// Moves on to polling the request, one frame after connect_start.
				case StatConnectStart:
					ChangeStat(StatConnect);
					break;
				case StatConnect:
					connect_update();
					break;
				case StatList:
					list_update();
					break;
				case StatStatus:
					status_update();
					break;
				case StatIdle:
					break;
				case StatDialog:
					break;
			}
			// The covered flag is always passed to the base as false, so the base update runs as
			// if nothing covered this screen.
			base.Update(gameTime, otherScreenHasFocus, false);
		}

		public override void Draw(Microsoft.Xna.Framework.GameTime gameTime)
		{
			// All sprites are drawn in one batch, with the message box drawn last so it sits over
			// the list.
			using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
			{
				SpriteGroup.Draw(Manager.SpriteBatch);
				if (msgbox != null)
				{
					msgbox.Draw(Manager.SpriteBatch);
				}
			}
		}

		/// <summary>
		/// In present-box mode a message box, if one exists, takes every touch. Otherwise a lock
		/// stops all input, and the rest is handled only for quick taps or while a resume is
		/// pending.
		/// </summary>
		public override void Touch(TouchPoint tl, int Count)
		{
			if (scMode == ModePresentBox && HandleMsgBoxButtons(tl, msgbox))
			{
				return;
			}
			if (IsTouchLocked)
			{
				return;
			}
			if (tl.IsQuickTap(36) || Engine.MainGame.GetInstance().ResumePending)
			{
				HandleTouch(tl);
			}
		}

		/// <summary>
		/// Handles touches in priority order: tutorial gating, back, the open dialog, the detail
		/// overlay, pager arrows, the sort button and then each mode's card buttons. Most branches
		/// return once they have acted.
		/// </summary>
		private void HandleTouch(TouchPoint tl)
		{
			int x = tl.GetX();
			int y = tl.GetY();
			// During tutorial wait states only one target is accepted: the first card for one
			// state, the Select button for another. Any other tutorial script swallows the touch.
			if (Tutorial.CanRunTutorial())
			{
				if (Tutorial.GetWaitState() == 37848)
				{
					if (!frspr[0].win.Hit(TouchManager.GetFirstTouch(), true))
					{
						TouchManager.ReleaseTouch();
						return;
					}
				}
				else if (Tutorial.GetWaitState() == 15745)
				{
					if (!SpriteGroup.Search("pickupButtonSelect").Hit(TouchManager.GetFirstTouch(), true))
					{
						TouchManager.ReleaseTouch();
						return;
					}
				}
				else if (Tutorial.HasScript())
				{
					return;
				}
			}
			// Back is either a pending resume or a blocked touch above HeaderAreaY; it closes the
			// detail first and otherwise tears down the list and cancels the screen.
			if (Engine.MainGame.GetInstance().ResumePending || (y < HeaderAreaY && FooterScreen.GetInstance().IsTouchBlocked(tl)))
			{
				Sound.QueueSe(2);
				if (isPickupOpen)
				{
					Sound.QueueSe(2);
					CloseDetail();
					return;
				}
				if (stat == StatList)
				{
					Sound.QueueSe(2);
					RemoveHeader();
					RemoveList();
					cancel();
					return;
				}
			}
			// While a popup is open it takes every touch. Only OK, or a resume, removes it, and
			// the stored callback runs only in StatDialog, such as connect_start for a retry or
			// cancel for an empty list.
			if (dlg != null)
			{
				if (Engine.MainGame.GetInstance().ResumePending || dlg.IsButtonPressed(PopupDialog.Button.OK))
				{
					SpriteGroup.Remove(dlg);
					dlg = null;
					if (stat == StatDialog)
					{
						dialogCallback.Invoke();
					}
				}
				return;
			}
			// Idle and any state other than StatList take no touches.
			if (stat == StatIdle)
			{
				return;
			}
			if (stat != StatList)
			{
				return;
			}
			// While the overlay is open, only its named buttons respond and the touch never
			// reaches the list beneath.
			if (isPickupOpen)
			{
				Sprite button = SpriteGroup.Search("pickupButtonBack");
				if (button != null && button.Hit((float)x, (float)y))
				{
					CloseDetail();
					Sound.QueueSe(2);
					return;
				}
				button = SpriteGroup.Search("pickupButtonSelect");
				if (button != null && button.Hit((float)x, (float)y))
				{
					// Selecting during the matching tutorial wait state closes the tutorial popup
					// and stores 18 in GameState.IntSlotB before the screen closes.
					if (Tutorial.CanRunTutorial() && Tutorial.GetWaitState() == 15745)
					{
						Tutorial.ClosePopup();
						GameState.IntSlotB = 18;
					}
					Sound.QueueSe(1);
					CloseDetail();
					RemoveList();
					RemoveHeader();
					Close();
					// The result is set after Close, so the caller sees ActionSelect with the
					// chosen id.
					SelectedAction = ActionSelect;
					SelectedKittyId = look_id;
					return;
				}
				button = SpriteGroup.Search("pickupFavoriteButton");
				if (button != null && button.Hit((float)x, (float)y))
				{
					Sound.QueueSe(1);
					CloseDetail();
					// The overlay closes first, then SetFavorite redraws the page so the favorite
					// badge matches the new value.
					if (pickuplst.fav)
					{
						SetFavorite(pickuplst, false);
						return;
					}
					SetFavorite(pickuplst, true);
					return;
				}
				button = SpriteGroup.Search("pickupButtonDelete");
				if (button != null && button.Hit((float)x, (float)y))
				{
					// A favorite cannot be deleted; the tap plays sound 3 and leaves the overlay
					// open.
					if (!pickuplst.fav)
					{
						Sound.QueueSe(1);
						CloseDetail();
						RemoveList();
						RemoveHeader();
						Close();
						SelectedAction = ActionDelete;
						SelectedKittyId = look_id;
						return;
					}
					Sound.QueueSe(3);
					return;
				}
				button = SpriteGroup.Search("pickupButtonFriend");
				if (button != null && button.Hit((float)x, (float)y))
				{
					// Opens the friend room for the entry's id through a LoadingScreen. This
					// screen stays open and the overlay stays up.
					Screens.LoadingScreen.Load(Manager, true, null, new Screens.GameScreen[] { new FriendRoomScene(pickuplst.id) });
				}
				return;
			}
			if (pager != null)
			{
				// Left arrow: at page 0 the page is held at 0 and the tap ends with no redraw.
				// Otherwise the pager and cards are redrawn for the new page.
				if (pager.arrowSprites[0].Hit(tl, true))
				{
					pager.page--;
					if (pager.page < 0)
					{
						pager.page = 0;
						return;
					}
					Sound.QueueSe(1);
					pager.LayoutPager(pager.page);
					RemovePageSprites();
					ShowPage(pager.page, pager.pageCount);
				}
				// Right arrow: clamps to pageCount - 1 the same way; for example with three pages,
				// tapping on page 2 leaves it at 2.
				if (pager.arrowSprites[1].Hit(tl, true))
				{
					pager.page++;
					if (pager.page >= pager.pageCount)
					{
						pager.page = pager.pageCount - 1;
						return;
					}
					Sound.QueueSe(1);
					pager.LayoutPager(pager.page);
					RemovePageSprites();
					ShowPage(pager.page, pager.pageCount);
				}
			}
			// A sort tap does not return, so the same point is then tested against the freshly
			// drawn cards below.
			if (sortButton != null && sortButton.Hit((float)x, (float)y))
			{
				if (scMode != ModePresentBox)
				{
					// Advances the sort, skips modes this screen does not allow, rebuilds the
					// label and re-sorts. It then redraws the pager's current page, or page 0 when
					// there is no pager, and saves the choice.
					prm_sort_setnext();
					adjust_sort_mode();
					SpriteGroup.Remove(sortText);
					sort_mode_remake();
					RemovePageSprites();
					sort_kitty_list(prm_sort);
					if (pager != null)
					{
						ShowPage(pager.page, pager.pageCount);
					}
					else
					{
						ShowPage(0, 0);
					}
					SaveCache.GetInstance().sortNumberSave[sortSaveIndex] = (int)prm_sort;
					SaveCache.Save();
				}
				else
				{
					// Cycles the filter 0, 1, 2, 0. setup_pbox rebuilds the list and pager from
					// page 0 because the filtered count can change.
					prm_sort2++;
					prm_sort2 %= sSort2.Length;
					GameState.IntSlotD = prm_sort2;
					SpriteGroup.Remove(sortText);
					sort_mode_remake2();
					RemovePageSprites();
					setup_pbox();
					SaveCache.GetInstance().sortNumberSave[sortSaveIndex] = prm_sort2;
					SaveCache.Save();
				}
				Sound.QueueSe(1);
			}
			// Each of these mode blocks ends with return, so a tap handled by one mode never
			// reaches another.
			if (scMode == FRIEND_LIST)
			{
				for (int d = 0; d < frspr_num; d++)
				{
					if (frspr[d] != null && frspr[d].win.Hit((float)x, (float)y))
					{
						Console.WriteLine("＠フレンドリストウィンドウ" + d + " タッチ", d);
						// The card slot maps to a list index through the page; for example slot 1
						// on page 2 is ktylst[9].
						pickuplst = ktylst[d + currentPage * ItemsPerPage];
						CurrentStatus = pickuplst.status;
						// idx equals the list position once sort_kitty_list has renumbered it, so
						// ShowDetail reads the same entry that was tapped.
						ShowDetail(ktylst[d + currentPage * ItemsPerPage].idx);
						Sound.QueueSe(1);
						return;
					}
				}
				return;
			}
			if (scMode == ModeHelper)
			{
				for (int e = 0; e < frspr_num; e++)
				{
					if (frspr[e] != null && frspr[e].win.Hit((float)x, (float)y))
					{
						// In the helper tutorial only the first card may be opened, and doing so
						// closes the tutorial popup.
						if (Tutorial.CanRunTutorial() && Tutorial.GetWaitState() == 37848)
						{
							if (e != 0)
							{
								return;
							}
							Tutorial.ClosePopup();
						}
						Console.WriteLine("フレンドリストウィンドウ" + e + " タッチ", e);
						pickuplst = ktylst[e + currentPage * ItemsPerPage];
						CurrentStatus = pickuplst.status;
						ShowDetail(pickuplst.idx);
						Sound.QueueSe(1);
						return;
					}
				}
				return;
			}
			if (scMode == ModeApprove)
			{
				for (int f = 0; f < frspr_num; f++)
				{
					if (frspr[f] != null)
					{
						// Decoration2 and Decoration3 hold the approve and refuse buttons that
						// ShowPage draws in approve mode; either one closes the screen with that
						// action and the entry's id.
						if (frspr[f].Decoration2.Hit((float)x, (float)y))
						{
							look_id = ktylst[f + currentPage * ItemsPerPage].id;
							RemoveList();
							RemoveHeader();
							Close();
							SelectedAction = ActionApprove;
							SelectedKittyId = look_id;
							Sound.QueueSe(1);
							return;
						}
						if (frspr[f].Decoration3.Hit((float)x, (float)y))
						{
							look_id = ktylst[f + currentPage * ItemsPerPage].id;
							RemoveList();
							RemoveHeader();
							Close();
							SelectedAction = ActionRefuse;
							SelectedKittyId = look_id;
							Sound.QueueSe(1);
							return;
						}
					}
				}
				return;
			}
			if (scMode == ModePresentBox)
			{
				for (int g = 0; g < frspr_num; g++)
				{
					// In present-box mode Decoration2 is either the receive or the confirm button,
					// and both close with ActionReceive.
					if (frspr[g] != null && frspr[g].Decoration2.Hit((float)x, (float)y))
					{
						look_id = ktylst[g + currentPage * ItemsPerPage].id;
						RemoveList();
						RemoveHeader();
						Close();
						SelectedAction = ActionReceive;
						SelectedKittyId = look_id;
						Sound.QueueSe(1);
						return;
					}
				}
				return;
			}
			if (scMode == ModeVisitor)
			{
				for (int h = 0; h < frspr_num; h++)
				{
					if (frspr[h] != null && frspr[h].win.Hit((float)x, (float)y))
					{
						Console.WriteLine("＠フレンドリストウィンドウ" + h + " タッチ", h);
						pickuplst = ktylst[h + currentPage * ItemsPerPage];
						CurrentStatus = pickuplst.status;
						ShowDetail(ktylst[h + currentPage * ItemsPerPage].idx);
						Sound.QueueSe(1);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Steps to the next SortMode and wraps after the last; for example Special (5) becomes 6 %
		/// 6 = 0, PlayTime.
		/// </summary>
		private void prm_sort_setnext()
		{
			prm_sort = (SortMode)((int)prm_sort + 1);
			prm_sort = (SortMode)((int)prm_sort % sSort.Length);
		}

		/// <summary>
		/// Requests a state change without applying it; Update applies it at the start of the next
		/// frame, and a later call in the same frame overwrites the earlier one.
		/// </summary>
		private void ChangeStat(int _stat)
		{
			nextStat = _stat;
			statChangeRequested = true;
		}

		/// <summary>
		/// Queues StatConnectStart and builds the mode's request screen. Helper mode needs no
		/// request and calls list_start at once, and its ChangeStat(StatList) replaces the queued
		/// state.
		/// </summary>
		private void connect_start()
		{
			ChangeStat(StatConnectStart);
			switch (scMode)
			{
				case FRIEND_LIST:
					connector = new LoadingScreen(new FriendListTask(), null, false);
					break;
				case ModeHelper:
					list_start(null);
					break;
				case ModeApprove:
					connector = new LoadingScreen(new PendingFriendListTask(), null, false);
					break;
				case ModePresentBox:
					connector = new LoadingScreen(new MailListTask(), null, false);
					break;
				case ModeVisitor:
					connector = new LoadingScreen(new YesterdayLikes(), null, false);
					break;
				default:
					connector = new LoadingScreen(new SleepRequest(0), null, false);
					break;
			}
			// Helper mode leaves connector null here, so no loading screen is added.
			if (connector != null)
			{
				Manager.AddScreen(connector);
			}
		}

		/// <summary>
		/// Polls each frame until the request reports completion. A result code other than "0"
		/// shows the error message and retries through connect_start when OK is pressed; otherwise
		/// it builds the list.
		/// </summary>
		private void connect_update()
		{
			if (connector != null && connector.GetState() == ApiRequestBase.状態.通信終了)
			{
				string result = connector.GetResultCode();
				string message = connector.GetErrorMessage();
				// The loading screen is exited before list_start, which still reads the reply
				// through scc.Api in visitor mode.
				connector.ExitScreen();
				if (!result.Equals("0"))
				{
					dlg_result(message, new Callback(connect_start));
					connector = null;
					return;
				}
				list_start(connector);
				connector = null;
			}
		}

		/// <summary>
		/// Works out numWin for the mode, shows an empty-list dialog that cancels the screen when
		/// there is nothing to show, then queues StatList, builds the header and sort controls and
		/// fills ktylst through the mode's setup method.
		/// </summary>
		private void list_start(LoadingScreen scc)
		{
			bool changed = false;
			if (scMode == FRIEND_LIST)
			{
				SaveCache cache = SaveCache.GetInstance();
				// Clears the new-friend counter and records the current friend count, saving the
				// cache only when one of them changed.
				if (cache.friends_new > 0)
				{
					cache.friends_new = 0;
					changed = true;
				}
				numWin = GameState.friend.userFriendList.Count;
				if (cache.friends_now != numWin)
				{
					cache.friends_now = numWin;
					changed = true;
				}
				if (changed)
				{
					changed = false;
					SaveCache.Save();
				}
				FooterScreen.GetInstance().SetTitleSprite("header/header_title_friends");
				if (numWin == 0)
				{
					dlg_result(GameState.TextProvider.GetText("FRIEND_EMPTY", new object[0]), new Callback(cancel));
					return;
				}
			}
			else if (scMode == ModeHelper)
			{
				FooterScreen.GetInstance().SetTitleSprite("header/header_title_selectcheerkitty");
				// Shows eight helpers, or one during the tutorial, capped by the number of helpers
				// available.
				numWin = 8;
				if (Tutorial.CanRunTutorial())
				{
					numWin = 1;
				}
				if (GameState.helper.helpList.Count < numWin)
				{
					numWin = GameState.helper.helpList.Count;
				}
				// Shuffles the helper list in place before setup_helper takes its first numWin
				// entries.
				ShuffleHelpers(100);
			}
			else if (scMode == ModeApprove)
			{
				PendingFriendListTask.Apply();
				List<Net.Friend.UserPendingFriendResponseDto> pendingList = GameState.pending.pendingFriendList;
				numWin = pendingList != null ? pendingList.Count : 0;
				if (numWin == 0)
				{
					dlg_result(GameState.TextProvider.GetText("FRIEND_APPROVE_EMPTY", new object[0]), new Callback(cancel));
					return;
				}
			}
			else if (scMode == ModePresentBox)
			{
				GameState.SaveMailbox();
				SaveCache cache = SaveCache.GetInstance();
				if (cache.mail.mailList == null)
				{
					numWin = 0;
				}
				else
				{
					numWin = cache.mail.mailList.Count;
				}
				if (numWin == 0)
				{
					dlg_result(GameState.TextProvider.GetText("PRESENTBOX_EMPTY", new object[0]), new Callback(cancel));
					return;
				}
			}
			else if (scMode == ModeVisitor)
			{
				// scc is the finished connector, whose Api is the YesterdayLikes request created
				// in connect_start.
				YesterdayLikes likes = (YesterdayLikes)scc.Api;
				Net.Friend.YesterdayLikeUserListResponseDto response = likes.Get();
				numWin = response.likeUserList.Count;
				FooterScreen.GetInstance().SetTitleSprite("header/header_title_visitorlist");
				if (numWin == 0)
				{
					dlg_result(GameState.TextProvider.GetText("VISITOR_EMPTY", new object[0]), new Callback(cancel));
					return;
				}
			}
			else
			{
				numWin = GameState.friend.userFriendList.Count;
			}
			ChangeStat(StatList);
			// Present box shows only a filter button at x 436. The other modes show a count label
			// at x 8 and a sort button at x 436.
			if (scMode == ModePresentBox)
			{
				int sx = 436;
				int sy = -156;
				sortButton = SpriteGroup.AddSprite("kittybox/button_view_level", 0, 0).MoveToLeft().Move((float)sx, (float)sy).SetLayer(0.5f);
				sort_mode_remake2();
			}
			else
			{
				int hx = 8;
				int hy = -156;
				if (scMode == ModeVisitor)
				{
					countLabelSprite = SpriteGroup.AddSprite("kittybox/button_view_visitornum", 0, 0).MoveToLeft().Move((float)hx, (float)hy).SetLayer(0.5f);
					// Right-aligns the count in three characters; for example 7 visitors show as "
					// 7".
					countTextSprite = SpriteGroup.AddText(string.Format("{0,3}", numWin), 0, 0).MoveToLeft().Move((float)(hx + 32 - 8), (float)(hy + 12)).SetScale(0.7f).SetLayer(0.51f);
				}
				else if (scMode != ModeApprove)
				{
					// Helper mode gets a sort button but no count label.
					if (scMode != ModeHelper)
					{
						countLabelSprite = SpriteGroup.AddSprite("kittybox/button_view_friendsnum", 0, 0).MoveToLeft().Move((float)hx, (float)hy).SetLayer(0.5f);
						// Shows friends against the maximum, for example " 12/ 30" for 12 of 30.
						countTextSprite = SpriteGroup.AddText(string.Format("{0,3}/{1,3}", numWin, GameState.GetMaxFriendCount()), 0, 0).MoveToLeft().Move((float)(hx + 32), (float)(hy + 12)).SetScale(0.7f).SetLayer(0.51f);
					}
				}
				else
				{
					countLabelSprite = SpriteGroup.AddSprite("kittybox/button_view_waitingapp", 0, 0).MoveToLeft().Move((float)hx, (float)hy).SetLayer(0.5f);
					countTextSprite = SpriteGroup.AddText(string.Format("{0,3}", numWin), 0, 0).MoveToLeft().Move((float)(hx + 128), (float)(hy + 12)).SetScale(0.7f).SetLayer(0.51f);
				}
				hx = 436;
				sortButton = SpriteGroup.AddSprite("kittybox/button_view_sort", 0, 0).MoveToLeft().Move((float)hx, (float)hy).SetLayer(0.5f);
				sort_mode_remake();
			}
			// Cleared so that a retried request does not add to entries from an earlier attempt.
			ktylst.Clear();
			switch (scMode)
			{
				case FRIEND_LIST:
					setup_friendlist(numWin);
					break;
				case ModeHelper:
					setup_helper(numWin);
					break;
				case ModeApprove:
					setup_approve();
					break;
				case ModePresentBox:
					setup_pbox();
					break;
				case ModeVisitor:
					setup_visitor(((YesterdayLikes)scc.Api).Get());
					break;
			}
			// The back button appears only outside the tutorial, once the list is built.
			if (!Tutorial.CanRunTutorial())
			{
				FooterScreen.GetInstance().SetBackButtonVisible(true);
			}
		}

		/// <summary>
		/// Repeats a Fisher–Yates shuffle of the whole helper list up to trialcount times. It stops
		/// as soon as the first numWin entries hold exactly numWin / 2 friends, for example 4 of 8,
		/// or 0 of 1 in the tutorial. If no trial hits that count, the last shuffle stays.
		/// </summary>
		private void ShuffleHelpers(int trialcount = 100)
		{
			System.Random random = new System.Random();
			for (int trial = 0; trial < trialcount; trial++)
			{
				int n = GameState.helper.helpList.Count;
				while (n > 1)
				{
					n--;
					int k = random.Next(n + 1);
					Net.Area.HelpUserResponseDto tmp = GameState.helper.helpList[k];
					GameState.helper.helpList[k] = GameState.helper.helpList[n];
					GameState.helper.helpList[n] = tmp;
				}
				int friendCount = 0;
				for (int i = 0; i < numWin; i++)
				{
					if (GameState.IsFriendUser(GameState.helper.helpList[i].userId))
					{
						friendCount++;
					}
				}
				if (friendCount == numWin / 2)
				{
					return;
				}
			}
		}

		/// <summary>
		/// Rounds up to whole pages: 9 entries give 2 full pages plus 1, so 3; 0 entries give 0.
		/// </summary>
		private static int CalcPageCount(int num)
		{
			int pages = num / ItemsPerPage;
			if (num % ItemsPerPage > 0)
			{
				pages++;
			}
			return pages;
		}

		/// <summary>
		/// Copies each visitor into a LevelRecord in reply order, then sorts and shows page 0. A
		/// pager is added only when there is more than one page.
		/// </summary>
		private void setup_visitor(Net.Friend.YesterdayLikeUserListResponseDto responseDto)
		{
			List<Net.Friend.UserFriendListResponseDto> list = responseDto.likeUserList;
			for (int i = 0; i < list.Count; i++)
			{
				LevelRecord entry = new LevelRecord();
				entry.id = list[i].friendUserId;
				entry.job_id = list[i].characterId;
				// A character id of 0 is shown as character 1.
				if (entry.job_id == 0)
				{
					entry.job_id = 1;
				}
				entry.idx = i;
				entry.screw = list[i].characterPartsId;
				entry.name = list[i].friendUserName;
				entry.fav = GameState.IsFriendFavorite(entry.id);
				Net.Master.MasterCharacterResponseDto master = MasterDataCache.FindCharacter(entry.job_id);
				entry.elem = master.attributeId;
				entry.rank = list[i].rankId;
				entry.level = list[i].characterLevelNum;
				GameState.CharacterStatus status = GameState.GetCharacterStatusByGid(list[i].friendUserId);
				if (status != null)
				{
					entry.power = status.attack;
					entry.special = status.magic;
				}
				try
				{
					// An unparsable date falls back to the current regional time, so the entry
					// shows about zero elapsed time and counts as the most recent.
					entry.datetime = DateTime.Parse(list[i].lastDate);
				}
				catch (Exception)
				{
					entry.datetime = Utility.GetRegionalTime();
				}
				ktylst.Add(entry);
			}
			int pageCount = CalcPageCount(list.Count);
			if (pageCount > 1)
			{
				pager = new PageIndicatorScreen(0, 130, pageCount, 0, true);
				Manager.AddScreen(pager);
			}
			sort_kitty_list(prm_sort);
			ShowPage(0, pageCount);
		}

		/// <summary>
		/// Same mapping as setup_visitor, but it reads the first num entries of the cached friend
		/// list.
		/// </summary>
		private void setup_friendlist(int num)
		{
			List<Net.Friend.UserFriendListResponseDto> list = GameState.friend.userFriendList;
			for (int i = 0; i < num; i++)
			{
				LevelRecord entry = new LevelRecord();
				entry.id = list[i].friendUserId;
				entry.job_id = list[i].characterId;
				if (entry.job_id == 0)
				{
					entry.job_id = 1;
				}
				entry.idx = i;
				entry.screw = list[i].characterPartsId;
				entry.name = list[i].friendUserName;
				entry.fav = GameState.IsFriendFavorite(entry.id);
				Net.Master.MasterCharacterResponseDto master = MasterDataCache.FindCharacter(entry.job_id);
				entry.elem = master.attributeId;
				entry.rank = list[i].rankId;
				entry.level = list[i].characterLevelNum;
				GameState.CharacterStatus status = GameState.GetCharacterStatusByGid(list[i].friendUserId);
				if (status != null)
				{
					entry.power = status.attack;
					entry.special = status.magic;
				}
				try
				{
					entry.datetime = DateTime.Parse(list[i].lastDate);
				}
				catch (Exception)
				{
					entry.datetime = Utility.GetRegionalTime();
				}
				ktylst.Add(entry);
			}
			int pageCount = CalcPageCount(num);
			if (pageCount > 1)
			{
				pager = new PageIndicatorScreen(0, 130, pageCount, 0, true);
				Manager.AddScreen(pager);
			}
			sort_kitty_list(prm_sort);
			ShowPage(0, pageCount);
		}

		/// <summary>
		/// Builds helper cards from the shuffled list. Friends (status 1) are worth 10 points and
		/// others 5. Every entry gets the current time, so time-based sorts rank helpers almost
		/// entirely by their other terms.
		/// </summary>
		private void setup_helper(int num)
		{
			List<Net.Area.HelpUserResponseDto> list = GameState.helper.helpList;
			for (int i = 0; i < num; i++)
			{
				LevelRecord entry = new LevelRecord();
				entry.id = list[i].userId;
				entry.job_id = list[i].characterId;
				entry.status = list[i].status;
				entry.point = entry.status == 1 ? 10 : 5;
				entry.idx = i;
				entry.name = list[i].name;
				Net.Master.MasterCharacterResponseDto master = MasterDataCache.FindCharacter(entry.job_id);
				// An unknown character gets an empty master record, so its element takes that
				// record's default value.
				if (master == null)
				{
					master = new Net.Master.MasterCharacterResponseDto();
				}
				entry.elem = master.attributeId;
				entry.screw = list[i].characterPartsId;
				entry.rank = list[i].rankId;
				entry.level = list[i].characterLevelNum;
				GameState.CharacterStatus status = GameState.GetCharacterStatusByGid(entry.id);
				if (status != null)
				{
					entry.power = status.attack;
					entry.special = status.magic;
				}
				try
				{
					entry.datetime = Utility.GetRegionalTime();
				}
				catch (Exception)
				{
					entry.datetime = Utility.GetRegionalTime();
				}
				entry.fav = false;
				ktylst.Add(entry);
			}
			int pageCount = CalcPageCount(num);
			if (pageCount > 1)
			{
				pager = new PageIndicatorScreen(0, 130, pageCount, 0, true);
				Manager.AddScreen(pager);
			}
			sort_kitty_list(prm_sort);
			ShowPage(0, pageCount);
		}

		/// <summary>
		/// Rebuilds the pending-request cards and takes numWin again from the list's own count.
		/// </summary>
		private void setup_approve()
		{
			List<Net.Friend.UserPendingFriendResponseDto> list = GameState.pending.pendingFriendList;
			numWin = list.Count;
			for (int i = 0; i < numWin; i++)
			{
				LevelRecord entry = new LevelRecord();
				entry.id = list[i].friendUserId;
				entry.job_id = list[i].characterId;
				if (entry.job_id == 0)
				{
					entry.job_id = 1;
				}
				entry.idx = i;
				entry.name = list[i].friendUserName;
				Net.Master.MasterCharacterResponseDto master = MasterDataCache.FindCharacter(entry.job_id);
				entry.elem = master.attributeId;
				entry.screw = list[i].characterPartsId;
				entry.rank = list[i].rankId;
				entry.level = list[i].characterLevelNum;
				GameState.CharacterStatus status = GameState.GetCharacterStatusByGid(entry.id);
				if (status != null)
				{
					entry.power = status.attack;
					entry.special = status.magic;
				}
				try
				{
					entry.datetime = DateTime.Parse(list[i].lastDate);
				}
				catch (Exception)
				{
					entry.datetime = Utility.GetRegionalTime();
				}
				entry.fav = false;
				ktylst.Add(entry);
			}
			int pageCount = CalcPageCount(numWin);
			if (pageCount > 1)
			{
				pager = new PageIndicatorScreen(0, 130, pageCount, 0, true);
				Manager.AddScreen(pager);
			}
			sort_kitty_list(prm_sort);
			ShowPage(0, pageCount);
		}

		/// <summary>
		/// Sorts the cached mail newest first, keeps at most the first 50, and drops any the filter
		/// excludes. numWin counts only the mails kept.
		/// </summary>
		private void setup_pbox()
		{
			SaveCache cache = SaveCache.GetInstance();
			List<Net.Mail.MailResponseDto> mails = cache.mail.mailList;
			int count = cache.mail.mailList.Count;
			if (count > 50)
			{
				count = 50;
			}
			mails.Sort((ml1, ml2) =>
			{
				try
				{
					DateTime date1 = DateTime.Parse(ml1.date);
					DateTime date2 = DateTime.Parse(ml2.date);
					return date2.CompareTo(date1);
				}
				catch (Exception)
				{
					return 0;
				}
			});
			ktylst.Clear();
			numWin = 0;
			for (int i = 0; i < count; i++)
			{
				if (prm_sort2 == 1 && mails[i].status != 1)
				{
					continue;
				}
				if (prm_sort2 == 2 && mails[i].status != 2)
				{
					continue;
				}
				LevelRecord entry = new LevelRecord();
				entry.id = mails[i].userMailId;
				entry.job_id = 1;
				entry.idx = i;
				entry.name = mails[i].subject;
				entry.body = mails[i].body;
				Net.Master.MasterCharacterResponseDto master = MasterDataCache.FindCharacter(entry.job_id);
				entry.elem = master.attributeId;
				entry.rank = 1;
				entry.level = 1;
				entry.status = mails[i].status;
				try
				{
					entry.datetime = DateTime.Parse(mails[i].date);
				}
				catch (Exception)
				{
					entry.datetime = Utility.GetRegionalTime();
				}
				entry.fav = false;
				ktylst.Add(entry);
				numWin++;
			}
			// The old pager is exited first because the filtered count, and with it the page
			// count, may have changed.
			if (pager != null)
			{
				pager.ExitScreen();
				pager = null;
			}
			int pageCount = CalcPageCount(numWin);
			if (pageCount > 1)
			{
				pager = new PageIndicatorScreen(0, 130, pageCount, 0, true);
				Manager.AddScreen(pager);
			}
			// Mail always uses LastLogin order (newest date first), whatever prm_sort holds.
			sort_kitty_list(SortMode.LastLogin);
			ShowPage(0, pageCount);
		}

		/// <summary>
		/// Draws up to four cards for page pg from ktylst, two per row. Even slots sit at x -160
		/// and odd slots at x 160, and y moves down 110 after each odd slot. The sprites go into
		/// frspr by slot so RemovePageSprites can take them away. max_ is not read.
		/// </summary>
		private void ShowPage(int pg, int max_)
		{
			int first = pg * ItemsPerPage;
			int y = -62;
			string text;
			TimeSpan elapsed;
			// For example, 6 entries on page 1 give first = 4 and shown = 2.
			int shown = numWin - first;
			if (shown > ItemsPerPage)
			{
				shown = ItemsPerPage;
			}
			// Set before drawing so that the removal and hit-test loops match the cards on screen.
			frspr_num = shown;
			currentPage = pg;
			for (int h = 0; h < shown; h++)
			{
				int x = (h & 1) == 0 ? -160 : 160;
				ResultPanel f = frspr[h];
				if (first + h >= numWin)
				{
					return;
				}
				int lvX;
				LevelRecord entry = ktylst[first + h];
				switch (scMode)
				{
					case FRIEND_LIST:
						f.win = SpriteGroup.AddSprite("common/kittylist_bg", 0, 0).Move((float)x, (float)y).SetLayer(0.5f);
						f.Decoration4 = SpriteGroup.Add(GameState.CreateItemSprite(entry.job_id, entry.screw)).Move((float)(x - 102 - 8), (float)(y - 15)).SetScale(1f).SetLayer(0.52f);
						f.Decoration7 = SpriteGroup.AddSprite("kittybox/kittybox_txt_favo", 0, 0).Move((float)(x - 102), (float)(y - 40)).SetLayer(0.54f);
						f.Decoration7.visible = entry.fav;
						lvX = x - ColumnOffsetX;
						if (entry.level >= LevelTwoDigits)
						{
							lvX -= 15;
						}
						f.spMsg = SpriteGroup.AddSprite("kittybox/kittybox_txt_lv", 0, 0).SetPosition(lvX, y + 28).SetLayer(0.55f);
						f.Decoration2 = SpriteGroup.AddFontText("kittybox_txt_lv", string.Format(string.Empty + entry.level), 0, 0).SetOrigin(Sprite.Anchor.MiddleRight).SetPosition(x - 62, y + 36).SetLayer(0.55f);
						f.spName = SpriteGroup.Add(new TextSprite(entry.name, 256, 32, TextSprite.FONTSIZE.MINI)).Move((float)(x + 78 - 10), (float)(y - 16)).SetLayer(0.51f);
						text = GameState.TextProvider.GetText("RANK_DRAW", new object[] { entry.rank });
						f.spRank = SpriteGroup.AddText(text, 0, 0).SetOrigin(Sprite.Anchor.TopLeft).Move((float)(x - 40), (float)(y - 6)).SetScale(0.7f).SetColor(new Microsoft.Xna.Framework.Color(255, 251, 149, 255)).SetLayer(0.51f);
						elapsed = Utility.GetRegionalTime() - entry.datetime;
						text = GameState.TextProvider.GetText("LAST_PLAY", new object[] { GameState.FormatElapsedText(elapsed) });
						f.Decoration1 = SpriteGroup.AddText(text, 0, 0).SetOrigin(Sprite.Anchor.TopLeft).Move((float)(x - 40), (float)(y + 14)).SetScale(0.65f).SetColor(new Microsoft.Xna.Framework.Color(InfoColorRed, 239, 255, 255)).SetLayer(0.51f);
						break;
					case ModeHelper:
						f.win = SpriteGroup.AddSprite("common/kittylist_bg", 0, 0).Move((float)x, (float)y).SetLayer(0.5f);
						// Helper icons are drawn at 1.5x scale, and each gets a small layer offset
						// from its id (id % 100 times 0.0001) so overlapping icons get distinct
						// depths.
						f.Decoration4 = SpriteGroup.Add(GameState.CreateItemSprite(entry.job_id, entry.screw)).Move((float)(x - 102 - 8), (float)(y - 15 - 22)).SetScale(1.5f).SetLayer(0.525f + 0.0001f * (Math.Abs(entry.id) % 100));
						lvX = x - ColumnOffsetX;
						if (entry.level >= LevelTwoDigits)
						{
							lvX -= 15;
						}
						f.Decoration6 = SpriteGroup.AddSprite("kittybox/kittybox_txt_lv", 0, 0).SetPosition(lvX, y + 28).SetLayer(0.55f);
						f.Decoration1 = SpriteGroup.AddFontText("kittybox_txt_lv", string.Format(string.Empty + entry.level), 0, 0).SetOrigin(Sprite.Anchor.MiddleRight).SetPosition(x - 62, y + 36).SetLayer(0.55f);
						// A blank or whitespace helper name is replaced by "NONAME" in the entry
						// itself.
						if (entry.name.Trim().Length == 0)
						{
							entry.name = "NONAME";
						}
						f.spName = SpriteGroup.Add(new TextSprite(entry.name, 256, 32, TextSprite.FONTSIZE.MINI)).Move((float)(x + 78), (float)(y - 16)).SetLayer(0.51f);
						text = GameState.TextProvider.GetText("RANK_DRAW", new object[] { entry.rank });
						f.spRank = SpriteGroup.AddText(text, 0, 0).SetOrigin(Sprite.Anchor.TopLeft).Move((float)(x - 40), (float)(y - 6)).SetScale(0.7f).SetColor(new Microsoft.Xna.Framework.Color(255, 251, 149, 255)).SetLayer(0.51f);
						// Status 1 marks a friend helper and shows the friend label; any other
						// status shows the general helper label. Both show the entry's point
						// value.
						if (entry.status == 1)
						{
							text = GameState.TextProvider.GetText("HELPER_FRIEND", new object[0]) + GameState.TextProvider.GetText("HELPER_POINT", new object[] { entry.point });
						}
						else
						{
							text = GameState.TextProvider.GetText("HELPER_LABEL", new object[0]) + GameState.TextProvider.GetText("HELPER_POINT", new object[] { entry.point });
						}
						f.spMsg = SpriteGroup.AddText(text, 0, 0).SetOrigin(Sprite.Anchor.TopLeft).Move((float)(x - 40), (float)(y + 14)).SetScale(0.7f).SetColor(new Microsoft.Xna.Framework.Color(197, 255, 165, 255)).SetLayer(0.51f);
						break;
					case ModeApprove:
						f.win = SpriteGroup.AddSprite("common/kittylist_bg", 0, 0).Move((float)x, (float)y).SetLayer(0.5f);
						f.Decoration4 = SpriteGroup.Add(GameState.CreateItemSprite(entry.job_id, entry.screw)).Move((float)(x - 102 - 8), (float)(y - 15)).SetScale(1f).SetLayer(0.52f);
						lvX = x - ColumnOffsetX;
						if (entry.level >= LevelTwoDigits)
						{
							lvX -= 15;
						}
						f.Decoration5 = SpriteGroup.AddSprite("kittybox/kittybox_txt_lv", 0, 0).SetPosition(lvX, y + 28).SetLayer(0.55f);
						f.Decoration6 = SpriteGroup.AddFontText("kittybox_txt_lv", string.Format(string.Empty + entry.level), 0, 0).SetOrigin(Sprite.Anchor.MiddleRight).SetPosition(x - 62, y + 36).SetLayer(0.55f);
						f.spName = SpriteGroup.Add(new TextSprite(entry.name, 256, 32, TextSprite.FONTSIZE.MINI)).Move((float)(x + 78 - 10), (float)(y - 16)).SetLayer(0.51f);
						text = GameState.TextProvider.GetText("RANK_DRAW", new object[] { entry.rank });
						f.spRank = SpriteGroup.AddText(text, 0, 0).SetOrigin(Sprite.Anchor.TopLeft).Move((float)(x - 55), (float)(y - 7)).SetScale(0.55f).SetColor(new Microsoft.Xna.Framework.Color(255, 251, 149, 255)).SetLayer(0.51f);
						elapsed = Utility.GetRegionalTime() - entry.datetime;
						text = GameState.FormatElapsedText(elapsed);
						f.Decoration1 = SpriteGroup.AddText(text, 0, 0).SetOrigin(Sprite.Anchor.TopLeft).Move((float)(x - 55), (float)(y + 13)).SetColor(new Microsoft.Xna.Framework.Color(InfoColorRed, 239, 255, 255)).SetScale(0.55f).SetLayer(0.51f);
						// These two buttons are the Decoration2 and Decoration3 targets that
						// HandleTouch checks in approve mode.
						f.Decoration2 = SpriteGroup.AddSprite("common/button_app", 0, 0).Move((float)(x + 57 - 24), (float)(y + 24 - 10)).SetLayer(0.53f).SetButton(true);
						f.Decoration3 = SpriteGroup.AddSprite("common/button_refusal", 0, 0).Move((float)(x + 115 + 24), (float)(y + 24 - 10)).SetLayer(0.53f).SetButton(true);
						break;
					case ModePresentBox:
						f.win = SpriteGroup.AddSprite("common/kittylist_bg", 0, 0).Move((float)x, (float)y).SetLayer(0.5f);
						f.Decoration4 = SpriteGroup.AddSprite("friends/pboxicon", 0, 0).Move((float)(x - 102 - 8), (float)y).SetLayer(0.51f);
						f.spName = SpriteGroup.Add(new TextSprite(GameState.TextProvider.GetText("FROM_MANAGEMENT", new object[0]), 256, 32, TextSprite.FONTSIZE.MINI)).Move((float)(x + 86 - 10), (float)(y - 20)).SetLayer(0.51f);
						f.spMsg = SpriteGroup.AddText(entry.name, 0, 0).SetOrigin(Sprite.Anchor.TopLeft).Move((float)(x - 40), (float)(y - 8)).SetScale(0.55f).SetColor(new Microsoft.Xna.Framework.Color(255, 251, 149, 255)).SetLayer(0.51f);
						elapsed = Utility.GetRegionalTime() - entry.datetime;
						text = GameState.FormatElapsedText(elapsed);
						f.Decoration1 = SpriteGroup.AddText(text, 0, 0).SetOrigin(Sprite.Anchor.TopLeft).Move((float)(x - 40), (float)(y + 15)).SetScale(0.55f).SetColor(new Microsoft.Xna.Framework.Color(InfoColorRed, 239, 255, 255)).SetScale(0.55f).SetLayer(0.51f);
						// Unreceived mail (status 1) gets a receive button and a new badge; other
						// mail gets a confirm button in the same place.
						if (entry.status == 1)
						{
							f.Decoration2 = SpriteGroup.AddSprite("common/button_receive", 0, 0).Move((float)(x + 115 - 5), (float)(y + 24 - 10)).SetLayer(0.53f).SetButton(true);
							f.Decoration5 = SpriteGroup.AddSprite("stage/stage_txt_new", 0, 0).SetPosition(x - 120, y - 40).SetLayer(0.55f);
						}
						else
						{
							f.Decoration2 = SpriteGroup.AddSprite("common/button_conf", 0, 0).Move((float)(x + 115 - 5), (float)(y + 24 - 10)).SetLayer(0.53f).SetButton(true);
						}
						break;
					case ModeVisitor:
						f.win = SpriteGroup.AddSprite("common/kittylist_bg", 0, 0).Move((float)x, (float)y).SetLayer(0.5f);
						f.Decoration4 = SpriteGroup.Add(GameState.CreateItemSprite(entry.job_id, entry.screw)).Move((float)(x - 102 - 8), (float)(y - 15)).SetScale(1f).SetLayer(0.52f);
						lvX = x - ColumnOffsetX;
						if (entry.level >= LevelTwoDigits)
						{
							lvX -= 15;
						}
						f.spMsg = SpriteGroup.AddSprite("kittybox/kittybox_txt_lv", 0, 0).SetPosition(lvX, y + 28).SetLayer(0.55f);
						f.Decoration2 = SpriteGroup.AddFontText("kittybox_txt_lv", string.Format(string.Empty + entry.level), 0, 0).SetOrigin(Sprite.Anchor.MiddleRight).SetPosition(x - 62, y + 36).SetLayer(0.55f);
						f.spName = SpriteGroup.Add(new TextSprite(entry.name, 256, 32, TextSprite.FONTSIZE.MINI)).Move((float)(x + 78 - 10), (float)(y - 16)).SetLayer(0.51f);
						text = GameState.TextProvider.GetText("RANK_DRAW", new object[] { entry.rank });
						f.spRank = SpriteGroup.AddText(text, 0, 0).SetOrigin(Sprite.Anchor.TopLeft).Move((float)(x - 40), (float)(y - 6)).SetScale(0.7f).SetColor(new Microsoft.Xna.Framework.Color(255, 251, 149, 255)).SetLayer(0.51f);
						elapsed = Utility.GetRegionalTime() - entry.datetime;
						text = GameState.TextProvider.GetText("LAST_PLAY", new object[] { GameState.FormatElapsedText(elapsed) });
						f.Decoration1 = SpriteGroup.AddText(text, 0, 0).SetOrigin(Sprite.Anchor.TopLeft).Move((float)(x - 40), (float)(y + 14)).SetScale(0.65f).SetColor(new Microsoft.Xna.Framework.Color(InfoColorRed, 239, 255, 255)).SetLayer(0.51f);
						break;
				}
				// After each right-hand card the next row starts 110 units lower.
				if ((h & 1) != 0)
				{
					y += 110;
				}
			}
		}

		/// <summary>
		/// No per-frame work is done here; in StatList the screen reacts only through Touch.
		/// </summary>
		private static void list_update()
		{
		}

		private static void status_update()
		{
		}

		/// <summary>
		/// Places the label for the current sort mode 11 units below the sort button; the caller
		/// removes the old label first.
		/// </summary>
		private void sort_mode_remake()
		{
			sortText = SpriteGroup.AddSprite(sSort[(int)prm_sort], 0, 0).SetPosition(sortButton.x, sortButton.y + 11f).SetLayer(0.71f);
		}

		private void sort_mode_remake2()
		{
			sortText = SpriteGroup.AddSprite(sSort2[prm_sort2], 0, 0).SetPosition(sortButton.x, sortButton.y + 11f).SetLayer(0.71f);
		}

		/// <summary>
		/// Removes the sprites of the cards counted by frspr_num. The optional fields are set to
		/// null afterward so a later page in another layout does not remove stale sprites.
		/// </summary>
		private void RemovePageSprites()
		{
			for (int i = 0; i < frspr_num; i++)
			{
				ResultPanel panel = frspr[i];
				SpriteGroup.Remove(panel.win);
				SpriteGroup.Remove(panel.spName);
				SpriteGroup.Remove(panel.spRank);
				SpriteGroup.Remove(panel.Decoration1);
				if (panel.spMsg != null)
				{
					SpriteGroup.Remove(panel.spMsg);
					panel.spMsg = null;
				}
				SpriteGroup.Remove(panel.Decoration2);
				if (panel.Decoration2 != null)
				{
					SpriteGroup.Remove(panel.Decoration2);
					panel.Decoration2 = null;
				}
				SpriteGroup.Remove(panel.Decoration3);
				if (panel.Decoration3 != null)
				{
					SpriteGroup.Remove(panel.Decoration3);
					panel.Decoration3 = null;
				}
				SpriteGroup.Remove(panel.Decoration4);
				SpriteGroup.Remove(panel.Decoration5);
				SpriteGroup.Remove(panel.Decoration6);
				if (panel.Decoration7 != null)
				{
					SpriteGroup.Remove(panel.Decoration7);
					panel.Decoration7 = null;
				}
			}
		}

		/// <summary>
		/// Removes the cards and exits the pager screen, if there is one.
		/// </summary>
		private void RemoveList()
		{
			RemovePageSprites();
			if (pager != null)
			{
				pager.ExitScreen();
				pager = null;
			}
		}

		/// <summary>
		/// Removes the count label, the count text, the sort button and its label, and disposes
		/// their textures before dropping the references.
		/// </summary>
		private void RemoveHeader()
		{
			SpriteGroup.Remove(countLabelSprite);
			SpriteGroup.Remove(countTextSprite);
			if (countLabelSprite != null && countLabelSprite.Tex != null)
			{
				countLabelSprite.Tex.Dispose();
			}
			if (countTextSprite != null && countTextSprite.Tex != null)
			{
				countTextSprite.Tex.Dispose();
			}
			countLabelSprite = null;
			countTextSprite = null;
			SpriteGroup.Remove(sortButton);
			SpriteGroup.Remove(sortText);
			if (sortButton != null && sortButton.Tex != null)
			{
				sortButton.Tex.Dispose();
			}
			if (sortText != null && sortText.Tex != null)
			{
				sortText.Tex.Dispose();
			}
			sortButton = null;
			sortText = null;
		}

		/// <summary>
		/// Copies the entry at list position idx into a new PlayerData; it throws if idx is out of
		/// range.
		/// </summary>
		public PlayerData GetKittyProfile(int idx)
		{
			LevelRecord entry = ktylst[idx];
			return new PlayerData()
			{
				id = entry.id,
				job_id = entry.job_id,
				screw = entry.screw,
				name = entry.name,
				fav = entry.fav,
				rank = entry.rank,
				level = entry.level,
				elem = entry.elem,
				lastlogin = entry.datetime
			};
		}

		/// <summary>
		/// Finds the first entry whose id matches by linear search and adds attack and defense from
		/// the stored character status when that status exists. It returns null for an empty list
		/// or when no id matches.
		/// </summary>
		public PlayerData FindKittyProfile(int id)
		{
			int found = -1;
			if (ktylst.Count == 0)
			{
				return null;
			}
			for (int i = 0; i < ktylst.Count; i++)
			{
				LevelRecord entry = ktylst[i];
				if (id == entry.id)
				{
					found = i;
					break;
				}
			}
			if (found >= 0)
			{
				PlayerData profile = GetKittyProfile(found);
				if (profile == null)
				{
					return null;
				}
				GameState.CharacterStatus status = GameState.GetCharacterStatusByGid(id);
				if (status != null)
				{
					profile.atk = status.attack;
					profile.def = status.defense;
				}
				return profile;
			}
			return null;
		}

		/// <summary>
		/// Builds the detail overlay for the entry at list position index: a dimmed backdrop, the
		/// window, the icon, name, rarity stars, level over max level, cost, stats from
		/// BuildCharacterStatus and both skills. It then adds mode-specific buttons named so that
		/// HandleTouch can find them.
		/// </summary>
		private void ShowDetail(int index)
		{
			float layer = 1f;
			int x = 0;
			int y = -10;
			PlayerData profile = GetKittyProfile(index);
			Net.Master.MasterCharacterResponseDto master = MasterDataCache.FindCharacter(profile.job_id);
			// A helper whose character is not in master data has no detail to show.
			if (master == null)
			{
				return;
			}
			// Hides the footer and its hint, and the pager below, while the overlay is open.
			FooterScreen.GetInstance().SetFooterVisible(false);
			FooterScreen.GetInstance().SetHint(false, "");
			if (pager != null)
			{
				pager.IsVisibleBelow = false;
			}
			Net.Master.MasterCharacterSkillResponseDto skill = MasterDataCache.FindCharacterSkill(profile.job_id);
			Net.Master.MasterCharacterSupportSkillResponseDto supportSkill = MasterDataCache.FindCharacterSupportSkill(profile.job_id);
			int maxLevel = MasterDataCache.GetMaxCharacterLevel(profile.job_id).levelNum;
			look_id = profile.id;
			Net.User.UserCharacterResponseDto character = new Net.User.UserCharacterResponseDto();
			character.characterId = profile.job_id;
			character.characterPartsId = profile.screw;
			character.characterLevelNum = profile.level;
			// Stats are rebuilt from character, parts and level, not taken from the entry's stored
			// power values.
			GameState.CharacterStatus status = GameState.BuildCharacterStatus(character);
			detailSprites[0] = SpriteGroup.AddSprite("blackpanel", 0, 0).SetSize(ScreenInfo.GetAdjustedWidth(), ScreenInfo.BaseHeight).Move(0f, 0f).SetLayer(layer).MultiplyAlpha(80);
			detailSprites[1] = SpriteGroup.AddSprite("kittybox/kittybox_detail_window", 0, 0).Move((float)x, (float)(y + 18)).SetLayer(layer + 0.001f);
			int iconX = x - 180;
			int iconY = y - 90;
			detailSprites[3] = SpriteGroup.Add(GameState.CreateItemSprite(profile.job_id, profile.screw)).Move((float)iconX, (float)(iconY - 12)).SetScale(1.5f).SetLayer(layer + 0.003f);
			if (profile.fav)
			{
				detailSprites[5] = SpriteGroup.AddSprite("kittybox/kittybox_txt_favo", 0, 0).Move((float)(iconX - 5), (float)(iconY - FavoriteIconOffsetY)).SetLayer(layer + 0.005f);
			}
			detailSprites[6] = SpriteGroup.AddText(master.name, 0, 0).SetOrigin(Sprite.Anchor.TopLeft).Move((float)(x + DetailLeftX + 15), (float)(y - 130)).SetScale(0.9f).SetLayer(layer + 0.005f);
			int starX = x + 110;
			detailSprites[39] = SpriteGroup.AddSprite("kittybox/kittybox_detail_txt_rare", 0, 0).Move((float)(starX + 15), (float)(y - 135)).SetLayer(layer + 0.005f).SetOrigin(Sprite.Anchor.MiddleLeft);
			// Draws one star per rarity step, 22 units apart; slots 7 to 16 leave room for up to
			// ten stars.
			for (int i = 0; i < master.rarityId; i++)
			{
				detailSprites[7 + i] = SpriteGroup.AddSprite("kittybox/icon_star", 0, 0).Move((float)(starX + 25), (float)(y - 110)).SetLayer(layer + 0.005f);
				starX += StarSpacing;
			}
			detailSprites[17] = SpriteGroup.AddSprite("kittybox/kittybox_detail_txt_lv", 0, 0).Move((float)(x - 90), (float)(y - 78)).SetLayer(layer + 0.005f);
			detailSprites[18] = SpriteGroup.AddFontText("grennum18", string.Format("{0,3}/{1,3}", profile.level, maxLevel), 0, 0).SetOrigin(Sprite.Anchor.MiddleRight).Move((float)(x + 45), (float)(y - 70)).SetLayer(layer + 0.005f);
			detailSprites[26] = SpriteGroup.AddSprite("kittybox/kittybox_detail_txt_cost", 0, 0).Move((float)(x + ColumnOffsetX), (float)(y - 79)).SetLayer(layer + 0.005f);
			detailSprites[27] = SpriteGroup.AddFontText("yellnum18", master.cost.ToString(), 0, 0).SetOrigin(Sprite.Anchor.MiddleRight).Move((float)(x + 208), (float)(y - 70)).SetLayer(layer + 0.005f);
			detailSprites[20] = SpriteGroup.AddSprite("kittybox/icon_hp", 0, 0).Move((float)(x - 86), (float)(y - 44)).SetLayer(layer + 0.005f);
			detailSprites[21] = SpriteGroup.AddFontText("spinknum18", status.HitPoints.ToString(), 0, 0).SetOrigin(Sprite.Anchor.MiddleRight).Move((float)(x + 2), (float)(y - 36)).SetLayer(layer + 0.005f);
			detailSprites[22] = SpriteGroup.AddSprite("kittybox/icon_strange", 0, 0).Move((float)(x + 18), (float)(y - 44)).SetLayer(layer + 0.005f);
			detailSprites[23] = SpriteGroup.AddFontText("bluenum18", status.attack.ToString(), 0, 0).SetOrigin(Sprite.Anchor.MiddleRight).Move((float)(x + 104), (float)(y - 36)).SetLayer(layer + 0.005f);
			detailSprites[24] = SpriteGroup.AddSprite("kittybox/icon_magic", 0, 0).Move((float)(x + 122), (float)(y - 44)).SetLayer(layer + 0.005f);
			detailSprites[25] = SpriteGroup.AddFontText("orannum18", status.magic.ToString(), 0, 0).SetOrigin(Sprite.Anchor.MiddleRight).Move((float)(x + 209), (float)(y - 36)).SetLayer(layer + 0.005f);
			detailSprites[32] = SpriteGroup.AddText(supportSkill.name, 0, 0).SetOrigin(Sprite.Anchor.MiddleLeft).SetScale(0.7f).Move((float)(x - 50), (float)(y + 5)).SetLayer(layer + 0.01f);
			detailSprites[33] = SpriteGroup.AddText(supportSkill.description, 0, 0).SetOrigin(Sprite.Anchor.MiddleLeft).SetScale(0.7f).Move((float)(x - 220), (float)(y + 31)).SetLayer(layer + 0.01f);
			detailSprites[34] = SpriteGroup.AddText(skill.name, 0, 0).SetOrigin(Sprite.Anchor.MiddleLeft).SetScale(0.7f).Move((float)(x - 50), (float)(y + 77)).SetLayer(layer + 0.01f);
			detailSprites[35] = SpriteGroup.AddText(skill.description, 0, 0).SetOrigin(Sprite.Anchor.MiddleLeft).SetScale(0.7f).Move((float)(x - 220), (float)(y + 103)).SetLayer(layer + 0.01f);
			// Helper mode offers Select and Close, visitor mode Close and Friend Room, and the
			// other modes Favorite, Delete and Friend Room.
			if (scMode == ModeHelper)
			{
				detailSprites[36] = SpriteGroup.AddSprite("common/button_select", 0, 0).Move((float)(x - ColumnOffsetX), (float)(y + 150)).SetLayer(layer + 0.01f).SetName("pickupButtonSelect").SetButton(true);
				detailSprites[37] = SpriteGroup.AddSprite("common/button_close", 0, 0).Move((float)(x + ColumnOffsetX), (float)(y + 150)).SetLayer(layer + 0.01f).SetName("pickupButtonBack").SetButton(true);
			}
			else if (scMode == ModeVisitor)
			{
				detailSprites[37] = SpriteGroup.AddSprite("common/button_close", 0, 0).Move((float)(x + ColumnOffsetX), (float)(y + 150)).SetLayer(layer + 0.01f).SetName("pickupButtonBack").SetButton(true);
				detailSprites[38] = SpriteGroup.AddSprite("common/button_friendroom", 0, 0).Move((float)(x + 5 - ColumnOffsetX), (float)(y + 150)).SetLayer(layer + 0.01f).SetName("pickupButtonFriend").SetButton(true);
			}
			else
			{
				detailSprites[36] = SpriteGroup.AddSprite(!profile.fav ? "common/button_addfavo" : "common/button_erasefavo", 0, 0).Move((float)(x - 155), (float)(y + 150)).SetLayer(layer + 0.01f).SetName("pickupFavoriteButton").SetButton(true);
				detailSprites[37] = SpriteGroup.AddSprite("common/button_delete", 0, 0).Move((float)(x + 160), (float)(y + 150)).SetLayer(layer + 0.01f).SetName("pickupButtonDelete").SetButton(true);
				// A favorite's Delete button is grayed out to match the delete refusal in
				// HandleTouch, and its Friend Room button is nudged 7 units right.
				if (profile.fav)
				{
					detailSprites[37].SetColor(Microsoft.Xna.Framework.Color.DarkGray);
				}
				detailSprites[38] = SpriteGroup.AddSprite("common/button_friendroom", 0, 0).Move((float)(x + 5), (float)(y + 150)).SetLayer(layer + 0.01f).SetName("pickupButtonFriend").SetButton(true);
				if (profile.fav)
				{
					detailSprites[38].Move(7f, 0f);
				}
				// Releases the touch that opened the overlay so it does not also press one of the
				// new buttons.
				TouchManager.ReleaseTouch();
				FooterScreen.GetInstance().TryShowHelp(FooterScreen.HELPLIST.FriendHelp2, false, true, true);
			}
			isPickupOpen = true;
		}

		/// <summary>
		/// Removes every overlay slot, shows the footer again with a hint for the mode and shows
		/// the pager again.
		/// </summary>
		private void CloseDetail()
		{
			for (int i = 0; i < detailSprites.Length; i++)
			{
				SpriteGroup.Remove(detailSprites[i]);
			}
			FooterScreen.GetInstance().SetFooterVisible(true);
			if (scMode == ModeHelper)
			{
				FooterScreen.GetInstance().SetHintFormatted(true, "HINT_STAGE_CHEER", new object[0]);
			}
			else
			{
				FooterScreen.GetInstance().SetHintFormatted(true, "HINT_FRIEND_LIST", new object[0]);
			}
			if (pager != null)
			{
				pager.IsVisibleBelow = true;
			}
			isPickupOpen = false;
		}

		/// <summary>
		/// Marks the list hidden and exits the screen. Callers set SelectedAction afterward for
		/// whoever reads this screen's result.
		/// </summary>
		private void Close()
		{
			IsListVisible = false;
			ExitScreen();
		}

		/// <summary>
		/// Changes the entry's favorite flag, redraws the current page without re-sorting, saves
		/// the flag through GameState and marks friend data to be sent.
		/// </summary>
		private void SetFavorite(LevelRecord lst, bool sw)
		{
			lst.fav = sw;
			RemovePageSprites();
			int pageCount = CalcPageCount(numWin);
			ShowPage(currentPage, pageCount);
			GameState.SetFriendFavorite(lst.id, sw);
			SaveCache cache = SaveCache.GetInstance();
			cache.sendFriend = true;
		}

		/// <summary>
		/// Approve mode skips PlayTime and ORDER with a single step: PlayTime becomes LastLogin and
		/// ORDER becomes ELEMENT. The friend list loops past ELEMENT, POWER and Special until it
		/// wraps to PlayTime.
		/// </summary>
		private void adjust_sort_mode()
		{
			if (scMode == ModeApprove)
			{
				if (prm_sort == SortMode.PlayTime || prm_sort == SortMode.ORDER)
				{
					prm_sort_setnext();
					return;
				}
			}
			else if (scMode == FRIEND_LIST)
			{
				while (prm_sort == SortMode.ELEMENT || prm_sort == SortMode.POWER || prm_sort == SortMode.Special)
				{
					prm_sort_setnext();
				}
			}
		}

		/// <summary>
		/// Keeps only the largest nonzero unit. For example, 3 h 20 m gives 3 * 3600 = 10800, and
		/// any span of a day or more gives its day count times 216000.
		/// </summary>
		private static int ToSortSeconds(TimeSpan ts)
		{
			int seconds;
			if (ts.Days > 0)
			{
				seconds = ts.Days * 216000;
			}
			else if (ts.Hours > 0)
			{
				seconds = ts.Hours * 3600;
			}
			else if (ts.Minutes > 0)
			{
				seconds = ts.Minutes * 60;
			}
			else
			{
				seconds = ts.Seconds;
			}
			return seconds;
		}

		/// <summary>
		/// Gives each entry an eval key for the chosen mode and sorts by id, then by eval,
		/// ascending or descending. Finally it renumbers idx to each entry's new position, which
		/// ShowDetail depends on. An empty list returns at once.
		/// </summary>
		private void sort_kitty_list(SortMode sort)
		{
			int count = ktylst.Count;
			bool descending = false;
			Net.User.UserCharacterResponseDto character = new Net.User.UserCharacterResponseDto();
			if (count < 1)
			{
				return;
			}
			GameState.CharacterStatus status;
			switch (sort)
			{
				case SortMode.PlayTime:
					for (int i = 0; i < count; i++)
					{
						TimeSpan elapsed = Utility.GetRegionalTime() - ktylst[i].datetime;
						int seconds = ToSortSeconds(elapsed);
						// Favorites keep only their seconds. Non-favorites add 17592186044416, far
						// above any seconds value, so in ascending order every favorite comes
						// before every non-favorite, and the shorter elapsed time comes first
						// within each group.
						if (ktylst[i].fav)
						{
							ktylst[i].eval = seconds;
						}
						else
						{
							ktylst[i].eval = 17592186044416L + seconds;
						}
					}
					break;
				case SortMode.LastLogin:
					for (int i = 0; i < count; i++)
					{
						// Ticks sorted in descending order put the latest date first.
						ktylst[i].eval = ktylst[i].datetime.Ticks;
					}
					descending = true;
					break;
				default:
					// ORDER and any other value sort by id, largest first.
					for (int i = 0; i < count; i++)
					{
						ktylst[i].eval = ktylst[i].id;
					}
					descending = true;
					break;
				case SortMode.ELEMENT:
					for (int i = 0; i < count; i++)
					{
						TimeSpan elapsed = Utility.GetRegionalTime() - ktylst[i].datetime;
						int seconds = ToSortSeconds(elapsed);
						// Multiplying the element by the large constant groups entries by element,
						// lowest first, with the shorter elapsed time first inside each group.
						ktylst[i].eval = ktylst[i].elem * 17592186044416L + seconds;
					}
					break;
				case SortMode.POWER:
					for (int i = 0; i < count; i++)
					{
						// Attack and magic are rebuilt from character, parts and level, so these
						// sorts do not use the entry's stored power.
						character.characterId = GetKittyProfile(i).job_id;
						character.characterPartsId = GetKittyProfile(i).screw;
						character.characterLevelNum = GetKittyProfile(i).level;
						status = GameState.BuildCharacterStatus(character);
						ktylst[i].eval = status.attack;
						descending = true;
					}
					break;
				case SortMode.Special:
					for (int i = 0; i < count; i++)
					{
						character.characterId = GetKittyProfile(i).job_id;
						character.characterPartsId = GetKittyProfile(i).screw;
						character.characterLevelNum = GetKittyProfile(i).level;
						status = GameState.BuildCharacterStatus(character);
						ktylst[i].eval = status.magic;
						descending = true;
					}
					break;
			}
			// The id sort runs before the eval sort, so the list starts from the same order each
			// time.
			ktylst.Sort((kty1, kty2) => kty1.id.CompareTo(kty2.id));
			if (!descending)
			{
				ktylst.Sort((kty1, kty2) => kty1.eval.CompareTo(kty2.eval));
			}
			else
			{
				ktylst.Sort((kty1, kty2) => kty2.eval.CompareTo(kty1.eval));
			}
			for (int i = 0; i < count; i++)
			{
				ktylst[i].idx = i;
			}
		}

		/// <summary>
		/// Stores the message and callback and queues StatDialog; Update then builds and adds the
		/// OK popup. With no callback, dialogCallback is null.
		/// </summary>
		private void dlg_result(string msg, Callback method = null)
		{
			dialogMessage = msg;
			dlg = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02");
			dialogPending = true;
			if (method != null)
			{
				dialogCallback = new Callback(method.Invoke);
			}
			else
			{
				dialogCallback = null;
			}
			ChangeStat(StatDialog);
		}

		/// <summary>
		/// Closes the screen with ActionCancel; the empty-list dialogs and the back button end
		/// here.
		/// </summary>
		private void cancel()
		{
			Close();
			SelectedAction = ActionCancel;
		}

		/// <summary>
		/// Returns true whenever a message box exists, which consumes the touch. Each of the three
		/// buttons plays sound 1, adds another screen, clears the footer hint and exits this
		/// screen.
		/// </summary>
		public bool HandleMsgBoxButtons(TouchPoint tl, PopupDialog msgbox_)
		{
			if (msgbox_ != null)
			{
				if (msgbox_.IsButtonPressed(PopupDialog.Button.GOUSEI))
				{
					Sound.QueueSe(1);
					Manager.AddScreen(new KittyMixScreen());
					FooterScreen.GetInstance().SetHintFormatted(false, string.Empty, new object[0]);
					ExitScreen();
				}
				if (msgbox_.IsButtonPressed(PopupDialog.Button.SELL))
				{
					Sound.QueueSe(1);
					Manager.AddScreen(new ExchangeScreen());
					FooterScreen.GetInstance().SetHintFormatted(false, string.Empty, new object[0]);
					ExitScreen();
				}
				if (msgbox_.IsButtonPressed(PopupDialog.Button.Expansion))
				{
					Sound.QueueSe(1);
					Manager.AddScreen(new KittyBoxScene2());
					FooterScreen.GetInstance().SetHintFormatted(false, string.Empty, new object[0]);
					ExitScreen();
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// The integer values are used directly: prm_sort_setnext cycles through them with %
		/// sSort.Length, and sSort is indexed by them, so adding or reordering a value shifts both.
		/// </summary>
		public enum SortMode : int
		{
			PlayTime = 0,
			LastLogin = 1,
			ORDER = 2,
			ELEMENT = 3,
			POWER = 4,
			Special = 5,
		}
	}
}
