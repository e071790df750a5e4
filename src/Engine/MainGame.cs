/*
 * Runs the game as a single XNA Game instance. The private constructor calls Init, which picks the
 * server product type, reads Windows command-line options, forces overseas options when the
 * language is not Japanese, and sets up graphics, frame timing, screen size and engine subsystems,
 * including ScreenManager with a SplashScreen. Each Update turns an Android back press into a
 * one-frame flag, passes touches to TouchManager in centred logical coordinates, updates the
 * components and then clears per-frame flags. Draw clears to black, draws the background, then the
 * components, then the Ui and tutorial layers on top.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;

namespace Engine
{
    public sealed class MainGame : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// OnResume and OnActivated are reset to false at the end of every Update, so a value set
        /// between frames lasts through the next Update only.
        /// </summary>
        public Boolean OnResume = false;
        public Boolean OnActivated = false;
        private Microsoft.Xna.Framework.GraphicsDeviceManager Graphics;
        /// <summary>
        /// Milliseconds per frame, computed as 1000 / fps - 1 in integer math: 30 fps gives 33 - 1
        /// = 32.
        /// </summary>
        public int FrameIntervalMs;
        private static MainGame Instance;
        private Boolean resumePending;
        /// <summary>
        /// True only in the Update where the activity reported a back press, unless the tutorial
        /// takes the press instead.
        /// </summary>
        public Boolean ResumePending
        {
            get
            {
                return this.resumePending;
            }
            set
            {
                this.resumePending = value;
            }
        }
        private Boolean activationPending;
        /// <summary>
        /// Written only while App.Tutorial.CanRunTutorial is true, and then takes the back-press
        /// flag; otherwise it keeps its last value.
        /// </summary>
        public Boolean ActivationPending
        {
            get
            {
                return this.activationPending;
            }
            set
            {
                this.activationPending = value;
            }
        }

        /// <summary>
        /// The first call builds the game, and the constructor runs Init, so all setup happens
        /// inside this call.
        /// </summary>
        public static MainGame GetInstance()
        {
            if (Instance == null)
            {
                Instance = new MainGame();
            }
            return MainGame.Instance;
        }
        /// <summary>
        /// Start of the current one-second window for the Windows frame-rate refresh in Update.
        /// </summary>
        private Int32 lastFpsCheck = System.Environment.TickCount;

        private System.Drawing.Size screenSize = System.Drawing.Size.Empty;

        private MainGame()
        {
            Init();
        }
        public void Init()
        {
            // GameConfig.BUILD returns PRODUCT, so ProductType starts as "product".
            if (GameConfig.BUILD == GameConfig.BuildKind.PRODUCT)
            {
                Share.ProductType = "product";
            }

            // os is always ANDROID, so this command-line block does not run; each option is
            // matched as a substring anywhere in an argument.
            if (Engine.Environment.os == Environment.OS.WINDOWS)
            {
                Int32 width = 0;
                Int32 height = 0;
                //起動パラメータを取得
                string[] commandLines = System.Environment.GetCommandLineArgs();
                if (commandLines != null)
                {
                    foreach (string line in commandLines)
                    {
                        if (line.IndexOf("/width:") >= 0)
                        {
                            // Int32.Parse throws on a value such as "/width:abc", and the
                            // exception leaves the constructor.
                            width = Int32.Parse(line.Replace("/width:", String.Empty).Trim());
                        }
                        if (line.IndexOf("/height:") >= 0)
                        {
                            height = Int32.Parse(line.Replace("/height:", String.Empty).Trim());
                        }
                        if (line.IndexOf("/FPS:") >= 0)
                        {
                            Int32 fps = Int32.Parse(line.Replace("/FPS:", String.Empty).Trim());
                            FrameIntervalMs = 1000 / fps - 1;
                        }
                        if (line.IndexOf("/LANG:") >= 0)
                        {
                            Engine.Environment.Language = line.Replace("/LANG:", String.Empty).Trim();
                        }
                        if (line.IndexOf("/server:") >= 0)
                        {
                            Share.ProductType = line.Replace("/server:", String.Empty).Trim();
                        }
                        if (line.IndexOf("/imagedownloadnouse") >= 0)
                        {
                            App.DEBUG.DebugFlagR = true;
                        }
                        //チケット使用
                        if (line.IndexOf("/UseTicket") >= 0)
                        {
                            App.CONST.SkipTutorialFlag = true;
                        }
                        //ボスをずっと倒していい(なぞの石ﾄﾞﾛｯﾌﾟなし）
                        if (line.IndexOf("/BossInfinite") >= 0)
                        {
                            App.DEBUG.DebugFlagS = true;
                        }
                        //ボタンをXperiaとモトローラを反転
                        if (line.IndexOf("/ButtonSwap") >= 0)
                        {
                            App.DEBUG.DebugFlagT = true;
                        }
                        //ログボで毎月のログインボーナスを貰えるようにする(なぞの石はMNB037で追加)
                        if (line.IndexOf("/MonthlyLogin") >= 0)
                        {
                            App.CONST.マンスリーログインボーナス = true;
                        }
                        //移動候補エリア(エリアのパネル一枚で移動先エリアを選択)
                        if (line.IndexOf("/NewAreaSelect") >= 0)
                        {
                            App.CONST.エリアまとめ = true;
                        }
                        //購入画面からの購入時に、初めてのﾊﾟｯｸ時は確認画面と警視庁から逃げるかの表示をSkip
                        if (line.IndexOf("/PurcaseSkip") >= 0)
                        {
                            App.DEBUG.DebugFlagV = true;
                        }
                        //多言語キーの探索ﾊﾟｽをログで確認できるようにする
                        if (line.IndexOf("/LocalizeTextKeyLog") >= 0)
                        {
                            App.DEBUG.DebugFlagW = true;
                        }
                    }
                }
                // The size is replaced only when both width and height were given and are
                // non-zero.
                if (width != 0 && height != 0)
                {
                    //Windows版の解像度を変更
                    Engine.Environment.SetScreenSize(width, height);
                }
            }

            #region アプリケーション機能別オプション
            // Language defaults to "en", so this branch runs unless Language has been set to "ja".
            if (Engine.Environment.IsJapanese() == false)
            {
                //日本語以外の言語環境になっている場合は、海外サーバーに接続
                if (Share.ProductType.IndexOf("ww") != 0)
                {
                    Share.ProductType = "ww" + Share.ProductType;
                }
                //海外は強制オプションを有効
                App.CONST.SkipTutorialFlag = true;
                App.CONST.エリアまとめ = true;
                App.CONST.マンスリーログインボーナス = true;
            }
            #endregion
            // The GraphicsDeviceManager is created in the constructor because XNA needs it before
            // the game initializes the device.
            Graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = GameConfig.ContentDirectory;
            //テキスト資源の入力フォーマット方式は、DES暗号化方式を使用
            FileStore.DefaultEncryption = FileStore.EncryptionMode.DES;          //互換のため残す

            this.IsMouseVisible = true;

            if (Engine.Environment.os == Environment.OS.IPHONE)
            {
                this.IsFixedTimeStep = false;        //iPhoneでは不利

            }
            else
            {
                //フレームレートは30で固定する
                this.IsFixedTimeStep = true;        //売り物はこれでないと困る

            }
            // With IsFixedTimeStep true, the TargetElapsedTime set here (32 ms for 30 fps) paces
            // the Update calls.
            SetFPS(GameConfig.FPS);

            if (Engine.Environment.os == Environment.OS.WINDOWS)
            {
                this.Graphics.IsFullScreen = false;
            }
            else
            {
                this.Graphics.IsFullScreen = true;     //フルスクリーン

            }
            // The display size is copied; ApplyScreenSize then adds the device offset and passes
            // the real size and the logical 640 by 480 size to ScreenInfo.
            this.screenSize = Environment.GetScreenSize();        //画面解像度を取得
            ApplyScreenSize();
            this.Graphics.SupportedOrientations = DisplayOrientation.LandscapeLeft;         //画面は横表示のみ可能

            #region 部品を組み込む
            // The SplashScreen is added before Initialize, while ScreenManager is not yet
            // initialized, so its LoadContent runs later from ScreenManager.LoadContent rather
            // than from AddScreen.
            this.Components.Add(Screens.ScreenManager.CreateInstance(this));
            Screens.ScreenManager.GetInstance().AddScreen(new App.SplashScreen());
            ScriptBridge.Create();
            //調査ﾛｸﾞﾁｪｯｸ
            Log.Create();
            TextBox.Create();
            FeatureFlags.Create();
            #endregion
        }

        private void ApplyScreenSize()
        {
            System.Drawing.Point offset = Environment.GetScreenOffset();
            this.screenSize.Width += offset.X;
            this.screenSize.Height += offset.Y;
            this.Graphics.PreferredBackBufferWidth = this.screenSize.Width;
            this.Graphics.PreferredBackBufferHeight = this.screenSize.Height;
            ScreenInfo.Set(this.Graphics.PreferredBackBufferWidth, this.Graphics.PreferredBackBufferHeight, GameConfig.ScreenWidth, GameConfig.ScreenHeight);
        }

        public void SetFPS(int fps)
        {
            FrameIntervalMs = 1000 / fps - 1;
            this.TargetElapsedTime = TimeSpan.FromMilliseconds(FrameIntervalMs);
        }
        /// <summary>
        /// Runs after the constructor, so these gestures replace the None setting made in
        /// ScreenManager's constructor; base.Initialize then initializes the components.
        /// </summary>
        protected override void Initialize() {TouchPanel.EnabledGestures=GestureType.Tap | GestureType.Flick | GestureType.FreeDrag | GestureType.Hold | GestureType.Pinch | GestureType.DoubleTap;base.Initialize(); }
        protected override void Update(GameTime gameTime)
        {
            // The activity's BackPressed flag is cleared once read, so a single press raises
            // resumePending for one frame only.
            if (EntryPointAndroid.GetActivity().BackPressed == true)
            {
                resumePending = true;
                EntryPointAndroid.GetActivity().BackPressed = false;
            }
            else
            {
                resumePending = false;
            }
            if (App.Tutorial.CanRunTutorial() == true)
            {
                activationPending = resumePending;
                resumePending = false;
            }

            if (OnResume == true)
            {
                Sprite.OnResume();
                Sound.OnResume();
            }
            // Touches are collected before base.Update, so the screens updated by components see
            // this frame's input.
            Touch();

            base.Update(gameTime);

            //fpsを設定
            if (System.Environment.TickCount - lastFpsCheck >= 1000)
            {
                lastFpsCheck = System.Environment.TickCount;
                if (Environment.os == Environment.OS.WINDOWS )
                {
                    SetFPS(FeatureFlags.GetFPS());
                }
            }

            App.AppLifecycle.Update();
            Sprite.LayerDirty = false;
            Sound.Placeholder();
            OnResume = false;
            OnActivated = false;
            WebViewBridge.IsOpen = false;
        }
        

        protected override void Draw(GameTime gameTime)
        {
            Graphics.GraphicsDevice.Clear(Color.Black);
            DrawBackground.Draw();
            Sprite.DrawCount = 0;
            base.Draw(gameTime);

            Ui.Draw();
            App.Tutorial.Draw();
        }

        private static Vector2 ToScreenCoordinates(Vector2 v2, double scale)
        {
            // Moves the origin to the centre of the real screen and divides by the scale. On a
            // 1280 by 720 screen with scale 1.5, a touch at (1280, 720) becomes (640, 360) and
            // then about (426.7, 240).
            v2 = new Vector2(v2.X - ScreenInfo.RealWidth / 2, v2.Y - ScreenInfo.RealHeight / 2);
            v2 = new Vector2((float)(v2.X / scale), (float)(v2.Y / scale));
            return v2;
        }
        private void Touch()
        {
            TouchCollection touches = TouchPanel.GetState();
            for (int i = 0; i < touches.Count; ++i)
            {
                TouchLocation touch = touches[i];
                // The Y scale is used for both axes, and the int casts below truncate toward zero,
                // so 426.7 becomes 426.
                double scale = ScreenInfo.GetScaleY();
                Vector2 xy = ToScreenCoordinates(touch.Position, scale);
                // Pressed and Moved both report TOUCH, Released reports RELEASE and Invalid
                // reports UNKNOWN; TouchManager.Update runs once after all touches are passed in.
                if (touch.State == TouchLocationState.Pressed)
                {
                    TouchManager.SetTouch(touch.Id,(Int32)xy.X,(Int32)xy.Y,TouchPoint.KIND.TOUCH);
                }
                else if (touch.State == TouchLocationState.Released)
                {
                    TouchManager.SetTouch(touch.Id, (Int32)xy.X, (Int32)xy.Y, TouchPoint.KIND.RELEASE);
                }
                else if (touch.State == TouchLocationState.Moved)
                {
                    TouchManager.SetTouch(touch.Id, (Int32)xy.X, (Int32)xy.Y, TouchPoint.KIND.TOUCH);
                }
                else if (touch.State == TouchLocationState.Invalid)
                {
                    TouchManager.SetTouch(touch.Id, (Int32)xy.X, (Int32)xy.Y, TouchPoint.KIND.UNKNOWN);
                }
            }
            TouchManager.Update();
        }
    }
}
