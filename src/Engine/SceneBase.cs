namespace Engine {
    /// <summary>
    /// Touch screen with Activate/Deactivate hooks: Activate runs when its content is loaded (the
    /// manager adds it), Deactivate when its content is unloaded (the manager removes it).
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
        public override void UnloadContent() {
            Deactivate();
            base.UnloadContent();
        }
    }
}
