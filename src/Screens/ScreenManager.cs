/*
 * Keeps the game's screens in one ordered list, with the topmost screen last, inside a single
 * DrawableGameComponent made by CreateInstance. Update runs the screens from top to bottom on a
 * snapshot of the list and tells each one whether an active screen is above it or the game is
 * inactive. Draw goes from bottom to top and fades in screens still marked IsEnabled. Exceptions
 * from a screen's LoadContent, Update or Draw are caught and dropped, so one failing screen does
 * not stop the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Screens
{
    public class ScreenManager : DrawableGameComponent
    {
        private SpriteBatch spriteBatch;
        private SpriteFont font;
        private Boolean isInitialized;
        private Boolean traceEnabled;
        private static ScreenManager Instance;
        public SpriteBatch SpriteBatch
        {
            get
            {
                return this.spriteBatch;
            }
        }
        public SpriteFont Font
        {
            get
            {
                return this.font;
            }
        }
        public Boolean TraceEnabled
        {
            set
            {
                this.traceEnabled = value;
            }
            get
            {
                return this.traceEnabled;
            }
        }
        /// <summary>
        /// Only the first call builds the manager, and later calls ignore their game argument;
        /// GetInstance returns null until this has run.
        /// </summary>
        public static ScreenManager CreateInstance(Game game)
        {
            if (Instance == null)
            {
                Instance = new ScreenManager(game);
            }
            return ScreenManager.Instance;
        }
        public static ScreenManager GetInstance()
        {
            return Instance;
        }
        private readonly List<GameScreen> screens = new List<GameScreen>();
        private readonly List<GameScreen> screensToUpdate = new List<GameScreen>();
        protected ScreenManager(Game game) : base(game)
        {
            TouchPanel.EnabledGestures = GestureType.None;
        }
        public override void Initialize()
        {
            // base.Initialize calls LoadContent, so screens already in the list are loaded before
            // isInitialized turns true; from then on, AddScreen loads content itself.
            base.Initialize();
            isInitialized = true;
        }
        protected override void LoadContent()
        {
            ContentManager content = this.Game.Content;
            this.spriteBatch = new SpriteBatch(GraphicsDevice);
            foreach (GameScreen current in screens)
            {
                try
                {
                    current.LoadContent();
                }
                catch (Exception)
                {
                }
            }
        }
        public void LoadFont()
        {
            //PCの場合、フォントを変更できるようにする
            if (Engine.Environment.os == Engine.Environment.OS.WINDOWS)
            {
                // On Windows the font name defaults to "font", and a "/font:name" argument
                // replaces it.
                String font_name = "vlgothic";
                font_name = "font";

                //起動パラメータを取得
                string[] commandLines = System.Environment.GetCommandLineArgs();
                if (commandLines != null)
                {
                    foreach (string line in commandLines)
                    {
                        if (line.IndexOf("/font") >= 0)
                        {
                            font_name = line.Replace("/font:", String.Empty).Trim();
                        }
                    }
                }
                String rootDirectory = this.Game.Content.RootDirectory;

                if (Engine.Environment.IsJapanese() == false)
                {
                    // The root is switched to ContentEnglish only for the font load and then
                    // restored, so other content keeps loading from the original root.
                    this.Game.Content.RootDirectory = "ContentEnglish";
                }
                font = this.Game.Content.Load<SpriteFont>(font_name);
                this.Game.Content.RootDirectory = rootDirectory;
                return;
            }
            this.font = this.Game.Content.Load<SpriteFont>("font");
        }
        public void GameContentUnload()
        {
            this.Game.Content.Unload();
        }
        protected override void UnloadContent()
        {
            foreach (GameScreen current in this.screens)
            {
                current.UnloadContent();
            }
        }
        public virtual void OnPause()
        {
            foreach (GameScreen current in this.screens)
            {
                current.OnPause();
            }
        }
        public virtual void OnResume()
        {
            foreach (GameScreen current in this.screens)
            {
                current.OnResume();
            }
        }
        public override void Update(GameTime gameTime)
        {
            // Updates work on a copy of the list, so screens can be added or removed during an
            // update; RemoveScreen also drops a screen from the copy so it is not updated later in
            // the same frame.
            this.screensToUpdate.Clear();
            foreach (GameScreen current in screens)
            {
                this.screensToUpdate.Add(current);
            }
            // flag starts true when the game is inactive, and becomes true once a screen in
            // TransitionOn or Active has updated, so every screen below it receives true. With
            // screens A, B and C, where C is active in an active game, C gets false and B and A
            // get true. flag2 is always false.
            Boolean flag = !this.Game.IsActive;
            Boolean flag2 = false;
            while (this.screensToUpdate.Count > 0)
            {
                GameScreen screen = this.screensToUpdate[this.screensToUpdate.Count - 1];
                this.screensToUpdate.RemoveAt(this.screensToUpdate.Count - 1);
                try
                {
                    screen.Update(gameTime, flag, flag2);
                }
                catch (Exception)
                {
                }
                if (screen.CurrentState == ScreenState.TransitionOn || screen.CurrentState == ScreenState.Active)
                {
                    if (!flag)
                    {
                        flag = true;
                    }
                }
            }
            if (this.traceEnabled)
            {
                this.CollectScreenNames();
            }
        }
        public void CollectScreenNames()
        {
            if (Engine.Environment.os == Engine.Environment.OS.WINDOWS)
            {
                List<String> list = new List<String>();
                foreach (GameScreen current in screens)
                {
                    list.Add(current.GetType().Name);
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (GameScreen current in this.screens)
            {
                // Hidden screens, and screens whose IsVisibleBelow is false, are skipped.
                if (current.CurrentState != ScreenState.Hidden && current.IsVisibleBelow)
                {
                    if (current.IsEnabled)
                    {
                        // A negative FrameCount on a fading screen ends the whole Draw, so no
                        // screen above it is drawn this frame.
                        if (current.FrameCount < 0f)
                        {
                            return;
                        }
                        // Alpha is FrameCount times 0.15: 3 gives 0.45 and 6 gives 0.9. At 7 it
                        // reaches 1.05, so IsEnabled is cleared and that frame draws at full
                        // colour.
                        if (current.FrameCount * 0.15f < 1f)
                        {
                            Engine.Sprite.SetColorOverride(Color.White * (current.FrameCount * 0.15f));
                        }
                        else
                        {
                            current.IsEnabled = false;
                        }

                        Draw(gameTime, current);
                        Engine.Sprite.ClearColorOverride();
                    }
                    else
                    {
                        Draw(gameTime, current);
                    }
                }
            }
        }
        private static void Draw(GameTime gameTime, GameScreen screen)
        {
            try
            {
                screen.Draw(gameTime);
            }
            catch (Exception)
            {
            }
        }
        public GameScreen AddScreen(GameScreen  screen)
        {
            // Pending touches are released on every call, even when the screen is already present.
            Engine.TouchManager.ReleaseTouch();
            // A screen already in the list is returned without being reloaded or moved.
            if (this.screens.Contains(screen))
            {
                return screen;
            }
            screen.Manager = this;
            screen.IsExiting = false;
            if (this.isInitialized)
            {
                try
                {
                    screen.LoadContent();
                }
                catch (Exception)
                {
                }
            }
            // New screens go to the end of the list, so they update first and draw last.
            this.screens.Add(screen);
            return screen;
        }
        public void RemoveScreen(GameScreen screen)
        {
            if (this.isInitialized)
            {
                // Unloads only after Initialize; a screen not in the list is still unloaded, and
                // both Remove calls then do nothing.
                screen.UnloadContent();
            }
            this.screens.Remove(screen);
            this.screensToUpdate.Remove(screen);
        }
        public void BringToFront(GameScreen screen)
        {
            // Moving a screen to the end makes it the topmost; a screen not in the list is
            // ignored.
            if (this.screens.Contains(screen))
            {
                this.screens.Remove(screen);
                this.screens.Add(screen);
            }
        }
        public List<GameScreen> GetScreens()
        {
            // Returns the live list, so the caller's changes affect the manager; GetScreenArray
            // returns a copy instead.
            return screens;
        }
        public GameScreen[] GetScreenArray()
        {
            return this.screens.ToArray();
        }
        public Boolean ContainsScreenOfType(Type t)
        {
            foreach (GameScreen current in this.screens)
            {
                // Requires an exact type match, so subclasses of t do not count.
                if (current.GetType() == t)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 全シーンにExitScreenを呼ぶ - FG072
        /// </summary>
        public void AllSceneExit()
        {
            // Exits screens from bottom to top using a copy, so ExitScreen can remove screens from
            // the list without disturbing the loop.
            GameScreen[] array = this.GetScreenArray();
            GameScreen[] array2 = array;
            for (int i = 0; i < array2.Length; i++)
            {
                GameScreen screen = array2[i];
                screen.ExitScreen();
            }
        }
    }
}
