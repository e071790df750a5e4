// Stand-in for MonoGame's Android-only members (AndroidGameActivity, Game.Activity, GameWindow.Parent,
// Texture2D.FromBitmap, FromStreamForPNGNonPremultipliedAlpha, ReloadFromStreamForPNGNonPremultipliedAlpha,
// GLTextureID): C# 14 extension blocks over MonoGame DesktopGL's real types.
using System.IO;
using System.Reflection;

namespace Microsoft.Xna.Framework
{
	public class AndroidGameActivity : Android.App.Activity
	{
	}

	public static class AndroidGameMembers
	{
		static Android.App.Activity activity;

		extension(Game)
		{
			public static Android.App.Activity Activity { get { return activity; } set { activity = value; } }
		}

		extension(GameWindow window)
		{
			// The view group the window was added to.
			public object Parent => Android.Views.ViewGroup.ParentOf(window);
		}
	}
}

namespace Microsoft.Xna.Framework.Graphics
{
	public static class AndroidTextureMembers
	{
		static readonly FieldInfo glTexture = typeof(Texture).GetField("glTexture", BindingFlags.NonPublic | BindingFlags.Instance);

		extension(Texture2D texture)
		{
			// Android decodes into premultiplied pixels and the game draws with premultiplied blending.
			// The flag's meaning is not known from the callers (they all pass false).
			public static Texture2D FromStreamForPNGNonPremultipliedAlpha(GraphicsDevice graphicsDevice, Stream stream, bool flag)
			{
				return Texture2D.FromStream(graphicsDevice, stream, DefaultColorProcessors.PremultiplyAlpha);
			}

			public void ReloadFromStreamForPNGNonPremultipliedAlpha(Stream stream)
			{
				using (Texture2D loaded = Texture2D.FromStream(texture.GraphicsDevice, stream, DefaultColorProcessors.PremultiplyAlpha))
				{
					var pixels = new Color[loaded.Width * loaded.Height];
					loaded.GetData(pixels);
					texture.SetData(pixels);
				}
			}

			public static Texture2D FromBitmap(GraphicsDevice graphicsDevice, Android.Graphics.Bitmap bitmap)
			{
				var result = new Texture2D(graphicsDevice, bitmap.Width, bitmap.Height, false, SurfaceFormat.Color);
				result.SetData(bitmap.Sk.Bytes);
				return result;
			}

			// The GL texture name; -1 once the texture is gone.
			public int GLTextureID => texture.IsDisposed ? -1 : (int)glTexture.GetValue(texture);
		}
	}
}
