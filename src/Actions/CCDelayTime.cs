/*
 * An interval action whose Update does nothing, so only its duration has any effect; its reverse
 * is a plain copy.
 */
namespace Actions
{
	public class CCDelayTime : CCIntervalAction
	{
        public static CCDelayTime action(float duration)
        {
            return new CCDelayTime(duration);
        }

        public CCDelayTime(float duration) : base(duration)
        {
		}

		public override void Update (float t)
		{
		}

		public override CCAction Clone ()
		{
			return new CCDelayTime (Duration);
		}

		public override CCAction Reverse ()
		{
			return Clone ();
		}
	}
}
