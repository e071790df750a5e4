/*
 * Plays animations stored as files under "xfl/<name>/": an info file sizes the arrays, and each
 * symbol has a binary ".bs" file plus line files for commands (".cmd"), labels (".lb") and layer
 * names (".ln"). Every accessor loads what it needs on first use and caches it per symbol index,
 * and bitmaps load lazily by index. One Frame counter is shared by all symbols and wrapped by each
 * symbol's own frame count when read. Draw turns each keyframe entry's affine Matrix2D into an XNA
 * matrix and issues one SpriteBatch Begin/End per bitmap.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.IO;

namespace Engine
{
    public class FlashMovie
    {
        /// <summary>
        /// When true, Draw renders nothing and Load does not clear the texture slots.
        /// </summary>
        public static bool NOTEX = false;

        private string movieName;
        /// <summary>
        /// Chooses how Draw handles negative scale: 0 and 1 are mirror-aware, 2 ignores it, and any
        /// other value draws nothing.
        /// </summary>
        public int DrawMode = 2;
        public Color color = Color.White;
        /// <summary>
        /// Per-symbol caches indexed by symbol id, each entry null until its Load method reads the
        /// file; one line per frame.
        /// </summary>
        private string[][] Command;
        private int symbolCount;
        private int bitmapCount;
        private string[][] labels;
        private string[][] layerNames;
        private Symbol[] symbols;
        private int frame;
        /// <summary>
        /// Reused by every Draw call and reset with Init before each draw entry.
        /// </summary>
        private readonly Matrix2D drawmx = new Matrix2D();
        private Texture2D[] textures;
        public string layer;
        private Rectangle[] destRects;
        private Rectangle[] sourceRects;
        /// <summary>
        /// Marks textures assigned from a path by SetTexture so DisposeTextures leaves them alone.
        /// </summary>
        private bool[] sharedTextures;

        public FlashMovie(string xfl)
        {
            Load(xfl);
        }

        /// <summary>
        /// Returns only the translation of each matching draw entry, offset by x and y; scale and
        /// rotation are ignored. The frame argument is wrapped, so frame 12 of a 10-frame symbol
        /// reads frame 2. Two passes are made so the array has exactly one slot per match; null
        /// means no entry in that frame uses bmpid.
        /// </summary>
        public System.Drawing.PointF[] GetBitmapPositions(int bmpid, int symbol, int x, int y, int frame)
        {
            if (symbols == null)
            {
                return null;
            }
            int sid = symbol;
            LoadSymbol(movieName, sid);
            int frame2 = frame % symbols[sid].FrameCount;
            int num2 = 0;
            int num3 = 0;
            while (num3 < symbols[sid].Keyframes[frame2].DrawCount)
            {
                if (symbols[sid].Keyframes[frame2].Draws[num3].bmpid == bmpid)
                {
                    num2++;
                }
                num3++;
            }
            if (num2 == 0)
            {
                return null;
            }
            System.Drawing.PointF[] tfArray = new System.Drawing.PointF[num2];
            int index = 0;
            for (int i = 0; i < symbols[sid].Keyframes[frame2].DrawCount; i++)
            {
                if (symbols[sid].Keyframes[frame2].Draws[i].bmpid == bmpid)
                {
                    System.Drawing.PointF tf;
                    tf = new System.Drawing.PointF {
                        X = (float)(x + symbols[sid].Keyframes[frame2].Draws[i].Transform.Elements[4]),
                        Y = (float)(y + symbols[sid].Keyframes[frame2].Draws[i].Transform.Elements[5])
                    };
                    tfArray[index] = tf;
                    index++;
                }
            }
            return tfArray;
        }

        /// <summary>
        /// Splits the frame's command on '=', so "goto=walk" gives ["goto", "walk"]; any failure,
        /// including a missing command file, gives null.
        /// </summary>
        public string[] GetCommandArgs(int sid, int frame)
        {
            if (symbols == null)
            {
                return null;
            }
            try
            {
                LoadSymbol(movieName, sid);
                return GetCommand(sid, frame % symbols[sid].FrameCount).Split(new char[] { '=' });
            }
            catch (Exception)
            {
                return null;
            }
        }

        public string GetCommand(int sid, int frame)
        {
            if (symbols == null)
            {
                return null;
            }
            try
            {
                LoadSymbol(movieName, sid);
                LoadCommands(movieName, sid);
                return Command[sid][frame % symbols[sid].FrameCount].Trim();
            }
            catch (Exception)
            {
                return null;
            }
        }

        public string GetLabel(int sid, int frame)
        {
            if (symbols == null)
            {
                return null;
            }
            try
            {
                LoadSymbol(movieName, sid);
                LoadLabels(movieName, sid);
                return labels[sid][frame % symbols[sid].FrameCount].Trim();
            }
            catch (Exception)
            {
                return null;
            }
        }

        public string GetLayerName(int sid, int frame)
        {
            if (symbols == null)
            {
                return null;
            }
            try
            {
                LoadSymbol(movieName, sid);
                LoadLayerNames(movieName, sid);
                return layerNames[sid][frame % symbols[sid].FrameCount].Trim();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Compares untrimmed lines for exact equality and returns the first matching frame, or -1.
        /// Unlike the getters above, exceptions from loading are not caught here.
        /// </summary>
        public int FindLabelFrame(int sid, string frame)
        {
            if (symbols == null)
            {
                return -1;
            }
            LoadSymbol(movieName, sid);
            LoadLabels(movieName, sid);
            for (int i = 0; i < symbols[sid].FrameCount; i++)
            {
                if (labels[sid][i].Equals(frame))
                {
                    return i;
                }
            }
            return -1;
        }

        public void NextFrame()
        {
            Frame++;
        }

        public void AdvanceFrame(int speed)
        {
            Frame += speed;
        }

        public void ResetFrame()
        {
            Frame = 0;
        }

        /// <summary>
        /// Uses the raw counter, not the wrapped one: with 10 frames this turns true after ten
        /// NextFrame calls from zero.
        /// </summary>
        public bool IsSymbolFinished(int symbol)
        {
            LoadSymbol(movieName, symbol);
            return (frame >= symbols[symbol].FrameCount);
        }

        public void Draw(SpriteBatch DrawSpriteBatch, int symbol, int x = 0, int y = 0, bool LoadMode = false)
        {
            if (symbols != null)
            {
                if (!NOTEX)
                {
                    int sid = symbol;
                    LoadSymbol(movieName, sid);
                    // The local shadows the field; a negative counter gives a negative remainder,
                    // for example -1 % 5 = -1, and then nothing is drawn.
                    int frame = this.frame % symbols[sid].FrameCount;
                    if ((sid >= 0) && (frame >= 0))
                    {
                        for (int i = 0; i < symbols[sid].Keyframes[frame].DrawCount; i++)
                        {
                            // With a layer filter set, an entry is drawn only if its layer-name
                            // line contains the filter as a substring; the name is read one line
                            // past the entry's layer index.
                            if (layer != null)
                            {
                                LoadLayerNames(movieName, sid);
                                int layerIndex = symbols[sid].Keyframes[frame].Draws[i].layer;
                                if (layerNames[sid][layerIndex + 1].IndexOf(this.layer) < 0)
                                {
                                    continue;
                                }
                            }
                            int index = symbols[sid].Keyframes[frame].Draws[i].bmpid;
                            EnsureTexture(index);
                            // LoadMode still runs EnsureTexture above, so it can preload every
                            // bitmap in a frame without drawing.
                            if (!LoadMode && (textures[index] != null))
                            {
                                // Builds translate(x, y) times the entry transform;
                                // Matrix2D.Multiply puts the right operand first, so the entry
                                // transform applies before the offset.
                                drawmx.Init();
                                drawmx.Elements[4] += x;
                                drawmx.Elements[5] += y;
                                drawmx.Multiply(symbols[sid].Keyframes[frame].Draws[i].Transform);
                                Matrix m = Matrix.Identity;
                                // Matrix2D keeps x' = E0x + E2y + E4 and y' = E1x + E3y + E5,
                                // which matches XNA's row-vector layout with E4 and E5 in M41 and
                                // M42.
                                m.M11 = (float)drawmx.Elements[0];
                                m.M12 = (float)drawmx.Elements[1];
                                m.M21 = (float)drawmx.Elements[2];
                                m.M22 = (float)drawmx.Elements[3];
                                m.M41 = (float)drawmx.Elements[4];
                                m.M42 = (float)drawmx.Elements[5];
                                m = m * SpriteList.CreateViewMatrix();
                                // Mode 0 makes each negative diagonal scale positive and moves the
                                // origin to the texture's far edge on that axis, then lets
                                // Sprite.AdjustOrigin adjust the rectangles and origin together.
                                if (DrawMode == 0)
                                {
                                    Rectangle rectangle = destRects[index];
                                    Rectangle sourceRectangle = sourceRects[index];
                                    Vector2 vector = new Vector2(0f, 0f);
                                    if ((m.M11 < 0f) && (m.M22 < 0f))
                                    {
                                        m.M11 = -m.M11;
                                        m.M22 = -m.M22;
                                        vector = new Vector2((float)textures[index].Width, (float)textures[index].Height);
                                    }
                                    else if (m.M11 < 0f)
                                    {
                                        m.M11 = -m.M11;
                                        vector = new Vector2((float)textures[index].Width, 0f);
                                    }
                                    else if (m.M22 < 0f)
                                    {
                                        m.M22 = -m.M22;
                                        vector = new Vector2(0f, (float)textures[index].Height);
                                    }
                                    Sprite.AdjustOrigin(ref rectangle, ref sourceRectangle, ref vector);
                                    // Each entry gets its own Begin/End because the transform is
                                    // only passed to Begin, so entries with different matrices
                                    // cannot share one batch.
                                    DrawSpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullCounterClockwise, null, m);
                                    DrawSpriteBatch.Draw(textures[index], rectangle, sourceRectangle, color, 0f, vector, SpriteEffects.None, 0f);
                                    DrawSpriteBatch.End();
                                }
                                else if (DrawMode == 1)
                                {
                                    if ((m.M11 < 0f) && (m.M22 < 0f))
                                    {
                                        m.M11 = -m.M11;
                                        m.M22 = -m.M22;
                                        DrawSpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullCounterClockwise, null, m);
                                        DrawSpriteBatch.Draw(textures[index], destRects[index], sourceRects[index], color, 0f, new Vector2((float)textures[index].Width, (float)textures[index].Height), SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically, 0f);
                                        DrawSpriteBatch.End();
                                    }
                                    else if (m.M11 < 0f)
                                    {
                                        m.M11 = -m.M11;
                                        DrawSpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullCounterClockwise, null, m);
                                        DrawSpriteBatch.Draw(textures[index], destRects[index], sourceRects[index], color, 0f, new Vector2((float)textures[index].Width, 0f), SpriteEffects.FlipHorizontally, 0f);
                                        DrawSpriteBatch.End();
                                    }
                                    else if (m.M22 < 0f)
                                    {
                                        m.M22 = -m.M22;
                                        DrawSpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullCounterClockwise, null, m);
                                        DrawSpriteBatch.Draw(textures[index], destRects[index], sourceRects[index], color, 0f, new Vector2(0f, (float)textures[index].Height), SpriteEffects.FlipVertically, 0f);
                                        DrawSpriteBatch.End();
                                    }
                                    else
                                    {
                                        DrawSpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullCounterClockwise, null, m);
                                        DrawSpriteBatch.Draw(textures[index], destRects[index], sourceRects[index], color, 0f, new Vector2(0f, 0f), SpriteEffects.None, 0f);
                                        DrawSpriteBatch.End();
                                    }
                                }
                                else if (DrawMode == 2)
                                {
                                    Rectangle rectangle3 = destRects[index];
                                    Rectangle rectangle4 = sourceRects[index];
                                    Vector2 vector2 = new Vector2(0f, 0f);
                                    Sprite.AdjustOrigin(ref rectangle3, ref rectangle4, ref vector2);
                                    DrawSpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullCounterClockwise, null, m);
                                    DrawSpriteBatch.Draw(textures[index], rectangle3, rectangle4, color, 0f, vector2, SpriteEffects.None, 0f);
                                    DrawSpriteBatch.End();
                                }
                            }
                        }
                    }
                }
                return;
            }
        }

        /// <summary>
        /// Gives 0 before anything is loaded and 1 when the symbol cannot be loaded, for example an
        /// index past symbolCount.
        /// </summary>
        public int GetFrameCount(int symbol)
        {
            if (symbols == null)
            {
                return 0;
            }
            try
            {
                LoadSymbol(movieName, symbol);
                return symbols[symbol].FrameCount;
            }
            catch (Exception)
            {
                return 1;
            }
        }

        /// <summary>
        /// Any ".zip" text is removed from the name, so "intro.zip" reads from "xfl/intro/".
        /// Exceptions are swallowed; if the info file fails on a first load, symbols stays null and
        /// the getters return their empty results.
        /// </summary>
        public void Load(string ZipFileName)
        {
            movieName = ZipFileName.Replace(".zip", string.Empty).Trim();
            try
            {
                LoadInfo(movieName);
                for (int i = 0; i < textures.Length; i++)
                {
                    if (!NOTEX)
                    {
                        textures[i] = null;
                    }
                }
                // The inner catch lets clearing go on if one of the per-symbol arrays is shorter
                // than symbols.
                for (int j = 0; j < symbols.Length; j++)
                {
                    try
                    {
                        symbols[j] = null;
                        Command[j] = null;
                        labels[j] = null;
                        layerNames[j] = null;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each Load method skips the read when the cache slot is filled, unless LoadForce is set.
        /// ZipFileName is not read; the path comes from movieName.
        /// </summary>
        private void LoadCommands(string ZipFileName, int i, bool LoadForce = false)
        {
            if (!LoadForce && (Command[i] != null))
            {
                return;
            }
            Command[i] = FileStore.ReadLines(GetBasePath() + i + ".cmd");
        }

        private void LoadLabels(string ZipFileName, int i, bool LoadForce = false)
        {
            if (!LoadForce && (labels[i] != null))
            {
                return;
            }
            labels[i] = FileStore.ReadLines(GetBasePath() + i + ".lb");
        }

        private void LoadLayerNames(string ZipFileName, int i, bool LoadForce = false)
        {
            if (!LoadForce && (layerNames[i] != null))
            {
                return;
            }
            layerNames[i] = FileStore.ReadLines(GetBasePath() + i + ".ln");
        }

        /// <summary>
        /// Reverses the byte order of a 32-bit value, for example 0x01020304 becomes 0x04030201,
        /// because the file stores big-endian integers and BinaryReader reads little-endian.
        /// </summary>
        private static int Convert(int i)
        {
            return ((((i << 0x18) | ((i << 8) & 0xff0000)) | ((i >> 8) & 0xff00)) | ((i >> 0x18) & 0xff));
        }

        private void LoadSymbol(string ZipFileName, int sid, bool LoadForce = false)
        {
            if (LoadForce || (symbols[sid] == null))
            {
                // Every stored number is fixed-point scaled by 10240: integer fields use integer
                // division, so a raw 20480 gives 2, and matrix values use double division, so
                // 15360 gives 1.5.
                double num = 10240.0;
                double num2 = 10240.0;
                Symbol symbol = new Symbol();
                using (BinaryReader reader = new BinaryReader(FileStore.OpenStream(GetBasePath() + sid + ".bs", FileStore.FileSearchMode.ALL)))
                {
                    // Layout: one skipped header integer, the frame count, then for each frame a
                    // draw count followed by ten integers per draw.
                    reader.ReadInt32();
                    int num3 = Convert(reader.ReadInt32()) / ((int)num);
                    symbol.FrameCount = num3;
                    // Arrays get one slot more than the count; the extra slot stays null and loops
                    // stop at the counts.
                    symbol.Keyframes = new Symbol.Flame[num3 + 1];
                    for (int i = 0; i < num3; i++)
                    {
                        symbol.Keyframes[i] = new Symbol.Flame();
                        int num5 = Convert(reader.ReadInt32()) / ((int)num);
                        symbol.Keyframes[i].DrawCount = num5;
                        symbol.Keyframes[i].Draws = new Symbol.Flame.Draw[num5 + 1];
                        for (int j = 0; j < num5; j++)
                        {
                            symbol.Keyframes[i].Draws[j] = new Symbol.Flame.Draw();
                            symbol.Keyframes[i].Draws[j].bmpid = Convert(reader.ReadInt32()) / ((int)num);
                            symbol.Keyframes[i].Draws[j].layer = Convert(reader.ReadInt32()) / ((int)num);
                            // A raw 10240 gives 255; values above 245 are raised to 255, so a raw
                            // 10000 (249) reads as fully opaque.
                            symbol.Keyframes[i].Draws[j].Alpha = (int)(255.0 * (((double)Convert(reader.ReadInt32())) / num2));
                            if (symbol.Keyframes[i].Draws[j].Alpha > 0xf5)
                            {
                                symbol.Keyframes[i].Draws[j].Alpha = 0xff;
                            }
                            symbol.Keyframes[i].Draws[j].blend = Convert(reader.ReadInt32()) / ((int)num);
                            double m11 = ((double)Convert(reader.ReadInt32())) / num2;
                            double m12 = ((double)Convert(reader.ReadInt32())) / num2;
                            double m21 = ((double)Convert(reader.ReadInt32())) / num2;
                            double m22 = ((double)Convert(reader.ReadInt32())) / num2;
                            double dx = ((double)Convert(reader.ReadInt32())) / num2;
                            double dy = ((double)Convert(reader.ReadInt32())) / num2;
                            Matrix2D hon = new Matrix2D(m11, m12, m21, m22, dx, dy);
                            symbol.Keyframes[i].Draws[j].Transform = hon;
                        }
                    }
                }
                symbols[sid] = symbol;
            }
        }

        private string GetBasePath()
        {
            return ("xfl/" + movieName + "/");
        }

        private void LoadInfo(string ZipFileName)
        {
            string[] vals = FileStore.ReadLines(GetBasePath() + "info");
            bitmapCount = Utility.ParseInt(vals[0]);
            symbolCount = Utility.ParseInt(vals[1]);
            symbols = new Symbol[symbolCount];
            textures = new Texture2D[bitmapCount];
            sharedTextures = new bool[bitmapCount];
            destRects = new Rectangle[bitmapCount];
            sourceRects = new Rectangle[bitmapCount];
            Command = new string[symbolCount][];
            labels = new string[symbolCount][];
            layerNames = new string[symbolCount][];
        }

        /// <summary>
        /// Loads from the base path plus the bare index, for example "xfl/intro/3", with no
        /// extension.
        /// </summary>
        private void EnsureTexture(int index)
        {
            if (textures[index] == null)
            {
                SetTexture(index, Sprite.CreateFromPath(GetBasePath() + index, 0, 0));
            }
        }

        /// <summary>
        /// Marked shared so DisposeTextures does not dispose a texture that other code may still
        /// use.
        /// </summary>
        public void SetTexture(int index, string sp)
        {
            SetTexture(index, Sprite.CreateFromPath(sp, 0, 0));
            sharedTextures[index] = true;
        }

        /// <summary>
        /// Indexes past the array are ignored; the destination rectangle has the source's size at
        /// (0, 0), and the source rectangle may cover part of a larger texture.
        /// </summary>
        public void SetTexture(int index, Sprite sp)
        {
            if ((textures != null) && (textures.Length > index))
            {
                Rectangle arect = sp.GetSourceRect();
                textures[index] = sp.Tex;
                sourceRects[index] = arect;
                destRects[index] = new Rectangle(0, 0, arect.Width, arect.Height);
            }
        }

        /// <summary>
        /// Does not set the shared flag, so DisposeTextures treats this texture as owned unless the
        /// slot was already marked.
        /// </summary>
        public void SetTextureFromSheet(int index, string sheet, string tex)
        {
            SetTexture(index, AnimatedSprite.Cache(sheet).UseTexture(tex));
        }

        /// <summary>
        /// Out-of-range indexes give null; otherwise the bitmap is loaded on demand.
        /// </summary>
        public Texture2D GetTexture(int index)
        {
            if ((textures == null) || (textures.Length <= index))
            {
                return null;
            }
            EnsureTexture(index);
            return textures[index];
        }

        public void DisposeTextures()
        {
            if (textures != null)
            {
                for (int i = 0; i < textures.Length; i++)
                {
                    if ((textures[i] != null) && (!sharedTextures[i]))
                    {
                        textures[i].Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Setting does not wrap; readers apply the modulo for each symbol's frame count.
        /// </summary>
        public int Frame
        {
            get
            {
                return this.frame;
            }
            set
            {
                this.frame = value;
            }
        }

        /// <summary>
        /// Parsed contents of one ".bs" file: Keyframes holds one Flame per frame, and each Flame
        /// lists the bitmap draws for that frame.
        /// </summary>
        public class Symbol
        {
            public int FrameCount;
            public Flame[] Keyframes;

            public class Flame
            {
                public int DrawCount;
                public Draw[] Draws;

                public class Draw
                {
                    public Matrix2D Transform;
                    public int Alpha;
                    public int bmpid;
                    public int blend;
                    public static readonly int ModeNone = 0;
                    public static readonly int ModeOne = 1;
                    public int layer;
                }
            }
        }

        public class MovieInstance
        {
            public int Frame;
            public int Symbol;
            public int X;
            public int Y;
            public Color Color = Color.Black;
        }
    }
}
