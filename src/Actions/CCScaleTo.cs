/*
 * Animates a target's scale in a straight line over an interval. CCScaleTo's Start takes the
 * starting scale from the target's W and H divided by its texture width and height, and stores the
 * delta to the end scale. Update then sets start plus delta times t. CCScaleBy reuses that start
 * but treats the end values as multipliers, replacing the deltas after the base Start. Start must
 * run before Update so the deltas are filled.
 */
using Microsoft.Xna.Framework;

namespace Actions
{
	public class CCScaleTo : CCIntervalAction
	{
		protected float _startScaleX;
		protected float _startScaleY;
		protected float _endScaleX;
		protected float _endScaleY;
		protected float _deltaX;
		protected float _deltaY;
        public static CCScaleTo action(float duration, float scale)
        {
            return new CCScaleTo(duration, scale);
        }

        public static CCScaleTo action(float duration, float scaleX, float scaleY)
        {
            return new CCScaleTo(duration, scaleX, scaleY);
        }

		public CCScaleTo (float duration, float scale) : base (duration)
		{
			_endScaleX = _endScaleY = scale;
		}

		public CCScaleTo (float duration, float scaleX, float scaleY) : base (duration)
		{
			_endScaleX = scaleX;
			_endScaleY = scaleY;
		}

		public override CCAction Clone ()
		{
			return new CCScaleTo (Duration, _endScaleX, _endScaleY);
		}

		public override void Start ()
		{
			base.Start ();

			// For example, W 64 on a 32-wide texture gives a start scale of 2.
			_startScaleX = (float)Target.W / Target.GetTexWidth ();
			_startScaleY = (float)Target.H / Target.GetTexHeight ();
			_deltaX = _endScaleX - _startScaleX;
			_deltaY = _endScaleY - _startScaleY;
		}

		public override void Update (float t)
		{
			if (null!=Target) {
				// With start 1, delta 2 and t 0.5, the scale becomes 2.
				Target.SetScale (_startScaleX + _deltaX * t, _startScaleY + _deltaY * t);
			}
		}
	}

	public class CCScaleBy : CCScaleTo
	{
        public static CCScaleBy action(float duration, float scale)
        {
			return new CCScaleBy (duration, scale);
        }

        public static CCScaleBy action(float duration, float scaleX, float scaleY)
        {
			return new CCScaleBy (duration, scaleX, scaleY);
        }

		public CCScaleBy (float duration, float scale) : this(duration, scale, scale)
		{
		}

		public CCScaleBy (float duration, float scaleX, float scaleY) : base (duration, scaleX, scaleY)
		{
		}

		public override void Start ()
		{
			base.Start ();

			// With start 2 and factor 1.5 the delta is 1, so the scale ends at 3.
			_deltaX = _startScaleX * _endScaleX - _startScaleX;
			_deltaY = _startScaleY * _endScaleY - _startScaleY;
		}

		public override CCAction Clone ()
		{
			return new CCScaleBy (Duration, _endScaleX, _endScaleY);
		}

		public override CCAction Reverse ()
		{
			// Inverting both factors scales back toward the size this action started from.
			return new CCScaleBy (Duration, 1 / _endScaleX, 1 / _endScaleY);
		}
	}
}
