/*
 * Base for states held by a ScreenStack: subclasses override the empty lifecycle hooks, and Exit
 * only raises IsExiting, leaving removal to code outside this class.
 */
namespace Engine {
    public abstract class State {
        public ScreenStack Parent;

        public bool IsExiting = false;
        public int StackIndex;

        protected State() { }

        public virtual void Initialize() {

        }

        public virtual void Unload() {

        }

        public virtual void Exit() { IsExiting = true; }

        public virtual void Update() {

        }

        public virtual void ProcessSprite(Sprite sprite) {

        }

        public virtual void Back() {

        }

        public virtual void Draw() {

        }
    }
}
