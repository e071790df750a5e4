/*
 * Wraps a SpriteBatch Begin and End pair in a disposable object: the constructor begins the shared
 * batch and Dispose ends it, so a using block brackets one set of draws.
 */
using System;
using Microsoft.Xna.Framework.Graphics;

namespace Engine
{
	public class SpriteBatchScope : IDisposable
	{
		private bool disposed;
        public enum DrawMode2
		{
			DEFAULT,
			Additive
		}

		public SpriteBatchScope(DrawMode2 DrawMode = DrawMode2.DEFAULT)
		{
            if (DrawMode == DrawMode2.Additive)
			{
				// Additive mode sorts by texture and blends additively. The default path resolves
				// to the BeginBatch overload with no blend parameter, which uses alpha blending.
				Screens.ScreenManager.GetInstance().SpriteBatch.Begin(SpriteSortMode.Texture, Microsoft.Xna.Framework.Graphics.BlendState.Additive, Microsoft.Xna.Framework.Graphics.SamplerState.LinearClamp, Microsoft.Xna.Framework.Graphics.DepthStencilState.None, Microsoft.Xna.Framework.Graphics.RasterizerState.CullCounterClockwise, null, SpriteList.CreateViewMatrix());
                return;
			}
			SpriteList.BeginBatch(Screens.ScreenManager.GetInstance().SpriteBatch);
		}
		~SpriteBatchScope()
		{
			this.Dispose(false);
		}
		public void Dispose()
		{
			this.Dispose(true);
		}
		private void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
                // End runs only on an explicit Dispose, never from the finalizer. The flag makes
                // any later call do nothing.
                if (disposing)
				{
					try
					{
                        SpriteList.EndBatch(Screens.ScreenManager.GetInstance().SpriteBatch);
					}
					catch (Exception) { }
				}
			}
			this.disposed = true;
		}
	}
}
