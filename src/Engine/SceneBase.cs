namespace Engine {
    /// <summary>
    /// Touch screen with Activate/Deactivate hooks: Activate runs when its content is loaded (the
    /// manager adds it). Deactivate is the hook for the game being deactivated, not for removal:
    /// a removed screen only unloads, so the footer a widget shares with its host screen (added
    /// in Activate, removed in Deactivate) stays with the host when the widget goes.
    /// </summary>
    public abstract class SceneBase : TouchScreen {
        public Screens.ScreenManager ScreenManager {
            get { return Manager; }
        }

        public virtual void Activate() {
        }
        public virtual void Deactivate() {
        }

        public override void LoadContent() {
            base.LoadContent();
            Activate();
        }
    }
}
