/*
 * Keeps an ordered list of sprites and draws them in one pass. Each Add method gives the new
 * sprite a Layer slightly above the previous one. Draw re-sorts the list by layer when the sprite
 * layer flag is set or the count has changed. It then draws with the optional X and Y offset and
 * finally drops sprites flagged for deletion. Static helpers begin and end a SpriteBatch with a
 * view matrix that scales and centres drawing on the screen.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Screens;

namespace Engine
{
	/// <summary>描画処理群プロジェクトに近い物</summary>
	public class SpriteList
	{
		private int lastCount = -1;
		public int X;
		public int Y;

		/// <summary>
		/// Grows by 0.0001 per added sprite, so the first three sprites get Layers 0.5, 0.5001 and
		/// 0.5002, and later sprites get larger values.
		/// </summary>
		private float layerOffset;

		public List<Sprite> Sprites { get { return this.list; } }
		private readonly List<Sprite> list = new List<Sprite>();
		public bool Visible = true;

		public SpriteList()
		{
		}
		/// <summary>描画リストへの追加</summary>
		public Sprite Add(Sprite sp)
		{
			// 表示順の設定
			sp.Layer = 0.5f + layerOffset;
			layerOffset += 0.0001f;
			// 描画リストに追加する。
			this.list.Add(sp);
			return sp;
		}
		/// <summary>文字列表示スプライトの生成と描画リストへの追加</summary>
		public Sprite AddText(int s, int x = 0, int y = 0)
		{
			return AddText(s.ToString(), x, y);
		}
		/// <summary>文字列表示スプライトの生成と描画リストへの追加</summary>
		public Sprite AddText(float s, int x = 0, int y = 0)
		{
			return AddText(s.ToString(), x, y);
		}
		/// <summary>文字列表示スプライトの生成と描画リストへの追加</summary>
		public TextLabel AddText(string s, int x = 0, int y = 0)
		{
			TextLabel label = TextLabel.Create(s, x, y);
			return (TextLabel)Add(label);
		}

		public NineSliceWindow AddWindow(string s, int width, int height)
		{
			NineSliceWindow window = NineSliceWindow.CreateWindow(s, width, height);
			return (NineSliceWindow)Add(window);
		}
		public AnimatedSprite AddTexture(string sheet, string tex)
		{
			AnimatedSprite sprite = AnimatedSprite.Cache(sheet).UseTexture(tex);
			return (AnimatedSprite)Add(sprite);
		}
		/// <summary>スプライトの生成と描画リストへの追加</summary>
		public Sprite AddSprite(string texturePath, int x = 0, int y = 0)
		{
			Sprite sp = Sprite.CreateFromPath(texturePath, x, y);
			// 表示順の設定
			sp.Layer = 0.5f + layerOffset;
			layerOffset += 0.0001f;
			// 描画リストに追加する。
			this.list.Add(sp);
			return sp;
		}
		/// <summary>文字列テクスチャスプライトの生成と描画リストへの追加</summary>
		public NumberLabel AddFontText(string FontName, int Text, int x = 0, int y = 0)
		{
			return AddFontText(FontName, Text.ToString(), x, y);
		}
		/// <summary>文字列テクスチャスプライトの生成と描画リストへの追加</summary>
		public NumberLabel AddFontText(string FontName, string Text, int x = 0, int y = 0)
		{
			NumberLabel w = NumberLabel.CreateLabel(FontName, Text, x, y);
			w.Layer = 0.5f + layerOffset;
			layerOffset += 0.0001f;
			this.list.Add(w);
			return w;
		}

		/// <summary>削除</summary>
		public void Remove(Sprite sp)
		{
			if (sp == null) return;
			sp.visible = false;

			// 描画リストから削除する。
			this.list.Remove(sp);
		}
		/// <summary>テクスチャを指定して一個削除</summary>
		public void RemoveByTexture(string texname)
		{
			// Only sprites with a texture are compared. Returning right after the first removal
			// also avoids changing the list while the foreach is still enumerating it.
			foreach (Sprite sp in this.list)
			{
				if (sp != null && sp.Tex != null)
				{
					if (sp.TexturePath.Equals(texname))
					{
						this.list.Remove(sp); return;
					}
				}
			}
		}
		/// <summary>解放せずクリア</summary>
		public void Clear()
		{
			this.list.Clear();
		}
		/// <summary>解放してクリア</summary>
		public void ClearAndDispose()
		{
			// Each texture that is not already disposed is disposed before the list is emptied.
			// The IsDisposed check stops a texture shared by several sprites from being disposed
			// twice.
			foreach (Sprite sp in this.list)
			{
				if (sp != null && sp.Tex != null && !sp.Tex.IsDisposed)
				{
					sp.Tex.Dispose();
				}
			}
			this.list.Clear();
		}

		/// <summary>名前で検索して初めに見つかったスプライトを返す</summary>
		public Sprite Search(string s)
		{
			foreach (Sprite sp in this.list)
			{
				if (sp.Name.Equals(s))
				{
					return sp;
				}
			}
			return null;
		}
		/// <summary>名前で検索して見つかった数分スプライトを返す</summary>
		public Sprite[] FindAll(string s)
		{
			int count = 0;
			foreach (Sprite sp in this.list) if (sp.Name.Equals(s)) count++;

			// When nothing matches, null is returned rather than an empty array. The first pass
			// counts the matches so the array is sized exactly before the second pass fills it.
			if (count < 1) return null;

			Sprite[] sps = new Sprite[count];

			count = 0;
			foreach (Sprite sp in this.list)
			{
				if (sp.Name.Equals(s))
				{
					sps[count] = sp;
					count++;
				}
			}
			return sps;
		}

		/// <summary>スプライト名を指定して削除</summary>
		/// <param name="s">スプライト名</param>
		public void SearchAndRemove(string s)
		{
			// Matches are only hidden and flagged here. Draw removes flagged sprites afterwards,
			// because removing them inside this foreach would break the enumeration.
			foreach (Sprite sp in this.list)
			{
				if (sp.Name.Equals(s))
				{
					sp.Delete = true;
					sp.visible = false;
				}
			}
		}

		public void Draw()
		{
			Draw(Screens.ScreenManager.GetInstance().SpriteBatch);
		}
		/// <summary>リスト内の全てを描画</summary>
		public void Draw(SpriteBatch spriteBatch)
		{
			if (!Visible) return;

			// 切り替わったフレームか、オブジェクト数に増減があったらソートする
			if (Sprite.LayerDirty || lastCount != this.list.Count)
			{
				// lastCount starts at -1, so the first Draw always sorts.
				lastCount = this.list.Count;
				this.list.Sort(Sprite.CompareLayer);
			}

			Sprite highlighted = null;
			if (App.DEBUG.DebugFlagQ)
			{
				// 最初にタッチするのは後描画のスプライト
				for (int i = list.Count - 1; i >= 0; i--)
				{
					if (list[i].HitTouchPoint(true))
					{
						bool moved = false;
						if (Utility2.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Left))
						{
							moved = true;
							list[i].x--;
						}
						if (Utility2.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Right))
						{
							moved = true;
							list[i].x++;
						}
						if (Utility2.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Up))
						{
							moved = true;
							list[i].y--;
						}
						if (Utility2.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Down))
						{
							moved = true;
							list[i].y++;
						}
						highlighted = list[i];
						if (!moved)
						{
							break;
						}
						Utility2.Log(this.list[i].ToString());
						break;
					}
				}
			}

			if (X != 0 || Y != 0)
			{
				// The list offset is added to each sprite's draw gap just for its draw and then
				// subtracted, so the stored gaps are unchanged afterwards.
				foreach (Sprite sprite in this.list)
				{
					sprite.drawgapx += X;
					sprite.drawgapy += Y;
					sprite.Draw(spriteBatch);
					sprite.drawgapx -= X;
					sprite.drawgapy -= Y;
				}
			}
			else
			{
				// 描画

				foreach (Sprite sp in this.list)
				{
					sp.Draw(spriteBatch);
				}
			}

			if (App.DEBUG.DebugFlagQ && highlighted != null)
			{
				var color = highlighted.GetColor();
				// The highlighted sprite is drawn a second time with a faint red tint whose red
				// value cycles with the system tick count. Its own color is restored afterwards.
				highlighted.SetColor(new Microsoft.Xna.Framework.Color(System.Environment.TickCount % 255, 0, 0, 16));
				highlighted.Draw();
				highlighted.SetColor(color);
			}

			// Walking backward keeps the remaining indices valid while flagged sprites are
			// removed.
			for (int i = list.Count - 1; i >= 0; i--)
			{
				if (list[i].Delete)
				{
					list.Remove(list[i]);
				}
			}
		}

		/// <summary>
		/// 内部のスプライト描画のためのビューを呼び出す。
		/// 二回呼ばないように注意
		/// </summary>
		public static void BeginBatch(SpriteBatch spriteBatch)
		{
			spriteBatch.Begin(SpriteSortMode.Deferred, Microsoft.Xna.Framework.Graphics.BlendState.AlphaBlend, Microsoft.Xna.Framework.Graphics.SamplerState.LinearClamp, Microsoft.Xna.Framework.Graphics.DepthStencilState.None, Microsoft.Xna.Framework.Graphics.RasterizerState.CullNone, null, SpriteList.CreateViewMatrix());
		}

		public static void BeginBatch(SpriteBatch spriteBatch, BlendState bs = null)
		{
			spriteBatch.Begin(SpriteSortMode.Deferred, bs, Microsoft.Xna.Framework.Graphics.SamplerState.LinearClamp, Microsoft.Xna.Framework.Graphics.DepthStencilState.None, Microsoft.Xna.Framework.Graphics.RasterizerState.CullCounterClockwise, null, SpriteList.CreateViewMatrix());
		}
		/// <summary>
		/// ビューの適用を終了する。
		/// </summary>
		public static void EndBatch(SpriteBatch spriteBatch)
		{
			spriteBatch.End();
		}

		public static Microsoft.Xna.Framework.Matrix CreateViewMatrix()
		{
			// Scales both axes by the vertical scale, then moves the origin to the screen centre.
			// With scale 2, point (10, 0) lands at (20 + RealWidth/2, RealHeight/2).
			return Microsoft.Xna.Framework.Matrix.CreateScale((float)ScreenInfo.GetScaleY(), (float)ScreenInfo.GetScaleY(), 1) * Microsoft.Xna.Framework.Matrix.CreateTranslation(ScreenInfo.RealWidth / 2, ScreenInfo.RealHeight / 2, 0);
		}
	}
}
