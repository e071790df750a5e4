/*
 * Draws a window of any size from one texture cut into a 3x3 grid: corners keep their native size,
 * edges stretch along one axis and the center fills what is left. CreateWindow loads the texture,
 * fixes the window size and sets a zero origin fraction. The rotation and scale overrides leave
 * the sprite unchanged, so the nine slices stay aligned. Draw works out the top-left corner from
 * position, draw gap and origin fraction, then issues nine clipped draws through DrawPart.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine
{
    /// <summary>
    /// 画像を9分割して任意の大きさのウィンドウを描画する
    /// </summary>
    public class NineSliceWindow : Sprite
    {
        /// <summary>
        /// Target window size in pixels; CreateWindow also copies it into W and H.
        /// </summary>
        protected int WindowWidth;
        protected int WindowHeight;

        #region コンストラクタ
        public static NineSliceWindow CreateWindow(string s, int windowWidth, int windowHeight)
        {
            NineSliceWindow d = new NineSliceWindow();
            d.LoadTexture(s);
            d.WindowWidth = d.W = windowWidth;
            d.WindowHeight = d.H = windowHeight;
            d.SetOriginFraction(0f, 0f);
            return d;
        }
        #endregion

        /// <summary>
        /// Stores only the fractions and does nothing else before returning.
        /// </summary>
        public override Sprite SetOriginFraction(float x, float y)
        {
            OriginFractionX = x;
            OriginFractionY = y;
            return this;
        }

        /// <summary>
        /// 回転は行わない
        /// </summary>
        public override Sprite SetRotationDegrees(float d)
        {
            return this;
        }

        /// <summary>
        /// 拡大縮小は行わない
        /// </summary>
        public override Sprite SetScale(float s)
        {
            return this;
        }

        #region Draw
        public override void Draw(SpriteBatch spriteBatch)
        {
            if (!visible)
            {
                return;
            }
            // Each slice is a third of the texture, e.g. a 48x48 texture gives 16x16 slices; for a
            // window narrower or shorter than two slices, innerW or innerH below is negative.
            int partW = Tex.Width / 3;
            int partH = Tex.Height / 3;
            int baseX = (int)x + drawgapx;
            int baseY = (int)y + drawgapy;
            float fracX = OriginFractionX + 0.5f;
            float fracY = OriginFractionY + 0.5f;
            // With origin fraction 0 the fractions become 0.5, so left = baseX + (Tex.Width -
            // WindowWidth) / 2, e.g. baseX 100, texture 48 and window 200 give 100 + 24 - 100 =
            // 24.
            int left = (int)(baseX + Tex.Width * fracX - WindowWidth * fracX - Tex.Width * OriginFractionX);
            int top = (int)(baseY + Tex.Height * fracY - WindowHeight * fracY - Tex.Height * OriginFractionY);
            // right and bottom are where the far corner slices start, so those corners end flush
            // with the window's far edges.
            int right = left + WindowWidth - partW;
            int bottom = top + WindowHeight - partH;
            int innerW = WindowWidth - partW * 2;
            int innerH = WindowHeight - partH * 2;

            Color drawColor = color;
            if (IsButton && IsTouched())
            {
                // While a button is touched, every channel including alpha is halved, e.g. 255
                // becomes 127.
                drawColor = new Color(color.R >> 1, color.G >> 1, color.B >> 1, color.A >> 1);
            }

            // 四隅
            DrawPart(spriteBatch, new Rectangle(left, top, partW, partH), new Rectangle(0, 0, partW, partH), drawColor);
            DrawPart(spriteBatch, new Rectangle(left, bottom, partW, partH), new Rectangle(0, partH * 2, partW, partH), drawColor);
            DrawPart(spriteBatch, new Rectangle(right, top, partW, partH), new Rectangle(partW * 2, 0, partW, partH), drawColor);
            DrawPart(spriteBatch, new Rectangle(right, bottom, partW, partH), new Rectangle(partW * 2, partH * 2, partW, partH), drawColor);
            // 上下の辺
            DrawPart(spriteBatch, new Rectangle(left + partW, top, innerW, partH), new Rectangle(partW, 0, partW, partH), drawColor);
            DrawPart(spriteBatch, new Rectangle(left + partW, bottom, innerW, partH), new Rectangle(partW, partH * 2, partW, partH), drawColor);
            // 左右の辺
            DrawPart(spriteBatch, new Rectangle(left, top + partH, partW, innerH), new Rectangle(0, partH, partW, partH), drawColor);
            DrawPart(spriteBatch, new Rectangle(right, top + partH, partW, innerH), new Rectangle(partW * 2, partH, partW, partH), drawColor);
            // 中央
            DrawPart(spriteBatch, new Rectangle(left + partW, top + partH, innerW, innerH), new Rectangle(partW, partH, partW, partH), drawColor);
        }

        /// <summary>
        /// 分割した一片を描画する
        /// </summary>
        private void DrawPart(SpriteBatch spriteBatch, Rectangle dest, Rectangle src, Color drawColor)
        {
            // The source rectangle picks the slice and the destination stretches it; rotation,
            // origin and layer come from the sprite.
            Sprite.DrawClipped(spriteBatch, Tex, dest, src, drawColor, radian, Origin, SpriteEffects.None, Layer, true, true);
        }
        #endregion
    }
}
