/*
 * Base screen that is enabled on creation and owns a sprite list and an animation controller.
 * Update runs a fixed order each frame: frame-count hooks, the abstract Touch for each delivered
 * touch, the animation step, then GameScreen's transition logic. UnloadContent clears both
 * collections and sets IsUnloaded, after which Update does nothing.
 */
using Microsoft.Xna.Framework;
using System;
using System.Linq;

namespace Engine {
    public abstract class TouchScreen : Screens.GameScreen {
        public readonly SpriteList SpriteGroup;
        public readonly Engine.Anime.AnimationController Anime = new Engine.Anime.AnimationController();
        public bool UseMultiTouch, IsUnloaded;

        public TouchScreen() {
            IsEnabled = true;
            SpriteGroup = new SpriteList();
        }

        public override void LoadContent() {
            Utility.GC();
        }
        public override void UnloadContent() {
            base.UnloadContent();
            IsUnloaded = true;
            if (SpriteGroup != null) { SpriteGroup.Clear(); }
            if (Anime != null) { Anime.Clear(); }

            Utility.GC();
        }
        public virtual void OnFirstFrame() { }
        public virtual void OnWarmup() { }
        public abstract void Touch(TouchPoint tl, int Count) ;

        public SpriteList GetSpriteGroup() {
            return SpriteGroup;
        }


        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen = false) {
            // Once unloaded, the screen stops counting frames, reading touches and animating.
            if (IsUnloaded) { return; }
            FrameCount++;
            // FrameCount starts at -1, so the first update is frame 0. The hooks fire on frames 0
            // and 8, and on frame 10 a gen-1 collection runs; setting FrameCount to 0 makes the
            // last two happen again.
            if (FrameCount == 0) {
                OnFirstFrame();
            }
            if (FrameCount == 8) {
                OnWarmup();
            }
            if (FrameCount == 10) {
                System.GC.Collect(1);
            }

            if (UseMultiTouch) {
                TouchPoint[] tlS = TouchManager.GetAllTouches();
                // With multi-touch on, every touch is delivered with its index as Count; otherwise
                // only the first touch is delivered, always with 0.
                for (int i = 0; i < tlS.Count(); i++) {
                    Touch(tlS[i].Clone(), i);
                }
            } else {
                Touch(TouchManager.GetFirstTouch().Clone(), 0);
            }

            if (Anime != null) {
                Anime.Update();
            }
            // coveredByOtherScreen is always passed as false, so GameScreen never moves this
            // screen to Hidden while another screen lies over it.
            base.Update(gameTime, otherScreenHasFocus, false);
        }
        public override void Draw(GameTime gameTime) {
            base.Draw(gameTime);
        }

        /// <summary>
        /// ExitScreenReservation only sets isExiting, so each other screen is removed by its own
        /// later updates once its transition finishes.
        /// </summary>
        protected void ExitOtherScreens() {
            foreach (Screens.GameScreen s in Screens.ScreenManager.GetInstance().GetScreenArray()) {
                if (s != this) { s.ExitScreenReservation(); }
            }
        }
    }
}
