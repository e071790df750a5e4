/*
 * Resolves content names to files and loads them, and draws a screen background and a loading
 * overlay. FileStore.ResolvePath looks for a location in the order cache, English folder, bundled
 * assets. OpenStream then opens the file from the file system or the app assets and undoes any
 * encoding. DrawBackground turns the user's wallpaper item into a path, loads it as a texture and
 * draws it fitted to the screen height. Ui keeps a popup and four loading sprites in static state
 * and draws them for a few frames after each request.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework.Graphics;
using Android.Content.Res;
using Microsoft.Xna.Framework;
using Android.OS;
using Android.Content;
using System.Text;
using System.Collections.Generic;
using Net.User;
using Net.Master;
using Net;

namespace Engine
{
	public static class FileStore
	{
		/// <summary>
		/// Image and SOUND add extensions, and SOUND also adds a platform folder; ALL looks up the
		/// name unchanged.
		/// </summary>
		public enum FileSearchMode
		{
			ALL, 
			Image,
			SOUND
		}
		/// <summary>
		/// Each mode names a byte encoding that Decrypt undoes.
		/// </summary>
		public enum EncryptionMode
		{
			NO,
			ReverseHalves,
			Xor,
			DES
		}
		/// <summary>
		/// This setting applies only to files outside the cache folder, because cache files always
		/// use DES.
		/// </summary>
		public static FileStore.EncryptionMode DefaultEncryption = EncryptionMode.NO;

		public static string ResolvePath(string ContentName, FileStore.FileSearchMode ft)
		{
			if (ft == FileSearchMode.ALL)
			{
				return FindContentPath(ContentName);
			}
			else if (ft == FileStore.FileSearchMode.Image)
			{
				return ResolveImagePath(ContentName);
			}
			else if (ft == FileStore.FileSearchMode.SOUND)
			{
				return ResolveSoundPath(ContentName);
			}
			// Any other mode yields an empty string.
			return string.Empty;
		}

		public static string NormalizePath(string ContentName)
		{
			// Backslashes become forward slashes so that cache-path matching in OpenStream
			// compares like with like.
			ContentName = ContentName.Replace("\\", "/");
			ContentName = ContentName.Trim();
			return ContentName;
		}

		/// <summary>
		/// Writes each '&amp;' as "%26", so a download URL keeps it as part of the file name.
		/// </summary>
		public static string EscapeAmpersand(string path)
		{
			return path.Replace("&", "%26");
		}

		public static long GetFileSize(string ContentName, FileStore.FileSearchMode ft = FileStore.FileSearchMode.ALL)
		{
			try
			{
				// Any failure, including an empty resolved path, returns 0.
				FileInfo fileinfo = new FileInfo(FileStore.ResolvePath(ContentName,ft));
				return fileinfo.Length;
			}
			catch (Exception)
			{
				return (long)0;
			}
		}

		public static Stream OpenStream(string ContentName, FileStore.FileSearchMode ft=FileStore.FileSearchMode.ALL)
		{
			System.IO.Stream inStream = null;
			string name = ResolvePath(ContentName, ft);

			// Paths containing "/cache/" are read from the file system; all others come from the
			// app's bundled assets.
			if (name.IndexOf(@"/cache/") >= 0)
			{
				inStream = new BufferedStream(new FileStream(name, FileMode.Open, FileAccess.Read, FileShare.Read));
			}
			else
			{
				inStream = new BufferedStream(Microsoft.Xna.Framework.Game.Activity.Assets.Open(name));
			}

			FileStore.EncryptionMode type = FileStore.DefaultEncryption;
			// Both sides are normalized and the path is lower-cased before matching. A file under
			// the cache folder therefore gets DES even when DefaultEncryption is NO.
			if (NormalizePath(name).ToLower().IndexOf(
				NormalizePath("/" + Environment.GetCacheFolderName()))
				>= 0)
			{
				type = EncryptionMode.DES;
			}
			if (type != FileStore.EncryptionMode.NO)
			{
				// The whole input is read into memory and decoded. The returned stream starts at
				// position 0, and the using block disposes the original stream.
				MemoryStream outStream = new MemoryStream();
				using (inStream)
				using (var ms = new MemoryStream())
				{
					inStream.CopyTo(ms);
					byte[] buff = Decrypt(ms.ToArray(), type);
					outStream.Write(buff, 0, buff.Length);
					outStream.Position = 0;
				}
				return new BufferedStream(outStream);
			}
			return inStream;
		}

		public static string[] ReadLines(string name)
		{
			try
			{
				string all = string.Empty;
				using (StreamReader sr = new StreamReader(OpenStream(name)))
				{
					all = sr.ReadToEnd();
				}
				// Splitting on '\n' and trimming each line removes the '\r' of CRLF endings, and a
				// trailing newline leaves an empty last line. Any failure returns null instead of
				// throwing.
				string[] alllines=all.Split('\n');
				for (int i = 0; i < alllines.Length;i++ )
				{
					alllines[i] = alllines[i].Trim();
				}

				return alllines;
			}
			catch (Exception)
			{
				return null;
			}
		}

		private static byte[] Decrypt(byte[] Buffer, FileStore.EncryptionMode et)
		{
			// ReverseHalves and Xor decode in place, while DES returns a new array.
			if (et != FileStore.EncryptionMode.NO)
			{
				if (et == FileStore.EncryptionMode.ReverseHalves)
				{
					// Swaps the first 32 bytes with the 32 bytes just before the middle, in
					// mirrored order.
					int num = Buffer.Length / 2;
					for (int i = 0; i < 32; i++)
					{
						byte b = Buffer[num - (i + 1)];
						Buffer[num - (i + 1)] = Buffer[i];
						Buffer[i] = b;
					}
				}
				else if (et == FileStore.EncryptionMode.Xor)
				{
					for (int j = 0; j < Buffer.Length; j++)
					{
						// Every byte is XORed with the same value taken from the length: a
						// 300-byte buffer uses 300 % 255 = 45.
						Buffer[j] = (byte)(Buffer[j] ^ (byte)(Buffer.Length % 255));
					}
				}
				else if (et == FileStore.EncryptionMode.DES)
				{
					int num = Buffer.Length / 2;
					// num2 starts at 256 and is halved until it fits in half the buffer. A
					// 300-byte buffer has a half of 150, so num2 becomes 128, and bytes 0..127
					// swap with bytes 149 down to 22.
					int num2 = 256;
					while (Buffer.Length / 2 < num2)
					{
						num2 /= 2;
					}
					for (int i = 0; i < num2; i++)
					{
						byte b = Buffer[num - (i + 1)];
						Buffer[num - (i + 1)] = Buffer[i];
						Buffer[i] = b;
					}
					using (var provider = new System.Security.Cryptography.DESCryptoServiceProvider())
					{
						provider.Key = Encoding.UTF8.GetBytes("KEY_HERE");
						provider.IV = Encoding.UTF8.GetBytes("IV__HERE");

						using (var decryptor = provider.CreateDecryptor())
						{
							// Decryption runs over the whole buffer after the byte swap.
							Buffer = decryptor.TransformFinalBlock(Buffer, 0, Buffer.Length);
						}
					}
				}
			}
			return Buffer;
		}

		private static string ResolveSoundPath(string ContentName)
		{
			string folder = string.Empty;
			string ext = string.Empty;
			// Each platform has its own sound folder and extension; on Android, for example, a
			// name resolves under soundandroid with ".ogg".
			if (Environment.os ==  Environment.OS.WINDOWS)
			{
				folder = "soundwin";
				ext = ".wav";
			}
			else if (Environment.os == Environment.OS.ANDROID)
			{
				folder = "soundandroid";
				ext = ".ogg";
			}
			else if (Environment.os == Environment.OS.IPHONE)
			{
				folder = "soundiphone";
				ext = ".m4a";
			}
			return  FindContentPath(folder + Path.DirectorySeparatorChar + ContentName, new string[] { ext });
		}

		private static string ResolveImagePath(string ContentName)
		{
			return FindContentPath(ContentName, new string[] { ".x" });
		}

		private static string FindContentPath(string ContentName, params string[] Exts)
		{
			// Lookup order is the cached copy first, then the English folder unless IsJapanese is
			// true, then the bundled path.
			ContentName = FileStore.NormalizePath(ContentName);
			string cherkey = FileStore.FindCachedPath(ContentName, Exts);
			if (cherkey != null)
			{
				return cherkey;
			}
			if (!Environment.IsJapanese())
			{
				cherkey = FileStore.FindEnglishPath(ContentName, Exts);
				if (cherkey != null)
				{
					return cherkey;
				}
			}
			cherkey = FileStore.GetBundledPath(ContentName, Exts);
			if (cherkey != null)
			{
				return cherkey;
			}
			return string.Empty;
		}

		private static string GetBundledPath(string ContentName, string[] Exts)
		{//通常読み込み
			string key = Path.Combine("Content", ContentName.Replace('\\', Path.DirectorySeparatorChar));
			// With no extensions the path is returned as is. With exactly one, it is returned with
			// that extension without checking that the asset exists.
			if (Exts == null || Exts.Length == 0)
			{
				return key;
			}
			if (Exts.Length == 1)
			{
				return key + Exts[0];
			}
			// With several extensions, the first one found among the assets wins. If none is
			// found, the first extension is used anyway.
			foreach (string ext in Exts)
			{
				string text = key + ext;
				if (FileStore.AssetExists(text))
				{
					return text;
				}
			}
			return key + Exts[0];
		}

		private static bool AssetExists(string ContentName)
		{
			using (Stream fs = Microsoft.Xna.Framework.Game.Activity.Assets.Open(ContentName))
			{
				if (fs != null)
				{
					return true;
				}
			}
			return false;
		}

		private static string FindCachedPath(string ContentName, string[] Exts)
		{
            // When DebugFlagR is set the cache is skipped, and lookup falls through to the later
            // locations.
            if (App.DEBUG.DebugFlagR)
            {
                return null;
            }
            string cachePath = Environment.GetCachePath(FileStore.NormalizePath("Content/" + ContentName));
			return FileStore.FindExistingFile(Exts, cachePath);
		}

		private static string FindEnglishPath(string ContentName, string[] Exts)
		{
			string en_cachePath = Path.Combine("ContentEnglish", ContentName.Replace('\\', Path.DirectorySeparatorChar));
			return FileStore.FindExistingFile(Exts, en_cachePath);
		}

        private static string FindExistingFile(string[] Exts, string CacheDir)
        {//  (拡張子探して)
            // Without extensions the path itself must exist. Otherwise the first extension that
            // gives an existing file wins, and null means nothing was found.
            if (Exts == null || Exts.Length == 0)
            {
                string path2 = CacheDir;
                if (System.IO.File.Exists(path2))
                {
                    return path2;
                }
            }
            else
            {
                foreach (string e in Exts)
                {
                    string path2 = CacheDir + e;
                    if (System.IO.File.Exists(path2))
                    {
                        return path2;
                    }
                }
            }
            return null;
        }
	}

	public static class DrawBackground
	{
		public const string PreviewBackgroundName = "previewbackground";
        public const string CustomBackgroundName = "custombackground";
        public static bool isDraw = true;
        private static Texture2D BackgroundImageTexture2D = null;
        public static Rectangle BackgroundBounds = Rectangle.Empty;
        
        public static Texture2D Texture
        {
            get { return BackgroundImageTexture2D; }
        }
        
        public static void LoadBackground(string s=null)
        {
			// With no name, the custom background sprite is used only if it loads and its
			// TexturePath equals the requested name. Otherwise the user's wallpaper is loaded.
			if (s == null)
			{
				Sprite prevs = Sprite.CreateFromPath(CustomBackgroundName, 0, 0);
				if (prevs == null || !prevs.TexturePath.Equals(CustomBackgroundName))
				{
					BackgroundImageTexture2D = Sprite.CreateFromPath(GetBackgroundPath(), 0, 0).Tex;
				}
				else
				{
					BackgroundImageTexture2D = prevs.Tex;
				}
			}
			else
			{
				BackgroundImageTexture2D = Sprite.CreateFromPath(s, 0, 0).Tex;
			}
        }

        public static string GetBackgroundPath()
        {
            if (App.GameState.user == null)
            {
                return GetMasterBackgroundPath(0);
            }
            return GetBackgroundPathForItem(App.GameState.user.user.wallPaper);
        }

        /// <summary>
        /// A zero id, or an item that cannot be found, falls back to master item 0 and so to
        /// "wallpaper/0000", which is also used when there is no user.
        /// </summary>
        public static string GetBackgroundPathForItem(int walluseritemid)
        {
            if (walluseritemid == 0)
            {
                return GetMasterBackgroundPath(0);
            }
            UserItemResponseDto item = App.GameState.FindItemByUserItemId(walluseritemid);
            if (item == null)
            {
                return GetMasterBackgroundPath(0);
            }
            return GetMasterBackgroundPath(item.itemId);
        }

        public static string GetMasterBackgroundPath(int wallmasteritemid)
        {
            if (wallmasteritemid == 0)
            {
                return "wallpaper/0000";
            }
            MasterItemResponseDto item = App.MasterDataCache.Item(wallmasteritemid);
            if (item == null)
            {
                return "wallpaper/0000";
            }
            return "wallpaper/" + item.imageName;
        }

        public static void Draw()
        {
			if (!isDraw)
			{
				return;
			}
            if (BackgroundImageTexture2D == null)
            {
                return;
            }
            SpriteBatch sprbatch = Screens.ScreenManager.GetInstance().SpriteBatch;
            Viewport port = Screens.ScreenManager.GetInstance().GraphicsDevice.Viewport;
			// Bounds are computed once and cached, and setting BackgroundBounds back to Empty
			// forces a recompute. The image is scaled to the viewport height and centred, so a
			// 1024x768 texture on a 1280x720 viewport scales by 0.9375 to 960x720 at (160, 0).
			if (BackgroundBounds == Rectangle.Empty)
			{
				double scale = (double)port.Height / (double)BackgroundImageTexture2D.Height;
				int width = (int)(BackgroundImageTexture2D.Width * scale);
				int height = (int)(BackgroundImageTexture2D.Height * scale);
				Vector2 size1 = new Vector2((float)port.Width, (float)port.Height);
				Vector2 size2 = new Vector2((float)width, (float)height);
				Vector2 diff = (size1 - size2) / 2;
				BackgroundBounds = new Rectangle((int)diff.X, (int)diff.Y, width, height);
			}

            // Opaque blending draws the background ignoring any transparency in the texture.
            sprbatch.Begin(
                    SpriteSortMode.Deferred,
                    BlendState.Opaque,
                    SamplerState.LinearClamp,
                    DepthStencilState.None,
                    RasterizerState.CullNone,
                    null, Matrix.Identity);
            sprbatch.Draw(BackgroundImageTexture2D, BackgroundBounds, Color.White);
            sprbatch.End();
        }
	}

	public static class Ui
	{
		/// <summary>
		/// This static state is shared by all Ui methods; sg and the loading sprites exist only
		/// after 生成 runs.
		/// </summary>
		private static SpriteList sg = null;
		private static readonly Sprite[] sploading = new Sprite[4];
		static int loadingindex = 0;
		static App.PopupDialog msgbox = null;
		public static bool ShowRequested = false;
		static int remainingFrames = 0;
        public static App.PopupDialog MessageWindow
        {
            get
            {
                if (msgbox == null)
                {
                    生成();
                }
                return msgbox;
            }
            set
            {
                msgbox = value;
            }
        }
		/// <summary>
		/// While the message text is null or at most one character long, the loading sprites cycle,
		/// each held for six calls, so the four repeat every 24 calls. Otherwise all of them are
		/// hidden.
		/// </summary>
		static void 更新()
		{
			if (sploading[0] == null)
			{
				生成();
			}
            if (MessageWindow.GetText() == null || MessageWindow.GetText().Length <= 1)
            {
                ローディング表示(loadingindex / 6);
                loadingindex++;
                if (loadingindex >= sploading.Length * 6)
                {
                    loadingindex = 0;
                }
            }
            else
            {
                ローディング表示(-1);
            }
		}

		/// <summary>
		/// Builds the popup and four loading sprites in one list, each moved up by 35, with the
		/// sprites starting hidden.
		/// </summary>
		static void 生成()
		{
			sg = new SpriteList();
			msgbox = new App.PopupDialog(App.PopupDialog.DialogType.NULL, "common/popupwindow_04");
			sg.Add(msgbox);
			msgbox.Move(0, -35f);
			for (int i = 0; i < sploading.Length; i++)
			{
				sploading[i] = sg.AddSprite("loading/" + i, 0, 0).Move(0, -35f);
				sploading[i].SetVisible(false);
			}
		}

		static void ローディング表示(int no)
		{
			for (int i = 0; i < sploading.Length; i++)
			{
				sploading[i].SetVisible(false);
			}
			// A value of -1 leaves every sprite hidden.
			if (no >= 0)
			{
				sploading[no].visible = true;
			}
		}

		public static void Draw()
		{
			// A request draws immediately and sets the counter to 5. Because ShowRequested is
			// cleared after each draw, the overlay stays for four more calls after the last
			// request unless a caller sets it again.
			if (ShowRequested || remainingFrames > 0)
			{
				if (ShowRequested)
				{
					remainingFrames = 5;
				}
				更新();
				using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
				{
					sg.Draw(Screens.ScreenManager.GetInstance().SpriteBatch);
				}
                ShowRequested = false;
				remainingFrames--;
			}
		}

	}
}
