/*
 * Moves a target along a cubic Bezier curve whose points are offsets from where the target stands
 * when the action starts. Start records that position. Update evaluates the curve on each axis
 * separately for progress t and adds the result to the recorded origin. Reverse builds a new
 * action from the negated config.
 */
using System;

namespace Actions
{
	public class CCBezierBy : CCIntervalAction
	{
		private BezierConfig _config;
		private System.Drawing.PointF _startPosition;

        public static CCBezierBy action(float duration, BezierConfig config)
        {
            return new CCBezierBy(duration, config);
        }

        /// <summary>
        /// This is the cubic Bernstein form: t=0 returns a, t=1 returns d, and b and c pull the
        /// curve between them.
        /// </summary>
        private static float BezierAt(float a, float b, float c, float d, float t)
        {
            return (float)(Math.Pow(1 - t, 3) * a +
                       3 * t * (Math.Pow(1 - t, 2)) * b +
                       3 * Math.Pow(t, 2) * (1 - t) * c +
                       Math.Pow(t, 3) * d);
        }

		public CCBezierBy(float duration, BezierConfig config) : base(duration)
        {
			_config = config;
		}

		public override CCAction Clone ()
		{
			return new CCBezierBy (Duration, _config);
		}

		public override void Start ()
		{
			base.Start ();

			// This must run before any Update, because every frame adds its curve offset to this
			// point.
			_startPosition = new System.Drawing.PointF (Target.x, Target.y);
		}

		public override void Update (float t)
		{
			var xa = _config.StartPosition.X;
			var xb = _config.ControlPoint1.X;
			var xc = _config.ControlPoint2.X;
			var xd = _config.EndPosition.X;

			var ya = _config.StartPosition.Y;
			var yb = _config.ControlPoint1.Y;
			var yc = _config.ControlPoint2.Y;
			var yd = _config.EndPosition.Y;

			var x = BezierAt (xa, xb, xc, xd, t);
			var y = BezierAt (ya, yb, yc, yd, t);
			Target.SetPosition (_startPosition.X + x, _startPosition.Y + y);
		}

		public override CCAction Reverse ()
		{
			return new CCBezierBy (Duration, _config.Negate ());
		}
	}
}
