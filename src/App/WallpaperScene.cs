/*
 * Runs the wallpaper picker as a stack of states that share the scene's thumbnail panel. On the
 * first frame the scene builds the footer and panel and pushes a loading state. Once the data has
 * loaded, the selection state handles taps. A tapped thumbnail leads to a preview, then to a
 * yes/no dialog. Yes sends the change request (or skips it when nothing changes) and leads back to
 * the my-page scene. No rebuilds the room image from the current background. The footer's back
 * button visibility is switched on and off as these states take over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Net.Master;
using Engine;

namespace App
{
	class WallpaperScene : ScreenStack
	{
		/// <summary>
		/// One wallpaper entry: the user item it refers to, where its sprite is drawn, and the
		/// sprite itself.
		/// </summary>
		sealed class Wallpaper
		{
			/// <summary>
			/// Zero marks the built-in default entry that the panel always puts first.
			/// </summary>
			public int UserItemId ;
			public int ItemId  = 0;
			/// <summary>
			/// Index into the user's item list that this entry was built from; the default entry
			/// uses 0.
			/// </summary>
			public int Slot;
			public Point Location ;
			public Sprite Sp;

			/// <summary>
			/// MemberwiseClone is shallow, so the clone shares the same Sp instance and later moves
			/// of one sprite affect both.
			/// </summary>
			public Wallpaper Clone()
			{
				return (Wallpaper)this.MemberwiseClone();
			}

			public void ApplyPosition()
			{
				Sp.SetPosition( Location.X ,  Location.Y ) ;
			}
		}

		/// <summary>
		/// Holds the thumbnail grid, its frame, the page arrows and two counters. Draw lays out and
		/// draws only the current page of eight entries.
		/// </summary>
		sealed class WallpaperPanel
		{
			const int Columns = 4;
			const int Rows = 2;
			/// <summary>
			/// Must equal Columns * Rows; paging and GetLocation both assume eight slots per page.
			/// </summary>
			const int PerPage = 8;
			public SpriteList Window ;
			public int Page ;
			public Sprite prevPageButton ;
			public Sprite nextPageButton ;
			public TextLabel countLabel ;
			public TextLabel pageLabel ;
			public bool Visible = true;
			/// <summary>
			/// Entry 0 is always the default wallpaper, followed by owned items in user-item order.
			/// </summary>
			public List<Wallpaper> thumbnails = new List<Wallpaper> ();
			private Sprite selectMarker ;

			public WallpaperPanel()
			{
				selectMarker = Sprite.CreateFromPath( "wallpaper/select" ); 
				CreateWindow();
				LoadThumbnails();
				TextUpdate();
			}
			private void LoadThumbnails()
			{
				var defaultWallpaper = new Wallpaper();
				defaultWallpaper.UserItemId = 0;
				defaultWallpaper.ItemId = 0;
				defaultWallpaper.Slot = 0;
				// This starting position is replaced by GetLocation every time Draw runs.
				defaultWallpaper.Location = new Point( thumbnails.Count * 80 - 280 , 150 );
				defaultWallpaper.Sp = Sprite.CreateFromPath(  "wallpaperthumbnail/0000" );
				thumbnails.Add(defaultWallpaper);
				for(int i=0;i<GameState.user.userItemList.Count;i++)
				{
					MasterItemResponseDto im = MasterDataCache.Item(GameState.user.userItemList[i].itemId);
					if (im.itemCategoryId != 13) continue;

					var wallpaper = new Wallpaper();
					wallpaper.UserItemId = GameState.user.userItemList[i].id;
					wallpaper.ItemId = GameState.user.userItemList[i].itemId;
					// Keeps the user-item index, not the thumbnail index, because skipped items
					// leave gaps.
					wallpaper.Slot = i;
					wallpaper.Location = new Point( thumbnails.Count * 80 - 280 , 150 );
					wallpaper.Sp = Sprite.CreateFromPath(  "wallpaperthumbnail/" + im.imageName );
					// If the loaded texture path does not contain the requested image name, the
					// default thumbnail image is used instead.
					if (wallpaper.Sp.TexturePath.IndexOf(im.imageName) < 0)
					{
						wallpaper.Sp = Sprite.CreateFromPath(  "wallpaperthumbnail/0000" );
					}
					thumbnails.Add(wallpaper);
				}
			}

			private void CreateWindow()
			{
				Window = new SpriteList();
				Window.AddSprite( "kittybox/kittytraybord_big" );
				Window.AddSprite( "kittybox/kittybox_actab" ).Move( -148, -156 );
				Window.AddSprite( "common/icon_kitty" ).Move( -189, -157 );
				countLabel = (TextLabel)Window.AddText(string.Empty).SetScale(0.7f, 0.7f).Move(-132, -153);
				prevPageButton = Window.AddSprite( "kittybox/kittybox_pager_arrow_left" ).SetScale(0.9f, 0.9f).SetButton(true).Move( -130, +110 );
				nextPageButton = Window.AddSprite( "kittybox/kittybox_pager_arrow_right" ).SetScale(0.9f, 0.9f).SetButton(true).Move( +130, 110 );
				Window.AddSprite( "kittybox/kittybox_pager_bg" ).Move( 0, 110 );
				pageLabel = (TextLabel)Window.AddText(string.Empty).SetScale(0.8f, 0.8f).SetColor(Color.SaddleBrown).Move(0, 113);
			}
			public void TextUpdate()
			{
				// Shows counts padded to three digits, for example 5 thumbnails with a box size of
				// 40 gives "005/040".
				countLabel.SetText( thumbnails.Count.ToString("D3") + "/" + GameState.user.user.characterBox.ToString("D3") ) ;
				pageLabel.SetText( (Page+1).ToString("D3") + "/" + GetPageCount().ToString("D3") ) ;
				// Turns red once the thumbnail count, default entry included, reaches the box
				// size.
				if( thumbnails.Count >= GameState.user.user.characterBox )
				{
					countLabel.SetColor( Color.Red ) ;
				}
				else
				{
					countLabel.SetColor( Color.SaddleBrown ) ;
				}
			}
			/// <summary>
			/// Integer division plus one, so a box of 16 gives 16 / 8 + 1 = 3 pages and a box of 15
			/// gives 2.
			/// </summary>
			static private int GetPageCount()
			{
				return GameState.user.user.characterBox / PerPage + 1 ;
			}
			/// <summary>
			/// Clamps at the last page, so repeated taps past the end keep the same page and only
			/// refresh the labels.
			/// </summary>
			public void PageUp()
			{
				Page ++ ;
				if( Page >= GetPageCount() )
				{
					Page = GetPageCount() - 1 ;
				}
				TextUpdate() ;
			}
			public void PageDown()
			{
				Page -- ;
				if( Page < 0 )
				{
					Page = 0 ;
				}
				TextUpdate() ;
			}

			public void Draw()
			{
				if( !Visible )
				{
					return;
				}

				Window.Draw();
				// Page 1 covers indices 8 to 15; indices beyond the list are skipped, so a partly
				// filled page leaves gaps.
				for (int s = Page * PerPage; s < (Page + 1) * PerPage ; s++)
				{
					if( s < thumbnails.Count )
					{
						thumbnails[s].Location = GetLocation(s);
						thumbnails[s].ApplyPosition();
						thumbnails[s].Sp.Draw();
						// The marker sits on whichever thumbnail matches the user's current
						// wallpaper id, which is the default entry when that id is 0.
						if( GameState.user.user.wallPaper == thumbnails[s].UserItemId )
						{
							selectMarker.Move(thumbnails[s].Sp);
							selectMarker.Draw();
						}
					}
				}
			}
			/// <summary>
			/// Position within the page: for i = 9 the column is 9 % 4 = 1 and the row is (9 / 4) %
			/// 2 = 0, giving (-50, -70), the same slot as i = 1 on page 0.
			/// </summary>
			private static Point GetLocation(int i)
			{
				int X = -155 + i % Columns * 105;
				int Y = -70 + i / Columns % Rows * 110;
					
				return new Point(X, Y);
			}
			public void Remove(Wallpaper Wallpaper)
			{
				thumbnails.Remove(Wallpaper);
			}
			public void Add(Wallpaper Wallpaper)
			{
				thumbnails.Add(Wallpaper);
			}
			/// <summary>
			/// Relies on Location having been set by a previous Draw; it re-applies that position
			/// before hit testing and returns the first hit on the current page, or null.
			/// </summary>
			public Wallpaper FindTappedWallpaper()
			{
				for (int s = Page * PerPage; s < (Page + 1) * PerPage; s++)
				{
					if (s < thumbnails.Count)
					{
						thumbnails[s].ApplyPosition();
						if (thumbnails[s].Sp.HitTouchPoint(true))
						{
							return thumbnails[s];
						}
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Loads the user's deco seal data behind a loading screen, stores it in GameState, then
		/// either leaves at once in tutorial mode or pushes the selection state.
		/// </summary>
		sealed class UserDataLoadState : State
		{
			private WallpaperScene Scene;
			private DecosealLoadRequest api;
			private LoadingScreen loadingScreen;

			public override void Initialize()
			{
				Scene = Parent as WallpaperScene;
				api = new DecosealLoadRequest(GameState.user.user.id);
				loadingScreen = new LoadingScreen(api);
				Scene.Manager.AddScreen(loadingScreen);
			}

			public override void Update()
			{
				if (loadingScreen.IsLoadSucceeded())
				{
					GameState.DecosealLoad = api.Get();
					loadingScreen.ExitScreen();
					if (Scene.isTutorial)
					{
						Scene.ReturnToMyPage();
					}
					else
					{
						Scene.Add(new WallpaperSelectState());
					}
					// Exits only after the next state has been pushed, and only on a successful
					// load; until then it keeps polling.
					Exit();
				}
			}

		}

		sealed class WallpaperSelectState : State
		{
			private WallpaperScene Scene;

			public override void Initialize()
			{
				Scene = Parent as WallpaperScene;
			}

			/// <summary>
			/// Reapplies back-button and panel visibility every frame, because the preview and
			/// confirm states change both.
			/// </summary>
			public override void Update()
			{
				FooterScreen.GetInstance().SetBackButtonVisible(true);
				Scene.panel.Visible = true;
				if (FooterScreen.GetInstance().IsTouchBlocked(TouchManager.GetFirstTouch()))
				{
					Scene.ReturnToMyPage();
					return ;
				}
				if (TouchManager.GetFirstTouch().IsQuickTap(36))
				{
					// Thumbnail hits are checked before the page arrows, and each branch returns
					// so one tap triggers at most one action.
					var tapped = Scene.panel.FindTappedWallpaper();
					if( tapped != null )
					{
						Scene.Add( new WallpaperPreviewState( tapped.UserItemId ) ) ;
						return ;
					}
					if (Scene.panel.prevPageButton.HitTouchPoint(true))
					{
						Scene.panel.PageDown();
						return ;
					}
					if (Scene.panel.nextPageButton.HitTouchPoint(true))
					{
						Scene.panel.PageUp();
						return ;
					}
				}
			}
		}

		/// <summary>
		/// Hides the panel and, when its StackIndex is 5, renders the room with the chosen item's
		/// background, loads it, and hands the same id to the confirm state.
		/// </summary>
		public sealed class WallpaperPreviewState : State
		{
			int new_wallpaper_useritemid;
			WallpaperScene Scene ;

			public WallpaperPreviewState(int new_wallpaper_useritemid)
			{
				this.new_wallpaper_useritemid = new_wallpaper_useritemid;
			}

			public override void Initialize()
			{
				Scene = Parent as WallpaperScene;
			}
			public override void Update()
			{
				Scene.panel.Visible = false;
				if( this.StackIndex == 5 )
				{
					SealBoxScene.ExportRoomImage("previewbackground", DrawBackground.GetBackgroundPathForItem(new_wallpaper_useritemid), GameState.BuildDecosealPlacements()) ;
					DrawBackground.LoadBackground("previewbackground") ;
					Exit();
					Scene.Add(new WallpaperConfirmState(new_wallpaper_useritemid));
				}
			}
			
		}
		
		/// <summary>
		/// Shows a yes/no popup over the preview; yes applies the wallpaper, no restores the
		/// current background.
		/// </summary>
		public sealed class WallpaperConfirmState : State
		{
			int new_wallpaper_useritemid;
			PopupDialog msgbox;
			WallpaperScene Scene ;

			public WallpaperConfirmState(int new_wallpaper_useritemid)
			{
				this.new_wallpaper_useritemid = new_wallpaper_useritemid;
			}

			public override void Initialize()
			{
				Scene = Parent as WallpaperScene;
				msgbox = new PopupDialog(PopupDialog.DialogType.YesNo, "common/popupwindow_02").SetLocalizedText("WALLPAPER_YESNO");
				// The back button stays hidden while the dialog is open; Unload shows it again.
				FooterScreen.GetInstance().SetBackButtonVisible(false);
			}
			public override void Update()
			{
				if( msgbox.IsButtonPressed(PopupDialog.Button.YES) )
				{
					Exit();
					Scene.Add(new ApplyWallpaperState(new_wallpaper_useritemid));
					return;
				}
				if( msgbox.IsButtonPressed(PopupDialog.Button.NO) )
				{
					Exit();
					Scene.Add(new CustomBackgroundState());
					return;
				}
			}
			public override void Draw()
			{
				using( new SpriteBatchScope( SpriteBatchScope.DrawMode2.DEFAULT ) )
				{
					msgbox.Draw( Screens.ScreenManager.GetInstance().SpriteBatch ) ;
				}
			}
			public override void Unload()
			{
				FooterScreen.GetInstance().SetBackButtonVisible(true);
				FooterScreen.GetInstance().HideHelp();
			}
		}
		
		/// <summary>
		/// Rebuilds the room image from the current background path, undoing the preview image,
		/// then exits so the selection state below takes over again.
		/// </summary>
		public sealed class CustomBackgroundState : State
		{
			WallpaperScene Scene ;
			public CustomBackgroundState()
			{
			}
			
			public override void Initialize()
			{
				Scene = Parent as WallpaperScene;
			}
			public override void Update()
			{
				Scene.panel.Visible = false;
				if( StackIndex == 5 )
				{
					SealBoxScene.ExportRoomImage("custombackground", DrawBackground.GetBackgroundPath(), GameState.BuildDecosealPlacements()) ;
					DrawBackground.LoadBackground("custombackground") ;
					Exit();
				}
			}
		}
		
		/// <summary>
		/// Commits the choice: sends the change request, or goes straight back to my page when the
		/// chosen id is already the current wallpaper.
		/// </summary>
		public sealed class ApplyWallpaperState : State
		{
			int new_wallpaper_useritemid;
			WallpaperScene Scene ;
			private ChangeWallpaperRequest api;
			private LoadingScreen loadingScreen;

			public ApplyWallpaperState(int new_wallpaper_useritemid)
			{
				this.new_wallpaper_useritemid = new_wallpaper_useritemid;
			}

			public override void Initialize()
			{
				Scene = Parent as WallpaperScene;
				// No request is made in this branch, so loadingScreen stays null and Update only
				// watches for a blocked footer tap.
				if( GameState.user.user.wallPaper == new_wallpaper_useritemid ) 
				{
					Screens.LoadingScreen.Load( Scene.Manager , true , null , new Screens.GameScreen[]{ new MyPageScene(true) } ) ;
				}
				else
				{
					api = new ChangeWallpaperRequest(new_wallpaper_useritemid);
					loadingScreen = new LoadingScreen(api);
					Scene.Manager.AddScreen(loadingScreen);
				}
			}
			public override void Update()
			{
				Scene.panel.Visible = false;
				if( loadingScreen == null )
				{
					if (TouchManager.GetFirstTouch().IsQuickTap(36) && FooterScreen.GetInstance().IsTouchBlocked(TouchManager.GetFirstTouch()))
					{
						Exit();
						return ;
					}
				}
				else
				{
					// Returning to my page happens only after the server has accepted the change.
					if (loadingScreen.IsLoadSucceeded())
					{
						loadingScreen.ExitScreen();
						loadingScreen = null ;
						Scene.ReturnToMyPage();
					}
				}
			}
			
		}
		
		/// <summary>
		/// The panel and cross button must exist before the first state is pushed, since every
		/// state reads Scene.panel.
		/// </summary>
		public override void OnFirstFrame()
		{
			base.OnFirstFrame();
			Manager.AddScreen(FooterScreen.CreateInstance(this));
			FooterScreen.GetInstance().SetTitleSprite("header/header_title_mypage");
			Manager.BringToFront(FooterScreen.CreateInstance(this));
			FooterScreen.GetInstance().SetBackButtonVisible( true ) ;
			DrawBackground.LoadBackground(null) ;
			// The footer bar is hidden for the whole scene and shown again in UnloadContent.
			FooterScreen.GetInstance().SetFooterVisible(false);
			panel = new WallpaperPanel();
			crossButton = Sprite.CreateFromPath("common/button_cross");
			Add(new UserDataLoadState());
		}

		private bool isTutorial;
		public WallpaperScene(bool isTutorial = false)
		{
			this.isTutorial = isTutorial;
		}

		/// <summary>
		/// Draws stamina, placed wallpapers and the panel inside one sprite batch scope, then pops
		/// finished screens after drawing.
		/// </summary>
		public override void Draw(Microsoft.Xna.Framework.GameTime gameTime)
		{
			DrawSprites();
			using( new SpriteBatchScope( SpriteBatchScope.DrawMode2.DEFAULT ) )
			{
				MyPageScene.UpdateStaminaDisplay( staminaSprites ) ;
				if (staminaSprites != null)
				{
					staminaSprites.Draw();
				}
				DrawWallpapers();
				if (panel != null)
				{
					panel.Draw();
				}
			}
			PopFinishedScreen();
		}
		SpriteList staminaSprites;
		WallpaperPanel panel;
		Wallpaper selectedWallpaper;
		Sprite crossButton;
		public void DrawWallpapers()
		{
			for( int i = 0 ; i < placedWallpapers.Count ; i ++ )
			{
				var w = placedWallpapers.ElementAt( i ) ;
				w.ApplyPosition();
				w.Sp.Draw();
				if (selectedWallpaper == w)
				{
					// Places the cross button at the sprite's position, then shifts it half a
					// width right and half a height up, which puts it on the upper-right corner.
					crossButton.Move(w.Sp).Move((w.Sp.W/2), (-w.Sp.H/2));
					crossButton.SetScale(0.5f);
					crossButton.Draw();
				}
			}
		}
		List<Wallpaper> placedWallpapers = new List<Wallpaper>() ;
		
		public override void UnloadContent()
		{
			base.UnloadContent();
			FooterScreen.GetInstance().SetFooterVisible(true);
		}
		/// <summary>
		/// Exports the room image from the current deco seal placements and resets the background
		/// before loading the next scene. The tutorial run is loaded only when the scene was opened
		/// in tutorial mode and the tutorial can still run.
		/// </summary>
		private void ReturnToMyPage()
		{
			SealBoxScene.ExportRoomImage(GameState.BuildDecosealPlacements());
			DrawBackground.LoadBackground(null);
			if (isTutorial && Tutorial.CanRunTutorial())
			{
				Screens.LoadingScreen.Load( Manager , true , null , new Screens.GameScreen[]{ Tutorial.GetTutorialGameRun() } ) ;
				return;
			}
			else
			{
				Screens.LoadingScreen.Load( Manager , true , null , new Screens.GameScreen[]{ new MyPageScene(true) } ) ;
			}
		}
	}
}
