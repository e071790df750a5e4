/*
 * Toggles a target's visibility a set number of times over the action's duration.
 */
namespace Actions
{
	public class CCBlink : CCIntervalAction
	{
		private uint _times;

        public static CCBlink action(float duration, uint times)
        {
            return new CCBlink(duration, times);
        }

		public CCBlink(float duration, uint times) : base(duration)
        {
			_times = times;
		}

		public override CCAction Clone ()
		{
			return new CCBlink (Duration, _times);
		}

		public override void Update (float t)
		{
			// Each blink owns one slice of progress, with the target hidden in the first half and
			// shown in the second. With 4 times, t=0.1 hides it and t=0.2 shows it.
			var slice = 1.0f / _times;
			var m = t % slice;
			Target.visible = m > (slice / 2);
		}

		public override CCAction Reverse ()
		{
			return Clone () as CCBlink;
		}
	}
}
