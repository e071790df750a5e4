/*
 * Screen that holds a stack of State objects and drives only the top one. Add initializes a state
 * and pushes it; Update, Touch and Draw act on the top state, and Draw pops it once it is exiting.
 * The screen's own SpriteGroup is drawn beneath the top state and is what touch hit-testing runs
 * over.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Engine
{
    /// <summary>
    /// 状態をスタックで管理する画面
    /// </summary>
    public abstract class ScreenStack : TouchScreen
    {
        private readonly Stack<State> screens = new Stack<State>();

        protected ScreenStack()
        {
        }

        /// <summary>
        /// Sealed, so subclasses set up through constructors and states instead.
        /// </summary>
        public sealed override void LoadContent()
        {
            base.LoadContent();
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        public sealed override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, false);

            if (screens.Count > 0)
            {
                // Only the top state's StackIndex counts up, and its Update runs once the count
                // passes 2. A state pushed with a count of 0 is first updated on its third frame
                // on top.
                CurrentScreen().StackIndex++;
                if (!screens.Peek().IsExiting && screens.Peek().StackIndex > 2)
                {
                    screens.Peek().Update();
                }
            }
        }

        /// <summary>
        /// Stack.Peek throws InvalidOperationException when empty; the callers here check Count
        /// first.
        /// </summary>
        public State CurrentScreen()
        {
            return screens.Peek();
        }

        public sealed override void Touch(TouchPoint tl, int Count)
        {
            if (screens.Count > 0)
            {
                if (screens.Peek().IsExiting)
                {
                    return;
                }

                // A pending resume reaches the top state as Back instead of as a tap.
                if (MainGame.GetInstance().ResumePending)
                {
                    screens.Peek().Back();
                    return;
                }

                if (tl.IsQuickTap(36))
                {
                    // Iterates a copy so ProcessSprite can change the sprite group; every sprite
                    // hit is passed on, not only the topmost.
                    Sprite[] sprites = SpriteGroup.Sprites.ToArray();
                    foreach (Sprite sprite in sprites)
                    {
                        if (sprite.Hit((float)tl.GetX(), (float)tl.GetY()))
                        {
                            screens.Peek().ProcessSprite(sprite);
                        }
                    }
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // The sprite group is drawn first, so whatever the top state draws appears above it.
            base.Draw(gameTime);
            DrawSprites();
            PopFinishedScreen();
        }

        public void PopFinishedScreen()
        {
            if (screens.Count > 0)
            {
                // An exiting top state is popped and unloaded instead of drawn. Only one is popped
                // per call, so the state below is drawn from the next frame.
                if (screens.Peek().IsExiting)
                {
                    screens.Pop().Unload();
                    return;
                }
                screens.Peek().Draw();
            }
        }

        public void DrawSprites()
        {
            using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
            {
                SpriteGroup.Draw(Manager.SpriteBatch);
            }
        }

        public State Add(State state)
        {
            // Parent is set before Initialize so the state can reach the stack. The push comes
            // after, so during Initialize CurrentScreen still returns the previous state.
            state.Parent = this;
            state.Initialize();
            screens.Push(state);
            return state;
        }
    }
}
