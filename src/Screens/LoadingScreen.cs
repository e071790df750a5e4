using System;
using Microsoft.Xna.Framework;

namespace Screens
{
    /// <summary>
    /// シーン表示用
    /// </summary>
    class LoadingScreen : Engine.TouchScreen
    {
        /// <summary>
        /// 読込に時間がかかるか
        /// </summary>
        private bool loadingIsSlow;
        /// <summary>
        /// Set by Draw once this is the only active screen. Update reads it, so loading starts no
        /// earlier than the frame after that check.
        /// </summary>
        private bool otherScreensAreGone;
        private readonly GameScreen[] screensToLoad;

        public static void Load(params GameScreen[] screensToLoad)
        {
            Load(ScreenManager.GetInstance(), true, null, screensToLoad);
        }

        /// <summary>
        /// The object argument is never read. Every screen already on the manager is told to exit
        /// before the loading screen is added.
        /// </summary>
        public static void Load(ScreenManager manager, bool async, Object dammy, params GameScreen[] screensToLoad)
        {
            manager.AllSceneExit();
            
            LoadingScreen loadingScreen = new LoadingScreen(manager, async, screensToLoad);

            manager.AddScreen(loadingScreen);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        private LoadingScreen(ScreenManager manager, bool loadingIsSlow, GameScreen[] screensToLoad): base()
        {
            // Input stays off while this screen is up. Update and Draw set it again every frame.
            this.IsEnabled = false;
            
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;

            this.TransitionOnTime = TimeSpan.FromSeconds(0.5);
        }


        /// <summary>
        /// 実行
        /// </summary>
        public override void Update(Microsoft.Xna.Framework.GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            IsEnabled = false;

            // The overlay request is cleared every frame, so a state that requested it
            // before the swap does not stay locked.
            Engine.Ui.ShowRequested = false;
            
            // If all the previous screens have finished transitioning
            // off, it is time to actually perform the load.
            if (otherScreensAreGone)
            {
                // This screen removes itself first, then adds the targets. Null entries in the
                // list are skipped, so a caller can pass null to mean no screen.
                Manager.RemoveScreen(this);

                // Tell the screen manager to add the screens we want to load.
                foreach (GameScreen screen in screensToLoad)
                {
                    if (screen != null)
                    {
                        Manager.AddScreen(screen);
                    }
                }

                // Resets elapsed time so the first frame of the new screens does not count the
                // time spent loading.
                Manager.Game.ResetElapsedTime();
            }
        }


        public override void LoadContent()
        {
            base.LoadContent();

            // Kept above any screen still fading out, so the loading art stays on top.
            Manager.BringToFront(this);
        }


        /// <summary>
        /// 描画
        /// </summary>
        public override void Draw(Microsoft.Xna.Framework.GameTime gameTime)
        {
            IsEnabled = false;

            // If we are the only active screen, that means all the previous screens
            // must have finished transitioning off. We check for this in the Draw
            // method, rather than in Update, because it isn't enough to just test
            // ScreenState == TransitionState.Active: when using an overlay we could be
            // both active and covered at the same time.
            if (CurrentState == ScreenState.Active && Manager.GetScreenArray().Length == 1)
            {
                otherScreensAreGone = true;
            }

            using (new Engine.SpriteBatchScope(Engine.SpriteBatchScope.DrawMode2.DEFAULT))
            {
                SpriteGroup.Draw(Manager.SpriteBatch);
            }
        }

        public override void Touch(Engine.TouchPoint tl, int Count)
        {
        }

        public override void UnloadContent()
        {
        }
    }
}
