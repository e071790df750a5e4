/*
 * Blends a target's RGB colour from its colour at Start towards a fixed colour, swallowing every
 * failure in Start or Update.
 */
using System;
using Microsoft.Xna.Framework;

namespace Actions
{
	public class CCTintTo : CCIntervalAction
	{
		private Color _from;
		private Color _to;

		public static CCTintTo action (float duration, Color c)
		{
			return new CCTintTo (duration, c);
		}

		public static CCTintTo action (float duration, byte red, byte green, byte blue)
		{
			return new CCTintTo (duration, red, green, blue);
		}

		public CCTintTo (float duration, Color c) : base (duration)
		{
			_to = c;
		}

		public CCTintTo (float duration, byte red, byte green, byte blue) : base (duration)
		{
			// Alpha is fixed at 255; Clone rebuilds through this constructor from the RGB parts.
			_to = Color.FromNonPremultiplied (red, green, blue, 255);
		}

		public override CCAction Clone ()
		{
			return new CCTintTo (Duration, _to.R, _to.G, _to.B);
		}

		public override void Start ()
		{
			try{
			base.Start ();
			_from = Target.color;
			}catch(Exception){}
		}

		public override void Update (float t)
		{
			try{
			// Convert.ToByte rounds halves to even, so going from 0 to 255 at t=0.5 gives 127.5
			// and a channel value of 128.
			byte newR = Convert.ToByte (_from.R + (_to.R - _from.R) * t);
			byte newG = Convert.ToByte (_from.G + (_to.G - _from.G) * t);
			byte newB = Convert.ToByte (_from.B + (_to.B - _from.B) * t);
			Target.SetColor (new Color ((int)newR, (int)newG, (int)newB));
			}catch(Exception){}
		}
	}
}
