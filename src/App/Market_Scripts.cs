/*
 * Two market screens and a reusable message popup, all driven by an integer state field that Touch
 * dispatches on and Update advances when a server request finishes. BuyItemScreen lists shop items
 * in a paged grid, opens a detail panel for the tapped item, checks money and box space, sends a
 * purchase request through a LoadingScreen and shows the outcome in an OK dialog that returns to
 * selection. StaminaHealScreen offers one heal, by owned item or by paid currency, and sends an
 * ActionRecoverRequest. MessageScreen shows one localized popup and exits when OK is pressed;
 * StaminaHealScreen uses it for the no-payment notice.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Net.Item;
using Net.Master;
using Engine;
using Screens;

namespace App
{
	/// <summary>
	/// Runs as a state machine: 0 is item selection, 1 is the detail panel, 2 is waiting for the
	/// purchase reply, 3 is a result dialog and 10 is the box-full dialog shown instead of the
	/// shop.
	/// </summary>
	internal class BuyItemScreen : TouchScreen
	{
		private const int StateBoxFull = 10;

		private const int StateSelect = 0;

		private const int StateConfirm = 1;

		private const int StateBuying = 2;

		private const int StateResult = 3;

		private const int StateBoxFullNotice = 10;
		private NumberLabel moneyLabel;
		private Sprite moneyFrame;
		private Sprite moneyIcon;
		/// <summary>
		/// Only Touch, Update, dlg_result and buy_start change this; buy_start is the one way back
		/// to selection.
		/// </summary>
		private int state;
		/// <summary>
		/// Run when the result dialog's OK is pressed; when null, Touch falls back to buy_start.
		/// </summary>
		private Callback resultCallback;
		private PopupDialog dlg;
		private MarketGridScreen grid;
		/// <summary>
		/// Grid settings built once in LoadContent and passed again to LayoutPage on every page
		/// change.
		/// </summary>
		private MarketGridScreen.MarketGridData bData;
		private int itemCount;
		private string[] grph_;
		private string[] text_;
		private int[] text_coloer;
		private string[] text2_;
		private int[] itemid_;
		private int[] text2_coloer;
		private PageIndicatorScreen pager;
		private List<MasterShopResponseDto> ItemList;
		private int selectedIndex;
		/// <summary>
		/// ShowDetail fills slots 0 to 6 and 8 to 10; the rest are left unset.
		/// </summary>
		private readonly Sprite[] detailSprites = new Sprite[20];

		/// <summary>
		/// Master item id of the selected shop entry, used by ShowDetail to look up the image and
		/// description.
		/// </summary>
		private int itemid;

		private LoadingScreen connect;

		public BuyItemScreen()
		{
		}

		public override void LoadContent()
		{
			base.LoadContent();
			Manager.AddScreen(FooterScreen.CreateInstance(this));
			// A full box replaces the whole shop with a dialog, so no grid, pager or money label
			// is built in that case and state 10 handles touches.
			if (GameState.CountCategory8Items() >= GameState.user.user.characterBox)
			{
				dlg = new PopupDialog(PopupDialog.DialogType.Synthesis, "common/popupwindow_02").SetLocalizedText("KITTY_BOX_FULL");
				SpriteGroup.Add(dlg);
				state = 10;
			}
			else
			{
				moneyFrame = SpriteGroup.AddSprite("market/market_buyitem_haveappleframe").SetPosition(210f, -165f);
				moneyIcon = SpriteGroup.AddSprite("common/icon_apple").SetPosition(moneyFrame.x - 35f, moneyFrame.y);
				// The money label is kept so BuyRun can rewrite it after a purchase; FormatMoney
				// builds the same clamped, comma-grouped text.
				moneyLabel = (NumberLabel)SpriteGroup.AddFontText("skynum13", $"{MasterDataCache.ClampMoney(GameState.user.user.gameMoney):#,0}", 0, 0).SetPosition(moneyFrame.x + 90f, moneyFrame.y + 10f).SetLayer(0.51f).SetOrigin(Sprite.Anchor.MiddleRight);
				// Each array below is filled in ItemList order, so a grid index maps straight back
				// to ItemList and its shop id.
				ItemList = MasterDataCache.GetShops(4);
				itemCount = ItemList.Count;
				grph_ = new string[itemCount];
				text_ = new string[itemCount];
				text_coloer = new int[3]
				{
					194,
					255,
					140
				};
				text2_ = new string[itemCount];
				itemid_ = new int[itemCount];
				text2_coloer = new int[3]
				{
					255,
					255,
					255
				};
				for (int i = 0; i < itemCount; i++)
				{
					grph_[i] = ItemList[i].name;
					text_[i] = GameState.TextProvider.GetText(ItemList[i].name);
					text2_[i] = GameState.TextProvider.GetText("MARKET_35", ItemList[i].gameMoney);
					itemid_[i] = ItemList[i].itemId;
				}
				FooterScreen.GetInstance().SetBackButtonVisible(true);
				bData.count = itemCount;
				bData.x = 0;
				bData.y = 30;
				bData.itemNames = grph_;
				bData.nameTexts = text_;
				bData.priceTexts = text2_;
				bData.itemid = itemid_;
				bData.primaryColor = text_coloer;
				bData.secondaryColor = text2_coloer;
				bData.badgeText = "common/icon_apple";
				bData.bg_fl = new string[2]
				{
					"anywhay/blankpanel",
					"anywhay/blankpanel"
				};
				bData.hide = false;
				bData.pageSize = 4;
				grid = new MarketGridScreen(bData);
				Manager.AddScreen(grid);
				// Rounds the page count up for four items per page: 9 items give 2.25 + 0.9999 =
				// 3.2499, truncated to 3; 8 give 2.9999, truncated to 2; 0 give 0.
				pager = new PageIndicatorScreen(0, 120, (int)((double)itemCount / 4.0 + 0.9999), 0, true);
				Manager.AddScreen(pager);
				FooterScreen.GetInstance().SetTitleSprite("header/header_title_buyitem");
				FooterScreen.GetInstance().SetHintFormatted(true, "HINT_MARKET_ITEM");
			}
		}

		public override void UnloadContent()
		{
			base.UnloadContent();
			Manager.RemoveScreen(FooterScreen.CreateInstance(this));
		}

		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			// Passing false means the base class never treats this screen as covered while other
			// screens are on top.
			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen: false);
			if (state == 0)
			{
				return;
			}
			if (state == 2)
			{
				// Polls each frame until the loading screen reports 通信終了; clearing connect
				// afterwards makes later frames skip this block.
				if (connect != null && connect.GetState() == ApiRequestBase.状態.通信終了)
				{
					string resultCode = connect.GetResultCode();
					string errorMessage = connect.GetErrorMessage();
					connect.ExitScreen();
					BuyKeyItemResponseDto response = BuyKeyItemRequest.GetResponse();
					connect = null;
					// "0" is success; "12" shows the MARKET_9 text used for lack of money; any
					// other code shows the server's error message.
					if (resultCode.Equals("0"))
					{
						BuyRun(response);
					}
					else if (resultCode.Equals("12"))
					{
						dlg_result(Text("MARKET_9"), buy_start);
					}
					else
					{
						dlg_result(errorMessage);
					}
					return;
				}
			}
		}

		private void BuyRun(BuyKeyItemResponseDto response)
		{
			// Reads the user's money again rather than the response, so the label shows whatever
			// GameState now holds.
			moneyLabel.SetText("skynum13", FormatMoney() ?? "");
			dlg_result(Text(ItemList[selectedIndex].name) + Text("MARKET_10"), buy_start);
		}

		private static string FormatMoney()
		{
			return $"{MasterDataCache.ClampMoney(GameState.user.user.gameMoney):#,0}";
		}

		public override void Touch(TouchPoint tl, int Count)
		{
			if (state == 3)
			{
				if ((!tl.IsQuickTap(36) && !Engine.MainGame.GetInstance().ResumePending) || dlg == null)
				{
					return;
				}
				// Removing the dialog and clearing dlg before the callback keeps a later tap from
				// pressing the same button twice.
				if (dlg.IsButtonPressed(PopupDialog.Button.OK))
				{
					Sound.QueueSe(1);
					SpriteGroup.Remove(dlg);
					dlg = null;
					if (resultCallback != null)
					{
						resultCallback();
					}
					else
					{
						buy_start();
					}
				}
			}
			else if (state == 0)
			{
				// The back button swaps to MarketScene2 and closes the grid and pager too, since
				// they were added as separate screens.
				if (FooterScreen.GetInstance().IsTouchBlocked(tl))
				{
					Sound.QueueSe(2);
					IsExiting = true;
					Manager.AddScreen(new MarketScene2());
					grid.ExitScreen();
					pager.ExitScreen();
					ExitScreen();
				}
				if (!tl.IsQuickTap(36))
				{
					return;
				}
				// Hit-tests only the cells of the current page; -1 means the tap missed every item
				// and pager arrows are tried next.
				selectedIndex = grid.GetItemIndexAt(tl, pager.page);
				if (selectedIndex != -1)
				{
					Sound.QueueSe(1);
					itemid = ItemList[selectedIndex].itemId;
					state = 1;
					ShowDetail();
					return;
				}
				if (pager != null)
				{
					// Stepping below page 0 is undone with no sound or relayout; the right arrow
					// likewise clamps to pageCount - 1.
					if (pager.arrowSprites[0].Hit(tl))
					{
						pager.page--;
						if (pager.page < 0)
						{
							pager.page = 0;
						}
						else
						{
							Sound.QueueSe(1);
							pager.LayoutPager(pager.page);
							grid.LayoutPage(pager.page, bData);
						}
					}
					if (pager.arrowSprites[1].Hit(tl))
					{
						pager.page++;
						if (pager.page >= pager.pageCount)
						{
							pager.page = pager.pageCount - 1;
							return;
						}
						Sound.QueueSe(1);
						pager.LayoutPager(pager.page);
						grid.LayoutPage(pager.page, bData);
					}
				}
			}
			else if (state == 1)
			{
				if (!tl.IsQuickTap(36) && !Engine.MainGame.GetInstance().ResumePending)
				{
					return;
				}
				// The buy and cancel buttons are found by the names ShowDetail gave them.
				Sprite sprite = SpriteGroup.Search("btn_ok");
				if (sprite != null && sprite.Hit(tl))
				{
					// A purchase that fails a local check closes the panel and ends in the result
					// dialog, whose OK returns to selection.
					if (GameState.user.user.gameMoney < ItemList[selectedIndex].gameMoney)
					{
						HideDetail();
						buy_start();
						dlg_result(Text("MARKET_9"), buy_start);
					}
					else if (GameState.CountCategory8Items() > GameState.user.user.characterBox)
					{
						HideDetail();
						buy_start();
						dlg_result(Text("KITTY_BOX_FULL"), buy_start);
					}
					else
					{
						Sound.QueueSe(1);
						HideDetail();
						state = 2;
						// The request carries the shop entry's id, not its itemId.
						connect = new LoadingScreen(new BuyKeyItemRequest(ItemList[selectedIndex].id), null, autoclose: true);
						Manager.AddScreen(connect);
						return;
					}
				}
				sprite = SpriteGroup.Search("btn_no");
				// Without a tap on cancel, and with no pending resume, the detail panel stays
				// open.
				if (sprite == null || (!sprite.Hit(tl) && !Engine.MainGame.GetInstance().ResumePending))
				{
					return;
				}
				Sound.QueueSe(2);
				HideDetail();
				buy_start();
			}
			else if (state == 10)
			{
				// Only the box-full dialog is active in state 10; its buttons lead to other
				// screens.
				HandleDialogTouch(tl, dlg);
			}
		}

		private void buy_start()
		{
			state = 0;
		}

		public override void Draw(GameTime gameTime)
		{
			using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
			{
				SpriteGroup.Draw(Manager.SpriteBatch);
			}
		}

		private static string Text(string str)
		{
			return GameState.TextProvider.GetText(str);
		}

		private void dlg_result(string msg, Callback method = null)
		{
			dlg = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02");
			dlg.SetText(msg);
			SpriteGroup.Add(dlg);
			// Stores the given callback, or null, which makes the OK handler fall back to
			// buy_start.
			resultCallback = ((method != null) ? method : null);
			state = StateResult;
		}

		private void ShowDetail()
		{
			pager.IsVisibleBelow = false;
			float depth = 1f;
			int num = 0;
			int num2 = -10;
			// Looks up the master item for the detail image under "keyitem/" and its description
			// text.
			MasterItemResponseDto item = MasterDataCache.Item(itemid);
			detailSprites[0] = SpriteGroup.AddSprite("kittybox/item_detailwindow").Move(num, num2).SetLayer(depth);
			int num3 = num - 97;
			int num4 = num2 - 66;
			detailSprites[1] = SpriteGroup.AddSprite("anywhay/blankpanel").Move(num3, num4).SetLayer(depth + 0.01f).SetSize(110, 110);
			detailSprites[2] = SpriteGroup.AddSprite("keyitem/" + item.imageName).Move(num3 - 52, num4).SetLayer(depth + 0.02f).SetSize(89, 89);
			detailSprites[3] = SpriteGroup.AddSprite("anywhay/blankpanel").Move(num3, num4).SetLayer(depth + 0.03f).SetSize(110, 110);
			// The name uses the same green as the grid's primary text colour.
			detailSprites[4] = SpriteGroup.AddText(Text(ItemList[selectedIndex].name)).SetOrigin(Sprite.Anchor.TopLeft).Move(num - 30 - 52 - 15, num2 - 100).SetScale(0.8f).SetColor(new Color(194, 255, 140)).SetLayer(depth + 0.005f);
			detailSprites[5] = SpriteGroup.AddSprite("common/icon_apple").Move(num - 14 - 52, num2 - 45).SetLayer(depth + 0.05f);
			detailSprites[6] = SpriteGroup.AddFontText("skynum13", $"{ItemList[selectedIndex].gameMoney:#,0}", 0, 0).Move(num + 108 - 52, num2 - 35).SetOrigin(Sprite.Anchor.MiddleRight).SetLayer(depth + 0.05f);
			detailSprites[8] = SpriteGroup.AddText(item.description).SetOrigin(Sprite.Anchor.TopLeft).Move(num - 140 - 45, num2).SetScale(0.7f).SetLayer(depth + 0.005f);
			detailSprites[9] = SpriteGroup.AddSprite("common/button_buy").Move(num - 75, num2 + 85).SetLayer(depth + 0.5f).SetName("btn_ok")
				.SetButton(toctouch: true);
			detailSprites[10] = SpriteGroup.AddSprite("common/button_cancell").Move(num + 75, num2 + 85).SetLayer(depth + 0.5f).SetName("btn_no")
				.SetButton(toctouch: true);
		}

		private void HideDetail()
		{
			// Removes every slot, including ones ShowDetail never set, then shows the pager again.
			for (int i = 0; i < detailSprites.Length; i++)
			{
				SpriteGroup.Remove(detailSprites[i]);
			}
			pager.IsVisibleBelow = true;
		}

		/// <summary>
		/// Returns true whenever a dialog exists and a quick tap or pending resume occurred, even
		/// if no known button was pressed.
		/// </summary>
		public bool HandleDialogTouch(TouchPoint tl, PopupDialog msgbox_)
		{
			if (msgbox_ != null)
			{
				bool flag = false;
				if (tl != null && tl.IsQuickTap(36))
				{
					flag = true;
				}
				// Each button loads a different screen asynchronously, clears the footer hint and
				// exits this screen.
				if (flag || Engine.MainGame.GetInstance().ResumePending)
				{
					if (msgbox_.IsButtonPressed(PopupDialog.Button.GOUSEI))
					{
						Sound.QueueSe(1);
						Screens.LoadingScreen.Load(Manager, async: true, null, new GameScreen[] { new KittyMixScreen() });
						FooterScreen.GetInstance().SetHintFormatted(false, string.Empty);
						ExitScreen();
					}
					if (msgbox_.IsButtonPressed(PopupDialog.Button.SELL))
					{
						Sound.QueueSe(1);
						Screens.LoadingScreen.Load(Manager, async: true, null, new GameScreen[] { new ExchangeScreen() });
						FooterScreen.GetInstance().SetHintFormatted(false, string.Empty);
						ExitScreen();
					}
					if (msgbox_.IsButtonPressed(PopupDialog.Button.Expansion))
					{
						Sound.QueueSe(1);
						Screens.LoadingScreen.Load(Manager, async: true, null, new GameScreen[] { new KittyBoxScene2() });
						FooterScreen.GetInstance().SetHintFormatted(false, string.Empty);
						ExitScreen();
					}
					return true;
				}
			}
			return false;
		}
	}
	/// <summary>
	/// States: 0 shows the heal prompt, 1 a shortage notice, 2 a refusal notice, 3 a pending
	/// request and 4 a finished request.
	/// </summary>
	internal class StaminaHealScreen : TouchScreen
	{
		private const int StateSelect = 0;

		private const int StateShortage = 1;

		private const int StateMaxed = 2;

		private const int StateRequesting = 3;

		private const int StateFinished = 4;

		private const int StateClosed = 4;

		/// <summary>
		/// Slot 0 is the hidden one-button notice; slot 1 is the main prompt, whose buttons depend
		/// on whether a heal item is owned.
		/// </summary>
		private readonly PopupDialog[] dialogs = new PopupDialog[2];

		private int state;

		private int cost;

		private LoadingScreen request;

		private Sprite supportButton;

		private bool supportOpen;

		private bool hasItem;

		private MessageScreen nopayment;

		public StaminaHealScreen()
		{
		}

		public override void LoadContent()
		{
			base.LoadContent();
			Manager.AddScreen(FooterScreen.CreateInstance(this));
			// The owned count decides the prompt style and is shown in the MARKET_40 text.
			int num = GameState.CountItemsId5();
			if (num > 0)
			{
				hasItem = true;
			}
			// With payment off and no item there is nothing to offer, so only the MessageScreen is
			// shown and no dialogs are built.
			if (!GameState.gameConfigResponseDto.paymentExecuteFlag && num == 0)
			{
				nopayment = new MessageScreen("NOT_PAYMENT");
				Manager.AddScreen(nopayment);
				return;
			}
			supportButton = SpriteGroup.AddSprite("common/button_blank_yellow_large").SetPosition(-180f, -165f);
			List<MasterShopResponseDto> list = MasterDataCache.GetShops(3);
			// The price comes from the first entry of shop list 3.
			cost = list[0].chargeMoney;
			FooterScreen.GetInstance().SetTitleSprite("header/header_title_heal");
			FooterScreen.GetInstance().SetBackButtonVisible(true);
			FooterScreen.GetInstance().SetHintFormatted(true, GameState.WWTicketString("HINT_MARKET_STAMINA"));
			dialogs[0] = (PopupDialog)SpriteGroup.Add(new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02").SetText(string.Empty));
			dialogs[0].visible = false;
			// Without an item the prompt offers a paid heal at cost; with an item it asks yes or
			// no.
			if (!hasItem)
			{
				dialogs[1] = (PopupDialog)SpriteGroup.Add(new PopupDialog(PopupDialog.DialogType.RecoveryBack, "common/popupwindow_02").SetText(GetText(GameState.WWTicketString("MARKET_19"), cost)));
			}
			else
			{
				dialogs[1] = (PopupDialog)SpriteGroup.Add(new PopupDialog(PopupDialog.DialogType.YesNo, "common/popupwindow_02").SetText(GetText("MARKET_40", num)));
			}
			dialogs[1].visible = true;
		}

		public override void UnloadContent()
		{
			base.UnloadContent();
			Manager.RemoveScreen(FooterScreen.CreateInstance(this));
		}

		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen: false);
			// Moves to state 4 only on result "0"; other result codes leave state at 3.
			if (nopayment == null && state == 3 && request.GetState() == ApiRequestBase.状態.通信終了 && request.GetResultCode() == "0")
			{
				request.ExitScreen();
				request = null;
				state = 4;
			}
		}

		public override void Touch(TouchPoint tl, int Count)
		{
			if (nopayment != null)
			{
				if (nopayment.MessageBox.IsButtonPressed(PopupDialog.Button.OK))
				{
					Screens.LoadingScreen.Load(Manager, async: true, null, new GameScreen[] { new MarketScene2() });
				}
				return;
			}
			// While the support page is open, only the footer close button is handled and every
			// other touch is ignored.
			if (supportOpen)
			{
				if (FooterScreen.GetInstance().IsCloseButtonVisible() && FooterScreen.GetInstance().IsTouchBlocked(tl))
				{
					Sound.QueueSe(2);
					FooterScreen.GetInstance().StopServerRequest();
					supportOpen = false;
					return;
				}
			}
			else
			{
				if (FooterScreen.GetInstance().IsTouchBlocked(tl))
				{
					Sound.QueueSe(2);
					Manager.AddScreen(new MarketScene2());
					ExitScreen();
					return;
				}
				else if (tl.IsQuickTap(36) && supportButton != null && !supportOpen && supportButton.Hit(tl))
				{
					// Opening support blocks the heal dialogs until closed through the footer.
					supportOpen = true;
					MarketGridScreen.OpenSupportPage();
					return;
				}
			}
			if (supportOpen)
			{
				return;
			}
			if (state == 0)
			{
				if (dialogs[1].IsButtonPressed(PopupDialog.Button.Recovery))
				{
					// When LastSyncSeconds equals the rank's maxAction the heal is refused and
					// state 2 waits for OK to restore the prompt.
					if (GameState.LastSyncSeconds == GameState.GetUserMasterRank().maxAction)
					{
						dialogs[1].visible = false;
						dialogs[0].visible = true;
						dialogs[0].SetText(GetText(GameState.WWTicketString("MARKET_24"))).ConfigureButtons(PopupDialog.DialogType.OK);
						state = 2;
					}
					else if (CanAfford())
					{
						dialogs[1].visible = false;
						dialogs[0].visible = true;
						dialogs[0].SetText(GetText(GameState.WWTicketString("MARKET_22"))).ConfigureButtons(PopupDialog.DialogType.OK);
						state = 3;
						// The request is added with autoclose off, so Update has to exit it itself
						// after success.
						request = (LoadingScreen)Manager.AddScreen(new LoadingScreen(new ActionRecoverRequest(), null, autoclose: false));
					}
					else
					{
						dialogs[1].visible = false;
						dialogs[0].visible = true;
						dialogs[0].SetText(GetText(GameState.WWTicketString("MARKET_23"))).ConfigureButtons(PopupDialog.DialogType.OK);
						state = 1;
					}
				}
				if (dialogs[1].IsButtonPressed(PopupDialog.Button.MODORU))
				{
					Sound.QueueSe(2);
					Manager.AddScreen(new MarketScene2());
					ExitScreen();
				}
				// The item path skips CanAfford and only checks the maxAction condition.
				if (dialogs[1].IsButtonPressed(PopupDialog.Button.YES))
				{
					if (GameState.LastSyncSeconds == GameState.GetUserMasterRank().maxAction)
					{
						dialogs[1].visible = false;
						dialogs[0].visible = true;
						dialogs[0].SetText(GetText("MARKET_41")).ConfigureButtons(PopupDialog.DialogType.OK);
						state = 2;
					}
					else
					{
						dialogs[1].visible = false;
						dialogs[0].visible = true;
						dialogs[0].SetText(GetText("MARKET_39")).ConfigureButtons(PopupDialog.DialogType.OK);
						state = 3;
						request = (LoadingScreen)Manager.AddScreen(new LoadingScreen(new ActionRecoverRequest(), null, autoclose: false));
					}
				}
				if (dialogs[1].IsButtonPressed(PopupDialog.Button.NO))
				{
					Manager.AddScreen(new MarketScene2());
					ExitScreen();
				}
			}
			else if (state == 1)
			{
				// A shortage sends the user to the market opened in normal mode with argument 2.
				if (dialogs[0].IsButtonPressed(PopupDialog.Button.OK))
				{
					Sound.QueueSe(1);
					Screens.LoadingScreen.Load(Manager, async: true, null, new GameScreen[] { MarketScene.Create(MarketScene.MODE.NORMAL, 2) });
				}
			}
			else if (state == 2)
			{
				if (dialogs[0].IsButtonPressed(PopupDialog.Button.OK))
				{
					dialogs[1].visible = true;
					dialogs[0].visible = false;
					state = 0;
				}
			}
			else if (state == 4)
			{
				if (dialogs[0].IsButtonPressed(PopupDialog.Button.OK))
				{
					Manager.AddScreen(new MarketScene2());
					ExitScreen();
				}
			}
		}

		/// <summary>
		/// With CONST.SkipTutorialFlag set, owning item 5 counts as affordable in place of the
		/// chargeMoney test.
		/// </summary>
		private bool CanAfford()
		{
			if (CONST.SkipTutorialFlag)
			{
				return GameState.GetItemCount(5) > 0;
			}
			return GameState.user.user.chargeMoney >= cost;
		}

		public override void Draw(GameTime gameTime)
		{
			using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
			{
				SpriteGroup.Draw(Manager.SpriteBatch);
			}
		}

		private static string GetText(string id, params object[] args)
		{
			return GameState.TextProvider.GetText(id, args);
		}
	}
	/// <summary>
	/// Shows one popup built from a text id, button type and window sprite, and exits on OK.
	/// </summary>
	internal class MessageScreen : TouchScreen
	{
		private PopupDialog msgbox;

		private string mesres;

		private string windowsprite;

		internal PopupDialog MessageBox => msgbox;

		private PopupDialog.DialogType bts = PopupDialog.DialogType.OK;

		public MessageScreen(string mesres, PopupDialog.DialogType bts = PopupDialog.DialogType.OK, string windowsprite = "common/popupwindow_02")
		{
			this.mesres = mesres;
			this.bts = bts;
			this.windowsprite = windowsprite;
		}

		public override void LoadContent()
		{
			base.LoadContent();
			// The dialog is created here, so the popup must not be touched before LoadContent has run.
			SpriteGroup.Add(msgbox = new PopupDialog(bts, windowsprite));
			msgbox.SetLocalizedText(mesres);
		}

		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen: false);
		}

		public override void Touch(TouchPoint tl, int Count)
		{
			// A NULL dialog kind ignores all touches, and only the OK and FULLTOUCH kinds react to
			// the OK button.
			if (msgbox.Kind == PopupDialog.DialogType.NULL)
			{
				return;
			}
			if (msgbox.Kind == PopupDialog.DialogType.OK || msgbox.Kind == PopupDialog.DialogType.FULLTOUCH)
			{
				if (msgbox.IsButtonPressed(PopupDialog.Button.OK))
				{
					IsExiting = true;
					ExitScreen();
				}
			}
		}

		public override void Draw(GameTime gameTime)
		{
			using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
			{
				SpriteGroup.Draw(Manager.SpriteBatch);
			}
		}
	}
}
