/*
 * Keeps an ARGB 8888 Android bitmap as an off-screen surface, draws decoded image files onto it
 * and saves it as an encrypted file in the cache Content folder. EnsureCanvas must run before
 * Draw, which uses the canvas and paint it creates. Save releases both, so drawing after a save
 * needs EnsureCanvas again. Save writes a PNG, has EncryptFile write a DES-encrypted, byte-swapped
 * copy with an .x extension, and then deletes the PNG.
 */
using System;
using System.Text;
using Microsoft.Xna.Framework.Graphics;
using System.IO;
using Microsoft.Xna.Framework;
using Android.Graphics;
using Android.Content.Res;
using System.Xml.Serialization;
using System.Security.Cryptography;


namespace Engine
{
    class ImageBuffer : IDisposable
    {
        private Android.Graphics.Bitmap bitmap;
        private Android.Graphics.Canvas canvas;
        private Android.Graphics.Paint paint;
        public ImageBuffer(int w, int h)
        {
            bitmap = Android.Graphics.Bitmap.CreateBitmap(w, h, Android.Graphics.Bitmap.Config.Argb8888);
        }
        public void EnsureCanvas()
        {
            if (canvas == null)
                canvas = new Android.Graphics.Canvas(bitmap);
            if (paint == null)
                paint = new Android.Graphics.Paint();
        }
        public void ReleaseCanvas()
        {
            if (canvas != null)
            {
                canvas.Dispose();
                canvas = null;
            }
            if (paint != null)
            {
                paint.Dispose();
                paint = null;
            }
        }
        public void Draw(String name, int x, int y, Boolean Rebirth = false)
        {
            // The name is lowercased before FileStore normalizes the path and searches for it as
            // an image.
            name = name.ToLower();

            Stream stream = FileStore.OpenStream(FileStore.NormalizePath(name), FileStore.FileSearchMode.Image);
            using (Bitmap image = Android.Graphics.BitmapFactory.DecodeStream(stream))
            {
                this.canvas.DrawBitmap(image, x, y, this.paint);
            }
        }

        public bool Save(String name)
        {
            try
            {
                name = name.ToLower();
                ReleaseCanvas();

                //絵を保存
                String path = GetFilePath(name);
                // Removes any earlier PNG first, because OpenWrite on an existing file writes over
                // it without shortening it.
                System.IO.File.Delete(path);

                using ( FileStream fs = File.OpenWrite(path))
                {
                    bitmap.Compress(Bitmap.CompressFormat.Png, 100, fs);
                }

                //保存したファイルを暗号化
                EncryptFile(path);

                //元のファイルを削除(読み書き同時は送れるとErrorになるのでSleepを入れてリトライ)
                try
                {
                    // The PNG is deleted only after EncryptFile has written the .x copy. A failed
                    // delete is retried once after 25 ms and then ignored, so Save still returns
                    // true.
                    System.IO.File.Delete(path);
                }
                catch (Exception)
                {
                    try
                    {
                        System.Threading.Thread.Sleep(25);
                        System.IO.File.Delete(path);
                    }
                    catch (Exception)
                    {
                    }
                }
                return true;
            }
            catch(Exception)
            {
                // Any other failure, including one inside EncryptFile, makes Save return false.
                return false;
            }
        }
        private static String GetFilePath(String name)
        {
            // Makes sure the Content folder under the cache directory exists; "name" maps to
            // cache/Content/name.png.
            String o = Environment.GetCachePath("Content" + System.IO.Path.DirectorySeparatorChar);
            if (Directory.Exists(o) == false)
            {
                Directory.CreateDirectory(o);
            }
            String filePath = Environment.GetCachePath("Content" + System.IO.Path.DirectorySeparatorChar + name + ".png");
            return filePath;
        }
        public static void Delete(String name)
        {
            // Targets the .png path only; the .x file written by EncryptFile has a different name.
            String path = GetFilePath(name);
            System.IO.File.Delete(path);
        }
        public void Dispose()
        {
            if (bitmap != null)
            {
                bitmap.Dispose();
                bitmap = null;
            }
            if (canvas != null)
            {
                canvas.Dispose();
                canvas = null;
            }
            if (paint != null)
            {
                paint.Dispose();
                paint = null;
            }
        }

		//fileのパスを暗号化
		public static void EncryptFile(String file)
		{
			//DESで暗号化
			Byte[] data = null;
			using(Stream inp = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				data = new Byte[inp.Length];
				inp.Read(data, 0, data.Length);
				using(DESCryptoServiceProvider des = new DESCryptoServiceProvider())
				{
						des.Key = 	System.Text.Encoding.UTF8.GetBytes("KEY_HERE");	//08バイト必須
						des.IV = System.Text.Encoding.UTF8.GetBytes("IV__HERE");	//08バイト必須
					using (ICryptoTransform desEncrypt = des.CreateEncryptor())
					{
						// TransformFinalBlock encrypts the whole buffer at once with the
						// provider's padding, so the output is longer than the input and a
						// multiple of 8 bytes.
						data = desEncrypt.TransformFinalBlock(data, 0, data.Length);
					}
				}
				
				//先頭側と中央側の暗号データを入れ替える
                //2,4,8,16,32,64,128,256
                Int32 p1 = data.Length / 2;
                // p2 halves from 256 until it is no larger than half the data length, so it never
                // exceeds 256. The loop then swaps the first p2 bytes, in reverse order, with the
                // p2 bytes that end at the midpoint p1. For 1024 bytes, p1 is 512 and p2 is 256,
                // so byte 0 trades with byte 511 and byte 255 with byte 256.
                Int32 p2 = 256;
                for (; (data.Length / 2) < p2; p2 /= 2) ;
                for (int i = 0; i < p2; ++i)
                {
                    Byte p = data[p1 - (i + 1)];
                    data[p1 - (i + 1)] = data[i];
                    data[i] = p;
                }			
			}

			//保存
			String file2 = file;
            // An image extension sends the output to the same name with ".x"; any other path is
            // overwritten in place. Save relies on its ".png" name so that deleting the source
            // afterwards does not remove the encrypted file.
            if (file.IndexOf(".png") >= 0 || file.IndexOf(".jpg") >= 0 || file.IndexOf(".jpeg") >= 0)
			{
				file2 = file.Replace(System.IO.Path.GetExtension(file), ".x");
			}
            
			System.IO.File.Delete(file2);
            using (Stream outp = new FileStream(file2, FileMode.Create, FileAccess.Write, FileShare.Write))
			{
				outp.Write(data, 0, data.Length);
			}
		}
    }
}
