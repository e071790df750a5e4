using System;
using Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace App
{
	/// <summary>
	/// A strip of ground: the image repeated across the given width, centred on x and y. Its top
	/// is what kitties and monsters stand on.
	/// </summary>
	public class GroundObject : GameObject
	{
		public GroundObject(string image, int width)
		{
			LoadTexture(image);
			SetSize(width, 0);
		}

		public override void Draw(SpriteBatch spriteBatch)
		{
			if (!visible)
			{
				return;
			}
			int left = (int)GetLeft() + drawgapx;
			int cy = (int)y + drawgapy;
			for (int i = 0; i < W; i += Tex.Width)
			{
				int w = Math.Min(Tex.Width, W - i);
				Sprite.DrawClipped(spriteBatch, Tex, new Rectangle(left + i + w / 2, cy, w, H), new Rectangle(0, 0, w, Tex.Height), color, 0f, new Vector2(w / 2f, H / 2f), SpriteEffects.None, Layer);
			}
		}
	}
}
