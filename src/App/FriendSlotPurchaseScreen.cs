/*
 * Runs a screen for buying extra friend slots. LoadContent reads the price and slot amount from
 * the shop master and builds two dialogs. Touch drives a small state machine from confirmation
 * into a capacity-full, short-of-money or requesting state, and Update polls the running request
 * until it can move to the done state. When the payment flag is off, only a message screen is
 * shown, and both Update and Touch do nothing but wait for its OK to return to the market. The
 * footer screen is added on load and removed on unload.
 */
using System.Collections.Generic;
using System.IO;


using Engine;

using Net;
using Net.Master;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input.Touch;

namespace App
{
	class FriendSlotPurchaseScreen : Engine.TouchScreen
	{
		/// <summary>
		/// Screen states: Touch moves between them, while Update only moves from STATE_REQUESTING
		/// to STATE_DONE.
		/// </summary>
		const int STATE_CONFIRM = 0;
		const int STATE_SHORT_OF_MONEY = 1;
		const int STATE_CAPACITY_FULL = 2;
		const int STATE_REQUESTING = 3;
		const int STATE_DONE = 4;

		int state = STATE_CONFIRM;
		int cost;
		int friend_extension_size;

		/// <summary>
		/// dialogs[0] shows results and errors with a single OK button; dialogs[1] is the
		/// confirmation with Expansion and MODORU buttons.
		/// </summary>
		readonly PopupDialog[] dialogs = new PopupDialog[2];

		Engine.Sprite supportButton;
		bool supportPageOpen = false;
		
		/// <summary>
		/// Non-null means payment is disabled; Update and Touch return early because of it, before
		/// any other field is used.
		/// </summary>
		MessageScreen nopayment = null;

		/// <summary>
		/// Set only while in STATE_REQUESTING, and cleared once Update sees the request finish.
		/// </summary>
		LoadingScreen connection = null;

		public FriendSlotPurchaseScreen()
		{
		}
		public override void LoadContent()
		{
			base.LoadContent();
		
			Manager.AddScreen(FooterScreen.CreateInstance(this));

			//
			// 決済情報取得の判定
			//
			if (!GameState.gameConfigResponseDto.paymentExecuteFlag) {
				// Returning here leaves supportButton null, the dialogs unset, and cost at zero.
				nopayment = new MessageScreen("NOT_PAYMENT", PopupDialog.DialogType.OK, "common/popupwindow_02");
				Manager.AddScreen(nopayment);
				return;
			}
			supportButton = SpriteGroup.AddSprite("common/button_blank_yellow_large", 0, 0).SetPosition(-180, -165);
			if (CONST.SkipTutorialFlag) supportButton.visible = false;

			#region マスタの値を参照
			// Expects at least one entry, because the code reads shop[0] directly.
			List<MasterShopResponseDto> shop = MasterDataCache.GetShops(5);
			cost = shop[0].chargeMoney;
			friend_extension_size = shop[0].amount;
			#endregion
		
			#region 画面一行目：ヘッダ文字設定
			FooterScreen.GetInstance().SetTitleSprite("header/header_title_friendsexpansion");
			FooterScreen.GetInstance().SetBackButtonVisible(true);
			FooterScreen.GetInstance().SetHintFormatted(true, GameState.WWTicketString("HINT_MARKET_FRIEND"));
			#endregion

			dialogs[0] = (PopupDialog)SpriteGroup.Add(new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02").SetText(string.Empty));
			dialogs[0].visible = false;
			if (CONST.SkipTutorialFlag) {
				// The cost is divided by 100 for display, so a cost of 250 is shown as 2.5.
				dialogs[1] = (PopupDialog)SpriteGroup.Add(new PopupDialog(PopupDialog.DialogType.ExpansionBack, "common/popupwindow_02").SetText(GetText("MARKET_21_TICKET", cost / 100.0f, friend_extension_size, GameState.GetMaxFriendCount())));
				dialogs[1].visible = true;
			} else {
				dialogs[1] = (PopupDialog)SpriteGroup.Add(new PopupDialog(PopupDialog.DialogType.ExpansionBack, "common/popupwindow_02").SetText(GetText(GameState.WWTicketString("MARKET_21"), cost, friend_extension_size, GameState.GetMaxFriendCount())));
				dialogs[1].visible = true;
			}
		}
		public override void UnloadContent()
		{
			base.UnloadContent();

			Manager.RemoveScreen(FooterScreen.CreateInstance(this));
		}
		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			// Passing false keeps the base update running while the loading screen is on top.
			base.Update(gameTime, otherScreenHasFocus, false);
			
			//
			// 決済情報取得エラー時
			//
			if (nopayment != null) return;
			
			if (state == STATE_REQUESTING) {
				// On success, dialogs[0] appears with the text that Touch prepared before starting
				// the request.
				if (connection.GetState() == ApiRequestBase.状態.通信終了 && connection.GetResultCode() == "0") {
					connection.ExitScreen();
					connection = null;

					dialogs[0].visible = true;
					
					state = STATE_DONE;
				} else if (CONST.SkipTutorialFlag && connection.GetResultCode() == "1") {
					connection.ExitScreen();
					connection = null;

					dialogs[0].SetLocalizedText("MARKET_38");
					dialogs[0].visible = true;
					
					state = STATE_DONE;
				}
			}
		}
		public override void Touch(TouchPoint tl, int Count)
		{
			//
			// 決済情報取得エラー時
			//
			if (nopayment != null) {
				if (nopayment.MessageBox.IsButtonPressed(PopupDialog.Button.OK)) {
					Screens.LoadingScreen.Load(Manager, true, null, new Screens.GameScreen[] { new MarketScene2() });
				}
				return;
			}

			// While the support page is open, only the footer's close button does anything; all
			// other touches fall through to the return below.
			if (supportPageOpen) {
				if ((FooterScreen.GetInstance().IsCloseButtonVisible() == true) && (FooterScreen.GetInstance().IsTouchBlocked(tl) == true)) {
					Sound.QueueSe(2);
					FooterScreen.GetInstance().StopServerRequest();
					supportPageOpen = false;
					return;
				}
			} else {
				if (FooterScreen.GetInstance().IsTouchBlocked(tl)) {
					Sound.QueueSe(2);
					Manager.AddScreen(new MarketScene2());
					ExitScreen();
					return;
				} else if (tl.IsQuickTap(36) && supportButton != null && supportButton.visible && !supportPageOpen && supportButton.Hit(tl, true)) {
					supportPageOpen = true;
					MarketGridScreen.OpenSupportPage();
					return;
				}
			}
			
			if (supportPageOpen) return;

			if (state == STATE_CONFIRM) {
				if (dialogs[1].IsButtonPressed(PopupDialog.Button.Expansion)) {
					Sound.QueueSe(1);
					
					// Capacity is checked before money. With 50 or more slots, the purchase is
					// refused; skip-tutorial mode bypasses the money check and uses the ticket
					// flow.
					if (GameState.user.userRank.friendCapacity >= 50) {
						dialogs[1].visible = false;
						dialogs[0].visible = true;
						dialogs[0].SetText(GetText("MARKET_27")).ConfigureButtons(PopupDialog.DialogType.OK);
						state = STATE_CAPACITY_FULL;
					} else if (CONST.SkipTutorialFlag) {
						dialogs[1].visible = false;
						dialogs[0].visible = false;
						// dialogs[0] stays hidden until Update sees the request succeed. Its count
						// is precomputed: a maximum of 30 plus an extension of 5 shows 35.
						dialogs[0].SetText(GetText("MARKET_28", GetExtentionCount())).ConfigureButtons(PopupDialog.DialogType.OK);
						state = STATE_REQUESTING;
						connection = (LoadingScreen)Manager.AddScreen(new LoadingScreen(new TicketPurchaseFlow(6), null, false));
					} else if (GameState.user.user.chargeMoney < cost) {
						dialogs[1].visible = false;
						dialogs[0].visible = true;
						dialogs[0].SetText(GetText(GameState.WWTicketString("MARKET_23"))).ConfigureButtons(PopupDialog.DialogType.OK);
						state = STATE_SHORT_OF_MONEY;
					} else {
						dialogs[1].visible = false;
						dialogs[0].visible = false;
						dialogs[0].SetText(GetText("MARKET_28", GetExtentionCount())).ConfigureButtons(PopupDialog.DialogType.OK);
						state = STATE_REQUESTING;
						connection = (LoadingScreen)Manager.AddScreen(new LoadingScreen(new FriendExtensionRequest(), null, false));
					}
				}
				// MODORU is checked after the Expansion branch in the same touch, so it leaves the
				// screen from the confirmation state.
				if (dialogs[1].IsButtonPressed(PopupDialog.Button.MODORU)) {
					Sound.QueueSe(1);
					Manager.AddScreen(new MarketScene2());
					ExitScreen();
					return;
				}
			} else if (state == STATE_SHORT_OF_MONEY) {
				if (dialogs[0].IsButtonPressed(PopupDialog.Button.OK)) {
					Sound.QueueSe(1);
					// Not enough money sends the player to the market scene instead of back to
					// this confirmation.
					Screens.LoadingScreen.Load(Manager, true, null, new Screens.GameScreen[] { MarketScene.Create(MarketScene.MODE.NORMAL, 2) });
				}
			} else if (state == STATE_CAPACITY_FULL) {
				if (dialogs[0].IsButtonPressed(PopupDialog.Button.OK)) {
					Sound.QueueSe(1);
					dialogs[1].visible = true;
					dialogs[0].visible = false;
					// Dismissing the capacity-full message reopens the confirmation, so the player
					// can still go back.
					state = STATE_CONFIRM;
				}
			} else if (state == STATE_DONE) {
				if (dialogs[0].IsButtonPressed(PopupDialog.Button.OK)) {
					Sound.QueueSe(1);
					Manager.AddScreen(new MarketScene2());
					ExitScreen();
				}
			}
		}
		/// <summary>
		/// Returns the friend limit the player will have after this purchase.
		/// </summary>
		int GetExtentionCount()
		{
			return GameState.GetMaxFriendCount() + friend_extension_size;
		}
		public override void Draw(GameTime gameTime)
		{
			using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT)) {
				SpriteGroup.Draw(Manager.SpriteBatch);
			}
		}
		static string GetText(string id, params object[] args)
		{
			return GameState.TextProvider.GetText(id, args);
		}
	}

}
