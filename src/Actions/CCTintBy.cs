/*
 * Shifts a target's RGB colour by signed amounts over the duration, starting from the colour read
 * in Start.
 */
using System;
using Microsoft.Xna.Framework;

namespace Actions
{
	public class CCTintBy : CCIntervalAction
	{
		private Color _from;
		private short _dr;
		private short _dg;
		private short _db;

        public static CCTintBy action(float duration, short dr, short dg, short db)
        {
            return new CCTintBy(duration, dr, dg, db);
        }

		public CCTintBy(float duration, short dr, short dg, short db) : base(duration)
        {
			_dr = dr;
			_dg = dg;
			_db = db;
		}

		public override CCAction Clone ()
		{
			return new CCTintBy (Duration, _dr, _dg, _db);
		}

		public override void Start ()
		{
			base.Start ();
                _from = Target.color;
		}

		public override void Update (float t)
		{
			// Clamping keeps the sum within 0..255 before Convert.ToByte, which throws outside
			// that range. For example, R 200 with dr 100 at t=0.8 gives 280, which is clamped to
			// 255.
			byte newR = Convert.ToByte (MathHelper.Clamp (_from.R + _dr * t, 0f, 255f));
			byte newG = Convert.ToByte (MathHelper.Clamp (_from.G + _dg * t, 0f, 255f));
			byte newB = Convert.ToByte (MathHelper.Clamp (_from.B + _db * t, 0f, 255f));
			Target.SetColor (new Color ((int)newR, (int)newG, (int)newB));
		}

		public override CCAction Reverse ()
		{
			// Negated deltas give the opposite shift.
			return new CCTintBy (Duration, (short)-_dr, (short)-_dg, (short)-_db);
		}
	}
}
