/*
 * Sprite is a positioned, sized, tinted texture. Its x and y mark its centre, on a screen whose
 * origin is the middle of a ScreenInfo.BaseWidth by BaseHeight area. A texture comes from a URL,
 * from a sheet region listed in an atlas file read by LoadAtlas, or from a file path through
 * LoadTexture. LoadTexture stores file textures in two static caches shared by all sprites: a
 * strong one, and a weak one that OnResume, PruneDeadCache and ReleaseCached work over. Chained
 * setters change position, size, origin, rotation, color, flip and layer, and the hit tests build
 * centred rectangles for Collision.RectanglesCollide. A Draw call with a visible texture first
 * follows any parent set by SetParent, darkens a touched button, and then hands off to
 * DrawClipped, which skips off-screen rectangles, applies the global color override and scales the
 * layer into a SpriteBatch depth.
 */
#region using

using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

#endregion;

namespace Engine
{
    public class Sprite
    {
        /// <summary>
        /// Named float constants; HalfValue is the default layer of every new sprite.
        /// </summary>
        public const float ZeroValue = 0.0f;
        public const float OneValue = 1.0f;
        public const float HalfValue = 0.5f;

        /// <summary>
        /// x and y are the sprite's centre, since GetLeft and GetTop subtract half the size from
        /// them. They are measured from the middle of the base screen, and y grows downward, as
        /// MoveToTop gives a negative y.
        /// </summary>
        public float x = 0;
        public float y = 0;
        /// <summary>
        /// Display size in pixels, kept apart from the texture size. The Tex setter resets it to
        /// the texture size, SetSize and SetScale change it, and it drives the destination
        /// rectangle, the origin and every hit box.
        /// </summary>
        int w;
        int h;
        /// <summary>
        /// Origin as a fraction measured from the centre: 0 is the centre, -0.5 the left or top
        /// edge and 0.5 the right or bottom edge. UpdateOrigin turns it into pixels.
        /// </summary>
        protected float OriginFractionX;
        protected float OriginFractionY;
        protected float radian = 0;

        /// <summary>
        /// Pixel offset added to the drawn position and to the box tested in IsTouched, but not to
        /// Hit, HitColumn, HitRow or the other hit tests.
        /// </summary>
        public int drawgapx = 0;
        public int drawgapy = 0;

        /// <summary>
        /// Tracking copies this from the parent; nothing else in this class reads it.
        /// </summary>
        public bool Delete = false;

        /// <summary>
        /// When true, Draw darkens the sprite while IsTouched reports a touch. The Hit overloads
        /// that take a touch point set it as a side effect.
        /// </summary>
        public bool IsButton = false;

        /// <summary>
        /// Set by SetParent. When not null, Tracking copies position, Delete and flip from it
        /// before each draw.
        /// </summary>
        protected Sprite Parent = null;
        protected int ParentOffsetX = 0;
        protected int ParentOffsetY = 0;

        /// <summary>
        /// Color that replaces every sprite's color in DrawClipped while useColorOverride is set.
        /// </summary>
        private static Color whitecolor;

        public int W
        {
            get { return w; }
            set { w = value; }
        }
        public int H
        {
            get { return h; }
            set { h = value; }
        }

        public Color color = Color.White;
        public bool visible = true;

        public string Name = string.Empty;

        float layer = HalfValue;

        /// <summary>
        /// Changing the layer here or through SetLayer raises the static LayerDirty flag; nothing
        /// in this class clears it.
        /// </summary>
        public float Layer
        {
            get { return layer; }
            set
            {
                layer = value;
                LayerDirty = true;
            }
        }

        /// <summary>
        /// The pivot in display pixels. A value set here is overwritten by the next UpdateOrigin
        /// call, which comes from the Tex setter, SetSize, SetScale or SetOriginFraction.
        /// </summary>
        public Vector2 Origin
        {
            get { return origin; }
            set { origin = value; }
        }

        /// <summary>
        /// 本ゲームのテクスチャのみを扱う
        /// 弱参照で保持
        /// </summary>
        protected static readonly Dictionary<string, WeakReference> WeakTextureCache = new Dictionary<string, WeakReference>();

        /// <summary>
        /// 本ゲームのテクスチャのみを扱う
        /// ずっと常駐
        /// </summary>
        protected static readonly Dictionary<string, Texture2D> TextureCache = new Dictionary<string, Texture2D>();

        /// <summary>
        /// Assigning this public field skips the Tex setter, so W, H and the origin stay as they
        /// were.
        /// </summary>
        public Texture2D tex;
        public Texture2D Tex
        {
            get { return tex; }
            set
            {
                // A non-null texture resets the display size to the texture's own size and
                // recomputes the pixel origin from the stored fractions. Null leaves the size and
                // origin untouched.
                tex = value;
                if (tex == null) return;
                this.w = tex.Width;
                this.h = tex.Height;
                UpdateOrigin();
            }
        }

        private Vector2 origin = new Vector2();

        protected SpriteEffects flip;

        /// <summary>
        /// Static, so a layer change on any sprite raises it for all of them.
        /// </summary>
        public static bool LayerDirty = false;


        /// <summary>
        /// Holds the lowercased normalized path, or "blank" after a failed load. ToString and
        /// CompareName use it. It stays empty for FromTexture sprites and for URL loads that
        /// succeed.
        /// </summary>
        public string TexturePath = string.Empty;

        /// <summary>
        /// Code outside Sprite and its subclasses gets instances through FromTexture and
        /// CreateFromPath.
        /// </summary>
        protected Sprite()
        {

        }

        /// <summary>
        /// Maps an atlas path with forward slashes to its sheet region. It stays null until
        /// LoadAtlas succeeds far enough to create it, and while it is null CreateFromPath skips
        /// the atlas lookup.
        /// </summary>
        protected static Dictionary<string, cRect> AtlasRects = null;

        /// <summary>
        /// One atlas entry. FindRect returns PackIndex -1 to mark a path that is not in the atlas.
        /// </summary>
        public struct cRect
        {
            public int PackIndex;
            public int X;
            public int Y;
            public int Width;
            public int Height;
        }

        /// <summary>
        /// パック画像の座標を保存したファイルをよむ
        /// </summary>
        /// <param name="filename"></param>
        public static void LoadAtlas(string filename)
        {
            // Any exception, such as an unreadable file or a number that will not parse, silently
            // ends loading. If ReadLines throws, AtlasRects keeps its previous value; if a later
            // line fails to parse, the entries from earlier lines remain and the rest are lost.
            try
            {
                var str = FileStore.ReadLines(filename);
                AtlasRects = new Dictionary<string, cRect>();
                foreach (var line in str)
                {
                    // Each line is expected as path,pack,x,y,width,height. Extra columns are
                    // ignored and lines with fewer than six are skipped. Numbers are parsed as
                    // short, so any value outside -32768..32767 throws and stops the load.
                    var itemstr = line.Split(new[] { ',' });
                    if (itemstr != null && itemstr.Length >= 6)
                    {
                        var item = new cRect();
                        item.PackIndex = short.Parse(itemstr[1]);
                        item.X = short.Parse(itemstr[2]);
                        item.Y = short.Parse(itemstr[3]);
                        item.Width = short.Parse(itemstr[4]);
                        item.Height = short.Parse(itemstr[5]);
                        // Keys get forward slashes but are not passed through NormalizePath.
                        // FindRect normalizes only the query, so a lookup hits only when the
                        // normalized path equals this key exactly. A later duplicate line
                        // overwrites an earlier one.
                        var path = itemstr[0].Replace("\\", "/");
                        AtlasRects[path] = item;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Texture2DからSpriteを作る
        /// </summary>
        /// <param name="t"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static Sprite FromTexture(Texture2D t, int x = 0, int y = 0)
        {
            // The object initializer runs the Tex setter, so size and origin come from t. A null t
            // leaves w and h at 0.
            return new Sprite { Tex = t, x = x, y = y };
        }

        public static Sprite CreateFromPath(string path, int x = 0, int y = 0)
        {
            // Any path containing "http" anywhere skips normalization and the atlas, and
            // LoadTexture then downloads it.
            if (path.IndexOf("http") < 0)
            {
                //拡張子付きで扱う
                path = FileStore.NormalizePath(path);
                if (AtlasRects != null)
                {
                    // An atlas hit returns an AnimatedSprite cut from the packed sheet instead of
                    // a plain Sprite loaded from its own file.
                    var item = FindRect(path);
                    if (item.PackIndex >= 0)
                    {
                        // A packed sprite is named "pac" plus a two-digit sheet index, e.g.
                        // PackIndex 3 gives "pac03".
                        return AnimatedSprite.CreatePacked("pac" + item.PackIndex.ToString("D2"), new Rectangle(item.X, item.Y, item.Width, item.Height)).SetPosition(x, y);
                    }
                }
            }
            // Path not in the atlas, or no atlas loaded: load the file through the caches, with
            // the "blank" fallback inside LoadTexture.
            var s = new Sprite();
            s.LoadTexture(path);
            s.x = x;
            s.y = y;
            return s;
        }

        public static cRect FindRect(string path)
        {
            // Normalizes again so callers can pass a raw path. A miss returns PackIndex -1 with a
            // zero rectangle, which CreateFromPath tests with PackIndex >= 0.
            path = FileStore.NormalizePath(path);
            if (AtlasRects != null && AtlasRects.ContainsKey(path))
            {
                return AtlasRects[path];
            }
            return new cRect { PackIndex = -1 };
        }

        /// <summary>
        /// Reloads the pixels of every live weakly cached texture into the same Texture2D object.
        /// Because the object is not replaced, every sprite holding that reference draws the
        /// reloaded image. A stream is opened for each key, including keys whose texture has been
        /// collected.
        /// </summary>
        public static void OnResume()
        {
            foreach (var key in WeakTextureCache.Keys)
            {
                using (var st = FileStore.OpenStream(key, FileStore.FileSearchMode.Image))
                {
                    if (WeakTextureCache[key].Target != null)
                        (WeakTextureCache[key].Target as Texture2D).ReloadFromStreamForPNGNonPremultipliedAlpha(st);
                }
            }
        }

        /// <summary>
        /// Tries sources in this order: the URL branch, the permanent cache, the weak cache, then
        /// the file itself.
        /// </summary>
        public void LoadTexture(string path)
        {
            if (path.IndexOf("http") >= 0)
            {
                //URLの時
                LoadTexFromURL(path);
                return;
            }
            path = FileStore.NormalizePath(path);
            // Only TexturePath is lowercased. The cache keys keep the normalized path's case,
            // while Load opens the file by its lowercased path.
            this.TexturePath = path.ToLower();

            // TextureをCacheから獲得
            Texture2D cachedTex = null;
            if (TextureCache != null)
            {
                //常駐タイプから探す
                if (TextureCache.TryGetValue(path, out cachedTex))
                {
                    // A disposed entry, for example one that ReleaseCached disposed, is dropped
                    // here so the code falls through and loads a fresh texture.
                    if (cachedTex.IsDisposed)
                    {
                        cachedTex.Dispose();
                        TextureCache.Remove(path);
                    }
                    else
                    {
                        Tex = cachedTex;
                        return;
                    }
                }
            }
            if (WeakTextureCache != null)
            {
                //遅延タイプから探す
                WeakReference lazy = null;
                if (WeakTextureCache.TryGetValue(path, out lazy))
                {
                    // The texture was collected; drop the dead entry and continue to the
                    // weak-texture check and the load.
                    if (lazy.Target == null)
                    {
                        WeakTextureCache.Remove(path);
                    }
                    else if (lazy.Target is Texture2D)
                    {
                        if ((lazy.Target as Texture2D).IsDisposed)
                        {
                            (lazy.Target as Texture2D).Dispose();
                            WeakTextureCache.Remove(path);
                        }
                        else
                        {
                            Tex = lazy.Target as Texture2D;
                            return;
                        }
                    }
                }
            }
            //ロード
            try
            {
                // If loading fails, "blank" is loaded and the method returns before caching. The
                // failing path is therefore tried again on every later call, and "blank" is not
                // cached by this branch.
                Tex = Load(path);
            }
            catch (Exception)
            {
                this.TexturePath = path = "blank";
                Tex = Load(path);
                return;
            }
            // The texture goes into both caches. The strong reference in TextureCache keeps it
            // alive, so its weak entry stays live until the TextureCache entry is removed or
            // cleared.
            if(TextureCache != null && !TextureCache.ContainsKey(path))
                TextureCache.Add(path, Tex);
            if (WeakTextureCache != null && !WeakTextureCache.ContainsKey(path))
                WeakTextureCache.Add(path, new WeakReference(Tex));
            // Textures larger than 2048 on either side are still cached, but this sprite is left
            // with no texture and draws nothing. W and H keep the size set by the Tex setter.
            if (Tex.Width > 2048 || Tex.Height > 2048) Tex = null;
        }

        /// <summary>
        /// Downloaded textures go into neither cache, so each call downloads again. Any failure,
        /// whether from the network or from decoding, falls back to the "blank" file through Load.
        /// </summary>
        private void LoadTexFromURL(string TexURL)
        {
            try
            {
                var client = new WebClient();
                using (var stream = client.OpenRead(TexURL))
                {
                    Tex = LoadTexFromStream(stream);
                }
            }
            catch (Exception)
            {
                this.TexturePath = TexturePath = "blank";
                Tex = Load(TexturePath);
            }
        }


        /// <summary>
        /// Cache内容消去
        /// </summary>
        public static void ClearCaches()
        {
            // Only drops the references. Textures are not disposed here, so sprites that already
            // hold them keep drawing.
            TextureCache.Clear();
            WeakTextureCache.Clear();
        }

        /// <summary>
        /// Removes weak entries whose reference is null, whose texture has been collected, or whose
        /// texture is disposed.
        /// </summary>
        public static void PruneDeadCache()
        {
            List<string> nolmalToRemove = new List<string>();
            // Keys are collected first and removed afterwards, because removing from a Dictionary
            // while enumerating its Keys throws InvalidOperationException.
            foreach (var key in WeakTextureCache.Keys)
            {
                var lazy = WeakTextureCache[key];
                if (lazy == null)
                {
                    nolmalToRemove.Add(key);
                    continue;
                }
                if (lazy.Target == null)
                {
                    nolmalToRemove.Add(key);
                    continue;
                }
                if ((lazy.Target as Texture2D).IsDisposed)
                {
                    nolmalToRemove.Add(key);
                    continue;
                }
            }
            foreach (var key in nolmalToRemove)
            {
                WeakTextureCache.Remove(key);
            }
            nolmalToRemove = null;
        }

        public static long GetCacheBytes()
        {
            // Adds width × height of each live weakly cached texture, which is a pixel count: a
            // 256×256 texture adds 65,536. Collected entries add nothing.
            int memory = 0;
            foreach (var item in WeakTextureCache.Values)
            {
                var texture = item.Target as Texture2D;
                if (texture == null) continue;
                memory += texture.Width * texture.Height;
            }
            return memory;
        }

        public static void ReleaseCached(string path, bool Force = false)
        {
            // Without Force, Android and iPhone return early while the GetCacheBytes total is
            // under their threshold. On any other OS, or with Force, the release always proceeds.
            if (!Force)
            {
                if (Environment.os == Environment.OS.ANDROID)
                {
                    //Android用。56.01KB * 314 = 17,581,314 Byte
                    if (GetCacheBytes() < 17581314) return;
                }
                else if (Environment.os == Environment.OS.IPHONE)
                {
                    if (GetCacheBytes() < 5000000) return;
                }
            }
            path = FileStore.NormalizePath(path);
            List<string> nolmalToRemove = new List<string>();
            foreach (var key in WeakTextureCache.Keys)
            {
                // Substring match, so one call can release many entries: "ui/btn" matches both
                // "ui/btn.png" and "ui/btn_on.png".
                if (key.IndexOf(path) >= 0)
                {
                    nolmalToRemove.Add(key);
                }
            }
            foreach (var key in nolmalToRemove)
            {
                var lazy = WeakTextureCache[key];
                WeakTextureCache.Remove(key);
                // The live texture is disposed, so any sprite still pointing at it holds a
                // disposed texture. The TextureCache entry remains, but LoadTexture's IsDisposed
                // check drops it and reloads on the next request for that path.
                if (lazy.Target != null && !(lazy.Target as Texture2D).IsDisposed)
                {
                    (lazy.Target as Texture2D).Dispose();
                    lazy = null;
                }
            }
            nolmalToRemove = null;
        }

        private static Texture2D Load(string path)
        {
            // The path check runs only on Windows. Exceptions from it or from opening the file
            // propagate to LoadTexture, which substitutes "blank".
            if (Environment.os == Environment.OS.WINDOWS)
            {
                //ここでファイルパスチェックする
                Utility.CheckFilePath(path);
            }
            using (var st = FileStore.OpenStream(path.ToLower(), FileStore.FileSearchMode.Image))
            {
                return LoadTexFromStream(st);
            }
        }

        private static Texture2D LoadTexFromStream(Stream ms)
        {
            // Needs the MainGame instance and its GraphicsDevice to exist before any texture
            // loads.
            return Texture2D.FromStreamForPNGNonPremultipliedAlpha(MainGame.GetInstance().GraphicsDevice, ms, false);
        }

        // originを計算して設定
        protected void UpdateOrigin()
        {
            // Maps a fraction in -0.5..0.5 to 0..w. For w=100, -0.5 gives 0, 0 gives 50 and 0.5
            // gives 100. The result is in display pixels; on Android and iPhone, AdjustOrigin
            // rescales it to source pixels at draw time.
            origin = new Vector2((float)(w * (OriginFractionX + 0.5f)), (float)(h * (OriginFractionY + 0.5f)));
        }

        /// <summary>
        /// 上端 Y 座標を得る
        /// </summary>
        /// <returns>上端 Y 座標</returns>
        public virtual float GetTop()
        {
            // Half the height is truncated to int, so with h=101 the top is y-50. The other three
            // edges round the same way.
            return y - (int)(((((float)h)) / 2.0f));
        }

        /// <summary>
        /// 下端 Y 座標を得る
        /// </summary>
        /// <returns>下端 Y 座標</returns>
        public virtual float GetBottom()
        {
            return y + (int)(((((float)h)) / 2.0f));
        }

        /// <summary>
        /// 左端 X 座標を得る
        /// </summary>
        /// <returns>左端 X 座標</returns>
        public virtual float GetLeft()
        {
            return x - (int)(((((float)w)) / 2.0f));
        }

        /// <summary>
        /// 右端 X 座標を得る
        /// </summary>
        /// <returns>右端 X 座標</returns>
        public virtual float GetRight()
        {
            return x + (int)(((((float)w)) / 2.0f));
        }

        /// <summary>
        /// 回転角度を度で得る
        /// </summary>
        /// <returns>回転角度</returns>
        public virtual int GetAngleDegrees()
        {
            // Truncates toward zero: 1.0 radian gives 57.
            return (int)(((radian * 180) / Math.PI));
        }

        public virtual float GetRadian()
        {
            return radian;
        }

        /// <summary>
        /// テクスチャの幅を取得する。
        /// </summary>
        /// <returns>幅</returns>
        public virtual int GetTexWidth()
        {
            // Texture size, not display size. Both getters throw NullReferenceException when Tex
            // is null, for example after the 2048 limit cleared it.
            return Tex.Width;
        }

        /// <summary>
        /// テクスチャの高さを取得する。
        /// </summary>
        /// <returns>高さ</returns>
        public virtual int GetTexHeight()
        {
            return Tex.Height;
        }

        /// <summary>
        /// 色情報を得る
        /// </summary>
        /// <returns>カラー情報</returns>
        public virtual Color GetColor()
        {
            return color;
        }

        public virtual Sprite SetLayer(float l)
        {
            // Same effect as assigning the Layer property.
            LayerDirty = true;
            layer = l;
            return this;
        }

        /// <summary>
        /// 回転の角度で設置
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public virtual Sprite SetRotationDegrees(float d)
        {
            // For example, 90 degrees gives about 1.5708 radians.
            radian = (float)(d * (Math.PI / 180));
            return this;
        }

        /// <summary>
        /// 角度をラジアン
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public virtual Sprite SetRadian(float r)
        {
            radian = (float)r;
            return this;
        }

        /// <summary>
        /// 原点を設置
        /// </summary>
        /// <param name="ho"></param>
        /// <returns></returns>
        public virtual Sprite SetOrigin(Anchor ho)
        {
            // Each anchor maps to a fraction pair, and an unrecognized value leaves the origin
            // unchanged. BottomRight gives an origin of (w, h), so the sprite's bottom-right
            // corner is drawn at (x, y).
            if (ho == Anchor.TopLeft)
            {
                return SetOriginFraction(-0.5f, -0.5f);
            }
            if (ho == Anchor.MiddleLeft)
            {
                return SetOriginFraction(-0.5f, 0.0f);
            }
            if (ho == Anchor.左下)
            {
                return SetOriginFraction(-0.5f, 0.5f);
            }
            if (ho == Anchor.TopCenter)
            {
                return SetOriginFraction(0.0f, -0.5f);
            }
            if (ho == Anchor.Center)
            {
                return SetOriginFraction(0.0f, 0.0f);
            }
            if (ho == Anchor.BottomCenter)
            {
                return SetOriginFraction(0.0f, 0.5f);
            }
            if (ho == Anchor.TopRight)
            {
                return SetOriginFraction(0.5f, -0.5f);
            }
            if (ho == Anchor.MiddleRight)
            {
                return SetOriginFraction(0.5f, 0.0f);
            }
            if (ho == Anchor.BottomRight)
            {
                return SetOriginFraction(0.5f, 0.5f);
            }
            return this;
        }

        /// <summary>
        /// 原点を設置
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public virtual Sprite SetOriginFraction(float x, float y)
        {
            OriginFractionX = (float)x;
            OriginFractionY = (float)y;
            // The origin is recomputed at once from the current w and h. Later size changes
            // recompute it again from the stored fractions.
            UpdateOrigin();
            return this;
        }

        /// <param name="x">坐標</param>
        /// <param name="y">坐標</param>
        public virtual Sprite SetPosition(float x, float y)
        {
            this.x = x;
            this.y = y;
            return this;
        }

        /// <param name="sp">坐標</param>
        public virtual Sprite Move(Sprite sp)
        {
            // This overload copies the other sprite's position; the float overload below adds an
            // offset instead.
            this.x = sp.x;
            this.y = sp.y;
            return this;
        }

        /// <param name="x">坐標</param>
        /// <param name="y">坐標</param>
        public virtual Sprite Move(float x, float y)
        {
            this.x += x;
            this.y += y;
            return this;
        }

        /// <summary>
        /// 表示サイズを指定する
        /// </summary>
        /// <param name="w">幅</param>
        /// <param name="h">高さ</param>
        public virtual Sprite SetSize(int w, int h)
        {
            // Zero keeps the current value, so SetSize(0, 40) on a 100×50 sprite gives 100×40.
            // Negative values are stored as given.
            if (w != 0)
            {
                this.w = w;
            }
            if (h != 0)
            {
                this.h = h;
            }
            UpdateOrigin();

            return this;
        }

        //テクスチャのサイズに合致する画像の表示倍率を指定する
        /// <param name="scale">大小</param>
        public virtual Sprite SetScale(float scale)
        {
            // Uniform scale relative to the texture's own size.
            return SetScale(scale, scale);
        }

        public virtual System.Drawing.SizeF GetSizeF()
        {
            // Divides texture size by display size in integer arithmetic before converting:
            // 200/100 gives 2, and 100/200 gives 0.
            return new System.Drawing.SizeF((float)(Tex.Width / w), (float)(Tex.Height / h));
        }

        /// <summary>
        /// 表示の有無
        /// </summary>
        /// <param name="visibility">真なら表示</param>
        public virtual Sprite SetVisible(bool visibility)
        {
            visible = visibility;
            return this;
        }

        //テクスチャのサイズに合致する画像の表示倍率を指定する
        /// <param name="w">幅</param>
        /// <param name="h">高さ</param>
        public virtual Sprite SetScale(float w, float h)
        {
            // Scales from the texture's size, not the current display size, so repeated
            // SetScale(0.5f) calls do not compound: a 200×100 texture gives 100×50 each time.
            // Truncated to int; tex must not be null.
            this.w = (int)(w * this.tex.Width);
            this.h = (int)(h * this.tex.Height);
            UpdateOrigin();

            return this;
        }

        /// <summary>
        /// Only horizontal flipping is kept; passing false clears it.
        /// </summary>
        public virtual Sprite SetFlipHorizontal(bool b)
        {
            if (b)
            {
                flip = SpriteEffects.FlipHorizontally;
            }
            else
            {
                flip = SpriteEffects.None;
            }
            return this;
        }

        public virtual bool IsFlippedHorizontal()
        {
            return flip == SpriteEffects.FlipHorizontally;
        }

        public virtual Sprite Move(Anchor ho)
        {
            // Corner anchors set both axes. Edge-centre anchors first reset the sprite to (0,0)
            // and then push one axis to its edge, and Center only resets. The other screen-edge
            // moves use BaseWidth and BaseHeight.
            if (ho == Anchor.TopLeft)
            {
                MoveToLeft();
                MoveToTop();
            }
            if (ho == Anchor.MiddleLeft)
            {
                MoveToOrigin();
                MoveToLeft();
            }
            if (ho == Anchor.左下)
            {
                MoveToLeft();
                MoveToBottom();
            }
            if (ho == Anchor.TopCenter)
            {
                MoveToOrigin();
                MoveToTop();
            }
            if (ho == Anchor.Center)
            {
                MoveToOrigin();
            }
            if (ho == Anchor.BottomCenter)
            {
                MoveToOrigin();
                MoveToBottom();
            }
            if (ho == Anchor.TopRight)
            {
                MoveToRight();
                MoveToTop();
            }
            if (ho == Anchor.MiddleRight)
            {
                MoveToOrigin();
                MoveToRight();
            }
            if (ho == Anchor.BottomRight)
            {
                MoveToRight();
                MoveToBottom();
            }
            return this;
        }

        public virtual Sprite MoveToOrigin()
        {
            x = 0;
            y = 0;
            return this;
        }

        public virtual Sprite MoveToTop()
        {
            // Puts the top edge on the top of the base screen. With BaseHeight 640 and h 100, y
            // becomes -320 + 50 = -270, using integer halves.
            y = -(ScreenInfo.BaseHeight / 2) + h / 2;
            return this;
        }

        public virtual Sprite MoveToBottom()
        {
            y = ScreenInfo.BaseHeight / 2 - h / 2;
            return this;
        }

        public virtual Sprite MoveToRight()
        {
            // Puts the right edge on the right of the base screen; MoveToLeft mirrors this on the
            // left.
            x = ScreenInfo.BaseWidth / 2 - w / 2;
            return this;
        }

        public virtual Sprite MoveToLeft()
        {
            x = -(ScreenInfo.BaseWidth / 2) + w / 2;
            return this;
        }

        public virtual Sprite MoveToScreenRight()
        {
            // These use ScreenInfo.GetAdjustedWidth() instead of BaseWidth, matching the
            // horizontal clipping in DrawClipped.
            x = ScreenInfo.GetAdjustedWidth() / 2 - w / 2;
            return this;
        }

        public virtual Sprite MoveToScreenLeft()
        {
            x = -(ScreenInfo.GetAdjustedWidth() / 2) + w / 2;
            return this;
        }

        public virtual Sprite SetColor(Color c)
        {
            color = c;
            return this;
        }

        public virtual Sprite MultiplyAlpha(int a)
        {
            // Scales all four channels of the current color, so calls compound: MultiplyAlpha(128)
            // twice leaves about a quarter of the original.
            color = color * (((float)a) / 255.0f);
            return this;
        }

        public virtual Sprite SetAlpha(float a)
        {
            // Maps 0..1 to 0..255 with truncation, so 0.5 gives 127.
            return SetAlpha((int)(255 * a));
        }

        public virtual Sprite SetAlpha(int a)
        {
            // Replaces the color with scaled white, which drops any tint set by SetColor.
            color = Color.White * ((float)(a) / 255.0f);
            return this;
        }

        public virtual Sprite SetName(string s)
        {
            Name = s;
            return this;
        }

        /// <summary>
        /// ドロー描画の補正
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public virtual Sprite SetDrawGap(int x, int y)
        {
            // Used by Draw and IsTouched only.
            drawgapx = ((int)(x));
            drawgapy = ((int)(y));
            return this;
        }

        /// <summary>
        /// ボタン機能の設置
        /// </summary>
        /// <param name="visibility"></param>
        /// <returns></returns>
        public virtual Sprite SetButton(bool visibility = true, bool toctouch = true)
        {
            IsButton = visibility;
            return this;
        }

        public virtual bool Hit(float tx, float ty)
        {
            // The box's top-left corner is the centre minus the integer half size, and the probe
            // is a 1×1 rectangle at (tx, ty). With x=100 and w=40 the box spans 80..120 on x.
            return Collision.RectanglesCollide((double)(x - w / 2), (double)(y - h / 2), (double)(this.w), (double)(this.h), (double)(tx), (double)(ty), 1, 1);
        }
        public virtual bool HitScaled(float tx, float ty, float scaleX, float scaleY)
        {
            // Marks the sprite as a button, then tests a box scaled around the same centre.
            SetButton(true);
            return Collision.RectanglesCollide((double)(x - w * scaleX / 2), (double)(y - h * scaleY / 2), (double)(this.w * scaleX), (double)(this.h * scaleY), (double)(tx), (double)(ty), 1, 1);
        }

        public virtual bool HitTouchPoint(bool isBotton = true)
        {
            // The inner Hit call sets IsButton to true, and SetButton then applies the requested
            // value, so passing false leaves the sprite a non-button.
            var result = Hit(TouchManager.GetFirstTouch(), true);
            SetButton(isBotton);
            return result;
        }

        public virtual bool Hit(TouchPoint tl, bool isBotton = true)
        {
            // Sets IsButton before testing, so Draw darkens the sprite while it is touched.
            SetButton(isBotton);
            return Hit(tl.GetX(), tl.GetY());
        }

        public virtual bool HitColumn(float tx)
        {
            // The box is 99999 tall and centred on y, so effectively only the horizontal span is
            // tested; the probe sits at y = 0. HitRow does the same for a horizontal band.
            return Collision.RectanglesCollide((double)(x - w / 2), (double)(y - 49999), (double)(this.w), 99999d, (double)(tx), (double)(0), 1, 1);
        }

        public virtual bool HitRow(float ty)
        {
            return Collision.RectanglesCollide((double)(x - 49999), (double)(y - h / 2), 99999d, (double)(this.h), (double)(0), (double)(ty), 1, 1);
        }

        /// <summary>
        /// 上方向かどうか
        /// </summary>
        /// <param name="h"></param>
        /// <returns></returns>
        public static bool 上(Anchor h)
        {
            // Anchor helpers grouping the three top, bottom, left or right anchors.
            if (h == Anchor.TopRight || h == Anchor.TopLeft || h == Anchor.TopCenter)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 下方向か
        /// </summary>
        /// <param name="h"></param>
        /// <returns></returns>
        public static bool 下(Anchor h)
        {
            if (h == Anchor.BottomRight || h == Anchor.左下 || h == Anchor.BottomCenter)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 左方向か
        /// </summary>
        /// <param name="h"></param>
        /// <returns></returns>
        public static bool 左(Anchor h)
        {
            if (h == Anchor.左下 || h == Anchor.TopLeft || h == Anchor.MiddleLeft)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 右方向か
        /// </summary>
        /// <param name="h"></param>
        /// <returns></returns>
        public static bool 右(Anchor h)
        {
            if (h == Anchor.BottomRight || h == Anchor.TopRight || h == Anchor.MiddleRight)
            {
                return true;
            }
            return false;
        }

        public virtual Anchor GetDirection(float tx, float ty)
        {
            // Uses a dead zone of w/10 and h/10 in integers: for w=100 the point counts as the
            // centre column when |tx - x| < 10. When h < 10 the vertical dead zone is 0, so a
            // point level with y falls through to the final Center.
            if (Math.Abs(tx - x) < w / 10)
            {
                if (Math.Abs(ty - y) < h / 10)
                {
                    return Anchor.Center;
                }
                else if (ty - y > 0)
                {
                    return Anchor.BottomCenter;
                }
                else if (ty - y < 0)
                {
                    return Anchor.TopCenter;
                }
            }
            if (tx - x > 0)
            {
                if (Math.Abs(ty - y) < h / 10)
                {
                    return Anchor.MiddleRight;
                }
                if (ty - y > 0)
                {
                    return Anchor.BottomRight;
                }
                else if (ty - y < 0)
                {
                    return Anchor.TopRight;
                }
            }
            if (tx - x < 0)
            {
                if (Math.Abs(ty - y) < h / 10)
                {
                    return Anchor.MiddleLeft;
                }
                if (ty - y > 0)
                {
                    return Anchor.左下;
                }
                else if (ty - y < 0)
                {
                    return Anchor.TopLeft;
                }
            }
            return Anchor.Center;
        }

        public virtual int ToGridX(int tx, int divx)
        {
            // Cells are BaseWidth/divx wide, counted from the left edge. With BaseWidth 960 and
            // divx 4, tx = -480 gives 0, 0 gives 2 and 479 gives 3; points just past the left edge
            // also give 0, because integer division truncates toward zero.
            return (tx + ScreenInfo.BaseWidth / 2) / (ScreenInfo.BaseWidth / divx);
        }

        public virtual int ToGridY(int ty, int divy)
        {
            return (ty + ScreenInfo.BaseHeight / 2) / (ScreenInfo.BaseHeight / divy);
        }

        public virtual bool Hit(Sprite sp)
        {
            // Overlap test between two boxes, each centred on its sprite's position.
            return Collision.RectanglesCollide((double)(x - w / 2), (double)(y - (h / 2)), (double)(this.w), (double)(h), (double)(sp.x - (sp.w / 2)), (double)(sp.y - (sp.h / 2)), (double)(sp.w), (double)(sp.h));
        }

        public virtual bool HitsPoint(Sprite sp)
        {
            // Tests only the other sprite's centre point against this sprite's box.
            return Collision.RectanglesCollide((double)(x - (w / 2)), (double)(y - (h / 2)), (double)(this.W), (double)(this.H), (double)sp.x, (double)sp.y, 1, 1);
        }

        public virtual int DistanceTo(int x, int y)
        {
            // Euclidean distance truncated to int: from (0,0) to (3,4) gives 5. The Sprite
            // overload truncates the other position first.
            return (int)(new Vector2(this.x, this.y) - new Vector2(x, y)).Length();
        }

        public virtual int DistanceTo(Sprite sp)
        {
            return DistanceTo((int)sp.x, (int)sp.y);
        }

        public virtual void Draw()
        {
            this.Draw(Screens.ScreenManager.GetInstance().SpriteBatch);
        }
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            // An invisible or textureless sprite returns before Tracking runs, so it does not
            // follow its parent until it is drawn again.
            if (!visible || Tex == null) return;
            Tracking();
            int dx, dy;
            // The position is truncated to int. The destination rectangle carries the centre and
            // the display size, and the origin supplies the pivot.
            dx = (int)x + drawgapx;
            dy = (int)y + drawgapy;
            var c = color;
            if (IsButton && IsTouched())
            {
                // Halves every channel, alpha included: white becomes (127,127,127,127).
                c = new Color(color.R / 2, color.G / 2, color.B / 2, color.A / 2);
            }

            DrawClipped(spriteBatch,
                Tex,
                new Rectangle(dx, dy, w, h),
                GetSourceRect(),
                c,
                radian,
                origin,
                flip,
                layer);
        }

        /// <summary>
        /// Runs at draw time, so the child takes the parent's position as it is when the child is
        /// drawn. The horizontal offset is mirrored when the parent is flipped: with offset 20 and
        /// parent x 100, x becomes 80 when flipped and 120 otherwise. The vertical offset is never
        /// mirrored.
        /// </summary>
        public void Tracking()
        {
            if (Parent != null)
            {
                if (Parent.flip == SpriteEffects.FlipHorizontally)
                {
                    x = Parent.x - ParentOffsetX;
                }
                else
                {
                    x = Parent.x + ParentOffsetX;
                }
                y = Parent.y + ParentOffsetY;
                this.Delete = Parent.Delete;
                SetFlipHorizontal(Parent.flip == SpriteEffects.FlipHorizontally);
            }
        }

        public bool IsTouched()
        {
            int dx = (int)x + drawgapx;
            int dy = (int)y + drawgapy;
            // Only the first touch, and only while it is in the TOUCH state, counts.
            if (TouchManager.GetFirstTouch().GetState() == TouchPoint.KIND.TOUCH)
            {
                int sx = TouchManager.GetFirstTouch().GetX();
                int sy = TouchManager.GetFirstTouch().GetY();
                // Adding half the size to the touch point is the same as testing a box centred on
                // the drawn position, which matches Hit's centred box but includes the draw gap.
                if (Collision.RectanglesCollide(dx, dy, this.w, this.h, sx + this.w / 2, sy + this.h / 2, 1, 1))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Counts only draws that pass clipping; this class never resets it.
        /// </summary>
        public static int DrawCount = 0;

        public static void SetColorOverride(Color c)
        {
            // Global to every sprite until ClearColorOverride. It replaces the button darkening
            // and any alpha in the passed color too.
            whitecolor = c;
            useColorOverride = true;
        }

        /// <summary>
        /// 色を既定に戻す
        /// </summary>
        public static void ClearColorOverride()
        {
            useColorOverride = false;
        }

        static bool useColorOverride = false;
        public static void DrawClipped(SpriteBatch spriteBatch, Texture2D texture, Rectangle destinationRectangle, Rectangle sourceRectangle, Color color, float rotation, Vector2 origin, SpriteEffects effect, float depth, bool xclipping = true, bool yclipping = true)
        {
            //Y軸Clipping
            if (yclipping && destinationRectangle.Y + destinationRectangle.Height / 2 < -ScreenInfo.BaseHeight / 2)
            {
                return;
            }
            if (yclipping && destinationRectangle.Y - destinationRectangle.Height / 2 > ScreenInfo.BaseHeight / 2)
            {
                return;
            }
            if (xclipping && destinationRectangle.X + destinationRectangle.Width / 2 < -ScreenInfo.GetAdjustedWidth() / 2)
            {
                return;
            }
            if (xclipping && destinationRectangle.X - destinationRectangle.Width / 2 > ScreenInfo.GetAdjustedWidth() / 2)
            {
                return;
            }

            // The origin is converted after clipping and before the draw is counted.
            AdjustOrigin(ref destinationRectangle, ref sourceRectangle, ref origin);
            DrawCount++;
            if (useColorOverride)
            {
                color = whitecolor;
            }

            // The layer is multiplied by 0.1 and clamped to 0..1, so the default 0.5 becomes 0.05.
            // Every layer of 10 or more maps to 1 and every negative layer maps to 0.
            float dep = depth * 0.1f;
            if (dep < 0)
            {
                dep = 0;
            }
            if (dep > 1)
            {
                dep = 1;
            }
            spriteBatch.Draw(texture, destinationRectangle, sourceRectangle, color, rotation, origin, effect, dep);
        }

        public static void AdjustOrigin(ref Rectangle destinationRectangle, ref Rectangle sourceRectangle, ref Vector2 origin)
        {
            // On Android and iPhone the origin is rescaled from destination-size units to
            // source-size units. A destination 200 wide with origin.X 100 and a source 50 wide
            // gives 25. Other systems pass the origin through unchanged. A zero-size destination
            // divides floats by zero, giving infinity or NaN rather than an exception.
            if (Environment.os == Environment.OS.ANDROID)
            {
                float drawsizew = destinationRectangle.Right - destinationRectangle.Left;
                float drawsizeh = destinationRectangle.Bottom - destinationRectangle.Top;

                float wsizew = sourceRectangle.Right - sourceRectangle.Left;
                float wsizeh = sourceRectangle.Bottom - sourceRectangle.Top;

                float centerx = origin.X / drawsizew;
                float centery = origin.Y / drawsizeh;

                origin = new Vector2(wsizew * centerx, wsizeh * centery);
            }
            else if (Environment.os == Environment.OS.IPHONE)
            {
                float drawsizew = destinationRectangle.Right - destinationRectangle.Left;
                float drawsizeh = destinationRectangle.Bottom - destinationRectangle.Top;

                float wsizew = sourceRectangle.Right - sourceRectangle.Left;
                float wsizeh = sourceRectangle.Bottom - sourceRectangle.Top;

                float centerx = origin.X / drawsizew;
                float centery = origin.Y / drawsizeh;

                origin = new Vector2(wsizew * centerx, wsizeh * centery);
            }
        }

        /// <summary>
        /// デバッグ用
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("Sprite ｺｴ={4} X={0} Y={1} W={2} H={3}", x, y, w, h, TexturePath);
        }

        /// <summary>
        /// 画像の表示位置の並べ方(レイヤー順の表示のため)
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static int CompareLayer(Sprite a, Sprite b)
        {
            // Orders by layer, ascending; a null on either side yields 1.
            if (a == null) return 1;
            if (b == null) return 1;
            return a.layer.CompareTo(b.layer);
        }

        /// <summary>
        /// 画像名の並べ方
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static int CompareName(Sprite a, Sprite b)
        {
            // Uses the culture-sensitive string.CompareTo on the stored paths; a null sprite or
            // path on either side yields 1.
            if (a == null || a.TexturePath == null) return 1;
            if (b == null || b.TexturePath == null) return 1;
            return a.TexturePath.CompareTo(b.TexturePath);
        }

        public virtual Sprite SetParent(Sprite sp, int x, int y)
        {
            // Offsets are in pixels. Passing null detaches the sprite, because Tracking then does
            // nothing.
            Parent = sp;
            ParentOffsetX = x;
            ParentOffsetY = y;
            return this;
        }

        public virtual Rectangle GetSourceRect()
        {
            // The whole texture. Tex must not be null; Draw checks this before calling.
            return new Rectangle(0, 0, Tex.Width, Tex.Height);
        }

        /// <summary>
        /// Values follow a numeric keypad layout: top row 7-9, middle 4-6, bottom 1-3.
        /// </summary>
        public enum Anchor : int
        {
            TopLeft = 7,
            TopCenter = 8,
            TopRight = 9,
            MiddleLeft = 4,
            Center = 5,
            MiddleRight = 6,
            左下 = 1,
            BottomCenter = 2,
            BottomRight = 3,
        }
    }
}
