using System;
using System.Collections.Generic;

using Net;

using Engine;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace App
{
    class CopyrightScreen : TouchScreen
    {
		
		/// <summary>
		/// Upper limit of the scroll offset and also its starting value, so the list opens scrolled
		/// to its first line.
		/// </summary>
		private const int TARGET_HOME_Y = 80;
		/// <summary>
		/// Vertical spacing between wrapped lines. CreateSprite and UpdatePosition both step by it,
		/// so the two layouts stay aligned.
		/// </summary>
		private const int PITCH = 20;
		

		public bool IsInputBlocked = false;
		private int tips_id;
		public	bool IsActive = false;
		/// <summary>
		/// Scroll offset added to every line's base y. Larger values move the text down.
		/// </summary>
		private int home_y;
		private List<string> txtlst;
		private Sprite[] txtspr;
		public  CopyrightScreen(int id_ )
		{
			this.tips_id = id_;
		}
        public override void LoadContent()
        {
            base.LoadContent();
            Manager.AddScreen(FooterScreen.CreateInstance(this));
            IsActive = true;
            ( FooterScreen.GetInstance() ).SetBackButtonVisible(true);

			// Wrap width is 400 pixels after the 0.7 text scale that GetLineList applies when
			// measuring.
			txtlst = GetLineList(GameState.TextProvider.GetText("COPYRIGHT_TEXT"), 400 );
			CreateSprite( 0 );
			home_y = TARGET_HOME_Y;
        }

		public override void OnFirstFrame()
		{
			base.OnFirstFrame();
						
			Manager.BringToFront(FooterScreen.CreateInstance(this));
		}
        
		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
			base.Update(gameTime, otherScreenHasFocus, false);
			// The cast truncates toward zero, so a velocity smaller than 1 in size no longer moves
			// the list. For example, 0.8 adds 0.
			home_y += (int)list_vy;
			if ( list_vy > 0f ) {
				if ( home_y > TARGET_HOME_Y ) {
					home_y = TARGET_HOME_Y;
					list_vy = 0f;
				}
			} else if ( list_vy < 0f ) {
				// Lower limit keeps the last lines reachable. With 27 lines, vy = -20 * 20 = -400,
				// so home_y stops at -400.
				float vy = -PITCH * ( txtlst.Count - 7 );
				if ( home_y < (int)vy ) {
					home_y = (int)vy;
					list_vy = 0f;
				}
			}
			// Friction: each frame divides the speed by 1.2, so 48 falls to 40, then about 33.3.
			list_vy /= 1.2f;

			UpdatePosition( home_y );
        }

        public override void Touch(TouchPoint tl, int Count)
        {
			int touchX = tl.GetX();
			int touchY = tl.GetY();
			
			if( IsInputBlocked ){
				return;
			}
			if (tl.IsTapped())
			{
				Manager.CollectScreenNames();
			}
			// Checked before scrolling and the ok button, so a touch the footer claims always
			// plays sound 2 and closes the screen.
			if ( FooterScreen.GetInstance().IsTouchBlocked( tl ) )
			{
				Engine.Sound.QueueSe( 2 );
				CloseScreen();
				return;
			}
			    
			// Any touch that is not a quick tap is treated as a drag. Only a quick tap can press
			// the ok button.
			if ( !tl.IsQuickTap(36) )
			{
				ProcessTlFirst( tl );
			}
			else
			{
				if ( SpriteGroup.Search("btn_ok").Hit( touchX, touchY ) ) {
					CloseScreen();
				}
			}
        }

		/// <summary>
		/// Runs only while the touch was already held on the previous frame. Inside the band from y
		/// -180 to 170, a touch left of x 275 sets the fling speed from that frame's vertical
		/// movement, and a touch at x 275 or beyond maps its y position straight to the scroll
		/// offset.
		/// </summary>
		private void ProcessTlFirst(TouchPoint tl)
		{
			int touchX = tl.GetX();
			int touchY = tl.GetY();

			if( tl.GetPreviousState() == TouchPoint.KIND.TOUCH )
			{
				if( touchY >= -180 && touchY <= 170 ){
					int py = tl.GetY() - tl.GetPreviousY();
					if( touchX < 275 ){
						if( py != 0 ){
							// A drag step of 50 pixels gives 60, which is clamped to 48. The clamp
							// keeps one frame's jump bounded in both directions.
							list_vy = py * 1.2f;
							if ( list_vy < -48f ) {
								list_vy = -48f;
							} else if ( list_vy > 48f ) {
								list_vy = 48f;
							}
						}
					} else {
						float ay = touchY;
						Console.WriteLine( "cy={0}", ay );
						if( ay >= -150f && ay <= 150f ){
							ay += 150f;
							int count = 8;
							if ( count > 3 ) {
								float vh = PITCH * ( count - 3 );
								// The y range -150..150 maps to an offset of 0..-100. For example,
								// a touch at y 0 gives ay = 150 and home_y = -100 * 0.5 = -50.
								home_y = (int)( -vh * ( ay / 300f ) );
							}
							list_vy = 0;
						}
					}
				} else {
					// Leaving the band damps the fling and forces the touch to release, which
					// stops further dragging.
					list_vy /= 1.5f;
					tl.State = TouchPoint.KIND.RELEASE;
				}
			} else {
				tl.IsReleased();
			}
		}
			
        public override void Draw(GameTime gameTime)
        {
            using ( new SpriteBatchScope( SpriteBatchScope.DrawMode2.DEFAULT ) )
            {
                SpriteGroup.Draw(Manager.SpriteBatch);
            }
        }
		/// <summary>
		/// Builds the window, the title and the ok button. The button's SetName "btn_ok" is the
		/// name Touch searches for. Then adds one line sprite per wrapped line, starting at x -220,
		/// y -200.
		/// </summary>
		private void CreateSprite( int id )
		{
			float z0 = 0.75f;

			int y_ = 110;
			GameState.TextProvider.GetText("PARTS_TIPS");
			spBack[0] = SpriteGroup.AddSprite("common/popupwindow_01", 0, 0).Move( 0, -10 ).SetLayer( z0 + 0.00f );
			spBack[1] = SpriteGroup.AddText(GameState.TextProvider.GetText("COPYRIGHT"), 0 ,0).MoveToTop().Move( 0, y_ - 32 ).SetLayer(z0 + 0.03f);
			spBack[2] = SpriteGroup.AddSprite("common/button_ok", 0, 0).Move(0, 110).SetLayer(z0 + 0.06f).SetName("btn_ok").SetButton(true);
			int x_ = -220;
			y_ = -200;
			txtspr = new Sprite[txtlst.Count];
			for ( int i = 0; i < txtlst.Count; i++ ) {
				txtspr[i] = SpriteGroup.AddText(txtlst[i], 0, 0).SetOrigin(Sprite.Anchor.TopLeft).Move(x_, y_).SetLayer(z0 + 0.03f).SetScale(0.7f);
				y_ += PITCH;
			}
		}
		private void UpdatePosition( int hy ) {
			int initial_y = -200;
			for ( int i = 0; i < txtlst.Count; i++ ) {
				txtspr[i].y = initial_y + hy;
				if ( txtspr[i].y < -120 || txtspr[i].y > 55 ) {
					txtspr[i].visible = false;
				} else {
					txtspr[i].visible = true;
				}
				initial_y += PITCH;
			}
		}
		private void Remove()
		{
			for ( int i=0; i < spBack.Length; i++ )
			{
				SpriteGroup.Remove(spBack[i]);
			}
		}
		
		private void CloseScreen()
		{
			( FooterScreen.GetInstance() ).SetBackButtonVisible(false);
			IsActive = false;
			ExitScreen();
		}

		float list_vy;
		private readonly Sprite[] spBack = new Sprite[4];

		/// <summary>
		/// Greedy wrap: grows a prefix one character at a time until its measured width reaches
		/// width or the text ends. The character that crosses the limit stays on that line. A
		/// newline ends the line and is consumed, so two newlines in a row yield an empty line, and
		/// a trailing newline adds no line after it. The text must be non-empty, because text[0] is
		/// read before any length check.
		/// </summary>
		private static List<string> GetLineList( string text, int width ) {
			float font_scale = 0.7f;
			List<string> lstr = new List<string>();
			int wid = 0;
			while ( true ) {
				string temp;
				int pos = 0;
				do {
					if ( text[pos] == '\n' ) {
						if ( pos > 0 ) {
							temp = text.Substring( 0, pos );
						} else {
							temp = string.Empty;
						}
						pos++;
						break;
					}
					pos++;
					temp = text.Substring( 0, pos );
					wid = (int)( Screens.ScreenManager.GetInstance().Font.MeasureString( temp ) * font_scale ).X;
				} while ( pos != text.Length && wid < width );
				lstr.Add( temp );
				if ( pos >= text.Length ) {
					break;
				}
				text = text.Substring( pos );
			}
			return lstr;
		}
	}
}
