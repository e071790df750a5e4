/*
 * Raises the target's alpha from 0 to 255 as progress t goes from 0 to 1, and reverses into
 * CCFadeOut.
 */
namespace Actions
{
	public class CCFadeIn : CCIntervalAction
	{
        public static CCFadeIn action(float duration)
        {
            return new CCFadeIn(duration);
        }

        public CCFadeIn(float duration) : base(duration)
        {
		}

		public override void Update (float t)
		{
			// The product is truncated, so t=0.5 gives an alpha of 127.
			Target.SetAlpha ((int)(byte)(255 * t));
		}

		public override CCAction Reverse ()
		{
			return new CCFadeOut (Duration);
		}

		public override CCAction Clone()
        {
			return new CCFadeIn (Duration);
		}
	}
}
