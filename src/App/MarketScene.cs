/*
 * Runs an in-app purchase screen as a chain of State objects added to one MarketScene.
 * PaymentCheckState loads the game config and decides whether buying is allowed. MarketState shows
 * a paged grid of payment items with either a gem balance or three ticket counters. A tap then
 * moves through PurchaseConfirmState, PurchaseWaitState, ReceiptSubmitState and
 * ProductConsumeState. Every state reads and writes the parent scene's fields (paymentItems, grid,
 * pager, blackout, chargeManager) and hands over by calling Exit() and then Scene.Add(next), so
 * only the most recently added state drives each step.
 */
using System;
using System.Collections.Generic;
using Android.Content.PM;

using Net.Master;
using Screens;
using Engine;

namespace App
{
    /// <summary>
    /// Screen stack that owns the purchase flow. Its private fields are filled in by the nested
    /// states, which reach the scene by casting Parent; grid, pager and blackout stay null until
    /// MarketState.Initialize runs.
    /// </summary>
    public class MarketScene : Engine.ScreenStack
    {
        /// <summary>
        /// Selects how the scene is framed. NORMAL shows the footer and a title and returns to
        /// MarketScene2 when closed. POPUP hides the header and footer and only exits.
        /// </summary>
        public enum MODE
        {
            NORMAL,
            POPUP,
        }
        private MODE mode;
        private Sprite blackout;           // BACK画面
        /// <summary>
        /// Loaded by MarketState.Initialize for masterId; its indices are the same indices used by
        /// the grid arrays and by GetItemIndexAt.
        /// </summary>
        private List<MasterPaymentResponseDto> paymentItems;	// 課金アイテムデータ
        /// <summary>
        /// Chooses which payment list is loaded, and in NORMAL mode values 5, 8 and 7 also change
        /// the title sprite.
        /// </summary>
        private int masterId;                   // マスタ識別名(id)
        private MarketGridScreen grid;
        private PageIndicatorScreen pager;        //パネル

        /// <summary>
        /// One store billing manager shared by every purchase state; the wait and consume states
        /// poll its GetState each frame instead of receiving callbacks.
        /// </summary>
        private ChargeManager chargeManager = new ChargeManager();

        /// <summary>
        /// Factory that only forwards to the constructor; nothing is set up until OnFirstFrame.
        /// </summary>
        public static MarketScene Create(MODE mode, int masterId)
        {
            return new MarketScene(mode, masterId);
        }
        private Sprite fullblack;

        //-------------------------------------------------------
        // public
        public MarketScene(MODE mode, int masterId)
        {
            this.masterId = masterId;
            this.mode = mode;
        }
        /// <summary>
        /// Adds the footer, shows its back button and, in NORMAL mode only, the footer itself, then
        /// starts the flow with PaymentCheckState, so the market grid is not built until the config
        /// check passes.
        /// </summary>
        public override void OnFirstFrame()
        {
            base.OnFirstFrame();

            Manager.AddScreen(FooterScreen.CreateInstance(this));
            Manager.BringToFront(FooterScreen.CreateInstance(this));

            FooterScreen.GetInstance().SetBackButtonVisible(true);

            if( mode == MODE.NORMAL )
            {
                FooterScreen.GetInstance().SetFooterVisible(true);
            }
            Add(new PaymentCheckState());
        }
        /// <summary>
        /// Inserts group separators with "#,0", then right-aligns the result to at least len
        /// characters. For example, 1500 becomes "1,500" padded to "    1,500" with the default len
        /// 9. len 1 gives no padding, because the width is only a minimum and longer text is never
        /// cut.
        /// </summary>
        public static string FormatNumber( int number , int len = 9 )
        {
            return string.Format( "{0,"+len+"}" , string.Format( "{0:#,0}" , number ) );
        }
        /// <summary>
        /// blackout is null until MarketState has created it, so the null check lets this be called
        /// earlier; the footer is dimmed either way.
        /// </summary>
        private void SetBlackoutVisible( bool value )
        {
            if( blackout != null ) blackout.SetVisible( value );
            FooterScreen.GetInstance().SetBlackoutVisible( value );
        }
        /// <summary>
        /// Lets a caller draw the grid outside the normal screen pass; does nothing before
        /// CreateGrid has run.
        /// </summary>
        public void DrawItems()	// 自分でDrawしたい時
        {
            if( grid != null ) grid.Draw(null);
        }

        /// <summary>
        /// In NORMAL mode MarketScene2 is added before this scene exits, so the next screen is
        /// already present. The grid and pager are separate screens and must be exited explicitly,
        /// or they would stay on the stack after the scene is gone.
        /// </summary>
        private void Close()
        {
            Sound.QueueSe(2);
            if( mode == MODE.NORMAL )
            {
                Manager.AddScreen(new MarketScene2());
            }
            FooterScreen.GetInstance().SetBackButtonVisible(false);
            IsExiting = true;
            if( grid != null )
            {
                grid.ExitScreen();
            }
            if (pager != null)
            {
                pager.ExitScreen();
            }
            ExitScreen();
        }

        /// <summary>
        /// First state. It waits for a GameConfigTask and then replaces itself with either
        /// MarketState or PaymentMessageState.
        /// </summary>
        public class PaymentCheckState : State
        {
            private MarketScene Scene;
            private GameConfigTask api;
            private LoadingScreen loading;

            /// <summary>
            /// The LoadingScreen runs the config request; its success is polled in Update.
            /// </summary>
            public override void Initialize()
            {
                Scene = Parent as MarketScene;
                api = new GameConfigTask();
                loading = new LoadingScreen(api, null, false);
                Scene.Manager.AddScreen(loading);
            }

            /// <summary>
            /// Nothing happens until IsLoadSucceeded is true; this state has no failure branch and
            /// no timeout of its own.
            /// </summary>
            public override void Update()
            {
                if (loading.IsLoadSucceeded())
                {
                    loading.ExitScreen();

                    // The server flag is checked first, so a disabled payment always shows
                    // NOT_PAYMENT, even on builds that would otherwise skip the signature check.
                    if (!GameState.gameConfigResponseDto.paymentExecuteFlag)
                    {
                        Scene.Add(new PaymentMessageState("NOT_PAYMENT"));
                        Exit();
                        return;
                    }

                    // Product builds go straight to the market. Other builds must pass
                    // GetPaymentBlockReason, and a non-null reason is shown as the dialog text.
                    if (GameConfig.BUILD == GameConfig.BuildKind.PRODUCT)
                    {
                        Scene.Add(new MarketState());
                        Exit();
                    }
                    else
                    {
                        // The returned reason string is passed to PaymentMessageState as its
                        // message key.
                        String errorType = GetPaymentBlockReason();
                        if (errorType != null)
                        {
                            Scene.Add(new PaymentMessageState(errorType));
                        }
                        else
                        {
                            Scene.Add(new MarketState());
                        }
                        Exit();
                    }
                }
            }

            /// <summary>
            /// Returns null when purchasing may go ahead, or else a reason string. DEBUG.DebugFlagV
            /// skips every check. Otherwise the first 16 hex characters of the first signing
            /// certificate are compared with two fixed prefixes, and then the running package name
            /// is compared with one fixed name.
            /// </summary>
            private String GetPaymentBlockReason()
            {
                #region デバック用
                if( DEBUG.DebugFlagV ) return null;
                #endregion

                PackageManager ps = EntryPointAndroid.GetActivity().PackageManager;
                PackageInfo info = ps.GetPackageInfo(EntryPointAndroid.GetActivity().PackageName, PackageInfoFlags.Signatures);
                // ToCharsString yields the certificate as hex text; Substring(0, 16) below throws
                // if that text is shorter than 16 characters.
                String hashString = info.Signatures[0].ToCharsString();
                #region デバック用
                if (hashString.Substring(0, 16).Equals("308201e53082014e"))
                {
                    return "証明書が デバック用 なので課金は行えません";
                }
                else if (hashString.Substring(0, 16).Equals("3082022930820192"))
                {
                    return "証明書が 内部確認用 なので課金は行えません";
                }
                else if (!EntryPointAndroid.GetActivity().PackageName.Equals("com.elrira.hkrun3_jp"))
                {
                    return "パッケージ名（アプリID）が com.elrira.hkrun3_jp ではないので課金は行えません";
                }
                #endregion

                return null;
            }
        }
        /// <summary>
        /// 課金が行えません
        /// </summary>
        public class PaymentMessageState : State
        {
            private MarketScene Scene;
            private PopupDialog msgbox;
            private String meskey;

            /// <summary>
            /// meskey is handed to SetLocalizedText; it is either a localization key such as
            /// NOT_PAYMENT or a reason string from GetPaymentBlockReason.
            /// </summary>
            public PaymentMessageState(String meskey)
            {
                this.meskey = meskey;
            }

            public override void Initialize()
            {
                Scene = Parent as MarketScene;
                msgbox = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02")
                    .SetLocalizedText(meskey);
            }

            /// <summary>
            /// This state never calls Exit. On OK, NORMAL mode reloads into MarketScene2 through a
            /// LoadingScreen, and POPUP mode closes the scene, so the dialog stays until the scene
            /// itself is replaced.
            /// </summary>
            public override void Update()
            {
                if (msgbox.IsButtonPressed(PopupDialog.Button.OK))
                {
                    Sound.QueueSe(1);
                    if (Scene.mode == MarketScene.MODE.NORMAL)
                    {
                        Screens.LoadingScreen.Load(Parent.Manager, true, null, new Screens.GameScreen[] { new MarketScene2() });
                    }
                    else
                    {
                        Scene.Close();
                    }
                }
            }

            /// <summary>
            /// The dialog is drawn inside a SpriteBatchScope, which opens a batch for the duration
            /// of the using block.
            /// </summary>
            public override void Draw()
            {
                using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
                {
                    msgbox.Draw(Screens.ScreenManager.GetInstance().SpriteBatch);
                }
            }
        }
        /// <summary>
        /// エラーメッセージウィンドウ
        /// </summary>
        public class NoticeState : State
        {
            private PopupDialog msgbox;
            private String meskey;

            /// <summary>
            /// Callers pass either a plain key or text already built by TextProvider.GetText; both
            /// go through SetLocalizedText in Initialize.
            /// </summary>
            public NoticeState(String meskey)
            {
                this.meskey = meskey;
            }

            public override void Initialize()
            {
                msgbox = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02")
                    .SetLocalizedText(meskey);
            }

            /// <summary>
            /// OK closes only this notice; it adds no next state.
            /// </summary>
            public override void Update()
            {
                if (msgbox.IsButtonPressed(PopupDialog.Button.OK))
                {
                    Exit();
                }
            }

            public override void Draw()
            {
                using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
                {
                    msgbox.Draw(Screens.ScreenManager.GetInstance().SpriteBatch);
                }
            }
        }

        /// <summary>
        /// Main market view. It builds the header counters, the item grid and the pager, then turns
        /// taps into purchase, close or page-change actions.
        /// </summary>
        public class MarketState : State
        {
            private MarketScene Scene;
            private SpriteList spriteList;

            private Sprite gemsFrame;
            private Sprite gemsIcon;
            private NumberLabel gemsLabel;
            private int itemCount;
            private MarketGridScreen.MarketGridData gridData;
            /// <summary>
            /// The three ticket arrays are used only when CONST.SkipTutorialFlag is set; otherwise
            /// the gems fields are used instead.
            /// </summary>
            private Sprite[] ticketFrames = new Sprite[3];
            private Sprite[] ticketIcons = new Sprite[3];
            private NumberLabel[] ticketLabels = new NumberLabel[3];
            private int[] ticketCounts = new int[3];
            /// <summary>
            /// Item ids whose owned counts are shown, in the same order as the three ticket frame
            /// sprites.
            /// </summary>
            private int[] TicketWindowID = new int[3];

            /// <summary>
            /// Int32.MinValue never equals a real balance, so the first UpdateCounters call always
            /// creates the label.
            /// </summary>
            private int shownChargeMoney = Int32.MinValue;

            public override void Initialize()
            {
                Scene = Parent as MarketScene;
                spriteList = Parent.SpriteGroup;
                Scene.paymentItems = MasterDataCache.GetPaymentList(Scene.masterId);

                // SkipTutorialFlag chooses the three-ticket header; otherwise a single gems frame
                // and icon are placed at x 200.
                if (CONST.SkipTutorialFlag)
                {
                    TicketWindowID[0] = 7;
                    TicketWindowID[1] = 8;
                    TicketWindowID[2] = 5;
                    var ticketname = new String[] { "market/market_haveticket_gatya", "market/market_haveticket_continue", "market/market_haveticket_stamina" };
                    for (var ticketid = 0; ticketid < ticketFrames.Length; ticketid++)
                    {
                        ticketFrames[ticketid] = spriteList.AddSprite(ticketname[ticketid], 0, 0);
                        // Frames are centred on x 0 and spaced by 1.1 widths: ids 0, 1 and 2 land
                        // at about -1.1W, 0 and +1.1W, all at y -165.
                        ticketFrames[ticketid].SetPosition((int)((ticketid - 1) * ticketFrames[ticketid].W * 1.1), -165);
                        // Sentinel that forces each ticket label to be created on the first
                        // UpdateCounters call.
                        ticketCounts[ticketid] = Int32.MinValue;
                    }
                }
                else
                {
                    gemsFrame = spriteList.AddSprite("market/market_buygems_havegemsframe", 0, 0).SetPosition(200, -165 );
                    gemsIcon = spriteList.AddSprite("common/icon_gems", 0, 0).SetPosition(gemsFrame.x - 35, gemsFrame.y);
                }

                CreateGrid();

                // Page count is itemCount / 6 rounded up by adding 0.9999 and truncating. For
                // example, 7 items give 2.1666 → 2 pages, 6 items give 1.9999 → 1 page, and 0
                // items give 0 pages.
                Scene.pager = new PageIndicatorScreen(0
                    , 132
                    , (int)(itemCount / (double)6 + 0.9999)
                    , 0
                    , true
                    );
                Scene.Manager.AddScreen(Scene.pager);
                FooterScreen.GetInstance().SetBackButtonVisible(true);
                FooterScreen.GetInstance().SetHint(false, "");

                SetupHeader();

                // Full-screen sprite scaled three times with alpha multiplied by 128, and kept
                // hidden until SetBlackoutVisible(true) during a purchase.
                Scene.blackout = spriteList.AddSprite("fullb", 0, 0)
                    .SetScale(3)
                    .MultiplyAlpha(128 )
                    .SetVisible(false  );

                // The grid and pager screens were just added to the manager; this brings the scene
                // itself back to the front of that manager.
                Scene.Manager.BringToFront(Scene);
            }
            /// <summary>
            /// In NORMAL mode the gems title is set first and then overwritten for masterId 5, 8 or
            /// 7, because the last SetTitleSprite call wins. Android gets the Android hint key, and
            /// every other OS, Windows included, gets the iOS key.
            /// </summary>
            private void SetupHeader()
            {
                if (Scene.mode == MarketScene.MODE.NORMAL)
                {
                    FooterScreen.GetInstance().SetTitleSprite("header/header_title_buygems");
                    if (Scene.masterId == 5)
                    {
                        FooterScreen.GetInstance().SetTitleSprite("header/header_title_buy_ticket_stamina");
                    }
                    if (Scene.masterId == 8)
                    {
                        FooterScreen.GetInstance().SetTitleSprite("header/header_title_buy_ticket_continue");
                    }
                    if (Scene.masterId == 7)
                    {
                        FooterScreen.GetInstance().SetTitleSprite("header/header_title_buy_gacha_key");
                    }

                    if (Engine.Environment.os == Engine.Environment.OS.ANDROID)
                    {
                        FooterScreen.GetInstance().SetHintFormatted(true, GameState.WWTicketString("HINT_MARKET_Gems_ANDROID"));
                    }
                    else if (Engine.Environment.os == Engine.Environment.OS.WINDOWS)
                    {
                        FooterScreen.GetInstance().SetHintFormatted(true, GameState.WWTicketString("HINT_MARKET_Gems_IOS"));
                    }
                    else
                    {
                        FooterScreen.GetInstance().SetHintFormatted(true, GameState.WWTicketString("HINT_MARKET_Gems_IOS"));
                    }
                }
                else if (Scene.mode == MarketScene.MODE.POPUP)
                {
                    // POPUP mode hides both bars, so no title or hint is shown.
                    FooterScreen.GetInstance().SetFooterVisible(false);
                    FooterScreen.GetInstance().SetHeaderVisible(false);
                }
            }
            /// <summary>
            /// Fills parallel arrays in gridData, one slot per payment item in list order, and
            /// creates the grid screen. The ticket layout uses each item's own image and name and
            /// shows displayPrice / 100 as a float (120 → 1.2). The gems layout uses the gem icon,
            /// the formatted amount and the formatted whole displayPrice.
            /// </summary>
            private void CreateGrid()
            {
                itemCount = Scene.paymentItems.Count;
                gridData.itemNames = new string[itemCount];
                gridData.buttonGrpOverDraw = new String[itemCount];
                gridData.nameTexts = new string[itemCount];
                // Colour arrays hold three components each and are filled after the loop.
                gridData.primaryColor = new int[ 3 ];
                gridData.priceTexts = new string[itemCount];
                gridData.itemid = new int[itemCount];
                gridData.secondaryColor = new int[3];
                for (var i = 0; i < itemCount; i++)
                {
                    if (CONST.SkipTutorialFlag)
                    {
                        gridData.ImageStyle = MarketGridScreen.IMAGE_STYLE.MARKET_ENGLISH;
                        gridData.itemNames[i] = Scene.paymentItems[i].wwItemimage;
                    }
                    else
                    {
                        gridData.ImageStyle = MarketGridScreen.IMAGE_STYLE.MARKET_JAPANESE;
                        gridData.itemNames[i] = "common/icon_gems";
                    }

                    if (CONST.SkipTutorialFlag)
                    {
                        gridData.nameTexts[i] = Scene.paymentItems[i].wwItemname;
                    }
                    else
                    {
                        gridData.nameTexts[i] = GameState.TextProvider.GetText(GameState.WWTicketString("MARKET_32"), FormatNumber(Scene.paymentItems[i].amount));
                    }

                    if (CONST.SkipTutorialFlag)
                    {
                        gridData.priceTexts[i] = GameState.TextProvider.GetText("PRICE_STRING", Scene.paymentItems[i].displayPrice / (float)100 );
                    }
                    else
                    {
                        gridData.priceTexts[i] = GameState.TextProvider.GetText("PRICE_STRING", FormatNumber(Scene.paymentItems[i].displayPrice));
                    }
                    gridData.itemid[i] = Scene.paymentItems[i].id;
                }

                gridData.primaryColor[0] = 124;
                gridData.primaryColor[1] = 255;
                gridData.primaryColor[2] = 229;
                gridData.secondaryColor[0] = 255;
                gridData.secondaryColor[1] = 251;
                gridData.secondaryColor[2] = 149;
                gridData.count = itemCount;
                gridData.x = 0;
                gridData.y = 30;
                gridData.badgeText = "common/icon_price";
                gridData.bg_fl = new string[2];
                gridData.bg_fl[0] = "anywhay/blank";
                gridData.bg_fl[1] = "anywhay/blank";
                gridData.hide = true;
                // Must match the divisor of 6 used for the pager's page count, so that page
                // indices line up between grid and pager.
                gridData.pageSize = 6;
                Scene.grid = new MarketGridScreen(gridData);
                Scene.Manager.AddScreen(Scene.grid);

                // In the ticket layout the grid's hide button is removed.
                if (CONST.SkipTutorialFlag) Scene.grid.SetHideButtonVisible(false);
            }
            /// <summary>
            /// While the grid reports hideRequested, counters and input are both skipped. Otherwise
            /// a touch blocked by the footer closes the scene, and a quick tap (threshold 36) is
            /// resolved against the current page, with -1 meaning no item was hit.
            /// </summary>
            public override void Update()
            {
                if (Scene.grid.hideRequested )
                {
                    return;
                }
                UpdateCounters();

                if (FooterScreen.GetInstance().IsTouchBlocked(TouchManager.GetFirstTouch()))
                {
                    Scene.Close();
                }
                else if (TouchManager.GetFirstTouch().IsQuickTap(36))
                {
                    int bref = Scene.grid.GetItemIndexAt(TouchManager.GetFirstTouch(), Scene.pager.page);
                    if (bref != -1)
                    {
                        Sound.QueueSe(1);
                        // A purchase that would push chargeMoney past the cap shows MARKET_13 and
                        // opens no dialog.
                        if (IsOverChargeLimit(bref))
                        {
                            Scene.Add(new NoticeState(GameState.WWTicketString("MARKET_13")));
                        }
                        else
                        {
                            var index = Scene.grid.GetItemIndexAt(TouchManager.GetFirstTouch(), Scene.pager.page); ;
                            // The grid index is used directly as an index into paymentItems, which
                            // is valid because CreateGrid filled the grid in list order.
                            Scene.Add(new PurchaseConfirmState(Scene.paymentItems[index]));
                        }
                    }
                    else if (Scene.pager != null)
                    {
                        // Arrow sprite 0 goes back one page and sprite 1 goes forward; a tap that
                        // hits neither arrow nor an item does nothing.
                        if (Scene.pager.arrowSprites[0].Hit(TouchManager.GetFirstTouch(), true))
                        {
                            PrevPage();
                        }
                        else if (Scene.pager.arrowSprites[1].Hit(TouchManager.GetFirstTouch(), true))
                        {
                            NextPage();
                        }
                    }
                }
            }
            /// <summary>
            /// Clamps at the last page. With pageCount 3 and page 2, the increment gives 3, which
            /// is reset to 2. Both the pager and the grid are then laid out again for the same
            /// page.
            /// </summary>
            private void NextPage()
            {
                Scene.pager.page++;
                if (Scene.pager.page >= Scene.pager.pageCount)
                {
                    Scene.pager.page = Scene.pager.pageCount - 1;
                }
                Scene.pager.LayoutPager(Scene.pager.page);
                Scene.grid.LayoutPage(Scene.pager.page, gridData);
            }
            /// <summary>
            /// Clamps at page 0, then lays out the pager and grid again in the same order as
            /// NextPage.
            /// </summary>
            private void PrevPage()
            {
                Scene.pager.page--;
                if (Scene.pager.page < 0)
                {
                    Scene.pager.page = 0;
                }
                Scene.pager.LayoutPager(Scene.pager.page);
                Scene.grid.LayoutPage(Scene.pager.page, gridData);
            }

            /// <summary>
            /// True when the current chargeMoney plus the item's amount exceeds 999999. For
            /// example, 999000 + 1200 = 1000200 → true. The check is applied in both layouts.
            /// </summary>
            private bool IsOverChargeLimit(int index)
            {
                return ((GameState.user.user.chargeMoney + Scene.paymentItems[index].amount) > 999999);
            }

            /// <summary>
            /// Labels are rebuilt only when a value differs from the cached one: the old label is
            /// removed (null on the first pass) and a new right-aligned label is placed 85 px right
            /// and 8 px below its frame.
            /// </summary>
            private void UpdateCounters()
            {
                if (CONST.SkipTutorialFlag)
                {
                    for (int ticketid = 0; ticketid < ticketFrames.Length; ticketid++)
                    {
                        if (ticketCounts[ticketid] != GameState.GetItemCount(TicketWindowID[ticketid]))
                        {
                            ticketCounts[ticketid] = GameState.GetItemCount(TicketWindowID[ticketid]);
                            spriteList.Remove(ticketLabels[ticketid]);
                            ticketLabels[ticketid] = (NumberLabel)spriteList.AddFontText("skynum13", FormatNumber(ticketCounts[ticketid]), 0, 0)
                                .SetPosition(ticketFrames[ticketid].x + 85, ticketFrames[ticketid].y + 8)
                                .SetLayer(0.51f)
                                .SetOrigin(Sprite.Anchor.MiddleRight)
                                ;
                        }
                    }
                }
                else
                {
                    if (shownChargeMoney != GameState.user.user.chargeMoney)
                    {
                        shownChargeMoney = GameState.user.user.chargeMoney;
                        spriteList.Remove(gemsLabel);
                        gemsLabel = (NumberLabel)spriteList.AddFontText("skynum13", FormatNumber(GameState.user.user.chargeMoney), 0, 0)
                            .SetPosition(gemsFrame.x + 85, gemsFrame.y + 8)
                            .SetLayer(0.51f)
                            .SetOrigin(Sprite.Anchor.MiddleRight)
                            ;
                    }
                }
            }
        }

        /// <summary>
        /// BuyDialog
        /// </summary>
        public class PurchaseConfirmState : State
        {
            /// <summary>
            /// Buy/Cancel dialog for one item. BUY hands the product id to the store and moves to
            /// PurchaseWaitState, while Cancel just exits back to the market.
            /// </summary>
            private MarketScene Scene;
            private SpriteList spriteList;
            private PopupDialog msgbox;
            private MasterPaymentResponseDto Commodity;
            
            public PurchaseConfirmState(MasterPaymentResponseDto Commodity)
            {
                this.Commodity = Commodity;
            }

            /// <summary>
            /// The ticket layout fills MARKET_34 with the item name and displayPrice / 100. The
            /// gems layout fills it with amount and price formatted with len 1, so no padding
            /// spaces appear in the sentence.
            /// </summary>
            public override void Initialize()
            {
                Scene = Parent as MarketScene;
                spriteList = Parent.SpriteGroup;
                if (CONST.SkipTutorialFlag)
                {
                    msgbox = new PopupDialog(PopupDialog.DialogType.BuyCancel, "common/popupwindow_02")
                        .SetText(GameState.TextProvider.GetText(GameState.WWTicketString("MARKET_34"), Commodity.wwItemname, Commodity.displayPrice / (float)100 ));
                }
                else
                {
                    msgbox = new PopupDialog(PopupDialog.DialogType.BuyCancel, "common/popupwindow_02")
                        .SetText(GameState.TextProvider.GetText(GameState.WWTicketString("MARKET_34"), FormatNumber(Commodity.amount,1), FormatNumber(Commodity.displayPrice,1)));
                }
            }

            /// <summary>
            /// The purchase is started only if chargeManager.IsEnabled; otherwise MARKET_37 is
            /// shown. ShowHelp is set to false and saved before the wait, and the blackout is shown
            /// so the market stays dimmed while the store is busy.
            /// </summary>
            public override void Update()
            {
                if (msgbox.IsButtonPressed(PopupDialog.Button.BUY))
                {
                    if (Scene.chargeManager.IsEnabled())
                    {
                        Utility.GC();
                        Scene.chargeManager.BuyItem(Commodity.productId);
                        SaveCache.GetInstance().ShowHelp = false;
                        SaveCache.SaveWithRetry();
                        Scene.SetBlackoutVisible(true);
                        Exit();
                        Scene.Add(new PurchaseWaitState(Commodity));
                    }
                    else
                    {
                        Exit();
                        Scene.Add(new NoticeState(GameState.TextProvider.GetText("MARKET_37", Commodity.amount)));
                    }
                }
                else if (msgbox.IsButtonPressed(PopupDialog.Button.CANSEL))
                {
                    Exit();
                }
            }
            public override void Draw()
            {
                using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
                {
                    msgbox.Draw(Screens.ScreenManager.GetInstance().SpriteBatch);
                }
            }
        }
        /// <summary>
        /// アイテムの購入待機中（アイテムの内容確認画面）
        /// </summary>
        public class PurchaseWaitState : State
        {
            /// <summary>
            /// Polls chargeManager each frame until the store reports SUCCESS, CANCEL or FILED; any
            /// other state keeps waiting with the blackout still shown.
            /// </summary>
            private MarketScene Scene;
            private SpriteList spriteList;
            private PopupDialog msgbox;
            private MasterPaymentResponseDto Commodity;

            public PurchaseWaitState(MasterPaymentResponseDto Commodity)
            {
                this.Commodity = Commodity;
            }

            public override void Initialize()
            {
                Scene = Parent as MarketScene;
                spriteList = Parent.SpriteGroup;
            }

            /// <summary>
            /// SUCCESS restores ShowHelp without saving it here; the save in
            /// ReceiptSubmitState.Initialize writes it along with the receipt. CANCEL and FILED are
            /// handled the same way: save, show MARKET_38, remove the blackout and end billing.
            /// </summary>
            public override void Update()
            {
                if (Scene.chargeManager.GetState() == ChargeManager.STATS.SUCCESS)
                {
                    SaveCache.GetInstance().ShowHelp = true;
                    Scene.SetBlackoutVisible(false);
                    Exit();
                    Scene.Add(new ReceiptSubmitState(Commodity));
                }
                else if (Scene.chargeManager.GetState() == ChargeManager.STATS.CANCEL)
                {
                    SaveCache.GetInstance().ShowHelp = true;
                    SaveCache.SaveWithRetry();
                    Exit();
                    Scene.Add(new NoticeState(GameState.TextProvider.GetText("MARKET_38", Commodity.amount)));
                    Scene.SetBlackoutVisible(false);
                    Scene.chargeManager.ExitBilling();
                }
                else if (Scene.chargeManager.GetState() == ChargeManager.STATS.FILED)
                {
                    SaveCache.GetInstance().ShowHelp = true;
                    SaveCache.SaveWithRetry();
                    Exit();
                    Scene.Add(new NoticeState(GameState.TextProvider.GetText("MARKET_38", Commodity.amount)));
                    Scene.SetBlackoutVisible(false);
                    Scene.chargeManager.ExitBilling();
                }
            }
            /// <summary>
            /// Draws nothing; the blackout set in PurchaseConfirmState is the only visual while
            /// waiting.
            /// </summary>
            public override void Draw()
            {
                using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
                {
                }
            }
        }

        /// <summary>
        /// 課金の通信
        /// </summary>
        public class ReceiptSubmitState : State
        {
            /// <summary>
            /// Sends the store receipt to the server. The record is added to
            /// SaveCache.PaymentResultSaveList and saved before the request starts, so it is
            /// already stored if the request does not finish.
            /// </summary>
            private MarketScene Scene;
            private SpriteList spriteList;
            private PopupDialog msgbox;
            private PaymentTask connect_payment_api;
            private LoadingScreen connect;
            private MasterPaymentResponseDto Commodity;
            public ReceiptSubmitState(MasterPaymentResponseDto Commodity)
            {
                this.Commodity = Commodity;
            }
            /// <summary>
            /// Copies the item fields and the receipt, signature, purchase data and transaction id
            /// from chargeManager into a PaymentRecord. In the gems layout the stored item name is
            /// the formatted text with spaces and newlines removed.
            /// </summary>
            public override void Initialize()
            {
                Scene = Parent as MarketScene;
                spriteList = Parent.SpriteGroup;
                SaveCache.PaymentRecord save = new SaveCache.PaymentRecord();
                save.amount = Commodity.amount;
                save.paymentId = Commodity.id;
                save.productId = Commodity.productId;
                save.receipt = Scene.chargeManager.GetReceipt();
                save.signature = Scene.chargeManager.GetDataSignature();
                save.signedData = Scene.chargeManager.GetPurchaseData();
                save.transactionId = Scene.chargeManager.GetTransactionId();
                if (CONST.SkipTutorialFlag)
                {
                    save.ItemName = Commodity.wwItemname;
                }
                else
                {
                    save.ItemName = GameState.TextProvider.GetText(GameState.WWTicketString("MARKET_32"), FormatNumber(Commodity.amount)).Replace(" ", String.Empty).Replace(System.Environment.NewLine, String.Empty);
                }
                SaveCache.GetInstance().PaymentResultSaveList.Add(save);
                SaveCache.SaveWithRetry();

                // The request receives the same values that were just saved, plus the item's
                // itemId, and runs under a LoadingScreen.
                connect_payment_api = new PaymentTask(save.paymentId, save.amount, save.receipt, save.transactionId, save.signedData, save.signature, Commodity.itemId, save.productId);
                connect = new LoadingScreen(connect_payment_api, null, true);
                Scene.Manager.AddScreen(connect);
            }
            /// <summary>
            /// Waits until the LoadingScreen reports that communication has ended. Result "0" moves
            /// on to ProductConsumeState. "50" shows MARKET_RECEIPT_ERROR, "1" returns to a new
            /// MarketState, and any other code shows MARKET_12. Every non-"0" result ends billing,
            /// and the saved record stays in PaymentResultSaveList.
            /// </summary>
            public override void Update()
            {
                if (connect != null && connect.GetState() == ApiRequestBase.状態.通信終了)
                {
                    if (connect_payment_api.GetResultCode() == "0")
                    {
                        connect = null;
                        connect_payment_api = null;
                        Exit();
                        Scene.Add(new ProductConsumeState(Commodity));
                    }
                    else
                    {
                        Exit();
                        if (connect_payment_api.GetResultCode() == "50")
                        {
                            Scene.Add(new NoticeState(GameState.TextProvider.GetText("MARKET_RECEIPT_ERROR")));
                        }
                        else if (connect_payment_api.GetResultCode() == "1")
                        {
                            Scene.Add(new MarketState());	//マーケット画面に戻す
                        }
                        else
                        {
                            Scene.Add(new NoticeState(GameState.TextProvider.GetText("MARKET_12", Commodity.amount)));
                        }
                        connect = null;
                        connect_payment_api = null;
                        Scene.chargeManager.ExitBilling();
                    }
                }
            }
        }
        /// <summary>
        /// アイテムの引き渡し通信
        /// </summary>
        public class ProductConsumeState : State
        {
            private MarketScene Scene;
            private SpriteList spriteList;
            private PopupDialog msgbox;
            private PaymentTask connect_payment_api;
            private LoadingScreen connect;
            private MasterPaymentResponseDto Commodity;
            /// <summary>
            /// Counts CANCEL results from consume attempts after the first.
            /// </summary>
            private int retryCount;

            public ProductConsumeState(MasterPaymentResponseDto Commodity)
            {
                this.Commodity = Commodity;
            }
            public override void Initialize()
            {
                Scene = Parent as MarketScene;
                spriteList = Parent.SpriteGroup;
                // The first consume call passes true; retries in Update pass false.
                Scene.chargeManager.ConsumeItem(Commodity.productId, true);
            }
            /// <summary>
            /// STATS.Dummy is treated as completion: it shows MARKET_33 with the item name or
            /// amount, clears PaymentResultSaveList, saves and ends billing. Each CANCEL bumps
            /// retryCount and retries after Utility.Sleep(1000); the fourth CANCEL (retryCount 4
            /// &gt; 3) shows MARKET_12 and exits without clearing the saved record or ending
            /// billing.
            /// </summary>
            public override void Update()
            {
                if (Scene.chargeManager.GetState() == ChargeManager.STATS.Dummy)
                {
                    Exit();
                    if (CONST.SkipTutorialFlag)
                    {
                        Scene.Add(new NoticeState(GameState.TextProvider.GetText(GameState.WWTicketString("MARKET_33"), Commodity.wwItemname)));
                    }
                    else
                    {
                        Scene.Add(new NoticeState(GameState.TextProvider.GetText(GameState.WWTicketString("MARKET_33"), Commodity.amount)));
                    }

                    SaveCache.GetInstance().PaymentResultSaveList.Clear();
                    SaveCache.SaveWithRetry();
                    Scene.chargeManager.ExitBilling();
                }
                else if (Scene.chargeManager.GetState() == ChargeManager.STATS.CANCEL)
                {
                    retryCount++;
                    if (retryCount > 3)
                    {
                        Exit();
                        Scene.Add(new NoticeState(GameState.TextProvider.GetText("MARKET_12")));
                    }
                    else
                    {
                        Utility.Sleep(1000);
                        Scene.chargeManager.ConsumeItem(Commodity.productId, false);
                    }
                }
            }
        }
    }
}
