/*
 * Draws text from a sprite-sheet font in which each character is a named frame. All labels share
 * one static sheet; measuring and drawing both move it through frames with SetFrame, so a frame is
 * read right after it is selected. Width is the sum of each glyph's frame width plus a one-pixel
 * gap, with a space counted as 8 pixels, and height is that of the font's "0" frame. CreateLabel
 * and SetText store the font prefix and text, then measure and update the origin before the label
 * is drawn.
 */
using Microsoft.Xna.Framework.Input;


namespace Engine
{
    /// <summary>
    /// 独自スプライトフォント(nums)に書かれている文字を描画する
    /// </summary>
    public class NumberLabel : Sprite
    {
        #region 固定値群

        /// <summary>
        /// スラッシュ
        /// </summary>
        private const string SlashName = "slash";
        /// <summary>
        /// カンマ
        /// </summary>
        private const string CommaName = "comma";
        /// <summary>
        /// コロン
        /// </summary>
        private const string ColonName = "colon";

        /// <summary>
        /// 行間幅
        /// </summary>
        protected int BaseWidth = 0;
        #endregion
        /// <summary>
        /// フォント画像スプライトシート
        /// </summary>
        public static AnimatedSprite spsheet = null;

        /// <summary>
        /// Null until CreateLabel or SetText assigns it; Draw and MeasureWidth read its length.
        /// </summary>
        protected string Text;
        /// <summary>
        /// Frame-name prefix: the font name followed by an underscore, joined to each glyph name.
        /// </summary>
        protected string Font;

        #region Konstruktor
        public NumberLabel()
        {
            Layer = 0.999f;
            // andoidでなぜかnull参照が残るのでその対策
            if (spsheet != null && spsheet.Tex.IsDisposed)
            {
                // Dropping a sheet whose texture is disposed makes the check below reload it.
                spsheet = null;
            }
            if (spsheet == null)
            {
                spsheet = AnimatedSprite.Create("common/number");
            }
            Font = "bluenum18_";
            Text = null;
        }
        public static NumberLabel CreateLabel(string fnt, string s, int x = 0, int y = 0)
        {
            NumberLabel d = new NumberLabel();
            // A null text becomes empty, so the width measures 0 while the height still comes from
            // the "0" frame.
            if (s == null)
                s = string.Empty;
            d.Text = s;
            d.Font = fnt + "_";
            d.x = x;
            d.y = y;
            d.W = d.GetTexWidth();
            d.H = d.GetTexHeight();
            d.UpdateOrigin();
            return d;
        }
        #endregion

        /// <summary>
        /// Re-measures width and height with the new font and text and updates the origin, so later
        /// draws start at the right place.
        /// </summary>
        public NumberLabel SetText(string font_, string text_)
        {
            this.Font = font_ + "_";
            this.Text = text_;

            W = GetTexWidth();
            H = GetTexHeight();
            UpdateOrigin();
            return this;
        }

        #region 文字列の横の長さを返す
        /// <summary>
        /// 文字列の横の長さを返す
        /// </summary>
        /// <returns></returns>
        public override int GetTexWidth()
        {
            return MeasureWidth();
        }
        #endregion

        #region 文字列の高さを返す
        /// <summary>
        /// 文字列の高さを返す
        /// </summary>
        /// <returns></returns>
        public override int GetTexHeight()
        {
            return MeasureHeight();
        }
        #endregion


        #region Draw
        public override void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch)
        {
            if (!visible)
            {
                return;
            }
            // Glyphs start at the label position minus the origin plus the draw gap and advance to
            // the right.
            float px = x - Origin.X + drawgapx;
            float py = y - Origin.Y + drawgapy;
            // A label marked for deletion also marks the shared sheet.
            if (Delete)
            {
                spsheet.Delete = Delete;
            }

            // 画像スプライトで文字列を描画する
            string imgname;
            for (int i = 0; i < Text.Length; i++)
            {
                // A space has no glyph frame and only advances 8 pixels, matching MeasureWidth.
                if (Text[i] == ' ')
                {
                    px += 8;
                    continue;
                }
                // '/', ',' and ':' map to named frames; any other character is its own frame name,
                // e.g. font "bluenum18" and '7' select frame "bluenum18_7".
                if (Text[i] == '/')
                {
                    imgname = SlashName;
                }
                else if (Text[i] == ',')
                {
                    imgname = CommaName;
                }
                else if (Text[i] == ':')
                {
                    imgname = ColonName;
                }
                else
                {
                    imgname = Text[i].ToString();
                }
                spsheet.SetFrame(Font + imgname);
                spsheet.x = px;
                spsheet.y = py;
                spsheet.Layer = Layer;
                spsheet.color = color;
                spsheet.Draw(spriteBatch);
                // Advance by this glyph's frame width plus one pixel, e.g. glyphs 10 and 12 wide
                // put the third glyph 23 pixels right of the start.
                px += spsheet.W + 1;
            }

        }
        #endregion

        #region 文章列の横幅を測定する
        /// <summary>
        /// 文章列の横幅
        /// </summary>
        private int MeasureWidth()
        {
            // Uses the same spacing as Draw so the measured width matches what is drawn, e.g. "1
            // 2" with 10-pixel glyphs measures 11 + 8 + 11 = 30.
            int sum = 0;
            string imgname;
            for (int i = 0; i < Text.Length; i++)
            {
                if (Text[i] == ' ')
                {
                    sum += 8;
                    continue;
                }
                if (Text[i] == '/')
                {
                    imgname = SlashName;
                }
                else if (Text[i] == ',')
                {
                    imgname = CommaName;
                }
                else if (Text[i] == ':')
                {
                    imgname = ColonName;
                }
                else
                {
                    imgname = Text[i].ToString();
                }
                spsheet.SetFrame(Font + imgname);
                sum += spsheet.W + 1;
            }
            return sum;
        }
        #endregion
        #region 文章列の高さ
        /// <summary>
        /// 文章列の高さ
        /// </summary>
        /// <returns></returns>
        private int MeasureHeight()
        {
            // Every glyph is taken to be as tall as the "0" frame.
            spsheet.SetFrame(Font + "0");
            return spsheet.H;
        }
        #endregion
    }
}
