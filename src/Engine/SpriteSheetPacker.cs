/*
 * Packs a list of images into one 1024x1024 bitmap and saves it as a PNG in the cache folder.
 * Images are added by path. Create then loads each one through FileStore in Image mode, sorts them
 * by height and lays them out in rows.
 */
using System;
using Android.Graphics;
using System.Collections.Generic;
using System.IO;

namespace Engine
{
	public class SpriteSheetPacker
	{
		public struct Sheet
		{
			public int x;
			public int y;
			public int w;
			public int h;
		}
		protected readonly List<string> imagePaths = new List<string>();
		protected readonly Dictionary<string, Sheet> sheets = new Dictionary<string, Sheet>();

		public void AddImage(string path)
		{
			imagePaths.Add(path);
		}

		public void Create()
		{
			int x = 0;
			int y = 0;
			int maxheight = 0;
			List<Bitmap> texlist = new List<Bitmap>();
			using (Bitmap bm = Android.Graphics.Bitmap.CreateBitmap(
				 1024, 1024,Android.Graphics.Bitmap.Config.Argb8888))
			{	
				Android.Graphics.Paint p = new Paint();
				using(Android.Graphics.Canvas c=new Canvas(bm))
				{
					foreach(string l in imagePaths)
					{
						using (Stream fs = FileStore.OpenStream(FileStore.NormalizePath(l), FileStore.FileSearchMode.Image))
						{
							var tex = Android.Graphics.BitmapFactory.DecodeStream(fs);
							texlist.Add(tex);
						}
					}
					// Sorting by ascending height means the tallest image so far is the one just
					// placed, so maxheight equals the height of the row being closed.
					texlist.Sort((b1, b2) => b1.Height.CompareTo(b2.Height));
					foreach (Android.Graphics.Bitmap texture in texlist)
					{
						// An image that would run past the right edge starts a new row at x 0:
						// with widths 600 and 500, the second image moves to the next row.
						if (x + texture.Width > bm.Width)
						{
							x = 0;
							y += maxheight;
						}
						c.DrawBitmap(texture, x, y, p);
						x += texture.Width;
						if (texture.Height > maxheight)
						{
							maxheight = texture.Height;
						}
					}
				}
				string filename = Environment.GetCachePath("ujuj.png");
				using (FileStream o = System.IO.File.OpenWrite(filename))
				{
					bm.Compress(Android.Graphics.Bitmap.CompressFormat.Png, 100, o);
				}
			}
		}
	}
}
