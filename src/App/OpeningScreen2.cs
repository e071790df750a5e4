/*
 * Plays the opening: a series of pictures, each with text revealed one character at a time.
 * LoadContent adds a black backdrop, calls StartOpening for the first picture and message, then
 * creates the text label and the skip button. Update grows the visible substring on a frame
 * countdown. A tap either completes the current line or moves on through NextMessage, which
 * cross-fades pictures when the picture id changes. An entry with picture id 0, or the skip
 * button, calls EndOpening to load the next scene.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Engine;

namespace App
{
	class OpeningScreen2:Engine.TouchScreen
	{
		/// <summary>
		/// This is the number of frames between each newly revealed character.
		/// </summary>
		const int タイプライタースピード = 3;

		const int TextY = 220;
		const int CharInterval = タイプライタースピード;
		/// <summary>
		/// After a tap fills in the line, this many frames pass before the next message.
		/// </summary>
		const int SkipWait = 8;

		Engine.Sprite spText;
		Engine.Sprite button_close;

		int page;
		int pic_bak;
		int idx;
		string msg_str = "";
		int msg_idx;
		int msg_cou;
		int msg_waite_count = 0;
		bool is_skip = false;

		/// <summary>
		/// There are two slots, selected by page, so the old picture can fade out while the new one
		/// is added in the other slot.
		/// </summary>
		Engine.Sprite[]	picspr = new Engine.Sprite[2];

		class PictureMessage
		{
			public int pictureId;				//	絵
			public string str;			//	文字
			public PictureMessage( int p, string s )
			{
				pictureId = p;
				str = s;
			}
		};

		#region メッセージ文
 
         /// <summary>
         /// Each pictureId selects "opening/NN". The final entry has id 0 and marks the end. The
         /// texts are fetched when the screen object is constructed.
         /// </summary>
         readonly PictureMessage[] picscr = new PictureMessage[]
		 {
			 new PictureMessage( 1,GameState.TextProvider.GetText("OPENING_1")),
			 new PictureMessage( 1,GameState.TextProvider.GetText("OPENING_2")),
			 new PictureMessage( 2,GameState.TextProvider.GetText("OPENING_3")),
			 new PictureMessage( 2,GameState.TextProvider.GetText("OPENING_4")),
			 new PictureMessage( 3,GameState.TextProvider.GetText("OPENING_6")),
			 new PictureMessage( 3,GameState.TextProvider.GetText("OPENING_8")),
			 new PictureMessage( 4,GameState.TextProvider.GetText("OPENING_9")),
			 new PictureMessage( 4,GameState.TextProvider.GetText("OPENING_10")),
			 new PictureMessage( 4,GameState.TextProvider.GetText("OPENING_11")),
             new PictureMessage( 5,GameState.TextProvider.GetText("OPENING_12")),
             new PictureMessage( 5,GameState.TextProvider.GetText("OPENING_13")),
			 new PictureMessage( 0,""),
		 };
 
		#endregion

		public OpeningScreen2()
		{
            IsEnabled = false;
		}

		public override void LoadContent()
		{
			base.LoadContent();

			IsEnabled = false;

			Engine.DrawBackground.LoadBackground("blackpanel");
			SpriteGroup.AddSprite("blackpanel", 0, 0).SetScale(30.0f).Move(0,0).SetLayer(0);

			StartOpening();

			// The label starts with the full text so its width is known, and moving it to -W/2
			// centres it with its middle-left origin. It stays hidden until frame 2.
			spText = SpriteGroup.AddText(msg_str, 0, 0).SetOrigin(Engine.Sprite.Anchor.MiddleLeft).SetScale(0.87f).SetLayer(0.6f);
			spText.Move( -1 * (spText.W / 2), TextY);
			spText.SetVisible(false);

			button_close = SpriteGroup.AddSprite("common/button_skip", 0, 0).Move(Engine.Sprite.Anchor.TopRight);

			SaveCache.Save();
		}

		public override void Update(Microsoft.Xna.Framework.GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			base.Update(gameTime, otherScreenHasFocus, false);

			if (FrameCount == 2)
			{
				spText.SetVisible(true);
			}

			// A new character appears every CharInterval frames, but the first one waits 4 frames.
			// The index is clamped to the text length so Substring stays valid.
			if (--msg_cou <= 0)
			{
				msg_cou	= CharInterval;
				if (++msg_idx > msg_str.Length)
				{
					msg_idx	= msg_str.Length;
				}
			}

            if (is_skip)
            {
       
            	((Engine.TextLabel)spText).SetText(msg_str);
            	// The decrement happens after the test, so with SkipWait at 8 the next message
            	// starts on the ninth update after the tap.
            	if (msg_waite_count-- <= 0)
                {
                    is_skip = false;
					NextMessage();
				}
            }
			else
			{
            	((Engine.TextLabel)spText).SetText(msg_str.Substring( 0, msg_idx));
			}
		}

		public override void Touch(Engine.TouchPoint tl, int Count)
		{
			if (tl.IsReleased())
			{

				// The skip button is checked first, so it ends the opening even in the middle of a
				// line.
				if (button_close.Hit(tl, true))
				{
					EndOpening();
					return;
				}

				// A tap while text is still typing only completes the line. A tap after that
				// advances.
				if (msg_idx < msg_str.Length)
				{
					is_skip = true;
                    msg_waite_count = SkipWait;
					return;
				}

				NextMessage();
			}
		}
		public override void Draw(Microsoft.Xna.Framework.GameTime gameTime)
		{
			using (new Engine.SpriteBatchScope(Engine.SpriteBatchScope.DrawMode2.DEFAULT))
			{
				SpriteGroup.Draw(Manager.SpriteBatch);
			}
		}

		void StartOpening()
		{
			page = 0;
			pic_bak = 1;
			idx = 0;

			picspr[page] = SpriteGroup.AddSprite("opening/01", 0, 0).MultiplyAlpha(0);
			picspr[page].SetScale( 0.9f );

			Anime.Add(picspr[page], new Engine.Anime.AnimeEffect[] { new Engine.Anime.AnimeWait(Engine.Utility.FPS(0.5)) });

			msg_idx = 0;
			msg_cou = 4;
			msg_str = picscr[idx].str;
			is_skip = false;
		}

		void NextMessage()
		{
			idx++;
			// Past the end, further calls return without doing anything.
			if (idx >= picscr.Length)
			{
				return;
			}

			int ix = picscr[idx].pictureId;

			if (ix == 0)
			{
				EndOpening();
			}
			else
			{
				// The picture changes only when its id differs from the previous one; for example,
				// entries 0–1 share picture 1 and entry 2 switches to picture 2.
				if (ix != pic_bak)
				{
					pic_bak = ix;

                    Anime.Add(picspr[page], new Engine.Anime.AnimeEffect[] { new Engine.Anime.AnimeFadeOut(Engine.Utility.FPS(0.5)), new Engine.Anime.削除() });


					// The XOR flips page between 0 and 1, so the new sprite does not replace the
					// one that is fading.
					page = page ^ 1;
					// The "D02" format pads the id to two digits, so 3 becomes "opening/03".
					picspr[page] = SpriteGroup.AddSprite("opening/" + ix.ToString("D02"), 0, 0).MultiplyAlpha(0);
					picspr[page].SetScale( 0.9f );

					Anime.Add(picspr[page], new Engine.Anime.AnimeEffect[] { new Engine.Anime.AnimeWait(Engine.Utility.FPS(0.5)) });
				}

				msg_idx = 0;
				msg_cou = 4;
				msg_str = picscr[idx].str;

				// The label is rebuilt so its width and centring match the new text. It is then
				// emptied so typing starts from nothing.
				SpriteGroup.Remove(spText);
				spText = SpriteGroup.AddText(msg_str, 0, 0).SetOrigin(Engine.Sprite.Anchor.MiddleLeft).SetScale(0.87f).SetLayer(0.6f);
				spText.Move( -1 * (spText.W / 2), TextY );
				((Engine.TextLabel)spText).SetText( "");
			}
		}

		void EndOpening()
		{
			Engine.DrawBackground.LoadBackground(null);
			Engine.Sprite bg = Engine.Sprite.CreateFromPath("custombackground", 0, 0);
			// Without a usable custom background, the next scene is the wallpaper scene. Otherwise
			// it is the tutorial or MyPage. Each one is loaded behind a LoadingScreen running
			// StartupLoadTask(false).
			if (bg == null || !bg.TexturePath.Equals("custombackground"))
			{
				Screens.LoadingScreen.Load(Manager, true, null, new LoadingScreen(new StartupLoadTask(false), new WallpaperScene(true), false));
			}
			else
			{
				if (Tutorial.CanRunTutorial())
				{
					Screens.LoadingScreen.Load(Manager, true, null, new LoadingScreen(new StartupLoadTask(false), Tutorial.GetTutorialGameRun(), false));
				}
				else
				{
					Screens.LoadingScreen.Load(Manager, true, null, new LoadingScreen(new StartupLoadTask(false), new MyPageScene(false), false));
				}
			}
		}

		public override void UnloadContent()
		{
			base.UnloadContent();
		}
	}
}
