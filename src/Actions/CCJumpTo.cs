/*
 * Moves a target by or to a point while bouncing it a set number of times. CCJumpBy records the
 * start position in Start, and each Update adds a linear share of the delta plus an arch height.
 * CCJumpTo works out that delta in Start from its target point. Its base Start must therefore run
 * first to fill in the start position.
 */
using System;

namespace Actions
{
	public class CCJumpBy : CCIntervalAction
	{
		protected System.Drawing.PointF _startPosition;
		protected System.Drawing.PointF _delta;
		protected float _height;
		protected int _jumps;

        public static CCJumpBy action(float duration, System.Drawing.PointF position, float height, int jumps)
        {
            return new CCJumpBy(duration, position, height, jumps);
        }

		public CCJumpBy (float duration, System.Drawing.PointF position, float height, int jumps) : base (duration)
		{
			_delta = position;
			_height = height;
			_jumps = jumps;
		}

		public override CCAction Clone ()
		{
			return new CCJumpBy (Duration, _delta, _height, _jumps);
		}

		public override void Start ()
		{
			base.Start ();

			_startPosition = new System.Drawing.PointF(Target.x,Target.y);
		}

		public override void Update (float t)
		{
			// vertical jump
			var newY = _height * (float)Math.Abs (Math.Sin (t * (float)Math.PI * _jumps));
			// Each jump is half a sine period, so with 2 jumps the arches peak at t=0.25 and
			// t=0.75. The sine term is zero at t=1, which leaves the target exactly at start plus
			// delta.
			newY += _delta.Y * t;
			// horizontal jump
			var newX = _delta.X * t;
			Target.SetPosition (_startPosition.X + newX, _startPosition.Y + newY);
		}

		public override CCAction Reverse ()
		{
			return new CCJumpBy (Duration, new System.Drawing.PointF (-_delta.X, -_delta.Y), _height, _jumps);
		}
	}

	public class CCJumpTo : CCJumpBy
	{
        public static CCJumpTo action(float duration, System.Drawing.PointF position, float height, int jumps)
        {
            return new CCJumpTo(duration, position, height, jumps);
        }

		private System.Drawing.PointF _target;

		public CCJumpTo (float duration, System.Drawing.PointF position, float height, int jumps) : base (duration, position, height, jumps)
		{
			_target = position;
		}

		public override CCAction Clone ()
		{
			return new CCJumpTo (Duration, _target, _height, _jumps);
		}

		public override void Start ()
		{
			base.Start ();

			// The delta depends on the position at Start, so Clone passes the stored target rather
			// than the delta.
			_delta = new System.Drawing.PointF (_target.X - _startPosition.X, _target.Y - _startPosition.Y);
		}
	}
}
