/*
 * Draws the shared header and footer over other screens: a header background, a row of footer menu
 * buttons, back and close buttons, a scrolling hint ticker, dimming panels and one-off help
 * popups. Scenes get the single instance through CreateInstance, which also records the calling
 * scene as Parent, and then switch its parts on or off. Most setters return early until
 * LoadContent has built the sprites. A quick tap on an enabled footer button builds a scene chosen
 * by the button's index, and ChangeScreen marks every other non-footer screen as exiting before
 * adding it. Touch and ChangeScreen share touchWait, so input is swallowed for 15 touch calls
 * after each tap or navigation. Help popups are recorded in SaveCache.HelpList, so each one shows
 * once unless forced.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using App;
using Engine;

namespace App
{
	//==============================================================================================
	// クラス FooterScreen
	//==============================================================================================

	public class FooterScreen : TouchScreen
	{
        /// <summary>
        /// Identifies each help popup. GetHelpData gives every value except NULL a window sprite
        /// and a text id, and NULL marks that no help is shown.
        /// </summary>
        public enum HELPLIST
        {
            NULL = 0,
            TutorialEndHelp1,
            TutorialEndHelp2,
            RoomDecoHelp1,
            RoomDecoHelp2,
            RoomDecoHelp3,
            RoomDecoHelp4,
            WallpaperHelp1,
            FriendHelp1,
            FriendHelp2,
            FriendHelp3,
            FriendHelp4,
            FriendHelp5,
            WW_GATYA_01,
            WW_GATYA_02,
            WW_GATYA_03,
            TUTORIAL_LAST
        }

        /// <summary>
        /// When false, Draw skips the footer bar and its buttons and Touch ignores all input.
        /// ChangeScreen sets it back to true.
        /// </summary>
        private bool showFooter = true;
		/// <summary>
		/// Scene the footer currently serves. Touch reads its type on every button hit, so it must
		/// be set through CreateInstance before buttons are tapped.
		/// </summary>
		private TouchScreen Parent = null;
		private String titlestr;
        /// <summary>
        /// Text title. SetTitle and SetTitleSprite clear each other's field, so Draw shows at most
        /// one title.
        /// </summary>
        private TextLabel spt = null;
		private Sprite shint = null;
		private TextLabel shintt = null;
		/// <summary>
		/// Single instance handed out by CreateInstance and GetInstance. UnloadContent clears it,
		/// so the next call builds a fresh screen.
		/// </summary>
		private static FooterScreen Instance = null;
        
        /// <summary>
        /// フッターボタンの画像名
        /// </summary>
        private string[] Tex;
        /// <summary>
        /// Seven button images that LoadContent uses. Touch maps their indexes 0 to 6 to scenes in
        /// that order.
        /// </summary>
        private readonly string[] Tex_ = new string[] { "footer_button_mypage", "footer_button_stage", "footer_button_kittybox", "footer_button_market", "footer_button_gasha", "footer_button_firends", "footer_button_other" };
        private readonly string[] TexEn = new string[] { "footer_button_mypage", "footer_button_stage", "footer_button_kittybox", "footer_button_market", "footer_button_firends", "footer_button_other" };


        /// <summary>
        /// Hidden until SetBackButtonVisible. IsTouchBlocked returns true for quick taps on it
        /// while it is shown.
        /// </summary>
        private Sprite backButton;		// もど
        public Sprite blackoutSprite;
        /// <summary>
        /// One sprite per entry of Tex, built in LoadContent. Draw sets their x positions.
        /// </summary>
        public Sprite[] Buttons = null;
        /// <summary>
        /// Per-button lock checked by Touch. DisableAllButtons, EnableAllButtons and SelectButton
        /// keep it in step with the button's colour and button state.
        /// </summary>
        public bool[] disables = null;
        public Sprite footer = null;
        private Sprite sptitle = null;
        public bool HintEnabled;
        /// <summary>
        /// Full-screen dim shown with a web view. While it is visible, Touch ignores footer input.
        /// </summary>
        private Sprite fullblack;
        private Sprite closeButton;
        private Sprite popupWindow;
        /// <summary>
        /// Help currently on screen, or NULL after HideHelp.
        /// </summary>
        private HELPLIST ShowHelp;
        private Sprite helpWindow;
        private TextLabel helpText;
        private Sprite helpNextButton;
        /// <summary>
        /// When set, DrawHelp closes the help on a quick tap on the window or its next button.
        /// </summary>
        private bool helpTouchRemove;

        //==========================================================================================
        // 新しくInstanceを作成 (すでにあった場合は上書き)
        //==========================================================================================
        public static FooterScreen CreateInstance(TouchScreen sb)
        {
            // An existing instance is reused, so footer state carries over between scenes. Only
            // the parent changes, and the screen is brought to the front.
            if (Instance == null)
            {
                Instance = new FooterScreen(sb);
            }
            else
            {
                Instance.SetParent(sb);
            }
            return Instance;
        }

        //==========================================================================================
        // Instanceを取得  (存在しない場合は作成)
        //==========================================================================================
        public static FooterScreen GetInstance()
        {
            if (Instance == null)
            {
                // Built with no parent. Touch needs one from CreateInstance before a button is
                // tapped.
                Instance = new FooterScreen( null );
            }
            return Instance;
        }

        //==========================================================================================
        // コンストラクタ
        //==========================================================================================
        private FooterScreen(TouchScreen sb)
        {
            SetParent(sb);
        }
        public void SetTitleSprite(string filename)
        {
            // Clearing the text label makes Draw show only this sprite title.
            spt = null;
            sptitle = Sprite.CreateFromPath(filename, 0, 0);
            sptitle.MoveToTop().Move(0, 5);
        }

        //==========================================================================================
        // ヘッダーに文字表示
        //==========================================================================================
        public void SetTitle(string text)
        {
            titlestr = text;
            // Clears the sprite title so only the label is drawn. The label is created once and
            // its text replaced on later calls.
            sptitle = null;
            if (spt == null)
            {
                spt = TextLabel.Create(text, 0, 0);
            }
            else
            {
                spt.SetText(titlestr);
            }
            spt.MoveToTop().Move(0, 5);
        }

        //==========================================================================================
        // Parentの追加
        //==========================================================================================
        private void SetParent(TouchScreen sb)
        {
            Parent = sb;
            // The null check lets this run from the constructor. Once a manager exists, the footer
            // is brought to the front each time the parent changes.
            if (Manager != null)
            {
                Manager.BringToFront( this );
            }
        }

        //==========================================================================================
        // 初期化
        //==========================================================================================
        public override void LoadContent()
        {
            base.LoadContent();

            // Named so SetHeaderVisible can find it later in the group.
            SpriteGroup.AddSprite( "header/header_bg", 0, 0 ).SetName( "header" ).SetSize( ScreenInfo.GetAdjustedWidth(), 0 ).MoveToTop();

            // The footer and its buttons are standalone sprites drawn directly in Draw, not
            // through SpriteGroup, so showFooter can hide them together.
            footer = Sprite.CreateFromPath("footer/footer_bg", 0, 0).SetSize(ScreenInfo.GetAdjustedWidth(), 0).MoveToBottom();
            Tex = Tex_;

            // 切り分け
            Buttons = new Sprite[Tex.Length];
            disables = new bool[Tex.Length];
            for (int a = 0; a < Tex.Length; a++)
            {
                // Each button sits 5 pixels above the bottom edge. Its x is set every frame in
                // Draw, so no x offset is applied here.
                Buttons[a] = Sprite.CreateFromPath("footer/"+Tex[a], 0, 0).MoveToBottom().Move(0, -5);
                disables[a] = false;
            }

            // もど
            backButton = SpriteGroup.AddSprite("header/header_button_back", 0, 0).Move(Sprite.Anchor.TopLeft).Move(4,0).SetVisible(false);

            // ひんと
            shint = SpriteGroup.AddSprite("footer/ticker_bg", 0, 0).SetName( "hint" ).MultiplyAlpha(255).SetSize(ScreenInfo.GetAdjustedWidth(), 25).MoveToBottom().Move(0, -Buttons[0].H-12).SetVisible(false);
            // The ticker background sits above the buttons by their height plus 12. The text is
            // anchored middle-left so Update can scroll it by changing x. It starts hidden with
            // placeholder text until SetHint replaces it.
            shintt = (TextLabel)SpriteGroup.AddText("aaaa", 0, 0).Move(shint).Move(0, 3).SetColor(Color.White).SetScale(0.8f, 0.8f).MoveToLeft().SetOrigin(Sprite.Anchor.MiddleLeft).Move(0, 0).SetVisible(false);

            // ﾛﾌぶらっくぱねる
            blackoutSprite = Sprite.CreateFromPath("blackpanel", 0, 0).MultiplyAlpha(192).SetSize(ScreenInfo.GetAdjustedWidth(), -Buttons[0].H).MoveToBottom().SetVisible(false).SetLayer(9);

            // 全編黒く
            fullblack = Sprite.CreateFromPath("blackpanel", 0, 0);
            // Scaled by 30 so one panel image covers the screen.
            fullblack.SetScale(30).SetVisible(false).MultiplyAlpha(192);

            // ポップアップ枠と閉じるボタン
            popupWindow = Sprite.CreateFromPath( "common/popupwindow_05", 0, 0).SetSize((int)(ScreenInfo.GetAdjustedWidth() * 0.8f), (int)(ScreenInfo.BaseHeight * 0.8f)).SetVisible(false);
            // Placed at the top-right corner of the popup frame, which is 80% of the screen. For
            // example, a width of 640 gives x = 640 / 2 * 0.8 = 256.
            closeButton = Sprite.CreateFromPath( "common/button_cross", 0, 0 ).Move( ( int )( ScreenInfo.GetAdjustedWidth() / 2 * 0.8 ), ( int )( -ScreenInfo.BaseHeight / 2 * 0.8 ) ).SetVisible( false );
            // Drawn with alpha 0. IsTouchBlocked still tests it by its visible flag.
            closeButton.SetAlpha( 0 );

            Utility.GC();
        }

        //==========================================================================================
        // ﾍｯﾀﾞなんかに追加（blackoutSprite以外の処理を止めたいとき）
        //==========================================================================================
        public Sprite AddSprite(Sprite Sp)
        {
            // Sprites added here are drawn in the SpriteGroup pass, beneath the titles, footer,
            // blackout, help and popups.
            return SpriteGroup.Add(Sp);
        }

        //==========================================================================================
        // ﾍｯﾀﾞなんかに追加（もど'Aの場所にあるという想定）
        //==========================================================================================
        public Sprite AddSpriteAligned(Sprite Sp)
        {
            // Puts the sprite where the back button sits: top-left, 4 pixels in.
            return SpriteGroup.Add(Sp).Move(Sprite.Anchor.TopLeft).Move(4.0f,0);
        }

        //==========================================================================================
        // もどAの場所にあるもん
        //==========================================================================================
        public Sprite AddNamedSprite(string texturePath)
        {
            return SpriteGroup.AddSprite(texturePath, 0, 0).Move(Sprite.Anchor.TopLeft).Move(4.0f, 0);
        }

        //==========================================================================================
        // 触ってるか
        //==========================================================================================
        public bool IsTouchBlocked()
        {
            // Checks only the first touch point.
            return IsTouchBlocked(TouchManager.GetFirstTouch());
        }

        public bool IsTouchBlocked(TouchPoint tl)
        {
            // Before LoadContent there are no buttons, so nothing is blocked.
            if (backButton == null) return false;
            // While a back or close button is shown and the game has a resume pending, every touch
            // counts as blocked.
            if (backButton.visible || closeButton.visible)
            {
                if (Engine.MainGame.GetInstance().ResumePending) return true;
            }
            // A quick tap, tested with IsQuickTap(36), on a visible back or close button counts as
            // blocked.
            if (backButton.visible && backButton.Hit(tl) && tl.IsQuickTap(36)) return true;
            if (closeButton.visible && closeButton.Hit(tl) && tl.IsQuickTap(36)) return true;
            // While the close button is shown and a web view is open, every touch is blocked,
            // wherever it lands.
            if (closeButton.visible && WebViewBridge.IsOpen) return true;
            return false;
        }

        //==========================================================================================
        // もどAを使用するか(Falseで見えなくなる)
        //==========================================================================================
        public void SetBackButtonVisible(bool v)
        {
            if (backButton == null) return;
            backButton.visible = v;
        }

        public void SetCloseButtonVisible(bool v)
        {
            if (closeButton == null) return;
            closeButton.visible = v;
        }

        public bool IsBackButtonVisible()
        {
            if (backButton == null) return false;
            return backButton.visible;
        }

        public bool IsCloseButtonVisible()
        {
            if (closeButton == null) return false;
            return closeButton.visible;
        }

        //==========================================================================================
        // ﾒﾆｭｰボタン全部使わない
        //==========================================================================================
        public void DisableAllButtons()
        {
            // Returns early before LoadContent has built the buttons.
            if (Tex == null) return;
            for (int a = 0; a < Tex.Length; a++)
            {
                disables[a] = true;
                // Grayed out and taken off button duty. The disables flag also stops Touch from
                // acting on it.
                Buttons[a].SetColor(Color.DarkGray).SetButton(false);
            }
        }

        //==========================================================================================
        // ﾒﾆｭｰボタン一ｺだけ使う(i番目 この状態で他のボタン触っても効果はない(都合ｵｶｼﾅﾄｺﾛ
        //==========================================================================================
        public void SelectButton(int i)
        {
            // i must lie in 0 to Tex.Length - 1, because a larger index fails the array access on
            // the next checks.
            if (Tex == null) return;
            if (Buttons == null) return;
            if (Buttons[i] == null) return;
            // Disables all buttons first so only button i remains usable. Then i is animated with
            // alternating ColorFlash effects of 15 toward white and black, wrapped in Anime.無限.
            DisableAllButtons();
            disables[i] = false;
            Buttons[i].SetColor(Color.White).SetButton(true);
            Anime.Add(Buttons[i], new Anime.AnimeEffect[] { new Anime.無限(new Anime.AnimeEffect[] { new Anime.ColorFlash(15, Color.White), new Anime.ColorFlash(15, Color.Black) }) });
        }

        //==========================================================================================
        // ﾒﾆｭｰボタン全部使う
        //==========================================================================================
        public void EnableAllButtons()
        {
            if (Tex == null) return;
            for (int a = 0; a < Tex.Length; a++)
            {
                disables[a] = false;
                Buttons[a].SetColor(Color.White).SetButton(true);
            }
        }

		//==========================================================================================
		// Webビュー起動
		//==========================================================================================
		public void StartServerRequest(string url, System.Collections.Generic.Dictionary<string, string> header = null, bool Auth = true)
		{
			// Forces a collection before opening the full-screen web view.
			System.GC.Collect();
            WebViewBridge.OpenWebView(0, WebViewBridge.WebViewPosition.FULL, url, header, Auth);
			// While the close button and full dim are shown, Touch ignores footer taps and
			// IsTouchBlocked blocks input as long as the web view is open.
			closeButton.SetVisible(true);
            fullblack.SetVisible(true);
		}
        public void StopServerRequest()
        {
            // The web view is hidden before the null check, so this works even before LoadContent.
            WebViewBridge.HideWebView(0);
            if (closeButton == null) return;
            closeButton.SetVisible(false);
            popupWindow.SetVisible(false);
            fullblack.SetVisible(false);
        }

        //==========================================================================================
        // ﾛﾌぶらっくぱねる表示
        //==========================================================================================
        public void SetBlackoutVisible(bool blackout)
        {
            if (blackoutSprite == null) return;
            blackoutSprite.visible = blackout;
        }

        //==========================================================================================
        // ﾋﾝﾄ表示
        //==========================================================================================
        public void SetHint(bool visible, string s = "")
        {
            if (shint == null) return;
            if (shintt == null) return;
            // The background and text share one flag. The text restarts at x 0, the screen centre,
            // and Update scrolls it left from there.
            shint.visible = shintt.visible = visible;
            shintt.SetText(s);
            shintt.x = ticker_x = 0;
        }
        public void SetHintFormatted(bool visible, string s = "", params object[] args )
        {
            if (shint == null) return;
            if (shintt == null) return;
            shint.visible = shintt.visible = visible;
            // s is a text id, resolved through the TextProvider with args.
            shintt.SetText(GameState.TextProvider.GetText(s, args) );
            shintt.x = ticker_x = 0;
        }

        //==========================================================================================
        // footerにひんと置くか
        //==========================================================================================
        public void SetHintPosition(bool posDown)
        {
            if (shint == null) return;
            if (shintt == null) return;

            // posDown puts the ticker on the bottom edge over the buttons. Otherwise it goes back
            // to LoadContent's place, the button height plus 12 pixels higher.
            if (posDown)
            {
                shint.MoveToBottom();
            }
            else 
            {
                shint.MoveToBottom().Move(0, -Buttons[0].H - 12);
            }
            // The text follows the background 2 pixels lower, whichever position was chosen.
            shintt.y = shint.y + 2;
        }

        //==========================================================================================
        // 画面上部のボタンたち設定
        //==========================================================================================
        public void SetHeaderVisible( bool b )
        {
            // Finds the header by the name LoadContent gave it.
            SpriteGroup.Search( "header" ).visible = b;
        }

        public void SetFooterVisible( bool b )
        {
            showFooter = b;
        }

        //==========================================================================================
        // 流れるひんと用　表示位置
        //==========================================================================================
        private int ticker_x = 640;

        //==========================================================================================
        // タッチ受付までの待ちフレーム
        //==========================================================================================
        private int touchWait = 15;
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // When IsActive is false, the ticker also stops moving.
            if (IsActive == false) return;
            // Passes false instead of the caller's coveredByOtherScreen value.
            base.Update(gameTime, otherScreenHasFocus, false);

            // Width of the current hint text in the manager's font, used for the wrap test below.
            int wx = ( int )Screens.ScreenManager.GetInstance().Font.MeasureString( shintt.Text ).X;

            // 流れるひんと
            ticker_x -= 2;
            // Wrap-around happens once the text's right end passes the left screen edge; it
            // restarts at the right edge. For example, with BaseWidth = 640 and text 300 wide, x moves
            // 2 per frame from 320 down to -620, then jumps back to 320.
            if (ticker_x <= -ScreenInfo.BaseWidth / 2 - wx)
            {
                ticker_x = ScreenInfo.BaseWidth / 2;
            }
            shintt.x = ticker_x;
        }

        /// <summary>
        /// When false, Update, Touch and Draw return at once. StageLoadingScreen clears it while a
        /// stage loads.
        /// </summary>
        public bool IsActive = true;
		public override void Touch( TouchPoint tl, int Count )
		{
            if (IsActive == false) return;
			// Footer taps are ignored while the footer is hidden, or while the blackout, full dim
			// or popup is shown. A LoadingScreen present also blocks them.
			if( blackoutSprite.visible || ! showFooter || fullblack.visible || popupWindow.visible ) return;
			if( Manager.ContainsScreenOfType( typeof( LoadingScreen ) ) ) return;
			// Each call counts the wait down by one. Until it reaches 0, touches are swallowed.
			if( touchWait > 0 )
			{
				-- touchWait;
				return;
			}

			// Only quick taps act. Any help popup is closed even when no button is hit.
			if( tl.IsQuickTap( 36 ) )
			{
				HideHelp();
				for( int a = 0; a < Tex.Length; ++ a )
				{
					// Every enabled button under the tap is handled, because the loop does not
					// stop at the first hit.
					if( disables[ a ] == false && Buttons[ a ].Hit( tl ) )
					{
						Sound.QueueSe(1);
						TouchScreen sb = null;
					    switch (a)
					    {
					        //ﾏｲﾍﾟ2
					        case 0:
						        // Each case builds a scene only when the parent is not already
						        // that scene, so tapping the current tab just plays the sound.
						        if( Parent.GetType() != typeof( MyPageScene ) ) sb = new MyPageScene(false);
						        break;
					        //ﾘﾝｸｽ
					        case 1:
						        if( Parent.GetType() != typeof( StageSelectScene ) )
						        {
							        sb = new StageSelectScene( 0, 0, 0 );
                                    // When the tutorial can run and is waiting at this state, its
                                    // popup is closed and GameState.IntSlotB is set before
                                    // switching.
                                    if (App.Tutorial.CanRunTutorial() && App.Tutorial.GetWaitState() == 22179)
                                    {
                                        Tutorial.ClosePopup();
                                        GameState.IntSlotB = 15;
                                    }
						        }
						        break;
					        //ﾈｺﾊﾞｺ
					        case 2:
						        if( Parent.GetType() != typeof( KittyBoxMenuScreen ) )
						        {
							        sb = new KittyBoxMenuScreen();
                                    if (App.Tutorial.CanRunTutorial() && App.Tutorial.GetWaitState() == 47249)
                                    {
                                        Tutorial.ClosePopup();
                                        GameState.IntSlotB = 6;
                                    }
						        }
						        break;
					        //ｱｲﾃﾑ
					        case 3:
						        if( Parent.GetType() != typeof( MarketScene2 ) ) sb = new MarketScene2();
						        break;
					        //ｶｼﾅｯﾄ
					        case 4:
						        // The gacha, friends and other tabs also do nothing while the
						        // parent is KittyDetailScreen.
						        if (Parent.GetType() != typeof(GachaScreen) && Parent.GetType() != typeof(KittyDetailScreen))
						        {
                                    if (App.Tutorial.CanRunTutorial() && App.Tutorial.GetWaitState() == 33223)
                                    {
                                        Tutorial.ClosePopup();
                                        GameState.IntSlotB = 20;
                                    }
                                    sb = new GachaScreen();
						        }
						        break;
					        //ﾌﾚﾝｽﾞ
					        case 5:
                                if (Parent.GetType() != typeof(FriendListScreen) && Parent.GetType() != typeof(KittyDetailScreen)) sb = new FriendListScreen(0);
						        break;
					        //ｿﾉﾀ
					        case 6:
						        if (Parent.GetType() != typeof(OtherScreen) && Parent.GetType() != typeof(KittyDetailScreen)) sb = new OtherScreen(OtherScreen.MODE.NORMAL);
						        break;
                        }
						// touchWait is 0 here, because Touch returned earlier otherwise, so
						// ChangeScreen goes ahead.
						if( sb != null ) ChangeScreen( sb );
					}
				}
				// Reset after every quick tap, hit or not, so even a tap that misses starts the
				// wait.
				touchWait = 15;
			}
		}

        public void ChangeScreen(TouchScreen sb)
		{
			// Refuses to switch while the wait is running, so a call right after a navigation is
			// dropped.
			if( touchWait > 0 ) return;
			// Clears animations and cached sprite data before the next scene loads.
			Anime.Clear();
			Sprite.PruneDeadCache();
			Sprite.ReleaseCached( "xfl", false );
			Sprite.ReleaseCached( "opening", false );
			HideHelp();

			// The back button, close button and hint are reset, so the new scene starts with none
			// of them shown.
			backButton.visible = false;
			closeButton.visible = false;
			SetHint( false, "" );

			Type footerType = typeof( FooterScreen );
            foreach ( Screens.GameScreen s in Manager.GetScreens() )
			{
				// Every screen except this footer is flagged to exit. The type check also spares
				// any other FooterScreen object.
				if( s != this && s.GetType().Equals( footerType ) == false ) s.IsExiting = true;
			}
			// ﾍｯﾀﾞ
			SetHeaderVisible( true );
			SetFooterVisible( true );

            fullblack.visible = false;

            // All three web views and both native text inputs are hidden, whatever the old scene
            // opened.
            WebViewBridge.HideWebView(0);
            WebViewBridge.HideWebView(1);
            WebViewBridge.HideWebView(2);
            NativeTextInput.Hide(0);
            NativeTextInput.Hide(1);
            AnimatedSprite.AnimationEnabled = true;
            // The new scene is added after the old ones are flagged, and the touch wait restarts.
            Manager.AddScreen(sb);
            
			touchWait = 15;
		}

        //==========================================================================================
        // 描画
        //==========================================================================================
        public override void Draw(GameTime gameTime)
        {
            if (IsActive == false) return;
            SpriteList.BeginBatch( Manager.SpriteBatch );
            // Draw order, bottom to top: group sprites, titles, footer and buttons, blackout,
            // help, full dim, popup window, close button.
            SpriteGroup.Draw( Manager.SpriteBatch );
            if (sptitle != null)
            {
                sptitle.Draw(Manager.SpriteBatch);
            }
            if (spt != null) spt.Draw(Manager.SpriteBatch);
            if (showFooter)
            {
                footer.Draw(Manager.SpriteBatch);
                for (int a = 0; a < Tex.Length; a++)
                {
                    // Spreads the buttons evenly over 640 pixels starting at x -273. With 7 images
                    // the step is 640 / 7 = 91 in integer maths, so button 0 sits at -273 and
                    // button 6 at 273.
                    Buttons[a].x = (640 / Tex.Length) * a - 273;
                    Buttons[a].Draw(Manager.SpriteBatch);
                }
            }
            blackoutSprite.Draw(Manager.SpriteBatch);
            DrawHelp();
            fullblack.Draw(Manager.SpriteBatch);
            popupWindow.Draw(Manager.SpriteBatch);
            closeButton.Draw(Manager.SpriteBatch);
            SpriteList.EndBatch(Manager.SpriteBatch);
        }

        public override void UnloadContent()
        {
            // Clearing Instance makes the next CreateInstance or GetInstance build a new footer.
            Instance = null;
            base.UnloadContent();
        }

        //─────────────────────────────────────────────────
        // ヘルプヒントの表示開始
        //─────────────────────────────────────────────────
        public bool TryShowHelp(HELPLIST Help, bool Force = false, bool TouchRemove = false, bool AutoRead = true) {

            // Any current help is removed first, even when the new one is already recorded and
            // nothing is shown.
            HideHelp();

            // Without Force, help already in SaveCache is skipped and false is returned.
            if (Force == false && isHelpVisited(Help)) {
                return false;
            }

            ShowHelp = Help;

            //---
            // ヘルプのデータ取得
            //---
            string spr;
			string txt;
            Point WindowPos;
			Point TextPos;
			Point HelpNextPos;
			string HelpNextButtoneName;
			// A value with no case in GetHelpData leaves the sprite and text id null.
			GetHelpData( ShowHelp, out spr, out txt, out WindowPos, out TextPos, out HelpNextPos, out HelpNextButtoneName );

            // テキストを取得
            string p = GameState.TextProvider.GetText(txt);

            //---
            // 表示開始
            //---
			helpWindow = Sprite.CreateFromPath( spr, 0, 0 ).SetPosition( WindowPos.X, WindowPos.Y );
            // The text is scaled to 0.8 and offset from the window's position. The next button is
            // placed from the origin by HelpNextPos and does not follow the window.
            helpText = (TextLabel)TextLabel.Create( p, 0, 0).SetScale(0.8f).Move(helpWindow).Move(TextPos.X, TextPos.Y);
            helpNextButton = Sprite.CreateFromPath( HelpNextButtoneName, 0, 0).Move( HelpNextPos.X, HelpNextPos.Y );
            // Decides whether DrawHelp closes this help on a tap.
            helpTouchRemove = TouchRemove;

            // AutoRead時は表示済みとして記録しておく
            if ( AutoRead ) {
                // A forced repeat adds the value again. With AutoRead false nothing is recorded,
                // so the help shows again on later calls.
                SaveCache.GetInstance().HelpList.Add(Help);
            }

            return true;
        }

        //─────────────────────────────────────────────────
        // 指定のヘルプが表示済みかどうかを調べる
        //─────────────────────────────────────────────────
        public bool isHelpVisited(HELPLIST Help) {
            // Any matching entry counts, so repeated entries do no harm.
            return ( SaveCache.GetInstance().HelpList.IndexOf( Help ) >= 0 );
        }

        //=========================================================================================
        // ヘルプのデータを取得する
        //=========================================================================================
        private static void GetHelpData( HELPLIST Help, out string WindowSprite, out string TextId, out Point WindowPos, out Point TextPos, out Point HelpNextPos, out string HelpNextButtoneName ) {
			// Defaults: window at the origin, text 20 below it, next button at y 115, and the OK
			// button image. Each case below overrides only what differs.
			WindowSprite = null;
			TextId = null;

            WindowPos = Point.Zero;
            TextPos = new Point(0, 20);
            HelpNextPos = new Point(0, 115);
			HelpNextButtoneName = "popup/ok_btn";

            switch ( Help ) {
			case HELPLIST.TutorialEndHelp1:
                WindowSprite = "popup/010";
				TextId = "TUTORIAL_END_HELP1";
				break;
			case HELPLIST.TutorialEndHelp2:
                WindowSprite = "popup/012";
				TextId = "TUTORIAL_END_HELP2";
				break;
			case HELPLIST.RoomDecoHelp1:
                WindowSprite = "popup/001";
				TextId = "HELPLIST_ROOMDECO_01";
				break;
			case HELPLIST.RoomDecoHelp2:
                WindowSprite = "popup/002";
				TextId = "HELPLIST_ROOMDECO_02";
				break;
			case HELPLIST.RoomDecoHelp3:
                WindowSprite = "popup/003";
				TextId = "HELPLIST_ROOMDECO_03";
                // This window shifts left by half the gap between GetAdjustedWidth() and BaseWidth.
                // For example, with GetAdjustedWidth() = 720 and BaseWidth = 640, it moves -40.
                WindowPos = new Point(-( ScreenInfo.GetAdjustedWidth() - ScreenInfo.BaseWidth ) / 2, 0);
				// The next button gets the same shift as the window, since it is not positioned
				// relative to the window.
				HelpNextPos = new Point(-( ( ScreenInfo.GetAdjustedWidth() - ScreenInfo.BaseWidth ) / 2), 115);
				break;
			case HELPLIST.RoomDecoHelp4:
                WindowSprite = "popup/004";
				TextId = "HELPLIST_ROOMDECO_04";
				break;
			case HELPLIST.WallpaperHelp1:
                WindowSprite = "popup/011";
                TextId = "HELPLIST_WALLPAPER_01";
                break;
			case HELPLIST.FriendHelp1:
                WindowSprite = "popup/005";
				TextId = "HELPLIST_FRIEND_01";
				break;
			case HELPLIST.FriendHelp2:
                WindowSprite = "popup/006";
				TextId = "HELPLIST_FRIEND_02";
				TextPos = new Point(0, -30);
				HelpNextPos = new Point(0, 70);
				break;
			case HELPLIST.FriendHelp3:
                WindowSprite = "popup/007";
				TextId = "HELPLIST_FRIEND_03";
				break;
			case HELPLIST.FriendHelp4:
                WindowSprite = "popup/008";
				TextId = "HELPLIST_FRIEND_04";
				break;
			case HELPLIST.FriendHelp5:
                WindowSprite = "popup/009";
				TextId = "HELPLIST_FRIEND_05";
				break;
            case HELPLIST.WW_GATYA_01:
                WindowSprite = "common/tutorialwindow";
                TextId = "HELPLIST_GATYA_01";
                TextPos = new Point(0, -50);
                break;
            case HELPLIST.WW_GATYA_02:
                WindowSprite = "popup/gatyastage";
                TextId = "HELPLIST_GATYA_02";
                TextPos = new Point(0, 50);
                HelpNextPos = new Point(0, 135);
                break;
            case HELPLIST.WW_GATYA_03:
                WindowSprite = "popup/gatyastage";
                TextId = "HELPLIST_GATYA_03";
                TextPos = new Point(0, 50);
                HelpNextPos = new Point(0, 135);
                break;
            case HELPLIST.TUTORIAL_LAST:
                WindowSprite = "common/tutorialwindow";
                TextId = "TUTORIAL_LAST";
                TextPos = new Point(0, -50);
                HelpNextPos = new Point(0, 105);
                break;
			}
		}
		
		/// <summary>
		/// Called from Draw every frame, so it also polls the first touch when helpTouchRemove is
		/// set.
		/// </summary>
		public void DrawHelp() {

            if ( helpWindow != null ) helpWindow.Draw();
            if (helpText != null) helpText.Draw();
            if (helpNextButton != null) helpNextButton.Draw();

            // A quick tap on the window or the next button closes the help, releases the touch and
            // calls SetTapWaitFlame(15).
            if ( helpTouchRemove && TouchManager.GetFirstTouch().IsQuickTap( 36 ) ) {
                if (helpWindow != null && helpWindow.Hit(TouchManager.GetFirstTouch(), false)) {
                    HideHelp();
                    TouchManager.ReleaseTouch();
                    TouchManager.SetTapWaitFlame(15);
                }
                // After a hit on the window, HideHelp has already cleared this field, so one tap
                // closes the help only once.
                if (helpNextButton != null && helpNextButton.Hit(TouchManager.GetFirstTouch(), false)) {
                    HideHelp();
                    TouchManager.ReleaseTouch();
                    TouchManager.SetTapWaitFlame(15);
                }
            }
		}
		
		public bool HideHelp() {
            bool Ret = false;

            // Cleared even when nothing was shown, so GetShowHelp returns NULL afterward.
            ShowHelp = HELPLIST.NULL;

            // Each part is flagged for deletion, hidden at once and dropped. The result is true if
            // any part was on screen.
            if (helpWindow != null) {
                helpWindow.Delete = true;
                helpWindow.visible = false;
                helpWindow = null;
                Ret = true;
            }
            if (helpText != null) {
                helpText.Delete = true;
                helpText.visible = false;
                helpText = null;
                Ret = true;
            }
            if (helpNextButton != null) {
                helpNextButton.Delete = true;
                helpNextButton.visible = false;
                helpNextButton = null;
                Ret = true;
            }

            return Ret;
		}
		
        // 現在表示中のヘルプの種類を取得（ヘルプウィンドウを表示していない場合は HELPLIST.NULL が返る）
		public HELPLIST GetShowHelp() {
			return ShowHelp;
		}
	}
}
