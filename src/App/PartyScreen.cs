/*
 * Lets the player build a four-member party by moving kitty panels between a party row and a paged
 * box grid, then saves the result. LoadContent copies the stored deck into partySlots and the
 * unassigned characters into boxSlots, and hands both arrays to a PartySelectScreen and a
 * KittyBoxScreen that draw them. Touch runs a state machine on mode. In mode 0 a press picks
 * dragSource through HitTestSlots, a drag and release resolves dropTarget, and ExchangeSlots swaps
 * the two entries, while a press without movement opens a KittyDetailScreen (mode 1). The party
 * button writes the slots into GameState, validates them, and starts a LoadingScreen (mode 3)
 * whose success Update turns into a confirmation message; dialogs are answered in modes 2 and 3,
 * and ReturnToMenu closes everything and opens KittyBoxMenuScreen.
 */
using System;
using Microsoft.Xna.Framework;
using Engine;
using App;

namespace App {
	internal class PartyScreen : TouchScreen
	{
		private const int PartySize = 4;

		private const int sx = 0;

		private const int sy = 1;

		private const int sw = 2;

		private const int sh = 3;

		private const int ResultIndex = 0;

		private const int ResultList = 1;

		private const int ResultSize = 2;

		private const int BoxColumns = 4;

		private const int BoxRows = 2;

		private const int ModeBlank = 0;

		private const int ModeSingle = 1;

		private const int ModeDouble = 3;

		private const int StateNormal = 0;

		private const int StateDetail = 1;

		private const int StateMessage = 2;

		private const int StateUpdating = 3;

		/// <summary>
		/// Party row entries, one per deck position; each entry's indexInPanel must equal its array
		/// index, which ExchangeSlots restores after every swap.
		/// </summary>
		public readonly KittyBoxMenuScreen.SlotInfo[] partySlots = new KittyBoxMenuScreen.SlotInfo[4];

		/// <summary>
		/// Box grid entries; the constructor replaces this array with one sized to box capacity
		/// plus extraSlotCount.
		/// </summary>
		public readonly KittyBoxMenuScreen.SlotInfo[] boxSlots = new KittyBoxMenuScreen.SlotInfo[GameState.user.user.characterBox];

		/// <summary>
		/// Deck slots as read from GameState in LoadContent; savedDeck is rebuilt from this array
		/// after a valid save.
		/// </summary>
		public int[] partyNumbers = new int[4];

		private readonly int[] hitResult = new int[2];

		private PanelInfoScreen panelInfo;

		private KittyDetailScreen kittyDetail;

		private KittyBoxScreen kittyBox;

		/// <summary>
		/// Entry picked up by the current touch. The arrays are filled field by field without
		/// creating elements, so SlotInfo is a value type and this holds a copy; ExchangeSlots
		/// writes it back and then clears it with ResetFully.
		/// </summary>
		private KittyBoxMenuScreen.SlotInfo dragSource;

		private KittyBoxMenuScreen.SlotInfo dropTarget;

		private PartySelectScreen partySelect;

		/// <summary>
		/// Owned characters beyond box capacity, so every unassigned character still gets a box
		/// slot. Example: capacity 50 and 53 characters gives 3.
		/// </summary>
		private int extraSlotCount;

		/// <summary>
		/// 0 when idle, 1 while pressed on a slot, 3 while dragging a panel.
		/// </summary>
		private int touchState;

		/// <summary>
		/// 0 while editing, 1 while the detail screen is open, 2 while a yes/no or OK dialog waits
		/// for an answer, 3 while saving or showing the save result.
		/// </summary>
		private int mode;

		private KittyBoxMenuScreen.MenuState menuState;

		/// <summary>
		/// Deck as it was when the screen opened or was last saved; used to detect edits and to put
		/// GameState back when validation fails or the player discards changes.
		/// </summary>
		private int[] savedDeck;

		private LoadingScreen loadingScreen;

		private Sprite partyButton;

		private MessageScreen msg_dialog;

		/// <summary>
		/// Lets only the first box-to-party move advance the tutorial.
		/// </summary>
		private bool tutorialAdvanced;

		/// <summary>
		/// GameState.IntSlotB seen in the previous Update, so step-entry effects fire only on the
		/// frame the value changes.
		/// </summary>
		private int lastTutorialStep;

		/// <summary>
		/// Dialog for a rejected add or remove from the detail screen; while it exists, mode 1
		/// ignores other input.
		/// </summary>
		private MessageScreen errorDialog;

		public PartyScreen()
			: base()
		{
			// Characters beyond box capacity still need box slots, so the box array is sized to
			// capacity plus the excess.
			if (GameState.GetCharacterCount() > GameState.user.user.characterBox)
			{
				extraSlotCount = GameState.GetCharacterCount() - GameState.user.user.characterBox;
			}
			partySlots = new KittyBoxMenuScreen.SlotInfo[4];
			boxSlots = new KittyBoxMenuScreen.SlotInfo[GameState.user.user.characterBox + extraSlotCount];
		}

		public override void LoadContent()
		{
			base.LoadContent();
			Manager.AddScreen(FooterScreen.CreateInstance(sb: this));
			Tutorial.Begin(this);
			new Benchmark();
			FooterScreen.GetInstance().SetTitleSprite("header/header_title_paty");
			FooterScreen.GetInstance().SetFooterVisible(false);
			// Keep a copy of the deck before any edit; IsDeckChanged and the party button compare
			// against savedDeck.
			partyNumbers = GameState.GetDeckSlots();
			savedDeck = new int[partyNumbers.Length];
			partyNumbers.CopyTo(savedDeck, 0);
			// Each deck value is a character index, -1 for an empty slot (panel None) or -2 for an
			// Extra1 slot; for the two markers, id and attribute just copy the marker.
			for (int i = 0; i < 4; i++)
			{
				partySlots[i].number = partyNumbers[i];
				if (partySlots[i].number == -1)
				{
					partySlots[i].id = partySlots[i].number;
					partySlots[i].attribute = partySlots[i].number;
					partySlots[i].panel = PossessionScreen.PanelKind.None;
				}
				else if (partySlots[i].number == -2)
				{
					partySlots[i].id = partySlots[i].number;
					partySlots[i].attribute = partySlots[i].number;
					partySlots[i].panel = PossessionScreen.PanelKind.Extra1;
				}
				else
				{
					partySlots[i].id = GameState.Kitty(partySlots[i].number).characterId;
					partySlots[i].panel = PossessionScreen.PanelKind.Kitty;
					partySlots[i].attribute = GameState.GetMasterCharacterByIndex(partySlots[i].number).attributeId;
					partySlots[i].global_id = GameState.Kitty(partySlots[i].number).id;
					partySlots[i].screw = GameState.Kitty(partySlots[i].number).characterPartsId;
				}
				partySlots[i].indexInPanel = i;
				partySlots[i].list = KittyBoxMenuScreen.ListKind.SET;
			}
			// Unassigned characters fill the box in order and the remaining slots are padded with
			// -1 empties; values are decoded as for the party row.
			for (int j = 0; j < GameState.user.user.characterBox + extraSlotCount; j++)
			{
				if (GameState.GetUnassignedCharacterIndices().Length > j)
				{
					boxSlots[j].number = GameState.GetUnassignedCharacterIndices()[j];
				}
				else
				{
					boxSlots[j].number = -1;
				}
				if (boxSlots[j].number == -1)
				{
					boxSlots[j].id = boxSlots[j].number;
					boxSlots[j].attribute = boxSlots[j].number;
					boxSlots[j].panel = PossessionScreen.PanelKind.None;
				}
				else if (boxSlots[j].number == -2)
				{
					boxSlots[j].id = boxSlots[j].number;
					boxSlots[j].attribute = boxSlots[j].number;
					boxSlots[j].panel = PossessionScreen.PanelKind.Extra1;
				}
				else
				{
					boxSlots[j].id = GameState.Kitty(boxSlots[j].number).characterId;
					boxSlots[j].panel = PossessionScreen.PanelKind.Kitty;
					boxSlots[j].attribute = GameState.GetMasterCharacterByIndex(boxSlots[j].number).attributeId;
					boxSlots[j].global_id = GameState.Kitty(boxSlots[j].number).id;
					boxSlots[j].screw = GameState.Kitty(boxSlots[j].number).characterPartsId;
				}
				boxSlots[j].indexInPanel = j;
				boxSlots[j].list = KittyBoxMenuScreen.ListKind.BOX;
			}
			partySelect = new PartySelectScreen(partySlots, 160, -135, partySlots.Length, 2);
			Manager.AddScreen(partySelect);
			menuState.tab = 1;
			menuState.kty = GameState.GetUnassignedCharacterIndices().Length;
			menuState.ktyMax = GameState.GetCharacterCount();
			menuState.item = 0;
			menuState.exchangeCount = 0;
			// Saved sort choice for this list; -1 means nothing is stored and falls back to sort
			// 0.
			int num = SaveCache.GetInstance().sortNumberSave[1];
			if (num == -1)
			{
				num = 0;
			}
			// Grid of 4 columns by 2 rows, matching the 4 and 2 passed to HitTestSlots so hit
			// indices map onto boxSlots.
			kittyBox = new KittyBoxScreen(boxSlots, -100, 0, 4, 2, GameState.user.user.characterBox + extraSlotCount, menuState, 2, 0, num, true);
			kittyBox.sortSlot = 1;
			// During the tutorial the back button stays hidden and the party button is dimmed;
			// tutorial step 13 in Update later makes it flash.
			if (Tutorial.CanRunTutorial())
			{
				kittyBox.AllowTutorial();
			}
			Manager.AddScreen(kittyBox);
			if (!Tutorial.CanRunTutorial())
			{
				FooterScreen.GetInstance().SetBackButtonVisible(true);
			}
			Tutorial.Run();
			partyButton = SpriteGroup.AddSprite("kittybox/button_party", 0, 0).MoveToBottom().MoveToRight()
				.SetButton(visibility: true)
				.Move(-5f, -5f);
			if (Tutorial.CanRunTutorial())
			{
				partyButton.SetColor(Microsoft.Xna.Framework.Color.DarkGray);
			}
		}

		public override void OnFirstFrame()
		{
			base.OnFirstFrame();
			// Brings the footer in front of the party and box screens that LoadContent added after
			// it.
			Manager.BringToFront(FooterScreen.CreateInstance(sb: this));
		}

		public override void UnloadContent()
		{
			base.UnloadContent();
			Tutorial.ClearScene();
		}

		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			// Passes false for coveredByOtherScreen, so the base update is told the screen is
			// uncovered even while dialogs or the detail view sit on top.
			base.Update(gameTime, otherScreenHasFocus, false);
			// While the tutorial popup is closing, retry the connection and skip the rest of this
			// frame.
			if (Tutorial.IsPopupExiting())
			{
				Tutorial.ClosePopupMessage();
				Tutorial.RetryConnection();
				return;
			}
			Tutorial.Update();
			Tutorial.exec();
			// On entering step 13, stop the finger and arrow hints and loop white and black
			// flashes (15 each) on the party button; on entering step 14, clear all animations.
			if (GameState.IntSlotB == 13 && lastTutorialStep != 13)
			{
				kittyBox.StopTutorialFinger();
				partySelect.HideTutorialArrow();
				Anime.Add(partyButton, new Anime.AnimeEffect[1]
				{
					new Anime.無限(new Anime.AnimeEffect[2]
					{
						new Anime.ColorFlash(15, Microsoft.Xna.Framework.Color.White),
						new Anime.ColorFlash(15, Microsoft.Xna.Framework.Color.Black)
					})
				});
			}
			else if (GameState.IntSlotB == 14 && lastTutorialStep != 14)
			{
				Anime.Clear();
			}
			lastTutorialStep = GameState.IntSlotB;
			// While a save runs the footer stays hidden; once loading succeeds the loading screen
			// closes and the confirmation opens, which mode 3 in Touch waits on.
			if (loadingScreen != null)
			{
				FooterScreen.GetInstance().SetFooterVisible(false);
				if (loadingScreen.IsLoadSucceeded())
				{
					loadingScreen.ExitScreen();
					loadingScreen = null;
					msg_dialog = ShowMessage("PARTY_UPDATED");
				}
			}
			// Refreshed every frame so the box view shows the current party cost and character
			// count.
			kittyBox.sellTotal = CalculateTotalCost();
			kittyBox.tab.kty = GameState.GetCharacterCount();
		}

		public override void Touch(TouchPoint tl, int Count)
		{
			// Ignore touches for the first frames after opening and after opening the detail view,
			// which resets FrameCount to 0.
			if (base.FrameCount < 5)
			{
				return;
			}
			// No input while a save is running.
			if (loadingScreen != null)
			{
				return;
			}
			if (Tutorial.CanRunTutorial())
			{
				// In tutorial wait state 43210 only touches on the party button get through; while
				// a tutorial script runs, every touch is swallowed.
				if (Tutorial.GetWaitState() == 43210)
				{
					if (!partyButton.Hit(TouchManager.GetFirstTouch(), true))
					{
						TouchManager.ReleaseTouch();
						return;
					}
				}
				else if (Tutorial.HasScript())
				{
					Tutorial.HasPopup();
					return;
				}
			}
			if (mode == 0)
			{
				// Back: close any detail view, then leave at once, or ask first when the party
				// differs from savedDeck (answer handled in mode 2).
				if (FooterScreen.GetInstance().IsTouchBlocked(tl))
				{
					Sound.QueueSe(2);
					if (kittyDetail != null)
					{
						kittyDetail.ExitScreen();
						kittyDetail = null;
					}
					if (IsDeckChanged())
					{
						msg_dialog = ShowMessage("DECK_CHECK_MESSAGE4", PopupDialog.DialogType.YesNo);
						mode = 2;
						return;
					}
					ReturnToMenu();
					return;
				}
				if (tl.IsQuickTap(36) && partyButton.Hit(tl, true))
				{
					if (Tutorial.CanRunTutorial())
					{
						Anime.Clear();
						if (Tutorial.GetWaitState() == 43210)
						{
							Tutorial.ClosePopup();
							GameState.IntSlotB = 13;
						}
					}
					Sound.QueueSe(1);
					// The slots are written to GameState before comparing with savedDeck; an
					// unchanged deck just leaves the screen outside the tutorial.
					CommitDeck();
					int[] array = GameState.GetDeckSlots();
					bool flag = false;
					for (int i = 0; i < array.Length; i++)
					{
						if (savedDeck[i] != array[i])
						{
							flag = true;
						}
					}
					if (flag)
					{
						FooterScreen.GetInstance().SetBackButtonVisible(false);
						kittyBox.touchLocked = true;
						kittyBox.touchCooldown = 3;
						// A validation message puts the old deck back into GameState and shows the
						// message in mode 2; the edited partySlots stay on screen so the player
						// can keep editing.
						string text = GameState.ValidateDeck();
						if (text != null)
						{
							for (int k = 0; k < 4; k++)
							{
								GameState.SetDeckSlot(k, savedDeck[k]);
							}
							partyButton.SetColor(Microsoft.Xna.Framework.Color.White);
							msg_dialog = ShowMessage(text);
							mode = 2;
							return;
						}
						else
						{
							// Valid deck: save through a PartyResultTask and rebuild savedDeck
							// from partyNumbers.
							mode = 3;
							loadingScreen = (LoadingScreen)Manager.AddScreen(new LoadingScreen(new PartyResultTask(), null, false));
							savedDeck = new int[partyNumbers.Length];
							partyNumbers.CopyTo(savedDeck, 0);
						}
					}
					else if (!Tutorial.CanRunTutorial())
					{
						ReturnToMenu();
					}
				}
				// First contact records the pressed slot. HitTestSlots returns {index, list} with
				// list 0 for party, 1 for box and -1 for a miss, which resets dragSource.
				if (touchState == 0 && tl.IsTapped())
				{
					touchState = 1;
					if (HitTestSlots(tl, 4, 2, kittyBox, partySelect)[1] == 1)
					{
						dragSource = boxSlots[HitTestSlots(tl, 4, 2, kittyBox, partySelect)[0]];
					}
					else if (HitTestSlots(tl, 4, 2, kittyBox, partySelect)[1] == 0)
					{
						dragSource = partySlots[HitTestSlots(tl, 4, 2, kittyBox, partySelect)[0]];
					}
					else
					{
						dragSource.ResetFully();
					}
					return;
				}
				if (touchState == 1)
				{
					// Once the finger moves, a kitty (number >= 0) or an Extra1 slot (-2) becomes
					// a drag: a PanelInfoScreen is placed at the touch and the original slot is
					// hidden. Empty slots cannot be dragged.
					if (PossessionScreen.HasMovedAway(tl))
					{
						if (dragSource.number >= 0 || dragSource.number == -2)
						{
							touchState = 3;
							if (panelInfo == null)
							{
								panelInfo = new PanelInfoScreen(dragSource, 0, tl.GetX(), tl.GetY());
								Manager.AddScreen(panelInfo);
							}
							else
							{
								panelInfo.Refresh(dragSource, tl.GetX(), tl.GetY());
								panelInfo.panelSprites[0].SetVisible(visibility: true);
								panelInfo.panelSprites[1].SetVisible(visibility: true);
								panelInfo.panelSprites[2].SetVisible(visibility: true);
							}
							if (dragSource.list == KittyBoxMenuScreen.ListKind.SET)
							{
								partySelect.SetSlotVisible(dragSource, visb: false);
							}
							else if (dragSource.list == KittyBoxMenuScreen.ListKind.BOX)
							{
								kittyBox.SetPageItemVisible(dragSource, visb: false);
							}
						}
					}
					// A release without a drag on a kitty opens its detail screen, in remove mode
					// for party members and add mode for box members, and disables box touch.
					if ((tl.IsReleased() || tl.GetState() == TouchPoint.KIND.RELEASE) && touchState != 3)
					{
						touchState = 0;
						if (dragSource.number >= 0)
						{
							kittyDetail = new KittyDetailScreen(GameState.FindCharacterByDbId(dragSource.global_id));
							if (dragSource.list == KittyBoxMenuScreen.ListKind.SET)
							{
								kittyDetail.SetRemoveMode();
							}
							else
							{
								kittyDetail.SetAddMode();
								kittyDetail.SetPatyinMode();
							}
							Manager.AddScreen(kittyDetail);
							kittyBox.touchActive = false;
							mode = 1;
							base.FrameCount = 0;
						}
					}
				}
				else if (touchState == 3 && (tl.IsReleased() || tl.GetState() == TouchPoint.KIND.RELEASE))
				{
					DropSelection(tl);
				}
			}
			else if (mode == 1)
			{
				// While an error dialog is up, only wait for it to close.
				if (errorDialog != null)
				{
					if (errorDialog.IsExiting)
					{
						errorDialog = null;
					}
				}
				else if (kittyDetail.Hit("AddButton", TouchManager.GetFirstTouch()))
				{
					int gid = kittyDetail.Kitty.id;
					if (MoveBoxKittyToParty(gid) || MovePartyKittyToBox(gid))
					{
						string text2 = ExchangeSlots();
						if (text2 == null)
						{
							kittyDetail.IsExiting = true;
							kittyDetail.IsActive = false;
						}
						else
						{
							errorDialog = new MessageScreen(text2, PopupDialog.DialogType.OK, "common/popupwindow_02");
							Screens.ScreenManager.GetInstance().AddScreen(errorDialog);
						}
						TouchManager.ReleaseTouch();
					}
				}
				else if (!kittyDetail.IsActive)
				{
					kittyDetail = null;
					kittyBox.touchActive = true;
					mode = 0;
					if (!Tutorial.CanRunTutorial())
					{
						FooterScreen.GetInstance().SetBackButtonVisible(true);
					}
					kittyBox.RefreshPage(kittyBox.currentPage, boxSlots);
					partySelect.BuildSlots(partySlots, 4, partySelect.OriginX, partySelect.OriginY);
				}
			}
			else if (mode == 2)
			{
				// A tap or a pending resume checks the dialog buttons. YES restores savedDeck into
				// GameState and leaves; NO or OK closes the dialog and returns to editing.
				if ((tl.IsQuickTap(36) || Engine.MainGame.GetInstance().ResumePending) && msg_dialog != null)
				{
					if (msg_dialog.MessageBox.IsButtonPressed(PopupDialog.Button.YES))
					{
						Sound.QueueSe(1);
						msg_dialog.ExitScreen();
						msg_dialog = null;
						for (int j = 0; j < 4; j++)
						{
							GameState.SetDeckSlot(j, savedDeck[j]);
						}
						kittyBox.touchLocked = false;
						ReturnToMenu();
					}
					else if (msg_dialog.MessageBox.IsButtonPressed(PopupDialog.Button.NO) || msg_dialog.MessageBox.IsButtonPressed(PopupDialog.Button.OK))
					{
						if (msg_dialog.MessageBox.IsButtonPressed(PopupDialog.Button.NO))
						{
							Sound.QueueSe(2);
						}
						else if (msg_dialog.MessageBox.IsButtonPressed(PopupDialog.Button.OK))
						{
							Sound.QueueSe(1);
						}
						if (!Tutorial.CanRunTutorial())
						{
							FooterScreen.GetInstance().SetBackButtonVisible(true);
						}
						kittyBox.touchLocked = false;
						msg_dialog.ExitScreen();
						mode = 0;
						msg_dialog = null;
					}
				}
			}
			else if (mode == 3 && msg_dialog != null && msg_dialog.MessageBox.IsButtonPressed(PopupDialog.Button.OK))
			{
				FooterScreen.GetInstance().SetBackButtonVisible(true);
				kittyBox.touchLocked = false;
				Sound.QueueSe(1);
				msg_dialog.ExitScreen();
				msg_dialog = null;
				ReturnToMenu();
			}
		}

		/// <summary>
		/// Finds the party slot holding the kitty with global id gid and targets the lowest-index
		/// empty box slot, or box slot 0 when none is empty. It sets dragSource to the box slot and
		/// dropTarget to the party slot, so ExchangeSlots runs its box-to-party branch.
		/// </summary>
		private bool MovePartyKittyToBox(int gid)
		{
			int num = -1;
			for (int i = 0; i < partySlots.Length; i++)
			{
				if (partySlots[i].panel == PossessionScreen.PanelKind.Kitty && partySlots[i].global_id == gid)
				{
					num = i;
				}
			}
			if (num == -1)
			{
				return false;
			}
			int num2 = -1;
			// Scans downward and keeps overwriting, so the last match is the lowest index.
			// Example: empties at 5 and 9 give 5.
			for (int num3 = boxSlots.Length - 1; num3 >= 0; num3--)
			{
				if (boxSlots[num3].panel == PossessionScreen.PanelKind.None)
				{
					num2 = num3;
				}
			}
			if (num2 == -1)
			{
				num2 = 0;
			}
			dropTarget = partySlots[num];
			dragSource = boxSlots[num2];
			return true;
		}

		/// <summary>
		/// Finds the kitty in the box and targets the lowest-index empty party slot, else the
		/// lowest-index kitty slot, else index partySlots.Length - 2 (2). If that slot holds
		/// Extra1, CheckExchangeError rejects the move.
		/// </summary>
		private bool MoveBoxKittyToParty(int gid)
		{
			int num = -1;
			for (int i = 0; i < boxSlots.Length; i++)
			{
				if (boxSlots[i].panel == PossessionScreen.PanelKind.Kitty && boxSlots[i].global_id == gid)
				{
					num = i;
				}
			}
			if (num == -1)
			{
				return false;
			}
			int num2 = -1;
			for (int num3 = partySlots.Length - 1; num3 >= 0; num3--)
			{
				if (partySlots[num3].panel == PossessionScreen.PanelKind.None)
				{
					num2 = num3;
				}
			}
			if (num2 == -1)
			{
				for (int num3 = partySlots.Length - 1; num3 >= 0; num3--)
				{
					if (partySlots[num3].panel == PossessionScreen.PanelKind.Kitty)
					{
						num2 = num3;
					}
				}
			}
			if (num2 == -1)
			{
				num2 = partySlots.Length - 2;
			}
			dropTarget = partySlots[num2];
			dragSource = boxSlots[num];
			return true;
		}

		/// <summary>
		/// Resolves the slot under the release point, then swaps.
		/// </summary>
		private void DropSelection(TouchPoint tl)
		{
			ResolveDropTarget(tl);
			ExchangeSlots();
		}

		/// <summary>
		/// Swaps dragSource and dropTarget in their arrays unless CheckExchangeError returns a
		/// message. Each copy is written to the other's position and then given that position's
		/// indexInPanel and list, since the copy still carries its old ones. Example: dragging box
		/// slot 7 onto party slot 1 puts the kitty at partySlots[1] with indexInPanel 1 and list
		/// SET, and the old party entry at boxSlots[7] with list BOX.
		/// </summary>
		private string ExchangeSlots()
		{
			string text = CheckExchangeError();
			if (text == null)
			{
				if (dragSource.list == KittyBoxMenuScreen.ListKind.SET)
				{
					if (dropTarget.list == KittyBoxMenuScreen.ListKind.SET)
					{
						// A swap inside one list only needs indexInPanel fixed.
						partySlots[dropTarget.indexInPanel] = dragSource;
						partySlots[dragSource.indexInPanel] = dropTarget;
						partySlots[dropTarget.indexInPanel].indexInPanel = dropTarget.indexInPanel;
						partySlots[dragSource.indexInPanel].indexInPanel = dragSource.indexInPanel;
					}
					else if (dropTarget.list == KittyBoxMenuScreen.ListKind.BOX)
					{
						boxSlots[dropTarget.indexInPanel] = dragSource;
						partySlots[dragSource.indexInPanel] = dropTarget;
						boxSlots[dropTarget.indexInPanel].indexInPanel = dropTarget.indexInPanel;
						partySlots[dragSource.indexInPanel].indexInPanel = dragSource.indexInPanel;
						boxSlots[dropTarget.indexInPanel].list = dropTarget.list;
						partySlots[dragSource.indexInPanel].list = dragSource.list;
					}
				}
				if (dragSource.list == KittyBoxMenuScreen.ListKind.BOX)
				{
					if (dropTarget.list == KittyBoxMenuScreen.ListKind.SET)
					{
						partySlots[dropTarget.indexInPanel] = dragSource;
						boxSlots[dragSource.indexInPanel] = dropTarget;
						partySlots[dropTarget.indexInPanel].indexInPanel = dropTarget.indexInPanel;
						boxSlots[dragSource.indexInPanel].indexInPanel = dragSource.indexInPanel;
						partySlots[dropTarget.indexInPanel].list = dropTarget.list;
						boxSlots[dragSource.indexInPanel].list = dragSource.list;
					}
					else if (dropTarget.list == KittyBoxMenuScreen.ListKind.BOX)
					{
						boxSlots[dropTarget.indexInPanel] = dragSource;
						boxSlots[dragSource.indexInPanel] = dropTarget;
						boxSlots[dropTarget.indexInPanel].indexInPanel = dropTarget.indexInPanel;
						boxSlots[dragSource.indexInPanel].indexInPanel = dragSource.indexInPanel;
					}
				}
				// The first successful box-to-party move also advances the tutorial.
				if (dragSource.list == KittyBoxMenuScreen.ListKind.BOX && dropTarget.list == KittyBoxMenuScreen.ListKind.SET)
				{
					partySelect.HideTutorialArrow();
					if (!tutorialAdvanced)
					{
						Tutorial.Run();
						tutorialAdvanced = true;
					}
				}
			}
			// Views are redrawn even when the exchange was rejected, passing the indices of the
			// touched slots.
			if (dragSource.list == KittyBoxMenuScreen.ListKind.BOX || dropTarget.list == KittyBoxMenuScreen.ListKind.BOX)
			{
				if (dragSource.list == KittyBoxMenuScreen.ListKind.BOX && dropTarget.list == KittyBoxMenuScreen.ListKind.BOX)
				{
					kittyBox.ShowPage(kittyBox.currentPage, boxSlots, dragSource.indexInPanel, dropTarget.indexInPanel);
				}
				else if (dragSource.list == KittyBoxMenuScreen.ListKind.BOX)
				{
					kittyBox.ShowPage(kittyBox.currentPage, boxSlots, dragSource.indexInPanel, -99);
					partySelect.BuildSlotsWithChoices(partySlots, 4, partySelect.OriginX, partySelect.OriginY, dropTarget.indexInPanel, -99);
				}
				else if (dropTarget.list == KittyBoxMenuScreen.ListKind.BOX)
				{
					kittyBox.ShowPage(kittyBox.currentPage, boxSlots, dropTarget.indexInPanel, -99);
					partySelect.BuildSlotsWithChoices(partySlots, 4, partySelect.OriginX, partySelect.OriginY, dragSource.indexInPanel, -99);
				}
			}
			else
			{
				partySelect.BuildSlotsWithChoices(partySlots, 4, partySelect.OriginX, partySelect.OriginY, dragSource.indexInPanel, dropTarget.indexInPanel);
			}
			// Both selections are cleared so the next touch starts fresh.
			dragSource.ResetFully();
			dropTarget.ResetFully();
			return text;
		}

		/// <summary>
		/// Rules in order: a drop outside any slot; an Extra1 panel cannot go into the box; a box
		/// kitty cannot replace an Extra1 slot; party index 0 cannot trade places with Extra1 in
		/// either direction. Returns the localized text, or null when allowed.
		/// </summary>
		private string CheckExchangeError()
		{
			if (dropTarget.list == KittyBoxMenuScreen.ListKind.NONE)
			{
				return GameState.TextProvider.GetText("PARTY_EXCHANGE_ERROR_1");
			}
			if (dragSource.panel == PossessionScreen.PanelKind.Extra1 && dropTarget.list == KittyBoxMenuScreen.ListKind.BOX)
			{
				return GameState.TextProvider.GetText("PARTY_EXCHANGE_ERROR_2");
			}
			if (dragSource.list == KittyBoxMenuScreen.ListKind.BOX && dropTarget.panel == PossessionScreen.PanelKind.Extra1)
			{
				return GameState.TextProvider.GetText("PARTY_EXCHANGE_ERROR_3");
			}
			if (dragSource.list == KittyBoxMenuScreen.ListKind.SET && dragSource.indexInPanel == 0 && dropTarget.panel == PossessionScreen.PanelKind.Extra1)
			{
				return GameState.TextProvider.GetText("PARTY_EXCHANGE_ERROR_4");
			}
			if (dropTarget.list == KittyBoxMenuScreen.ListKind.SET && dropTarget.indexInPanel == 0 && dragSource.panel == PossessionScreen.PanelKind.Extra1)
			{
				return GameState.TextProvider.GetText("PARTY_EXCHANGE_ERROR_5");
			}
			return null;
		}

		/// <summary>
		/// Ends a drag: shows the hidden source slot again, hides the highlight sprites and sets
		/// dropTarget from the release point; a miss resets dropTarget.
		/// </summary>
		private void ResolveDropTarget(TouchPoint tl)
		{
			touchState = 0;
			if (dragSource.list == KittyBoxMenuScreen.ListKind.BOX)
			{
				kittyBox.SetPageItemVisible(dragSource, visb: true);
			}
			else if (dragSource.list == KittyBoxMenuScreen.ListKind.SET)
			{
				partySelect.SetSlotVisible(dragSource, visb: true);
			}
			kittyBox.noGetIcon.SetVisible(visibility: false);
			partySelect.SelectionFrame.SetVisible(visibility: false);
			if (HitTestSlots(tl, 4, 2, kittyBox, partySelect)[1] == 1)
			{
				dropTarget = boxSlots[HitTestSlots(tl, 4, 2, kittyBox, partySelect)[0]];
			}
			else if (HitTestSlots(tl, 4, 2, kittyBox, partySelect)[1] == 0)
			{
				dropTarget = partySlots[HitTestSlots(tl, 4, 2, kittyBox, partySelect)[0]];
			}
			else
			{
				dropTarget.ResetFully();
			}
		}

		/// <summary>
		/// Closes this screen and both child views and opens KittyBoxMenuScreen; it does not write
		/// the deck itself.
		/// </summary>
		private void ReturnToMenu()
		{
			FooterScreen.GetInstance().SetFooterVisible(true);
			FooterScreen.GetInstance().SetBackButtonVisible(false);
			kittyBox.ExitScreen();
			partySelect.ExitScreen();
			ExitScreen();
			Manager.AddScreen(new KittyBoxMenuScreen());
		}

		/// <summary>
		/// Writes the four party numbers, including the -1 and -2 markers, into GameState.
		/// </summary>
		private void CommitDeck()
		{
			for (int i = 0; i < 4; i++)
			{
				GameState.SetDeckSlot(i, partySlots[i].number);
			}
		}

		private bool IsDeckChanged()
		{
			bool result = false;
			for (int i = 0; i < 4; i++)
			{
				if (savedDeck[i] != partySlots[i].number)
				{
					result = true;
					break;
				}
			}
			return result;
		}

		public override void Draw(GameTime gameTime)
		{
			using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
			{
				SpriteGroup.Draw(Manager.SpriteBatch);
			}
		}

		/// <summary>
		/// Party slots are tested first, then only sprites 0 to w_*h_-1 of the box's current page.
		/// The box index is made absolute by adding the page offset. Example: w_=4, h_=2, page 3,
		/// sprite 5 gives 5 + 8*3 = 29.
		/// </summary>
		public static int[] HitTestSlots(TouchPoint tl, int w_, int h_, KittyBoxScreen bl, PartySelectScreen bsw)
		{
			int[] array = new int[2]
			{
				-1,
				-1
			};
			for (int i = 0; i < 4; i++)
			{
				if (bsw.SlotSprites[i][0].Hit(tl, true))
				{
					array[0] = i;
					array[1] = 0;
					return array;
				}
			}
			for (int j = 0; j < w_ * h_; j++)
			{
				if (bl.KittySprites.Length > j && bl.KittySprites[j][0] != null && bl.KittySprites[j][0].Hit(tl, true))
				{
					array[0] = j + w_ * h_ * bl.currentPage;
					array[1] = 1;
					return array;
				}
			}
			return array;
		}

		/// <summary>
		/// Sums the master cost of kitty slots only; empty and Extra1 slots add nothing.
		/// </summary>
		private int CalculateTotalCost()
		{
			int num = 0;
			for (int i = 0; i < partySlots.Length; i++)
			{
				if (partySlots[i].panel == PossessionScreen.PanelKind.Kitty)
				{
					num += MasterDataCache.FindCharacter(partySlots[i].id).cost;
				}
			}
			return num;
		}

		/// <summary>
		/// Hides the back button and locks box touch while the dialog is up; the handlers in modes
		/// 2 and 3 unlock it.
		/// </summary>
		private MessageScreen ShowMessage(string msg_lbl, PopupDialog.DialogType msg_style = PopupDialog.DialogType.OK)
		{
			MessageScreen i_msg = null;
			FooterScreen.GetInstance().SetBackButtonVisible(false);
			kittyBox.touchLocked = true;
			i_msg = new MessageScreen(GameState.TextProvider.GetText(msg_lbl), msg_style, "common/popupwindow_02");
			Manager.AddScreen(i_msg);
			return i_msg;
		}
	}
}
