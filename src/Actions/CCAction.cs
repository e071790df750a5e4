using Engine;

namespace Actions
{
    /// <summary>
    /// Base of the cocos-style actions: Start once, then Step(dt) each frame until IsDone; Update(t)
    /// applies progress t from 0 to 1 to Target.
    /// </summary>
    public abstract class CCAction
    {
        public Sprite Target { get; set; }

        public abstract CCAction Clone();

        /// <summary>
        /// Null for an action that has no reverse.
        /// </summary>
        public virtual CCAction Reverse()
        {
            return null;
        }

        public virtual bool IsDone
        {
            get { return true; }
        }

        public virtual void Step(float dt)
        {
        }

        public virtual void Start()
        {
        }

        public virtual void Stop()
        {
        }

        public virtual void Update(float t)
        {
        }
    }
}
