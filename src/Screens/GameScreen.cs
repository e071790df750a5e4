using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Engine;

namespace Screens {
    /// <summary>
    /// A screen is a single layer that has update and draw logic, and which
    /// can be combined with other layers to build up a complex menu system.
    /// For instance the main menu, the options menu, the "are you sure you
    /// want to quit" message box, and the main game itself are all implemented
    /// as screens.
    /// </summary>
    public abstract class GameScreen {
        // Normally when one screen is brought up over the top of another,
        // the first screen will transition off to make room for the new
        // one. This property indicates whether the screen is only a small
        // popup, in which case screens underneath it do not need to bother
        // transitioning off.
        public bool IsEnabled = false;

        // Indicates how long the screen takes to
        // transition on when it is activated.
        public TimeSpan TransitionOnTime {
            get { return transitionOnTime; }
            protected set { transitionOnTime = value; }
        }
        /// <summary>
        /// A zero duration makes a transition finish in a single update, as UpdateTransition uses a
        /// delta of 1.
        /// </summary>
        TimeSpan transitionOnTime = TimeSpan.Zero;

        // Indicates how long the screen takes to
        // transition off when it is deactivated.
        public TimeSpan TransitionOffTime {
            get { return transitionOffTime; }
            protected set { transitionOffTime = value; }
        }
        TimeSpan transitionOffTime = TimeSpan.Zero;


        /// <summary>
        /// Gets the current position of the screen transition, ranging
        /// from zero (fully active, no transition) to one (transitioned
        /// fully off to nothing).
        /// </summary>
        public double TransitionPosition {
            get { return transitionPosition; }
            protected set { transitionPosition = value; }
        }
        /// <summary>
        /// Starts at 1, fully off, so a new screen fades in from transparent.
        /// </summary>
        double transitionPosition = 1.0;

        /// <summary>
        /// Gets the current alpha of the screen transition, ranging
        /// from 1 (fully active, no transition) to 0 (transitioned
        /// fully off to nothing).
        /// </summary>
        public double TransitionAlpha {
            // Example: a position of 0.25 gives an alpha of 0.75.
            get { return 1 - TransitionPosition; }
        }

        // The screen manager is kept up to date about whether this screen is
        // active, pausing, or hidden.
        ScreenState screenState = new ScreenState();

        public ScreenState CurrentState {
            get { return screenState; }
            protected set { screenState = value; }
        }

        /// <summary>
        /// Starts at -1 so the first increment by a subclass gives frame 0.
        /// </summary>
        public int FrameCount = -1;

        // Normally when one screen comes onto the top and this becomes inactive,
        // this screen will transition off to make room for the new one.
        // This property indicates whether the screen is exiting normally.
        // If set this screen will transition off and remove itself.
        bool isExiting = false;
        public bool IsExiting {
            get { return isExiting; }
            protected internal set { isExiting = value; }
        }

        public bool IsVisibleBelow = true;

        // True if this screen is the active screen
        // and the game is not in a transition.
        public bool IsActive {
            get {
                // The TransitionOff state counts as active because, in this class, it is the state
                // set while the screen is fading on.
                return !otherScreenHasFocus &&
                       (screenState == ScreenState.TransitionOff || screenState == ScreenState.Active);
            }
        }
        private bool otherScreenHasFocus = false;

        ScreenManager screenManager = null;

        public ScreenManager Manager {
            get { return screenManager; }
            internal set { screenManager = value; }
        }

        /// <summary>
        /// Allows the screen to run logic specific to when it is first activated,
        /// bringing it onto the top of the screen stack.
        /// </summary>
        public virtual void LoadContent() {
        }

        /// <summary>
        /// Allows the screen to run logic specific to when it is about to leave
        /// the top of the screen stack, and it is about to no longer be used.
        /// </summary>
        public virtual void UnloadContent() {
        }

        /// <summary>
        /// Override this method to implement specific logic to run when this
        /// state is moved to the background.
        /// </summary>
        public virtual void OnPause() {
        }
        /// <summary>
        /// Override this method to implement specific logic to run when the state
        /// comes back from the background.
        /// </summary>
        public virtual void OnResume() {
        }

        /// <summary>
        /// Updates the state transition position according to the
        /// otherScreenHasFocus, coveredByOtherScreen, and IsExiting properties.
        /// </summary>
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                        bool coveredByOtherScreen) {
            // Stored for IsActive, which is read between updates.
            this.otherScreenHasFocus = otherScreenHasFocus;

            // In this branch the state names are reversed: TransitionOn is set while fading off
            // and TransitionOff while fading on. IsActive relies on this mapping, so both must
            // change together.
            if (isExiting) {
                // If the screen is going away to die, it should transition off.
                screenState = ScreenState.TransitionOn;

                // The screen removes itself from the manager as soon as the position reaches 1.
                if (!UpdateTransition(gameTime, transitionOffTime, 1)) {
                    // When the transition finishes, remove the screen.
                    Manager.RemoveScreen(this);
                }
            } else if (coveredByOtherScreen) {
                // If the screen is covered by another, it should transition off.
                if (UpdateTransition(gameTime, transitionOffTime, 1)) {
                    // Still busy transitioning.
                    screenState = ScreenState.TransitionOn;
                } else {
                    // Transition finished!
                    screenState = ScreenState.Hidden;
                }
            } else {
                // Otherwise the screen should transition on and become active.
                if (UpdateTransition(gameTime, transitionOnTime, -1)) {
                    //Still busy transitioning.
                    screenState = ScreenState.TransitionOff;
                } else {
                    // Transition finished!
                    screenState = ScreenState.Active;
                }
            }
        }


        /// <summary>
        /// Helper for updating the screen transition position.
        /// </summary>
        bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction) {
            double transitionDelta;

            // A zero duration finishes at once and avoids dividing by zero.
            if (time == TimeSpan.Zero) {
                transitionDelta = 1;
            } else {
                // Example: a 16 ms frame with a 500 ms transition moves the position by 0.032.
                transitionDelta = (gameTime.ElapsedGameTime.TotalMilliseconds /
                                   time.TotalMilliseconds);
            }

            transitionPosition += (transitionDelta * direction);

            // Did we reach the end of the transition?
            if (((direction < 0) && (transitionPosition <= 0)) ||
                ((direction > 0) && (transitionPosition >= 1))) {
                // Clamped because the last step can overshoot past 0 or 1.
                transitionPosition = MathHelper.Clamp((float)transitionPosition, 0, 1);
                return false;
            }

            // Otherwise we are still busy transitioning.
            return true;
        }

        /// <summary>
        /// This must be overriden to update the screen display.
        /// </summary>
        public virtual void Draw(GameTime gameTime) {
        }

        public virtual void ExitScreen() {
            // With no fade-off time the screen is removed at once; otherwise it fades out through
            // Update.
            if (TransitionOffTime == TimeSpan.Zero) {
                Manager.RemoveScreen(this);
            } else {
                isExiting = true;
            }
        }

        /// <summary>
        /// Marks the screen so that it transitions off and removes itself.
        /// </summary>
        public virtual void ExitScreenReservation() {
            // Always fades out through Update, even when TransitionOffTime is zero.
            isExiting = true;
        }

    }
}
