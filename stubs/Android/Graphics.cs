// Stand-in for Android (Android.Graphics): bitmaps, canvas, paint and typeface handed on to SkiaSharp, so text and
// pictures really are drawn into pixels (premultiplied RGBA, as Android's bitmaps are).
using System;
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
	public struct Color
	{
		public byte A, R, G, B;
		public Color(int r, int g, int b)
		{
			A = 255;
			R = (byte)r;
			G = (byte)g;
			B = (byte)b;
		}
	}

	public class Bitmap : IDisposable
	{
		public enum Config { Argb4444, Argb8888 }
		public enum CompressFormat { Png }

		internal SKBitmap Sk;
		Bitmap(SKBitmap sk) { Sk = sk; }

		// Both configurations are kept at 8 bits a channel here.
		public static Bitmap CreateBitmap(int width, int height, Config config)
		{
			var sk = new SKBitmap(new SKImageInfo(width, height, SKColorType.Rgba8888, SKAlphaType.Premul));
			sk.Erase(SKColors.Transparent);
			return new Bitmap(sk);
		}

		internal static Bitmap Decode(Stream stream)
		{
			var sk = SKBitmap.Decode(stream);
			return sk == null ? null : new Bitmap(sk);
		}

		public int Width => Sk.Width;
		public int Height => Sk.Height;

		/// <summary>
		/// The format is not read: the output is always PNG, where Android can also write JPEG or
		/// WEBP.
		/// </summary>
		public bool Compress(CompressFormat format, int quality, Stream stream)
		{
			return Sk.Encode(stream, SKEncodedImageFormat.Png, quality);
		}

		public void Dispose()
		{
			Sk?.Dispose();
			Sk = null;
		}
	}

	public static class BitmapFactory
	{
		public static Bitmap DecodeStream(Stream stream) { return Bitmap.Decode(stream); }
	}

	public class Typeface
	{
		internal SKTypeface Sk;
		Typeface(SKTypeface sk) { Sk = sk; }
		public static readonly Typeface DefaultBold = new Typeface(SKTypeface.FromFamilyName(null, SKFontStyle.Bold));
	}

	public class Paint : IDisposable
	{
		internal SKPaint Sk = new SKPaint();
		internal Typeface Face;

		public float TextSize { get; set; } = 12;
		public bool AntiAlias { get { return Sk.IsAntialias; } set { Sk.IsAntialias = value; } }
		public Typeface SetTypeface(Typeface typeface) { Face = typeface; return typeface; }
		public void SetARGB(int a, int r, int g, int b) { Sk.Color = new SKColor((byte)r, (byte)g, (byte)b, (byte)a); }

		// As on Android, a text the typeface cannot show falls back to a font of the system that can.
		internal SKFont Font(string text)
		{
			SKTypeface face = Face?.Sk ?? SKTypeface.Default;
			foreach (System.Text.Rune rune in text.EnumerateRunes())
			{
				if (!face.ContainsGlyph(rune.Value))
				{
					face = SKFontManager.Default.MatchCharacter(face.FamilyName, face.FontStyle, null, rune.Value) ?? face;
					break;
				}
			}
			return new SKFont(face, TextSize) { Edging = AntiAlias ? SKFontEdging.Antialias : SKFontEdging.Alias };
		}

		public void Dispose() { Sk.Dispose(); }
	}

	public class Canvas : IDisposable
	{
		readonly SKCanvas sk;
		/// <summary>
		/// Android throws for a bitmap that is not mutable, such as one from BitmapFactory; this
		/// stub draws into any bitmap, decoded ones included.
		/// </summary>
		public Canvas(Bitmap bitmap) { sk = new SKCanvas(bitmap.Sk); }

		public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
		{
			sk.DrawBitmap(bitmap.Sk, left, top, paint?.Sk);
			sk.Flush();
		}

		public void DrawText(string text, float x, float y, Paint paint)
		{
			using (SKFont font = paint.Font(text))
				sk.DrawText(text, x, y, font, paint.Sk);
			sk.Flush();
		}

		public void Dispose() { sk.Dispose(); }
	}
}
