/*
 * Draws a single-level bar from a background, a fill and a frame, placed from this sprite's x and
 * y on each draw. SetGauge stores the level clamped to 0..1, and Draw turns it into the fill's
 * width.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Engine
{
	/// <summary>
	/// EXPゲージとして使用
	/// </summary>
	public class GaugeBar : Sprite
	{
		private readonly Sprite background;
		private readonly Sprite frame;
		private readonly Sprite gaugeSprite;

		public static GaugeBar Create(string bgtex, string frametex, string gaugetex)
		{
			return new GaugeBar(bgtex, frametex, gaugetex);
		}

		private double gauge = 0.5;

		public GaugeBar(string bgtex, string frametex, string gaugetex)
		{
			this.background = Sprite.CreateFromPath(bgtex, 0, 0);
			this.frame = Sprite.CreateFromPath(frametex, 0, 0);
			this.gaugeSprite = Sprite.CreateFromPath(gaugetex, 0, 0);
		}

		public GaugeBar SetGauge(double gauge)
		{
			if (gauge > 1D)
			{
				gauge = 1D;
			}
			if (gauge < 0D)
			{
				gauge = 0;
			}
			this.gauge = gauge;
			return this;
		}

		public double GetGauge()
		{
			return gauge;
		}

		/// <summary>描画</summary>
		public override void Draw(SpriteBatch spriteBatch)
		{
			if (!visible) return;

			// 背景の設定
			this.background.Move(this).SetPosition(this.x, this.y);

			// 枠の設定
			this.frame.Move(this.background);

			// ゲージの設定
			this.gaugeSprite.Move(this.background);
			// With a 200-pixel texture and a level of 0.25, W becomes 50 and the fill shifts 100
			// to the left. The fill grows rightward from the middle-left anchor.
			this.gaugeSprite.SetOrigin(Anchor.MiddleLeft);

			// 長さ調節
			gaugeSprite.W = (int)(gaugeSprite.GetTexWidth() * this.gauge);
			gaugeSprite.Move(gaugeSprite.GetTexWidth() / -2, 0);
			
			// 描画
			background.drawgapx = drawgapx;
			background.drawgapy = drawgapy;
			background.Draw(spriteBatch);
			gaugeSprite.drawgapx = drawgapx;
			gaugeSprite.drawgapy = drawgapy;
			gaugeSprite.Draw(spriteBatch);
			// The frame is drawn last so that it overlays the fill.
			frame.drawgapx = drawgapx;
			frame.drawgapy = drawgapy;
			frame.Draw(spriteBatch);
		}
	}
}
