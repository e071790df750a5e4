/*
 * A sprite that draws a string with the screen manager's shared SpriteFont and keeps W and H equal
 * to the measured text size. Setting Text blanks double-byte text outside the Japanese
 * environment, measures it and, in non-product builds, swaps characters the font lacks for '*'.
 * SetSize and SetScale reduce a target size to one uniform scale, the mean of the two axis
 * factors, which the measurements and Draw then use. Measuring and drawing swallow exceptions, and
 * measuring falls back to 45 pixels.
 */
using System;
using System.Linq;

using Screens;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Engine
{
    public class TextLabel : Sprite
    {
        // ================================================================================
        // 変数群
        // ================================================================================
        #region Text
        protected string text;
        public string Text
        {
            get { return text; }
            set { 
                text = value;
                // Outside the Japanese environment a string with any double-byte character is
                // blanked whole, so W and H are then measured from empty text.
                if (!Environment.IsJapanese() && TextManager.ContainsDoubleByte(text))
                {
                    text = String.Empty;
                }
                // Only a null assignment reaches this branch, giving a zero size.
                if (text == null)
                {
                    W = 0;
                    H = 0;
                }
                else
                {
                    // Measured before the '*' swap and without the scale, so W and H reflect the
                    // text as given at scale 1.
                    W = MeasureTextWidth(text);
                    H = MeasureTextHeight(text);

                    if (GameConfig.BUILD != GameConfig.BuildKind.PRODUCT)
                    {
                        // 本番版以外では未定義の文字を*に置換する
                        text = ReplaceUndefinedChars(text, '*');
                    }
                }
                // The origin is refreshed after every assignment, including the blanked and null
                // cases.
                UpdateOrigin();
                
            }
        }
        #endregion

        /// <summary>
        /// Uniform scale factor; 1 until SetSize or SetScale changes it.
        /// </summary>
        protected float scale = 1f;

        // ================================================================================
        // コンストラクタ
        // ================================================================================
        #region コンストラクタ
        private TextLabel() { }

        /// <summary>
        /// Labels are built only through this factory, which turns null into empty text before
        /// going through the Text setter.
        /// </summary>
        public static TextLabel Create(string s, int x = 0, int y = 0)
        {
            TextLabel d = new TextLabel();
            if (s == null)
            {
                s = String.Empty;
            }
            d.Text = s;
            d.x = x;
            d.y = y;
            return d;
        }
        #endregion

        #region フォント未定義の文字を変換する
        /// <summary>
        /// フォントファイルに定義されていない文字を変換する
        /// (デバッグビルドのみ）
        /// </summary>
        /// <param name="text">テキスト</param>
        /// <param name="newchar">変換した文字に置き換える全角の半角文字</param>
        /// <returns></returns>
        private static String ReplaceUndefinedChars(String text, char newchar)
        {
            // string.Replace swaps every occurrence of a missing character at once, so its later
            // repeats are already '*' when the loop reaches them; line breaks and tabs are kept.
            // An exception returns the text as far as it was processed.
            try
            {
                for (int i = 0; i < text.Length; i++)
                {
                    if (!ScreenManager.GetInstance().Font.Characters.Contains(text[i])
                        && text[i] != '\r' && text[i] != '\n' && text[i] != '\t'
                        )
                    {
                        text = text.Replace(text[i], newchar);
                    }
                }
            }
            catch (Exception)
            {
            }
            return text;
        }
        #endregion

        # region SetText
        /// <summary>
        /// Goes through the Text setter, so filtering, measuring and the origin update all apply.
        /// </summary>
        public virtual TextLabel SetText(string s)
        {
            if (text == null)
                text = String.Empty;
            Text = s; ;
            return this;
        }
        #endregion

        public override Sprite SetSize(int w,int h)
        {
            if (text == null)
                text = String.Empty;
            this.W = MeasureTextWidth(text);
            this.H = MeasureTextHeight(text);
            // The scale comes from the target size, e.g. 100x20 text with target 200x60 gives
            // factors 2 and 3 and scale 2.5, so the label becomes 250x50 rather than the exact
            // size asked for.
            SetScale((float)w / W, (float)h / H);
            return this;
        }

        public override Sprite SetScale(float w,float h)
        {
            if (text == null)
                text = String.Empty;
            // Averaging keeps the text undistorted, since DrawString gets a single scale value.
            this.scale = ((w + h) / 2);
            this.W = (int)(MeasureTextWidth(text) * scale);
            this.H = (int)(MeasureTextHeight(text) * scale);
            return this;
        }

        #region GetTexWidth()
        public override int GetTexWidth()
        {
            if (text == null)
                text = String.Empty;
            // Scaled width, truncated toward zero.
            return (int)(MeasureTextWidth(text) * scale);
        }
        #endregion
        #region GetTexHeight()
        public override int GetTexHeight()
        {
            if (text == null)
                text = String.Empty;
            return (int)(MeasureTextHeight(text) * scale);
        }
        #endregion

        #region MeasureTextWidth(string text)
        private static int MeasureTextWidth(string text)
        {
            try
            {
                if (text == null)
                {
                    text = String.Empty;
                }
                return (int)ScreenManager.GetInstance().Font.MeasureString(text).X;
            }
            catch (Exception)
            {
                // When measuring throws, e.g. before a font exists, a fixed 45 pixels is reported.
                return 45;
            }
            
        }
        #endregion
        #region MeasureTextHeight(string text)
        private static int MeasureTextHeight(string text)
        {
            try
            {
                if (text == null)
                {
                    text = String.Empty;
                }
                return (int)ScreenManager.GetInstance().Font.MeasureString(text).Y;
            }
            catch (Exception)
            {
                return 45;
            }
        }
        #endregion


        #region Draw
        public override void Draw(SpriteBatch spriteBatch)
        {
            if (text == null)
                text = string.Empty;
            if (!visible)
            {
                return;
            }
            try
            {
                int tx = MeasureTextWidth(text);
                int ty = MeasureTextHeight(Text);

                Color drawColor = color;
                if (IsButton && IsTouched())
                {
                    // Touched buttons are drawn with every channel, alpha included, halved.
                    drawColor = new Color(color.R >> 1, color.G >> 1, color.B >> 1, color.A >> 1);
                }
                // Draw depth is a tenth of Layer, e.g. Layer 0.999 draws at about 0.0999.
                float dl = Layer * 0.1f;
                if (dl < 0)
                {
                    Layer = 0;
                }
                if (dl > 1)
                {
                    Layer = 1;
                }
                // Drawn at the position plus the draw gap, rotated about Origin and uniformly
                // scaled; an exception skips the draw for this frame.
                spriteBatch.DrawString(ScreenManager.GetInstance().Font, Text,
                    new Vector2(x + drawgapx, y + drawgapy),
                    drawColor,
                    (float)radian,
                    Origin,
                    scale,
                    SpriteEffects.None,
                    dl
                );
            }
            catch (Exception)
            {
            }

        }
        #endregion

    }
}
