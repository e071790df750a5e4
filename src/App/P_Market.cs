/*
 * Builds the market menu scene and the box-expansion purchase scene. MarketScene2 picks one of two
 * button lists by CONST.SkipTutorialFlag and shows them through a FriendsStageScreen under the
 * shared footer. On a tap it opens the matching purchase screen, then exits itself and the menu.
 * Under the same flag it also shows three ticket badges with their held counts. KittyBoxScene2
 * runs a small state machine held in an int. It shows a confirmation dialog, checks box size and
 * balance, and sends an expansion request through a LoadingScreen. Update polls that request's
 * result, and the scene returns to a new MarketScene2 when done.
 */
using System.Collections.Generic;
using Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace App
{
    class MarketScene2 : Engine.TouchScreen
    {
        /// <summary>
        /// Of these modes, only TOP is ever assigned or tested here, so Touch handles input only in
        /// that mode.
        /// </summary>
        public enum MODE
        {
            TOP,
            PARTY,
            Gacha,
            Continue,
            Stamina,
            KittyBox,
        }
        /// <summary>
        /// Set to TOP in the constructor and not changed anywhere else in this class.
        /// </summary>
        MODE mode;
        /// <summary>
        /// Page list that lays out menuButtons and maps a touch to an item index. It is added to
        /// Manager as its own screen, so Touch must exit it together with this scene.
        /// </summary>
        FriendsStageScreen menuScreen;

        readonly Engine.Sprite[] menuIcons = new Engine.Sprite[5];
        readonly Engine.Sprite[] menuLabels = new Engine.Sprite[5];

        /// <summary>
        /// Recomputed in LoadContent from the chosen list: 6 with the ticket list, 5 with the
        /// normal list.
        /// </summary>
        int buttonCount = 5;

        /// <summary>
        /// Six entries whose order must match the id checks in the flagged branch of Touch: 0 to 2
        /// open the shops for IDs 7, 8 and 5, 3 the box, 4 friend slots, 5 buy item.
        /// </summary>
        readonly string[] ticketMenuButtons = { "market/menubutton_ticket_gatya", "market/menubutton_ticket_continue", "market/menubutton_ticket_stamina", "market/friends_menubutton_extkittybox", "market/friends_menubutton_extfriends", "market/friends_menubutton_buyitem" };
        /// <summary>
        /// Five entries matched by position to the unflagged branch of Touch: 0 shop ID 2, 1
        /// stamina, 2 box, 3 friend slots, 4 buy item.
        /// </summary>
        readonly string[] normalMenuButtons = { "market/friends_menubutton_buygems", "market/friends_menubutton_recoverystamina", "market/friends_menubutton_extkittybox", "market/friends_menubutton_extfriends", "market/friends_menubutton_buyitem" };
        /// <summary>
        /// Handed to the menu as its subtitles; every entry is empty.
        /// </summary>
        readonly string[] menuSubtitles = { "", "", "", "", "", "", "" };

        /// <summary>
        /// Layout data filled in LoadContent before the menu screen is built from it.
        /// </summary>
        FriendsStageScreen.PageData bData;

        /// <summary>
        /// Refers to one of the two readonly arrays above, chosen in LoadContent.
        /// </summary>
        string[] menuButtons;

        /// <summary>
        /// Three ticket badge sprites, created only when SkipTutorialFlag is set; otherwise they
        /// stay null.
        /// </summary>
        Engine.Sprite[] ticketSprites = new Engine.Sprite[3];
        Engine.Sprite[] ticketBackSprites = new Engine.Sprite[3];
        /// <summary>
        /// The label at index i shows ticketCounts[i] and is rebuilt whenever that count changes.
        /// </summary>
        Engine.NumberLabel[] ticketCountLabels = new Engine.NumberLabel[3];

        /// <summary>
        /// Last count drawn for each badge, seeded with int.MinValue in LoadContent.
        /// </summary>
        int[] ticketCounts = new int[3];
        /// <summary>
        /// LoadContent assigns IDs 7, 8 and 5, the same IDs that Touch passes to MarketScene.Create
        /// for buttons 0 to 2.
        /// </summary>
        int[] TicketWindowID = new int[3];  //Shopのチケット購入窓口と同一ID
        public MarketScene2()
        {
            mode = MODE.TOP;
        }

        public override void LoadContent()
        {
            base.LoadContent();

            // The flag chooses between the six-button ticket menu and the five-button normal menu.
            if (CONST.SkipTutorialFlag)
            {
                menuButtons = ticketMenuButtons;
            }
            else
            {
                menuButtons = normalMenuButtons;
            }
            // Counts the chosen array, giving 6 or 5, the same as menuButtons.Length.
            buttonCount = 0;
            foreach (var button in menuButtons)
            {
                buttonCount++;
            }

            // The footer is added before the menu screen. OnFirstFrame later brings it to the
            // front so it sits above the menu.
            Manager.AddScreen(FooterScreen.CreateInstance(this));

            bData.count = buttonCount;
            bData.x = 0;
            bData.y = 0;
            bData.itemNames = menuButtons;
            bData.subtitles = menuSubtitles;

            // Only the ticket layout, which also draws the badges, passes 50 as the third argument
            // instead of 0.
            if (CONST.SkipTutorialFlag)
            {
                menuScreen = new FriendsStageScreen(bData, 0, 50);
            }
            else
            {
                menuScreen = new FriendsStageScreen(bData, 0, 0);
            }
            Manager.AddScreen(menuScreen);



            FooterScreen.GetInstance().SetBackButtonVisible(false);
            FooterScreen.GetInstance().SetTitleSprite("header/header_title_market");
            FooterScreen.GetInstance().SetHintFormatted(true, GameState.WWTicketString("HINT_MARKET_TOP"));


            if (CONST.SkipTutorialFlag)
            {
                // Item IDs whose held counts feed the three badges, in badge order.
                TicketWindowID[0] = 7;
                TicketWindowID[1] = 8;
                TicketWindowID[2] = 5;

                string[] ticketPaths ={
            "market/market_haveticket_gatya",
            "market/market_haveticket_continue",
            "market/market_haveticket_stamina",
            };

                // Badges are centred on x = 0 and spaced 1.1 sprite widths apart. With W = 100, i
                // = 0, 1, 2 give x = -110, 0, 110, all at y = -165.
                for (int i = 0; i < ticketSprites.Length; i++)
                {
                    ticketSprites[i] = SpriteGroup.AddSprite(ticketPaths[i], 0, 0);
                    ticketSprites[i].SetPosition((int)((i - 1) * ticketSprites[i].W * 1.1), -165f);

                    // With this seed, the check below differs on the first pass for any real count
                    // above int.MinValue, so every badge gets a label.
                    ticketCounts[i] = int.MinValue;
                }

                // The previous label is dropped from the group before a new one is added, so each
                // badge keeps a single label.
                for (int i = 0; i < ticketSprites.Length; i++)
                {
                    if (ticketCounts[i] != GameState.GetItemCount(TicketWindowID[i]))
                    {
                        ticketCounts[i] = GameState.GetItemCount(TicketWindowID[i]);
                        SpriteGroup.Remove(ticketCountLabels[i]);
                        // The MiddleRight origin fixes the number's right edge at badge x + 85, so
                        // wider counts extend left. A badge at x = 110 puts the edge at 195, and
                        // the label sits 8 below the badge's y.
                        ticketCountLabels[i] = (ticketCountLabels[i]
                            = (Engine.NumberLabel)SpriteGroup.AddFontText("skynum13", MarketScene.FormatNumber(ticketCounts[i], 9), 0, 0).SetPosition(ticketSprites[i].x + 85, ticketSprites[i].y + 8).SetLayer(0.51f).SetOrigin(Engine.Sprite.Anchor.MiddleRight)
                            );
                    }
                }
            }
        }

        public override void OnFirstFrame()
        {
            base.OnFirstFrame();

            // CreateInstance is called again with this scene, and the returned footer is raised
            // above the menu screen added during LoadContent.
            Manager.BringToFront(FooterScreen.CreateInstance(this));
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // While a server error box is closing, it is closed and the last request retried.
            // Neither the request pump nor the base update runs in that frame.
            if (ServerRequestHandler.IsMessageBoxExiting())
            {
                ServerRequestHandler.CloseMessageBox();
                ServerRequestHandler.RetryLastRequest();
            }
            else
            {
                ServerRequestHandler.Update();

                // While exec() returns true, base.Update is skipped for the frame.
                if (ServerRequestHandler.exec())
                {
                    return;
                }
                // coveredByOtherScreen is always passed as false, so the base update runs as
                // uncovered even when the menu or footer lies above this scene.
                base.Update(gameTime, otherScreenHasFocus, false);
            }
        }

        public override void Touch(Engine.TouchPoint tl, int Count)
        {
            // Input is ignored while any LoadingScreen is in the manager, such as during a scene
            // change.
            if (Manager.ContainsScreenOfType(typeof(LoadingScreen)))
            {
                return;
            }


            if (mode == MODE.TOP)
            {
                // Once a resume is pending and more than 5 frames have passed, any touch sends the
                // player to MyPageScene instead of selecting a menu item.
                if (Engine.MainGame.GetInstance().ResumePending == true && 5 < FrameCount)  //===== 起動して5フレーム掛かることが有る
                {
                    //===== お約束アニメ
                    FooterScreen.GetInstance().ChangeScreen(new MyPageScene(true));
                    return;
                }

                // Only quick taps select. GetItemIndexAt gives -1 when no item is under the touch;
                // that plays no sound, opens nothing and leaves the scene open.
                if (tl.IsQuickTap(36))
                {
                    int id = menuScreen.GetItemIndexAt(tl, 0);
                    if (-1 < id)
                    {
                        Engine.Sound.QueueSe(1);
                    }

                    // What an index means depends on the same flag read in LoadContent, so both
                    // reads must agree.
                    if (CONST.SkipTutorialFlag)
                    {
                        if (id == 0)
                        {
                            Manager.AddScreen(MarketScene.Create(MarketScene.MODE.NORMAL, 7));
                        }
                        if (id == 1)
                        {
                            Manager.AddScreen(MarketScene.Create(MarketScene.MODE.NORMAL, 8));
                        }
                        if (id == 2)
                        {
                            Manager.AddScreen(MarketScene.Create(MarketScene.MODE.NORMAL, 5));
                        }
                        if (id == 3)
                        {
                            Manager.AddScreen(new KittyBoxScene2());
                        }
                        if (id == 4)
                        {
                            Manager.AddScreen(new FriendSlotPurchaseScreen());
                        }
                        if (id == 5)
                        {
                            Manager.AddScreen(new BuyItemScreen());
                        }
                    }
                    else
                    {
                        // Without the flag, index 0 opens the shop for ID 2, the same target
                        // KittyBoxScene2 uses when the balance is too low.
                        if (id == 0)
                        {
                            Manager.AddScreen(MarketScene.Create(MarketScene.MODE.NORMAL, 2));
                        }
                        if (id == 1)
                        {
                            Manager.AddScreen(new StaminaHealScreen());
                        }
                        if (id == 2)
                        {
                            Manager.AddScreen(new KittyBoxScene2());
                        }
                        if (id == 3)
                        {
                            Manager.AddScreen(new FriendSlotPurchaseScreen());
                        }
                        if (id == 4)
                        {
                            Manager.AddScreen(new BuyItemScreen());
                        }
                    }

                    // Any valid index closes both the menu and this scene. The new screen was
                    // added first, so it is already in the manager when they exit.
                    if (-1 != id)
                    {
                        menuScreen.ExitScreen();
                        ExitScreen();
                    }
                }
            }
        }

        public override void Draw(Microsoft.Xna.Framework.GameTime gameTime)
        {
            // The scope object is disposed when the using block ends, even if drawing throws.
            using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
            {
                SpriteGroup.Draw(Manager.SpriteBatch);
            }
        }
    }

    /// <summary>
    /// State values in use: 0 select, 1 not enough money, 2 box full, 3 waiting for the request, 4
    /// finished. The code compares literal numbers rather than the constants below.
    /// </summary>
    class KittyBoxScene2 : Engine.TouchScreen
    {
        const int StateSelect = 0;
        const int StateNoMoney = 1;
        const int StateBoxFull = 2;
        const int StateConnecting = 3;
        const int StateFinished = 4;
        const int StateReturn = 4;
        /// <summary>
        /// Starts at 0, so the confirmation dialog is the first one handled.
        /// </summary>
        int state;

        /// <summary>
        /// Price from the first entry of shop list 1, read at the end of LoadContent. It is
        /// compared with the user's chargeMoney only when the flag is off.
        /// </summary>
        int cost;

        /// <summary>
        /// Index 0 is the single-button dialog reused for every result message. Index 1 is the
        /// expansion confirmation with Expansion and MODORU buttons.
        /// </summary>
        PopupDialog[] dialogs = new PopupDialog[2];
        /// <summary>
        /// Set when a request starts in Touch and cleared in Update once a handled result arrives.
        /// </summary>
        LoadingScreen connectScreen;

        Engine.Sprite  supportButton;
        /// <summary>
        /// True after the support page is opened. While it is set, Touch skips all dialog handling
        /// until the footer close button clears it.
        /// </summary>
        bool hideRequested;

        /// <summary>
        /// Non-null only when payments are disabled. In that case no dialogs are created, and
        /// Update and Touch return early.
        /// </summary>
        MessageScreen nopayment;

        public KittyBoxScene2()
        {
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Manager.AddScreen(FooterScreen.CreateInstance(this));
            
            // This early return comes before supportButton, the dialogs and cost are set. Update
            // and Touch therefore test nopayment before touching any of them.
            if (false == GameState.gameConfigResponseDto.paymentExecuteFlag)
            {
                nopayment = new MessageScreen("NOT_PAYMENT", PopupDialog.DialogType.OK, "common/popupwindow_02");
                Manager.AddScreen(nopayment);
                return;
            }

            supportButton = SpriteGroup.AddSprite("common/button_blank_yellow_large", 0, 0)
                .SetPosition(-180, -165);
            // With the flag the support button still exists but is hidden, so the tap checks in
            // Touch never hit it.
            if (CONST.SkipTutorialFlag)
            {
                supportButton.visible = false;
            }

                FooterScreen.GetInstance().SetTitleSprite("header/header_title_boxexpansion");
            FooterScreen.GetInstance().SetBackButtonVisible(true);
            FooterScreen.GetInstance().SetHintFormatted(true, GameState.WWTicketString("HINT_MARKET_KITTYBOX"));

                // Starts with empty text and hidden; its text is set just before it is shown.
                dialogs[0] = (PopupDialog)SpriteGroup.Add(new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02").SetText(string.Empty));
                dialogs[0].visible = false;
            // Both branches read GetShops(1)[0]. With the flag, chargeMoney is divided by 100 for
            // display, so 250 shows as 2.5, and the text ID is used directly rather than through
            // WWTicketString.
            if (CONST.SkipTutorialFlag)
            {
                // 購入金額
                dialogs[1] = (PopupDialog)SpriteGroup.Add(new PopupDialog(PopupDialog.DialogType.ExpansionBack, "common/popupwindow_02").SetText(GetText("MARKET_20_TICKET", MasterDataCache.GetShops(1)[0].chargeMoney / 100f, MasterDataCache.GetShops(1)[0].amount, GameState.user.user.characterBox)));
                dialogs[1].visible = true;
            }
            else
            {
                // 購入金額
                dialogs[1] = (PopupDialog)SpriteGroup.Add(new PopupDialog(PopupDialog.DialogType.ExpansionBack, "common/popupwindow_02").SetText(GetText(GameState.WWTicketString("MARKET_20"), MasterDataCache.GetShops(1)[0].chargeMoney, MasterDataCache.GetShops(1)[0].amount, GameState.user.user.characterBox)));
                dialogs[1].visible = true;
            }

            var list = MasterDataCache.GetShops(1);
            // Requires shop list 1 to hold at least one entry, as the dialog texts above also do.
            cost = list[0].chargeMoney;                    
        }

        public override void OnFirstFrame()
        {
            base.OnFirstFrame();

            Manager.BringToFront(FooterScreen.CreateInstance(this));
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // The base update runs even in the no-payment case, before the early return.
            base.Update(gameTime, otherScreenHasFocus, false);
            if (null != nopayment)
            {
                return;
            }

            // Polls the request started in Touch. Result "0" with the request finished reveals the
            // MARKET_25 text prepared in Touch and moves to state 4.
            if (state == 3)
            {
                if (connectScreen.GetState() == ApiRequestBase.状態.通信終了 && connectScreen.GetResultCode() == "0")
                {
                    connectScreen.ExitScreen();
                    connectScreen = null;

                    dialogs[0].visible = true;
                    state = 4;
                }
                else
                {
                    // With the flag, result code "1" shows MARKET_38 instead; this check does not
                    // look at the request state. Any other result leaves the state at 3, and
                    // polling continues next frame.
                    if (true == CONST.SkipTutorialFlag && connectScreen.GetResultCode() == "1")
                    {
                        connectScreen.ExitScreen();
                        connectScreen = null;
                        dialogs[0].SetLocalizedText("MARKET_38");
                        dialogs[0].visible = true;

                        state = 4;

                    }
                }
            }
        }

        public override void Touch(Engine.TouchPoint tl, int Count)
        {
            if (null != nopayment)
            {
                // OK sends the player back to a fresh MarketScene2. LoadingScreen.Load exits every
                // current scene before loading it.
                if (nopayment.MessageBox.IsButtonPressed(PopupDialog.Button.OK))
                {
                    Screens.LoadingScreen.Load(Manager, true, null, new MarketScene2());
                }
                return;
            }

            // While the support page is open, only the footer close button is handled: it stops
            // the server request and clears the flag.
            if (true == hideRequested)
            {
                if (FooterScreen.GetInstance().IsCloseButtonVisible() && FooterScreen.GetInstance().IsTouchBlocked(tl))
                {
                    Engine.Sound.QueueSe(2);
                    FooterScreen.GetInstance().StopServerRequest();
                    hideRequested = false;
                    return;
                }
            }
            else
            {
                // A touch the footer blocks, such as its back button, rebuilds the market menu and
                // exits this screen.
                if (FooterScreen.GetInstance().IsTouchBlocked(tl))
                {
                    Engine.Sound.QueueSe(2);

                    Manager.AddScreen(new MarketScene2());
                    ExitScreen();
                    return;
                }
                else if (tl.IsQuickTap(36) && supportButton != null && supportButton.visible && !hideRequested && supportButton.Hit(tl, true))
                {
                    hideRequested = true;
                    MarketGridScreen.OpenSupportPage();
                }
            }

            // This also runs after the block above. The !hideRequested check stops a tap already
            // handled there from opening the page a second time.
            if (tl.IsQuickTap(36) && supportButton != null && supportButton.visible && !hideRequested && supportButton.Hit(tl, true))
            {
                hideRequested = true;
                MarketGridScreen.OpenSupportPage();
            }

            if (false == hideRequested)
            {
                if (state == 0)
                {
                    if (dialogs[1].IsButtonPressed(PopupDialog.Button.Expansion))
                    {
                        Engine.Sound.QueueSe(1);
                        // The box is capped at 1000. A box of 1000 shows MARKET_27 and moves to
                        // state 2, while 990 goes on to the purchase.
                        if (GameState.user.user.characterBox >= 1000)
                        {	// 箱満杯
                            dialogs[1].visible = false;
                            dialogs[0].visible = true;
                            dialogs[0].SetText(GetText("MARKET_27")).ConfigureButtons(PopupDialog.DialogType.OK);

                            state = 2;
                        }
                        else
                        {
                            // With the flag, the ticket purchase flow starts with no local balance
                            // check; the server result decides the outcome in Update.
                            if (true == CONST.SkipTutorialFlag)
                            {
                                dialogs[1].visible = false;
                                dialogs[0].visible = false;
                                // The success text is prepared now but kept hidden until Update
                                // reveals it. For example, a box of 100 with a shop amount of 10
                                // shows 110.
                                dialogs[0].SetText(GetText("MARKET_25", GameState.user.user.characterBox + MasterDataCache.GetShops(1)[0].amount)).ConfigureButtons(PopupDialog.DialogType.OK);

                                state = 3;
                                connectScreen = (LoadingScreen)Manager.AddScreen(new LoadingScreen(new TicketPurchaseFlow(4), null, false));
                            }
                            else
                            {
                                // Without the flag, the user's chargeMoney must be at least cost.
                                // A balance of 40 against a cost of 50 goes to state 1.
                                if (GameState.user.user.chargeMoney < cost)
                                {
                                    dialogs[1].visible = false;
                                    dialogs[0].visible = true;
                                    dialogs[0].SetText(GetText(GameState.WWTicketString("MARKET_23"))).ConfigureButtons(PopupDialog.DialogType.OK);

                                    state = 1;
                                }
                                else
                                {
                                    dialogs[1].visible = false;
                                    dialogs[0].visible = false;
                                    dialogs[0].SetText(GetText("MARKET_25", GameState.user.user.characterBox + MasterDataCache.GetShops(1)[0].amount)).ConfigureButtons(PopupDialog.DialogType.OK);

                                    state = 3;
                                    connectScreen = (LoadingScreen)Manager.AddScreen(new LoadingScreen(new BoxExtensionRequest(), null, false));
                                }
                            }
                        }
                    }
                    // MODORU is checked in the same frame as Expansion; it rebuilds the market
                    // menu and exits this screen.
                    if (dialogs[1].IsButtonPressed(PopupDialog.Button.MODORU))
                    {
                        Engine.Sound.QueueSe(1);
                        Manager.AddScreen(new MarketScene2());
                        ExitScreen();
                        return;
                    }
                }
                else if (state == 1)
                {
                    if (dialogs[0].IsButtonPressed(PopupDialog.Button.OK))
                    {
                        Engine.Sound.QueueSe(1);
                        // When the balance is too low, OK loads the shop for ID 2 in place of
                        // every current scene.
                        Screens.LoadingScreen.Load(Manager, true, null, MarketScene.Create(MarketScene.MODE.NORMAL, 2));
                        return;
                    }
                }
                else if (state == 2)
                {
                    // When the box is full, OK brings back the confirmation dialog and returns to
                    // state 0.
                    if (dialogs[0].IsButtonPressed(PopupDialog.Button.OK))
                    {
                        Engine.Sound.QueueSe(1);
                        dialogs[1].visible = true;
                        dialogs[0].visible = false;
                        state = 0;
                    }
                }
                else if (state == 4)
                {
                    // After success or the MARKET_38 message, OK returns to the market menu.
                    if (dialogs[0].IsButtonPressed(PopupDialog.Button.OK))
                    {
                        Engine.Sound.QueueSe(1);

                        Manager.AddScreen(new MarketScene2());
                        ExitScreen();
                    }
                }
            }
        }

        public override void Draw(Microsoft.Xna.Framework.GameTime gameTime)
        {
            using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
            {
                SpriteGroup.Draw(Manager.SpriteBatch);
            }
        }

        /// <summary>
        /// Passes the text ID and its format arguments straight to the text provider.
        /// </summary>
        private static string GetText(string id, params object[] args)
        {
            return GameState.TextProvider.GetText(id, args);
        }
    }
}
