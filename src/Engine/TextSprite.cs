/*
 * Renders a string to a texture with Android's canvas and draws that texture unscaled at the
 * sprite's x and y. The constructor stores the text, texture size and font size. It renders only
 * when both sizes are powers of two; otherwise Tex stays null and Draw throws. Draw renders again
 * from the stored values when the texture reports an id of -1. The overridden scale, origin,
 * rotation and move methods throw, since drawing uses the texture's own size.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using App;
using Android.Graphics;


namespace Engine
{
	public class TextSprite : Sprite
	{
		protected string text;
		protected int texWidth;
		protected int texHeight;
		protected FONTSIZE fs = FONTSIZE.MINI;

		public TextSprite(string s, int TextureWidth, int TextureHeight, FONTSIZE fs = FONTSIZE.MINI)
		{
			if (s == null)
			{
				s = String.Empty;
			}
			this.text = s;
			this.texWidth = TextureWidth;
			this.texHeight = TextureHeight;
			this.fs = fs;
			if (!IsPowerOfTwo(TextureWidth))
			{
				return;
			}
			if (!IsPowerOfTwo(TextureHeight))
			{
				return;
			}
			RenderText(s, TextureWidth, TextureHeight, (int)fs);
		}

		public static FONTSIZE ScaleToFontSize(float scale)
		{
			// Multiplies by 26, the BIG size: scale 1 gives 26 (BIG) and 0.5 gives 13 (MINI). A
			// scale of 0.8 gives 20, which matches no named member but is still used as a pixel
			// size.
			return (FONTSIZE)(int)(26 * scale);
		}

		public override Sprite SetRotationDegrees(float d)
		{
			throw new System.NotSupportedException();
		}
		public override Sprite SetRadian(float r)
		{
			throw new System.NotSupportedException();
		}
		public override Sprite SetOrigin(Sprite.Anchor ho)
		{
			throw new System.NotSupportedException();
		}
		public override Sprite SetOriginFraction(float x, float y)
		{
			throw new System.NotSupportedException();
		}
		public override Sprite SetScale(float s)
		{
			throw new System.NotSupportedException();
		}
		public override Sprite SetScale(float w, float h)
		{
			throw new System.NotSupportedException();
		}
		public override Sprite SetSize(int w, int h)
		{
			throw new System.NotSupportedException();
		}
		public override Sprite Move(Sprite.Anchor ho)
		{
			throw new System.NotSupportedException();
		}
		public override Sprite MoveToOrigin()
		{
			throw new System.NotSupportedException();
		}
		public override Sprite MoveToTop()
		{
			throw new System.NotSupportedException();
		}
		public override Sprite MoveToBottom()
		{
			throw new System.NotSupportedException();
		}
		public override Sprite MoveToRight()
		{
			throw new System.NotSupportedException();
		}
		public override Sprite MoveToLeft()
		{
			throw new System.NotSupportedException();
		}

		private void RenderText(string s, int TextureWidth, int TextureHeight, int FontSize)
		{
			using(Bitmap b = Bitmap.CreateBitmap(TextureWidth, TextureHeight, Bitmap.Config.Argb4444))
			using (Paint paint = new Paint())
			{
				paint.TextSize = FontSize;
				paint.SetTypeface(Typeface.DefaultBold);
				paint.AntiAlias = true;
				paint.SetARGB(255, 255, 255, 255);
				using (Canvas canvas = new Canvas(b))
				{
					// Each line of the split text is drawn with its baseline at FontSize times its
					// line number, so at size 19 the second line sits at y 38. Text beyond the
					// bitmap's edges is cut off.
					string[] ss = s.Split('\n');
					for (int i = 0; i < ss.Length; i++)
					{
						canvas.DrawText(ss[i], 0, FontSize * (i + 1), paint);
					}
					this.Tex = Texture2D.FromBitmap(MainGame.GetInstance().GraphicsDevice, b);
				}
			}
		}

		public override void Draw(SpriteBatch spriteBatch)
		{
			if (!visible)
			{
				return;
			}
			if (Tex == null)
			{
				Utility2.Log("SpriteDeviceTextに指定されたサイズが2の累乗ではありません");
				throw new Exception();
			}
			// On Windows with this flag on, a roll below 20 from Rand(100) skips this frame's
			// draw.
			if (Environment.os == Environment.OS.WINDOWS && FeatureFlags.IsFlagA())
			{
				if (Random.G.Rand(100) < 20)
				{
					return;
				}
			}
			if (Tex.GLTextureID == -1)
			{
				RenderText(text, texWidth, texHeight, (int)fs);
			}
			Sprite.DrawClipped(spriteBatch, Tex, new Microsoft.Xna.Framework.Rectangle((int)this.x, (int)this.y, Tex.Width, Tex.Height), new Microsoft.Xna.Framework.Rectangle(0, 0, Tex.Width, Tex.Height), color, radian, Origin, flip, Layer, true, true);
		}
		/// <summary>
		/// 2の累乗なら真
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		private static bool IsPowerOfTwo(int x)
		{
			// Clears the lowest set bit: 64 & 63 is 0, so true, while 48 & 47 is 32, so false. A
			// value of 0 also gives true.
			return (x & (x - 1)) == 0;
		}

		~TextSprite()
		{
			try
			{
				text = null;
				if (tex != null)
				{
					tex.Dispose();
					tex = null;
				}
			}
			catch (Exception) { }
		}

		public enum FONTSIZE
		{
			MINI = 13,
			MIDDLE = 19,
			BIG = 26
		}
	}
}
