/*
 * Lowers the target's alpha from 255 to 0 over the duration, mirroring CCFadeIn, which its Reverse
 * returns.
 */
namespace Actions
{
	public class CCFadeOut : CCIntervalAction
	{
        public static CCFadeOut action(float duration)
        {
            return new CCFadeOut(duration);
        }

        public CCFadeOut(float duration) : base(duration)
        {
		}

		public override void Update (float t)
		{
			// Using 1 - t, a t of 0.25 gives 255 * 0.75 = 191.25, which truncates to 191.
			Target.SetAlpha ((int)(byte)(255 * (1 - t)));
		}

		public override CCAction Reverse ()
		{
			return new CCFadeIn (Duration);
		}

		public override CCAction Clone()
        {
			return new CCFadeOut (Duration);
		}
	}
}
