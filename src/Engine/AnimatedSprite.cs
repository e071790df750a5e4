using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine
{
    /// <summary>
    /// A sprite over a sheet of named frames. Frame f of sheet s is the image "s/f" (the sheet's
    /// own image when f is null or empty), found the way Sprite.CreateFromPath finds images: the
    /// atlas map (pac.map) first, then a file of its own; a frame found in neither shows "blank".
    /// An animation or motion m is the frames m_00, m_01, ... that the atlas holds, or the single
    /// frame m when it holds none.
    /// </summary>
    public class AnimatedSprite : Sprite
    {
        /// <summary>
        /// Animations advance only while this is true (false while a scene is paused).
        /// </summary>
        public static bool AnimationEnabled = true;

        protected float scalew = 1;
        protected float scaleh = 1;

        private struct Frame
        {
            public Texture2D Tex;
            public Rectangle Rect;
        }

        private static readonly Dictionary<string, Frame> Frames = new Dictionary<string, Frame>();
        private static readonly Dictionary<string, AnimatedSprite> Sheets = new Dictionary<string, AnimatedSprite>();

        private string sheet = string.Empty;
        private Rectangle src = Rectangle.Empty;

        private List<string> anime;
        private bool animeLoop;
        private float animePos;
        private float speed = 1;

        private bool pool;
        private int poolX, poolY, poolW, poolH;

        protected AnimatedSprite()
        {
        }

        #region Sheets
        public static AnimatedSprite Create(string sheet)
        {
            AnimatedSprite s = new AnimatedSprite();
            s.sheet = sheet;
            s.SetFrame(null);
            // Frames are placed by their top-left corner, as NumberLabel lays glyphs out.
            s.SetOriginFraction(-0.5f, -0.5f);
            return s;
        }

        public static AnimatedSprite Cache(string sheet)
        {
            AnimatedSprite s;
            if (!Sheets.TryGetValue(sheet, out s))
            {
                s = new AnimatedSprite();
                s.sheet = sheet;
                Sheets[sheet] = s;
            }
            return s;
        }

        /// <summary>
        /// The sprites that Sprite(frame) makes from this handle are placed at x,y and sized w,h.
        /// </summary>
        public static AnimatedSprite Pool(string sheet, int x, int y, int w, int h)
        {
            AnimatedSprite s = new AnimatedSprite();
            s.sheet = sheet;
            s.pool = true;
            s.poolX = x;
            s.poolY = y;
            s.poolW = w;
            s.poolH = h;
            return s;
        }

        public static Sprite CreatePacked(string pack, Rectangle r)
        {
            AnimatedSprite s = new AnimatedSprite();
            s.LoadTexture(pack);
            s.Show(s.Tex, r);
            return s;
        }

        /// <summary>
        /// True when the atlas holds this frame of the sheet.
        /// </summary>
        public bool isTexture(string frame)
        {
            return FindRect(PathOf(frame)).PackIndex >= 0;
        }

        public AnimatedSprite UseTexture(string frame)
        {
            AnimatedSprite s = new AnimatedSprite();
            s.sheet = sheet;
            s.SetFrame(frame);
            return s;
        }

        public Sprite Sprite(string frame)
        {
            AnimatedSprite s = UseTexture(frame);
            if (pool)
            {
                s.SetPosition(poolX, poolY).SetSize(poolW, poolH);
            }
            return s;
        }
        #endregion

        #region Frames
        public void SetFrame(string frame)
        {
            Frame f = FindFrame(PathOf(frame));
            Show(f.Tex, f.Rect);
        }

        public void SetRect(cRect r)
        {
            LoadTexture("pac" + r.PackIndex.ToString("D2"));
            Show(Tex, new Rectangle(r.X, r.Y, r.Width, r.Height));
        }

        public void SetTexture(string path)
        {
            LoadTexture(path);
            src = Rectangle.Empty;
        }

        protected void LoadAnimation(string image)
        {
            sheet = image;
            SetFrame(null);
        }

        private string PathOf(string frame)
        {
            return string.IsNullOrEmpty(frame) ? sheet : sheet + "/" + frame;
        }

        private static Frame FindFrame(string path)
        {
            Frame f;
            if (!Frames.TryGetValue(path, out f) || f.Tex.IsDisposed)
            {
                AnimatedSprite loader = new AnimatedSprite();
                cRect r = FindRect(path);
                if (r.PackIndex >= 0)
                {
                    loader.LoadTexture("pac" + r.PackIndex.ToString("D2"));
                    f.Rect = new Rectangle(r.X, r.Y, r.Width, r.Height);
                }
                else
                {
                    // A missing image loads as "blank".
                    loader.LoadTexture(path);
                    f.Rect = new Rectangle(0, 0, loader.Tex.Width, loader.Tex.Height);
                }
                f.Tex = loader.Tex;
                Frames[path] = f;
            }
            return f;
        }

        /// <summary>
        /// Shows part r of texture t at the size of r.
        /// </summary>
        private void Show(Texture2D t, Rectangle r)
        {
            Tex = t;
            src = r;
            W = r.Width;
            H = r.Height;
            UpdateOrigin();
        }
        #endregion

        #region Animation
        /// <summary>
        /// Plays the animation once; the sprite is then deleted.
        /// </summary>
        public AnimatedSprite SetAnimation(string name)
        {
            Play(name, false);
            return this;
        }

        /// <summary>
        /// Plays the motion over and over.
        /// </summary>
        public void PlayMotion(string motion)
        {
            Play(motion, true);
        }

        /// <summary>
        /// Frames advanced per draw; 0.5 shows each frame for two draws.
        /// </summary>
        public AnimatedSprite SetSpeed(float s)
        {
            speed = s;
            return this;
        }

        private void Play(string name, bool loop)
        {
            anime = new List<string>();
            while (isTexture(name + "_" + anime.Count.ToString("D2")))
            {
                anime.Add(name + "_" + anime.Count.ToString("D2"));
            }
            if (anime.Count == 0)
            {
                anime.Add(name);
            }
            animeLoop = loop;
            animePos = 0;
            SetFrame(anime[0]);
        }

        /// <summary>
        /// Moves on by speed frames; the size stays, so a scale set on the sprite is kept.
        /// </summary>
        private void Advance()
        {
            animePos += speed;
            if (animePos >= anime.Count)
            {
                if (!animeLoop)
                {
                    anime = null;
                    Delete = true;
                    return;
                }
                animePos %= anime.Count;
            }
            Frame f = FindFrame(PathOf(anime[(int)animePos]));
            tex = f.Tex;
            src = f.Rect;
        }
        #endregion

        #region Overrides
        public override Rectangle GetSourceRect()
        {
            return src.IsEmpty ? base.GetSourceRect() : src;
        }

        public override int GetTexWidth()
        {
            return GetSourceRect().Width;
        }

        public override int GetTexHeight()
        {
            return GetSourceRect().Height;
        }

        /// <summary>
        /// Scale is relative to the frame, not to the whole sheet texture.
        /// </summary>
        public override Sprite SetScale(float w, float h)
        {
            W = (int)(w * GetTexWidth());
            H = (int)(h * GetTexHeight());
            UpdateOrigin();
            return this;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            if (anime != null && AnimationEnabled)
            {
                Advance();
            }
        }
        #endregion
    }
}
