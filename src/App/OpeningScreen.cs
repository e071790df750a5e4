/*
 * Plays the opening as a slideshow of picture-and-text entries over a black panel, typing each
 * text out one character at a time. A release on the skip button calls Finish. A release elsewhere
 * while the text is still typing shows the whole text and advances after a short wait. A release
 * once the text is complete advances at once. Next swaps the picture only when the path changes,
 * alternating between the two spPic slots. Finish is also reached past the last entry or at an
 * entry with an empty path, and it loads StageSelectScene through the loading screen.
 */
using Microsoft.Xna.Framework;

using Net;

using Engine;

namespace App
{
    class OpeningScreen : TouchScreen
    { // Opening
		private Sprite spText;
		private Sprite button_close;
		public OpeningScreen( Net.Area.SpecialAreaResponseDto area, Net.Master.MasterStageResponseDto stg )
		{
			this.area = area;
			this.stg = stg;
			IsEnabled = false;
		}
		public override void LoadContent()
		{
			base.LoadContent();
			IsEnabled = false;
			Engine.DrawBackground.LoadBackground( "blackpanel");
			// Black panel scaled 30 times on layer 0, behind the pictures and the text.
			SpriteGroup.AddSprite( "blackpanel", 0, 0 ).SetScale( 30 ).Move( 0f, 0f ).SetLayer( 0f );
			Init();
			spText = SpriteGroup.AddText( msg_str, 0, 0).SetOrigin(Sprite.Anchor.MiddleLeft).SetScale(0.87f).SetLayer(0.6f);
			// The origin is middle-left, so moving left by half the width centers the line. The
			// width is measured on the full message before Update shortens it, so the typed text
			// grows rightward from a fixed start.
			spText.Move(-1 * (spText.W / 2), 220f);
			// Kept hidden until the second frame, when Update shows it.
			spText.SetVisible(false);
			button_close = SpriteGroup.AddSprite("common/button_skip", 0, 0).Move( Sprite.Anchor.TopRight );
			SaveCache.Save();
		}
        public override void UnloadContent()
        {
            base.UnloadContent();
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
			base.Update(gameTime, otherScreenHasFocus, false);

			if (FrameCount == 2)
			{
				spText.SetVisible( true );
			}
			// The first character appears after 4 frames and then one more every msg_speed (3)
			// frames. For example, a 30-character text completes after 4 + 29 * 3 = 91 frames, and
			// msg_idx is clamped to the text length.
			if ((msg_cou -= 1) <= 0)
			{
				msg_cou = msg_speed;
				if ((++msg_idx) > msg_str.Length)
				{
					msg_idx = msg_str.Length;
				}
			}

			if (floatingmessage)
			{
				((TextLabel)spText).SetText( msg_str );
				// Post-decrement with msg_spc 8 checks 8 down to 0, so Next runs on the ninth
				// update after the release.
				if (msg_waite_count-- <= 0)
				{
					floatingmessage = false;
					Next();
					return;
				}
			}
			else
			{
				((TextLabel)spText).SetText( msg_str.Substring( 0, msg_idx ) );
			}
        }
 
        public override void Touch(TouchPoint tl, int Count)
        {
			if ( tl.IsReleased() )
			{
				if ( button_close.Hit( tl, true ) )
				{
					Finish();
				}
				else
				{
					// msg_idx below the length means the text is still typing.
					if ( msg_idx < msg_str.Length )
					{
						floatingmessage = true;
						msg_waite_count = msg_spc;
					}
					else
					{
						Next();
					}
				}
				return;
			}
        }

        public override void Draw(GameTime gameTime)
        {
            using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
            {
                SpriteGroup.Draw(Manager.SpriteBatch);
            }
        }

		/// <summary>
		/// Shows entry 0, faded in over half a second.
		/// </summary>
		private void Init() {
			// Entry 0 goes into slot 0. The typing counters are reset the same way Next resets
			// them.
			page = 0;
			pic_bak = "anywhay/blank";
			idx     = 0;
			spPic[page] = SpriteGroup.AddSprite( PictureScriptList[0].PictureFileName, 0, 0 ).MultiplyAlpha( 0 );
			spPic[page].SetScale( 0.9f );
			Anime.Add( spPic[page], new Engine.Anime.AnimeWait( Utility.FPS( 0.5 ) ) );
			msg_idx = 0;
			msg_cou = 4;
			msg_str = PictureScriptList[idx].Text;
			floatingmessage = false;
		}
		private void Next() {
			// Running past the list ends the opening.
			if (++idx >= PictureScriptList.Length)
			{
				Finish();
				return;
			}
			string path = PictureScriptList[idx].PictureFileName;
			// The final entry has an empty path and marks the end, so reaching it also calls
			// Finish.
			if (path == null || path.Length < 1)
			{
				Finish();
				return;
			}
			// Entries sharing a path keep the current picture. A new path fades out the old sprite
			// while it stays in its slot, then flips page so the new picture goes into the other
			// slot.
			if ( path != pic_bak )
			{
				pic_bak = path;
				Anime.Add( spPic[page], new Engine.Anime.AnimeFadeOut( Utility.FPS( 0.5 ) ), new Engine.Anime.削除() );
				page ^= 1;
				spPic[page] = SpriteGroup.AddSprite( path, 0, 0 ).MultiplyAlpha( 0 );
				spPic[page].SetScale( 0.9f );
				Anime.Add( spPic[page], new Engine.Anime.AnimeWait( Utility.FPS( 0.5 ) ) );
			}
			msg_idx = 0;
			msg_cou = 4;
			msg_str = PictureScriptList[idx].Text;
			// The text sprite is recreated rather than retitled so its width, and so the centering
			// offset, matches the new text. It is then emptied so typing starts from nothing.
			SpriteGroup.Remove( spText );
			spText = SpriteGroup.AddText( msg_str, 0, 0).SetOrigin(Sprite.Anchor.MiddleLeft).SetScale(0.87f).SetLayer(0.6f);
			spText.Move(-1 * (spText.W / 2), 220f);
			((TextLabel)spText).SetText( string.Empty );
		}
		private void Finish () {
			Engine.DrawBackground.LoadBackground( null );
			// The first argument is 0 when the area type id is 1 and 1 otherwise. The background
			// is cleared first.
			Screens.LoadingScreen.Load( Manager, true, null, new Screens.GameScreen[] { new StageSelectScene( (area.areaTypeId == 1) ? 0 : 1, GameState.user.userStage.areaId, 0 ) } );
		}

        private const int msg_y = 220;
        /// <summary>
        /// msg_speed is frames per typed character. msg_spc is the wait, in updates, after a
        /// release completes the text early.
        /// </summary>
        private const int msg_speed = 3;
        private const int msg_spc = 8;

		/// <summary>
		/// Two slots so the outgoing picture can finish fading while the incoming one is added.
		/// page selects the current slot.
		/// </summary>
		private readonly Sprite[] spPic = new Sprite[2];
		/// <summary>
		/// Texts are read from the text provider when the screen object is constructed. Consecutive
		/// entries with the same path share one picture.
		/// </summary>
		private readonly PictureScript[] PictureScriptList = new PictureScript[]{
			new PictureScript("opening/01",  GameState.TextProvider.GetText("OPENING_1")),
			new PictureScript("opening/01",  GameState.TextProvider.GetText("OPENING_2")),
			new PictureScript("opening/02",  GameState.TextProvider.GetText("OPENING_3")),
			new PictureScript("opening/02",  GameState.TextProvider.GetText("OPENING_4")),
			new PictureScript("opening/02",  GameState.TextProvider.GetText("OPENING_5")),
			new PictureScript("opening/03",  GameState.TextProvider.GetText("OPENING_6")),
			new PictureScript("opening/03",  GameState.TextProvider.GetText("OPENING_7")),
			new PictureScript("opening/03",  GameState.TextProvider.GetText("OPENING_8")),
			new PictureScript("opening/04",  GameState.TextProvider.GetText("OPENING_9")),
			new PictureScript("opening/04",  GameState.TextProvider.GetText("OPENING_10")),
			new PictureScript("opening/04",  GameState.TextProvider.GetText("OPENING_11")),
			new PictureScript("opening/05",  GameState.TextProvider.GetText("OPENING_12")),
			new PictureScript("opening/05",  GameState.TextProvider.GetText("OPENING_13")),
            new PictureScript(string.Empty, string.Empty)
				};
		
		private string msg_str = string.Empty;
		private int page;
		private string pic_bak;
		private int idx;
		private int msg_idx;
		private int msg_cou;
		private int msg_waite_count;
		private bool floatingmessage;
		private Net.Area.SpecialAreaResponseDto area;
		private Net.Master.MasterStageResponseDto stg;

		private class PictureScript {
			public string PictureFileName;
			public string Text;
			public PictureScript( string p, string s ) {
				PictureFileName = p;
				Text = s;
			}
		}
	}
}
