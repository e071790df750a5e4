/*
 * Draws a bar with two fill levels, stacked as background, rear fill, front fill and frame, all
 * placed from this sprite's position on every draw. SetGauges stores both levels clamped to 0..1,
 * and Draw rebuilds both fill widths from them each frame, so the levels can change between frames
 * with no other call.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Engine
{
	/// <summary>
	/// 待機メーターとして使用
	/// </summary>
	internal class DoubleGaugeBar : Sprite
	{
		private readonly Sprite background;
		private readonly Sprite frame;
		private readonly Sprite gaugeSprite;
		private readonly Sprite gaugeBackSprite;

		public static DoubleGaugeBar Create(string bgtex, string frametex, string gaugetex, string gaugetex2)
		{
			return new DoubleGaugeBar(bgtex, frametex, gaugetex, gaugetex2);
		}
		private double gauge = 0.5;
        private double gauge2 = 0.5;
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="bgtex">背景テクスチャファイル名</param>
		/// <param name="frametex">枠テクスチャファイル名</param>
		/// <param name="gaugetex">ゲージテクスチャファイル名</param>
		/// <param name="gaugetex2">ゲージの背景テクスチャファイル名</param>
		public DoubleGaugeBar(string bgtex, string frametex, string gaugetex, string gaugetex2)
		{
			background = Sprite.CreateFromPath(bgtex, 0, 0);
			frame = Sprite.CreateFromPath(frametex, 0, 0);
			gaugeSprite = Sprite.CreateFromPath(gaugetex, 0, 0);
			gaugeBackSprite = Sprite.CreateFromPath(gaugetex2, 0, 0);
		}
		/// <summary>ゲージの設定</summary>
		public DoubleGaugeBar SetGauges(double gauge, double gauge2)
		{
			// Both levels are clamped the same way: 1.4 becomes 1 and -0.2 becomes 0. The method
			// returns this, so calls can be chained.
			if (gauge > 1D) gauge = 1D;
			if (gauge < 0D) gauge = 0;
			this.gauge = gauge;

            if (gauge2 > 1D) gauge2 = 1D;
            if (gauge2 < 0D) gauge2 = 0D;
            this.gauge2 = gauge2;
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
			background.Move(this).SetPosition(this.x, this.y);
			// 枠の設定
			frame.Move(background);
			// ゲージの設定
			gaugeSprite.Move(background);
			gaugeBackSprite.Move(background);

            // Anchoring at the middle left makes a smaller width shorten the fill from the right.
            // The sprite then moves left by half the full texture width. With a 200-wide texture
            // and gauge2 at 0.3, W is 60 and the shift is 100.
            gaugeBackSprite.SetOrigin(Anchor.MiddleLeft);
            // 長さ調節
            gaugeBackSprite.W = (int)(gaugeBackSprite.GetTexWidth() * this.gauge2);
            gaugeBackSprite.Move(gaugeBackSprite.GetTexWidth() / -2f, 0);

            // ゲージの設定
            gaugeSprite.SetOrigin(Anchor.MiddleLeft);
            
			// 長さ調節
			gaugeSprite.W = (int)(gaugeSprite.GetTexWidth() * this.gauge);
			gaugeSprite.Move(gaugeSprite.GetTexWidth() / -2f, 0);

			// 描画
			background.drawgapx = drawgapx;
			background.drawgapy = drawgapy;
			background.Draw(spriteBatch);
			gaugeBackSprite.drawgapx = drawgapx;
			gaugeBackSprite.drawgapy = drawgapy;
			gaugeBackSprite.Draw(spriteBatch);
			gaugeSprite.drawgapx = drawgapx;
			gaugeSprite.drawgapy = drawgapy;
			gaugeSprite.Draw(spriteBatch);
			frame.drawgapx = drawgapx;
			frame.drawgapy = drawgapy;
			frame.Draw(spriteBatch);
		}
	}
}
