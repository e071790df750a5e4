/*
 * Runs a room-decoration screen. A scrolling panel at the bottom lists the user's unplaced seal
 * items, grouped into one stack per item id. Seals dragged out of the panel become placed seals
 * with positions inside a fixed room area, and saving sends the placed and removed seals to the
 * server and then renders a composite room image. Control moves through nested Engine.State
 * subclasses pushed with Add: BrowseState turns taps into drag, drop, scroll, reset and save
 * states. These states all read and change the scene's shared placedSeals, checkedSeals,
 * removedSeals, activeSeal and sealPanel fields.
 */
using Microsoft.Xna.Framework;
using Net.Decoseal;
using Net.Master;
using Net.User;
using Engine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace App
{
	/// <summary>
	/// Holds the shared lists and sprites that the nested states change. Each state finds the scene
	/// by casting its Parent in Initialize.
	/// </summary>
	public class SealBoxScene : ScreenStack
	{
		private const bool IsSealBoxEnabled = true;

		/// <summary>
		/// Static so that SealItem and SealBoxPanel can read it without a scene reference. It stays
		/// -1 until the constructor sets it from the adjusted screen width.
		/// </summary>
		private static int ScreenWidth = -1;

		/// <summary>
		/// Width and Height are used as the right and bottom edge coordinates, not as sizes. With a
		/// 960-wide screen the constructor makes it (-480, -180, 480, 113), so seal centres are
		/// kept between x -480 and 480 and between y -180 and 113, before the half-size insets that
		/// Clipping and IsOutOfBounds apply.
		/// </summary>
		private static Rectangle PlacementArea = Rectangle.Empty;

		private const int MAX = 999;

		private const int MaxPasteCount = 999;

		/// <summary>
		/// checkSprite and uncheckSprite are single shared instances. DrawCheckMark moves them onto
		/// each seal in turn and draws them there.
		/// </summary>
		private Sprite checkSprite;

		private Sprite uncheckSprite;

		/// <summary>
		/// Every use of this field is null-checked.
		/// </summary>
		private SpriteList menuSprites;

		private SealBoxPanel sealPanel;

		/// <summary>
		/// Its SortMode is copied into sealPanel.SortMode only on the frame SortChanged is set.
		/// </summary>
		private SealBoxScene.SortButton sortButton = new SealBoxScene.SortButton();

		/// <summary>
		/// The placed seal held by DropSealState. DrawPlacedSeals blinks it, and it is cleared when
		/// scrolling starts, when the seal is dropped back on the list bar, or when empty space is
		/// tapped.
		/// </summary>
		private SealBoxScene.SealItem activeSeal;

		/// <summary>
		/// Checked seals from both sealPanel.Seals and placedSeals, compared by reference. Only
		/// SelectSealState changes the membership.
		/// </summary>
		private List<SealBoxScene.SealItem> checkedSeals = new List<SealBoxScene.SealItem>();

		/// <summary>
		/// Filled by ConfirmDeleteAllState and sent by SaveSealsState as the second list of the
		/// save request.
		/// </summary>
		private List<SealBoxScene.SealItem> removedSeals = new List<SealBoxScene.SealItem>();

		private Sprite resetButton;

		private Sprite extraButton;

		private Sprite deleteButton;

		private Sprite sealListBar;

		private Sprite frameSprite;

		/// <summary>
		/// True only between SelectSealState.Initialize and its Unload, which is when Draw adds the
		/// check marks.
		/// </summary>
		private bool showCheckBoxes;

		/// <summary>
		/// List order is draw order. Later items are drawn on top, so hit tests walk the list from
		/// the end. BrowseState.Initialize replaces the whole list with the stored placements.
		/// </summary>
		private List<SealBoxScene.SealItem> placedSeals = new List<SealBoxScene.SealItem>();

		/// <summary>
		/// Sets the static width and placement area before any state or SealItem uses them. For a
		/// width of 960 the area becomes Rectangle(-480, -180, 480, 113).
		/// </summary>
		public SealBoxScene()
		{
			SealBoxScene.ScreenWidth = Engine.ScreenInfo.GetAdjustedWidth();
			SealBoxScene.PlacementArea = new Rectangle(-SealBoxScene.ScreenWidth / 2, -180, SealBoxScene.ScreenWidth / 2, 113);
		}


		/// <summary>
		/// Adds the footer and brings it to the front, builds the fixed sprites, and then pushes
		/// the first state.
		/// </summary>
		public override void OnFirstFrame()
		{
			base.OnFirstFrame();
			this.Manager.AddScreen(FooterScreen.CreateInstance(this));
			FooterScreen.GetInstance().SetTitleSprite("header/header_title_mypage");
			this.Manager.BringToFront(FooterScreen.CreateInstance(this));
			FooterScreen.GetInstance().SetBackButtonVisible(true);
			Engine.DrawBackground.LoadBackground(Engine.DrawBackground.GetBackgroundPath());
			FooterScreen.GetInstance().SetFooterVisible(false);
			// The list bar is anchored at the bottom centre and stretched to the full adjusted
			// width at height 100. Taps on it start scrolling, and seals released over it return
			// to the panel.
			this.sealListBar = this.SpriteGroup.AddSprite("mypage/seallist", 0, 0).Move(Engine.Sprite.Anchor.BottomCenter);
			this.sealListBar.SetSize(SealBoxScene.ScreenWidth, 100).Move(Engine.Sprite.Anchor.BottomCenter);
			this.resetButton = FooterScreen.GetInstance().AddNamedSprite("header/header_button_reset");
			this.resetButton.Move(450f, 0f).MoveToBottom().MoveToScreenLeft().Move(20f, -10f);
			// extraButton stays null here, and every later use checks it first.
			this.extraButton = null;
			this.checkSprite = Engine.Sprite.CreateFromPath("kittybox/checkboxs_check", 0, 0);
			this.uncheckSprite = Engine.Sprite.CreateFromPath("kittybox/checkboxs_uncheck", 0, 0);
			// The check is strictly greater than: a seal count equal to characterBox still opens
			// BrowseState. Any count above it opens the blocking ItemBoxFullState instead.
			if (GameState.CountSealItems() > GameState.user.user.characterBox)
			{
				base.Add(new SealBoxScene.ItemBoxFullState());
			}
			else
			{
				base.Add(new SealBoxScene.BrowseState());
			}
		}

		/// <summary>
		/// Looks the item up in the master data and builds its sprite path from imageName, under
		/// "sealthumbnail/" for the panel thumbnail or "seal/" for the placed sprite. An item
		/// missing from the master data gets the "anywhay/blank" sprite.
		/// </summary>
		public static Sprite LoadSealSprite(int itemId, bool thumbnail = false)
		{
			MasterItemResponseDto masterItemResponseDto = MasterDataCache.Item(itemId);
			Sprite result;
			if (masterItemResponseDto == null)
			{
				result = Sprite.CreateFromPath("anywhay/blank", 0, 0);
			}
			else if (thumbnail)
			{
				Sprite sprite = Sprite.CreateFromPath("sealthumbnail/" + masterItemResponseDto.imageName, 0, 0);
				sprite.TexturePath.IndexOf(masterItemResponseDto.imageName);
				result = sprite;
			}
			else
			{
				Sprite sprite2 = Sprite.CreateFromPath("seal/" + masterItemResponseDto.imageName, 0, 0);
				sprite2.TexturePath.IndexOf(masterItemResponseDto.imageName);
				result = sprite2;
			}
			return result;
		}

		/// <summary>
		/// This is called when the game should draw itself.
		/// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		public override void Draw(GameTime gameTime)
		{
			// Drawing order sets layering: base sprites, then the panel, the side wallpaper
			// strips, the placed seals, the menu, the sort button, and last the check marks.
			base.DrawSprites();
			MyPageScene.UpdateStaminaDisplay(this.menuSprites);
			using (new Engine.SpriteBatchScope(Engine.SpriteBatchScope.DrawMode2.DEFAULT))
			{
				if (this.sealPanel != null)
				{
					this.sealPanel.Draw();
				}
				// The layout space is 1104 wide and centred on 0. When the adjusted width is
				// narrower, num is the width of each side strip; for example, a width of 960 gives
				// (1104 - 960) / 2 = 72. Strips of 5 pixels or less are skipped.
				int num = (1104 - SealBoxScene.ScreenWidth) / 2;
				if (num > 5)
				{
					Microsoft.Xna.Framework.Graphics.Texture2D wallpaper = Engine.DrawBackground.Texture;
					// Copies the leftmost num columns of the background texture to x = -552, and
					// the next call copies the rightmost num columns (source x 1104 - num) to x =
					// 552 - num.
					Engine.Sprite.DrawClipped(this.Manager.SpriteBatch, wallpaper, new Rectangle(-552, -Engine.ScreenInfo.BaseHeight / 2, num, Engine.ScreenInfo.BaseHeight), new Rectangle(0, 0, num, Engine.ScreenInfo.BaseHeight), Color.White, 0f, new Vector2(0f, 0f), Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 1f, false, false);
					Engine.Sprite.DrawClipped(this.Manager.SpriteBatch, wallpaper, new Rectangle(552 - num, -Engine.ScreenInfo.BaseHeight / 2, num, Engine.ScreenInfo.BaseHeight), new Rectangle(1104 - num, 0, num, Engine.ScreenInfo.BaseHeight), Color.White, 0f, new Vector2(0f, 0f), Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 1f, false, false);
				}
				this.DrawPlacedSeals();
				if (this.menuSprites != null)
				{
					this.menuSprites.Draw();
				}
				this.sortButton.Draw();
				if (this.showCheckBoxes)
				{
					this.DrawCheckBox();
				}
			}
			base.PopFinishedScreen();
		}

		/// <summary>
		/// Panel seals get their mark on the thumbnail and placed seals on the full sprite.
		/// ApplyPosition runs first so that each sprite sits at its current HomeLocation or
		/// Location before the mark is aligned to it.
		/// </summary>
		public void DrawCheckBox()
		{
			for (int i = 0; i < this.sealPanel.Seals.Count; i++)
			{
				this.sealPanel.Seals[i].ApplyPosition();
				this.DrawCheckMark(this.sealPanel.Seals[i], true);
			}
			for (int j = this.placedSeals.Count - 1; j >= 0; j--)
			{
				this.placedSeals.ElementAt(j).ApplyPosition();
				this.DrawCheckMark(this.placedSeals.ElementAt(j), false);
			}
		}

		/// <summary>
		/// Does nothing when the chosen sprite has not been loaded yet. The mark is moved onto the
		/// sprite and then offset by half the size difference. For an 80x80 seal and a 20x20 mark
		/// the offset is (40 - 10, -40 + 10) = (30, -30), toward the top-right, since y grows
		/// downward as the offsets in ExportRoomImage show.
		/// </summary>
		private void DrawCheckMark(SealBoxScene.SealItem Seal, bool Usehumbnail)
		{
			Sprite sprite = Seal.Sp;
			if (Usehumbnail)
			{
				sprite = Seal.ThumbnailSprite;
			}
			if (sprite != null)
			{
				if (this.checkedSeals.Contains(Seal))
				{
					this.checkSprite.Move(sprite).Move((float)(sprite.W / 2 - this.checkSprite.W / 2), (float)(-sprite.H / 2 + this.checkSprite.H / 2));
					this.checkSprite.Draw();
				}
				else
				{
					this.uncheckSprite.Move(sprite).Move((float)(sprite.W / 2 - this.uncheckSprite.W / 2), (float)(-sprite.H / 2 + this.uncheckSprite.H / 2));
					this.uncheckSprite.Draw();
				}
			}
		}

		/// <summary>
		/// Load only builds sprites while Sp is null, so calling it every frame costs a position
		/// update after the first frame.
		/// </summary>
		public void DrawPlacedSeals()
		{
			for (int i = 0; i < this.placedSeals.Count; i++)
			{
				SealBoxScene.SealItem seal = this.placedSeals.ElementAt(i);
				seal.Load();
				seal.ApplyPosition();
				if (this.activeSeal == seal)
				{
					// With FrameCount % 16 in 3..15 the active seal is drawn at half colour. For
					// the remaining three frames of every 16 (0, 1, 2) it is drawn at zero colour,
					// which gives a blink.
					if (this.FrameCount % 16 > 2)
					{
						// The colour is multiplied by its current value, not set outright. Opaque
						// white is restored after the draw so that the factor does not pile up
						// from one frame to the next.
						seal.Sp.SetColor(seal.Sp.GetColor() * 0.5f);
					}
					else
					{
						seal.Sp.SetColor(seal.Sp.GetColor() * 0f);
					}
				}
				seal.Sp.SetButton(false);
				seal.Sp.Draw();
				if (this.activeSeal == seal)
				{
					// SetAlpha(255) resets the colour to opaque white, undoing the scaling above.
					seal.Sp.SetAlpha(255);
				}
			}
		}

		/// <summary>
		/// Draws the placed seals at their current locations, without the active-seal blink or the
		/// SetButton call.
		/// </summary>
		public void DrawSealsOnly()
		{
			for (int i = 0; i < this.placedSeals.Count; i++)
			{
				SealBoxScene.SealItem seal = this.placedSeals.ElementAt(i);
				seal.Load();
				seal.ApplyPosition();
				seal.Sp.Draw();
			}
		}

		/// <summary>
		/// Uses the default bitmap name "custombackground" and the current background path as the
		/// wallpaper.
		/// </summary>
		public static void ExportRoomImage(List<SealBoxScene.SealItem> SealList)
		{
			SealBoxScene.ExportRoomImage("custombackground", Engine.DrawBackground.GetBackgroundPath(), SealList);
		}

		/// <summary>
		/// Renders the wallpaper and then each seal into a 1104x480 buffer and saves it under
		/// bitmapname. Any exception ends the export silently, and the caller gets no signal.
		/// </summary>
		public static void ExportRoomImage(string bitmapname, string wallpapername, List<SealBoxScene.SealItem> SealList)
		{
			try
			{
				Engine.Sprite.ReleaseCached(bitmapname, true);
				using (Engine.ImageBuffer buffer = new Engine.ImageBuffer(1104, 480))
				{
					buffer.EnsureCanvas();
					buffer.Draw(wallpapername, 0, 0, false);
					for (int i = 0; i < SealList.Count; i++)
					{
						SealBoxScene.SealItem seal = SealList.ElementAt(i);
						if (seal != null)
						{
							// Load also calls ApplyPosition, so Sp is positioned either way before
							// its size is read.
							seal.ApplyPosition();
							seal.Load();
							// Seals without a sprite or with a texture path shorter than 2
							// characters are left out of the image.
							if (seal.Sp != null && seal.Sp.TexturePath != null && seal.Sp.TexturePath.Length > 1)
							{
								// Converts a centre-origin location to a buffer top-left corner. A
								// seal at (0, 0) with an 80x60 sprite is drawn at (552 - 40, 240 -
								// 30) = (512, 210).
								buffer.Draw(seal.Sp.TexturePath, 552 + seal.Location.X - seal.Sp.W / 2, 240 + seal.Location.Y - seal.Sp.H / 2, false);
							}
						}
					}
					buffer.Save(bitmapname);
				}
			}
			catch (Exception)
			{
			}
		}

		public override void UnloadContent()
		{
			base.UnloadContent();
		}

		/// <summary>
		/// Horizontal strip of seal stacks. Each SealItem holds every user item id of one item id
		/// in its UserItemIds stack and shows a count badge when there is more than one.
		/// </summary>
		public class SealBoxPanel
		{
			/// <summary>
			/// Values that would put the last slot left of -320 or the first slot right of 320 are
			/// ignored, and the old scroll is kept. With 10 seals the last slot is at x 555, so the
			/// value must be at least -875; the first slot is at -255, so it must be at most 575.
			/// The bounds use all Seals, not just the filtered ones, and with no seals
			/// GetSlotPosition(-1) gives -345, which allows only 25 to 575.
			/// </summary>
			public int Scroll
			{
				get
				{
					return this.scroll;
				}
				set
				{
					if (SealBoxScene.SealBoxPanel.GetSlotPosition(this.Seals.Count - 1).X + value >= -320)
					{
						if (SealBoxScene.SealBoxPanel.GetSlotPosition(0).X + value <= 320)
						{
							this.scroll = value;
						}
					}
				}
			}

			public bool Visible = true;

			public List<SealBoxScene.SealItem> Seals = new List<SealBoxScene.SealItem>();

			/// <summary>
			/// Set to false by DropSealState so the thumbnails draw gray while a placed seal is
			/// being moved.
			/// </summary>
			public bool Active = true;

			public enum ScrollDirection
			{
				NO,
				LEFT,
				RIGHT
			}

			private const int FastScrollSpeed = 5;

			private const int ScrollStep = 1;

			private const int SlowScrollSpeed = 5;

			private const int RightMargin = 65;

			public SealBoxScene Scene;

			public SpriteList Window;

			private int scroll;

			/// <summary>
			/// Filter applied in Draw. All shows every seal; any other mode keeps only seals whose
			/// CategoryId equals CategoryIndex of the mode.
			/// </summary>
			public SealBoxScene.SortButton.SealSortMode SortMode;

			private SealBoxScene.SealItem firstSeal;

			private SealBoxScene.SealItem lastSeal;

			/// <summary>
			/// Recounted on every Draw. IsPastEnd depends on it, so it reads 0 until the first Draw
			/// has run.
			/// </summary>
			private int visibleCount;

			private SealBoxScene.SealBoxPanel.ScrollDirection scrollDirection;

			/// <summary>
			/// Speed of the snap-back in Draw. It resets to 20 while idle, drops by 0.2 each moving
			/// frame, and stops falling at 5; after 10 moving frames it is 18.
			/// </summary>
			private float scrollSpeed;

			private Sprite stackBase;

			private Engine.TextLabel stackLabel;

			/// <summary>
			/// LoadSeals must run before ResetScroll, because the Scroll setter's bounds depend on
			/// Seals.Count.
			/// </summary>
			public SealBoxPanel()
			{
				this.CreateWindow();
				this.LoadSeals();
				this.ResetScroll(0);
				this.stackBase = Sprite.CreateFromPath("common/stack_bace", 0, 0);
				this.stackLabel = Engine.TextLabel.Create(string.Empty, 0, 0);
				this.stackLabel.SetColor(Color.White).SetScale(0.5f);
			}

			/// <summary>
			/// Skips any user item whose id already appears in the stored decoseal placements,
			/// since that item is on the room. The remaining items are sorted by itemId in
			/// descending order and grouped: itemIds 7, 7 and 5 give one SealItem for 7 holding two
			/// user ids and one for 5. A new item's Location is taken from its index in the sorted
			/// source list.
			/// </summary>
			private void LoadSeals()
			{
				List<UserItemResponseDto> list = GameState.GetSealItems();
				list.Sort((UserItemResponseDto a, UserItemResponseDto b) => b.itemId - a.itemId);
				for (int i = 0; i < list.Count; i++)
				{
					SealBoxScene.SealItem seal = new SealBoxScene.SealItem();
					bool flag = false;
					foreach (Net.Decoseal.UserDecosealResponseDto current in GameState.DecosealLoad.userDecosealList)
					{
						if (current.userItemId == list[i].id)
						{
							flag = true;
							break;
						}
					}
					if (!flag)
					{
						int num = this.FindSealIndex(list[i].itemId);
						if (num == -1)
						{
							seal.ItemId = list[i].itemId;
							seal.UserItemIds.Push(list[i].id);
							// The category comes from the decoseal master entry for the item, and
							// Draw's sort filter compares against it.
							seal.CategoryId = MasterDataCache.FindDecosealByItemId(seal.ItemId).decosealCategory;
							seal.Location = new Point(i * 80 - 280, 150);
							this.Seals.Add(seal);
						}
						else
						{
							this.Seals[num].UserItemIds.Push(list[i].id);
						}
					}
				}
			}

			/// <summary>
			/// Linear search that returns the first index with a matching ItemId, or -1.
			/// </summary>
			private int FindSealIndex(int ItemId)
			{
				int result = -1;
				for (int i = 0; i < this.Seals.Count; i++)
				{
					if (this.Seals[i].ItemId == ItemId)
					{
						return i;
					}
				}
				return result;
			}

			/// <summary>
			/// The parameter is also named Seals: Seals[i] reads the parameter list, while
			/// this.Seals is the panel's own list.
			/// </summary>
			private int FindSealIndexOf(List<UserItemResponseDto> Seals, int i)
			{
				int result = -1;
				for (int j = 0; j < this.Seals.Count; j++)
				{
					if (Seals[i].itemId == this.Seals[j].ItemId)
					{
						return j;
					}
				}
				return result;
			}

			private void CreateWindow()
			{
				this.Window = new SpriteList();
			}

			/// <summary>
			/// Only seals that pass the filter get slot positions, numbered without gaps. Seals
			/// that fail it get HomeLocation Point.Zero, which GetSealAtPointer rejects through its
			/// Y != 0 check, because a real slot always has y 190.
			/// </summary>
			public void Draw()
			{
				if (this.Visible)
				{
					int num = 0;
					this.firstSeal = null;
					this.visibleCount = 0;
					for (int i = 0; i < this.Seals.Count; i++)
					{
						if (this.SortMode != SealBoxScene.SortButton.SealSortMode.All && this.Seals[i].CategoryId != SealBoxScene.SortButton.CategoryIndex(this.SortMode))
						{
							this.Seals[i].HomeLocation = Point.Zero;
						}
						else
						{
							SealBoxScene.SealItem seal = this.Seals[i];
							seal.HomeLocation = SealBoxScene.SealBoxPanel.GetSlotPosition(num);
							ref Point ptr = ref seal.HomeLocation;
							ptr.X += this.Scroll;
							if (this.firstSeal == null)
							{
								this.firstSeal = seal;
							}
							this.lastSeal = seal;
							num++;
							this.visibleCount++;
							// Only seals between -ScreenWidth/2 and ScreenWidth/2 + 100 are loaded
							// and drawn.
							if (seal.HomeLocation.X >= -SealBoxScene.ScreenWidth / 2 && seal.HomeLocation.X <= SealBoxScene.ScreenWidth / 2 + 100)
							{
								seal.Load();
								seal.ApplyPosition();
								if (this.Active)
								{
									seal.ThumbnailSprite.SetColor(Color.White);
								}
								else
								{
									seal.ThumbnailSprite.SetColor(Color.Gray);
								}
								// The loop counts down, so the smallest j that still matches sets
								// the alpha last. For width 960 and x -455, j * 10 > 25 first
								// holds at j = 3, so alpha is 0.12; from x -380 onward the alpha
								// is not changed. The colour is reset to white or gray just above,
								// so the fade does not build up across frames.
								for (int j = 10; j > 0; j--)
								{
									if (seal.HomeLocation.X < -SealBoxScene.ScreenWidth / 2 + j * 10)
									{
										seal.ThumbnailSprite.SetAlpha(j * 0.04f);
									}
								}
								seal.ThumbnailSprite.Draw();
								if (seal.UserItemIds.Count > 1)
								{
									this.stackBase.Move(seal.ThumbnailSprite).Move(30f, 30f).Draw();
									this.stackLabel.SetText(seal.UserItemIds.Count.ToString()).Move(this.stackBase).Draw();
								}
							}
						}
					}
					// The snap-back runs only while BrowseState is the current state, so it does
					// not fight the finger-driven scroll of ScrollState or InertiaScrollState.
					if (this.Scene.CurrentScreen().GetType().Equals(typeof(SealBoxScene.BrowseState)))
					{
						// When the content is past both limits it jumps straight to the start.
						// Past the start it moves back by decreasing Scroll; past the end it moves
						// forward by increasing it. If a step overshoots into the opposite limit,
						// it resets to the start and stops.
						if (this.IsPastStart(0) && this.IsPastEnd(0))
                        {
                            this.ResetScroll(0);
                            this.scrollDirection = SealBoxScene.SealBoxPanel.ScrollDirection.NO;
						}
						else if (this.IsPastStart(0))
						{
							this.Scroll -= (int)this.scrollSpeed;
							if (!this.IsPastEnd(0))
                            {
                                this.scrollDirection = SealBoxScene.SealBoxPanel.ScrollDirection.LEFT;
							}
							else
							{
								this.ResetScroll(0);
								this.scrollDirection = SealBoxScene.SealBoxPanel.ScrollDirection.NO;
							}
						}
						else if (this.IsPastEnd(0))
						{
							this.Scroll += (int)this.scrollSpeed;
							if (!this.IsPastStart(0))
                            {
                                this.scrollDirection = SealBoxScene.SealBoxPanel.ScrollDirection.RIGHT;
							}
							else
							{
								this.ResetScroll(0);
								this.scrollDirection = SealBoxScene.SealBoxPanel.ScrollDirection.NO;
							}
						}
						else
						{
							this.scrollDirection = SealBoxScene.SealBoxPanel.ScrollDirection.NO;
						}
					}
					else
					{
						this.scrollDirection = SealBoxScene.SealBoxPanel.ScrollDirection.NO;
					}
					if (this.scrollDirection == SealBoxScene.SealBoxPanel.ScrollDirection.NO)
					{
						this.scrollSpeed = 20f;
					}
					else
					{
						this.scrollSpeed -= 0.2f;
						if (this.scrollSpeed < 5f)
                        {
                            this.scrollSpeed = 5f;
                        }
					}
					this.Window.Draw();
				}
			}

			/// <summary>
			/// Gap shifts the target. With width 960 the start is -60, so ResetScroll(-64) sets
			/// Scroll to 4, which is 64 past the start.
			/// </summary>
			public void ResetScroll(int Gap = 0)
			{
				this.Scroll = this.GetStartScroll() - Gap;
			}

			/// <summary>
			/// With width 960 this gives -(960 - 640) / 2 + 100 = -60; with width 640 it gives 100.
			/// </summary>
			private int GetStartScroll()
			{
				return -(Engine.ScreenInfo.GetAdjustedWidth() - 640) / 2 + 100;
			}

			private static int GetEndMargin()
			{
				return Engine.ScreenInfo.GetAdjustedWidth() / 2 - 65;
			}

			/// <summary>
			/// Steps Scroll up by 1 until IsPastEnd(Gap) is false, which leaves it at the end
			/// threshold minus Gap.
			/// </summary>
			public void ScrollUntilVisible(int Gap = 0)
			{
				while (this.Scene.sealPanel.IsPastEnd(Gap))
				{
					this.Scroll++;
				}
			}

			/// <summary>
			/// slot is the unscrolled position just after the last filtered seal. If it lies left
			/// of ScreenWidth/2, the row fits on screen and the end limit is the start scroll.
			/// Otherwise the limit is -slot.X + GetEndMargin(). With width 960 and 12 seals, slot.X
			/// is 825, so the limit is -825 + 415 = -410.
			/// </summary>
			public bool IsPastEnd(int Gap = 0)
			{
				Point slot = SealBoxScene.SealBoxPanel.GetSlotPosition(this.visibleCount);
				bool result;
				if (-slot.X > -(Engine.ScreenInfo.GetAdjustedWidth() / 2))
				{
					int num = this.GetStartScroll();
					result = (this.Scroll + Gap < num);
				}
				else
				{
					result = (this.Scroll + Gap < -slot.X + SealBoxScene.SealBoxPanel.GetEndMargin());
				}
				return result;
			}

			public bool IsPastStart(int Gap = 0)
			{
				return this.Scroll + Gap > this.GetStartScroll();
			}

			/// <summary>
			/// Slots are 90 apart starting at x -255 on row y 190; slot 3 is at (15, 190).
			/// </summary>
			private static Point GetSlotPosition(int i)
			{
				int x = -255 + i * 90;
				int y = 190;
				return new Point(x, y);
			}

			public void Remove(SealBoxScene.SealItem Seal)
			{
				this.Seals.Remove(Seal);
			}

			/// <summary>
			/// Refreshes the category, then either appends a new stack at the end or, when an entry
			/// with the same ItemId exists, pops one id from the incoming item and pushes it onto
			/// that entry.
			/// </summary>
			public void Add(SealBoxScene.SealItem Seal)
			{
				if (Seal != null)
				{
					Seal.CategoryId = MasterDataCache.FindDecosealByItemId(Seal.ItemId).decosealCategory;
					int num = -1;
					for (int i = 0; i < this.Seals.Count; i++)
					{
						if (this.Seals[i].ItemId == Seal.ItemId)
						{
							num = i;
							break;
						}
					}
					if (num == -1)
					{
						this.Seals.Add(Seal);
					}
					else
					{
						this.Seals[num].UserItemIds.Push(Seal.UserItemIds.Pop());
					}
				}
			}

			/// <summary>
			/// Returns the first seal in list order whose slot circle (radius 25) overlaps the
			/// first touch's circle (radius 25). Seals hidden by the filter sit at (0, 0) and are
			/// rejected.
			/// </summary>
			public SealBoxScene.SealItem GetSealAtPointer()
			{
				for (int i = 0; i < this.Seals.Count; i++)
				{
					if (Engine.Collision.CirclesCollide(this.Seals[i].HomeLocation.X, this.Seals[i].HomeLocation.Y, 25, Engine.TouchManager.GetFirstTouch().GetX(), Engine.TouchManager.GetFirstTouch().GetY(), 25))
					{
						if (this.Seals[i].HomeLocation.Y != 0)
						{
							return this.Seals[i];
						}
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Each tap advances SortMode by one, wrapping from Other back to All.
		/// </summary>
		public class SortButton
		{
			public enum SealSortMode
			{
				All,
				Furniture,
				Wall,
				Accessory,
				Other,
				/// <summary>
				/// Sentinel used by Update to detect the wrap-around.
				/// </summary>
				MAX
			}

			private Sprite buttonSprite;

			private Sprite labelSprite;

			public SealBoxScene.SortButton.SealSortMode SortMode;

			public bool SortChanged;

			/// <summary>
			/// Maps a mode to a decoseal category number from 1 to 4. All and MAX give -1.
			/// </summary>
			public static int CategoryIndex(SealBoxScene.SortButton.SealSortMode sm)
			{
				int result;
				if (sm == SealBoxScene.SortButton.SealSortMode.Furniture)
				{
					result = 1;
				}
				else if (sm == SealBoxScene.SortButton.SealSortMode.Wall)
				{
					result = 2;
				}
				else if (sm == SealBoxScene.SortButton.SealSortMode.Accessory)
				{
					result = 3;
				}
				else if (sm == SealBoxScene.SortButton.SealSortMode.Other)
				{
					result = 4;
				}
				else
				{
					result = -1;
				}
				return result;
			}

			public bool Visible = true;

			/// <summary>
			/// One path for each enum value, MAX included, so indexing by (int)SortMode stays in
			/// range.
			/// </summary>
			private readonly string[] sSort = new string[]
			{
				"kittybox/kittybox_sorttxt_all",
				"kittybox/kittybox_sorttxt_furniture",
				"kittybox/kittybox_sorttxt_wall",
				"kittybox/kittybox_sorttxt_accessory",
				"kittybox/kittybox_sorttxt_other",
				"kittybox/kittybox_sorttxt_other"
			};

			public SortButton()
			{
				this.buttonSprite = Sprite.CreateFromPath("kittybox/button_view_level", 0, 0).Move(220f, 105f);
				this.TextUpdate();
			}

			public void TextUpdate()
			{
				// Builds a new label sprite on every call, placed 9 below the button's position.
				this.labelSprite = Sprite.CreateFromPath(this.sSort[(int)this.SortMode], 0, 0).Move(this.buttonSprite).Move(0f, 9f);
			}

			public void Draw()
			{
				if (this.Visible)
				{
					this.buttonSprite.Draw();
					this.labelSprite.Draw();
				}
			}

			/// <summary>
			/// SortChanged is true only for the update in which a tap was made, so BrowseState
			/// reacts to each change once.
			/// </summary>
			public void Update()
			{
				if (this.buttonSprite.HitTouchPoint(true) && Engine.TouchManager.GetFirstTouch().IsTapped())
				{
					this.SortMode = this.SortMode + 1;
					if (this.SortMode == SealBoxScene.SortButton.SealSortMode.MAX)
					{
						this.SortMode = SealBoxScene.SortButton.SealSortMode.All;
					}
					this.TextUpdate();
					this.SortChanged = true;
				}
				else
				{
					this.SortChanged = false;
				}
			}
		}

		/// <summary>
		/// Represents either a panel stack or one placed seal. Location positions Sp in the room,
		/// and HomeLocation positions ThumbnailSprite in the panel.
		/// </summary>
		public class SealItem
		{
			public int ItemId;

			public int CategoryId;

			public Point Location;

			public Stack<int> UserItemIds = new Stack<int>();

			public Point HomeLocation;

			/// <summary>
			/// XmlIgnore keeps both sprites out of XML serialization. They are rebuilt on demand by
			/// Load.
			/// </summary>
			[XmlIgnore]
			public Sprite Sp;

			[XmlIgnore]
			public Sprite ThumbnailSprite;
			/// <summary>
			/// MemberwiseClone is shallow, so the clone shares the same UserItemIds stack and
			/// sprites with the original. DragSealState gives the clone a fresh stack when the
			/// original must keep its other ids.
			/// </summary>
			public SealBoxScene.SealItem Clone()
			{
				return (SealBoxScene.SealItem)base.MemberwiseClone();
			}

			public void Load()
			{
				if (this.Sp == null)
				{
					this.Sp = SealBoxScene.LoadSealSprite(this.ItemId, false);
					this.ThumbnailSprite = SealBoxScene.LoadSealSprite(this.ItemId, true);
				}
				this.ApplyPosition();
			}

			public void ApplyPosition()
			{
				if (this.Sp != null)
				{
					this.Sp.SetPosition(this.Location.X, this.Location.Y);
				}
				if (this.ThumbnailSprite != null)
				{
					this.ThumbnailSprite.SetPosition(this.HomeLocation.X, this.HomeLocation.Y);
				}
			}

			/// <summary>
			/// The horizontal inset is 0 and the vertical inset is half the sprite height, so x is
			/// clamped to the area edges while the whole sprite is kept inside vertically. For a
			/// 60-high sprite and width 960, y is held to at least -150, and to at most 83 when
			/// Under is true. With Under false the bottom clamp is skipped, so a dragged seal can
			/// reach the list bar.
			/// </summary>
			public void Clipping(bool Under = true)
			{
				int num = 0;
				int num2 = 0;
				if (this.Sp != null)
				{
					num2 = this.Sp.H / 2;
				}
				if (this.Location.X < SealBoxScene.PlacementArea.X + num)
				{
					this.Location.X = SealBoxScene.PlacementArea.X + num;
				}
				if (this.Location.Y < SealBoxScene.PlacementArea.Y + num2)
				{
					this.Location.Y = SealBoxScene.PlacementArea.Y + num2;
				}
				if (this.Location.X > SealBoxScene.PlacementArea.Width - num)
				{
					this.Location.X = SealBoxScene.PlacementArea.Width - num;
				}
				if (Under && this.Location.Y > SealBoxScene.PlacementArea.Height - num2)
				{
					this.Location.Y = SealBoxScene.PlacementArea.Height - num2;
				}
			}

			/// <summary>
			/// Insets by half the width and half the height, so it returns true if any edge of the
			/// sprite lies outside PlacementArea.
			/// </summary>
			public bool IsOutOfBounds()
			{
				int num = 0;
				int num2 = 0;
				if (this.Sp != null)
				{
					num = this.Sp.W / 2;
					num2 = this.Sp.H / 2;
				}
				bool result;
				if (this.Location.X < SealBoxScene.PlacementArea.X + num)
				{
					result = true;
				}
				else if (this.Location.Y < SealBoxScene.PlacementArea.Y + num2)
				{
					result = true;
				}
				else if (this.Location.X > SealBoxScene.PlacementArea.Width - num)
				{
					result = true;
				}
				else
				{
					result = (this.Location.Y > SealBoxScene.PlacementArea.Height - num2);
				}
				return result;
			}
		}

		/// <summary>
		/// Idle state. It restores the visibility flags that other states change and turns each tap
		/// into the state that handles it.
		/// </summary>
		private class BrowseState : Engine.State
		{
			private SealBoxScene Scene;

			public override void Initialize()
			{
				this.Scene = (base.Parent as SealBoxScene);
				// The placements are loaded before the panel is built, and the panel's LoadSeals
				// reads the stored placement list to leave placed items out.
				this.Scene.placedSeals = GameState.BuildDecosealPlacements();
				this.Scene.sealPanel = new SealBoxScene.SealBoxPanel();
				// Draw reads Scene.CurrentScreen, so the back-reference must be set before the
				// first frame draws the panel.
				this.Scene.sealPanel.Scene = this.Scene;
				// Shows help 3 if possible and falls back to help 4.
				if (!FooterScreen.GetInstance().TryShowHelp(FooterScreen.HELPLIST.RoomDecoHelp3, false, false, true))
                {
                    FooterScreen.GetInstance().TryShowHelp(FooterScreen.HELPLIST.RoomDecoHelp4, false, false, true);
				}
			}

			public override void Update()
			{
				FooterScreen.GetInstance().SetBackButtonVisible(true);
				this.Scene.sealPanel.Visible = true;
				this.Scene.sealPanel.Active = true;
				if (this.Scene.menuSprites != null)
				{
					this.Scene.menuSprites.Visible = true;
				}
				this.Scene.resetButton.SetVisible(true);
				this.Scene.sortButton.Visible = true;
				this.Scene.sortButton.Update();
				// A sort change refilters and rescrolls the panel and ends the update, so that tap
				// does nothing else.
				if (this.Scene.sortButton.SortChanged)
				{
					this.Scene.sealPanel.SortMode = this.Scene.sortButton.SortMode;
					this.Scene.sealPanel.ResetScroll(0);
					return;
				}
				else if (FooterScreen.GetInstance().GetShowHelp() != FooterScreen.HELPLIST.NULL)
				{
					// A quick tap steps the help from 3 to 4 and then hides it. The tap is still
					// handled by the checks that follow.
					if (Engine.TouchManager.GetFirstTouch().IsQuickTap(36))
					{
						if (FooterScreen.GetInstance().GetShowHelp() == FooterScreen.HELPLIST.RoomDecoHelp3)
						{
                            FooterScreen.GetInstance().TryShowHelp(FooterScreen.HELPLIST.RoomDecoHelp4, false, false, true);
						}
						else if (FooterScreen.GetInstance().GetShowHelp() == FooterScreen.HELPLIST.RoomDecoHelp4)
						{
							FooterScreen.GetInstance().HideHelp();
						}
					}
				}
				// A touch that the footer reports as blocked starts saving.
				if (FooterScreen.GetInstance().IsTouchBlocked(Engine.TouchManager.GetFirstTouch()))
				{
                    this.Scene.Add(new SealBoxScene.SaveSealsState());
				}
				else if (this.Scene.resetButton.HitTouchPoint(true))
				{
					if (Engine.TouchManager.GetFirstTouch().IsQuickTap(36))
					{
                        this.Scene.Add(new SealBoxScene.ResetSealsState());
					}
				}
				else if (this.Scene.extraButton != null && this.Scene.extraButton.HitTouchPoint(true))
				{
				}
				else if (Engine.TouchManager.GetFirstTouch().IsTapped())
				{
					SealBoxScene.SealItem seal = this.Scene.sealPanel.GetSealAtPointer();
					if (seal != null)
					{
						// Each pick-up adds one placed seal, so picking up is refused with a popup
						// once 999 seals are placed.
						if (this.Scene.placedSeals.Count >= 999)
						{
							this.Scene.Add(new SealBoxScene.PopupMessageState("SEAL_PASTE_FULL"));
						}
						else
						{
							this.Scene.Add(new SealBoxScene.DragSealState(seal));
						}
					}
					else
					{
						// Placed seals are tested from last to first, so the topmost seal under
						// the finger is the one moved.
						for (int num = this.Scene.placedSeals.Count - 1; num >= 0; num--)
						{
							seal = this.Scene.placedSeals.ElementAt(num);
							seal.ApplyPosition();
							if (seal.Sp.HitTouchPoint(true))
							{
								this.Scene.Add(new SealBoxScene.DropSealState(seal));
								return;
							}
						}
						if (this.Scene.sealListBar.HitTouchPoint(true))
						{
							this.Scene.Add(new SealBoxScene.ScrollState());
						}
						else
						{
							// A tap on empty space clears the blink highlight.
							this.Scene.activeSeal = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// Saves the arrangement, exports the room image and then reloads into MyPageScene.
		/// </summary>
		private class SaveSealsState : Engine.State
		{
			private SealBoxScene Scene;

			private DecosealSaveRequest api;

			private LoadingScreen ws;

			public override void Initialize()
			{
				this.Scene = (base.Parent as SealBoxScene);
				// The cached placement list is cleared before the request is built.
				GameState.DecosealLoad.userDecosealList.Clear();
				List<UserDecosealRequestDto> decosealList = new List<UserDecosealRequestDto>();
				foreach (SealBoxScene.SealItem current in this.Scene.placedSeals)
				{
					// Each user item id in a stack becomes its own request entry at the stack's
					// location, with decosealId and itemId both set to ItemId.
					foreach (int current2 in current.UserItemIds)
					{
						decosealList.Add(new UserDecosealRequestDto
						{
							decosealId = current.ItemId,
							itemId = current.ItemId,
							userItemId = current2,
							xPosition = current.Location.X,
							yPosition = current.Location.Y
						});
					}
				}
				List<UserDecosealRequestDto> list = new List<UserDecosealRequestDto>();
				foreach (SealBoxScene.SealItem current3 in this.Scene.removedSeals)
				{
					foreach (int current4 in current3.UserItemIds)
					{
						list.Add(new UserDecosealRequestDto
						{
							decosealId = current3.ItemId,
							itemId = current3.ItemId,
							userItemId = current4,
							xPosition = current3.Location.X,
							yPosition = current3.Location.Y
						});
					}
				}
				this.api = new DecosealSaveRequest(decosealList, list);
				this.ws = new LoadingScreen(this.api, null, false);
				Screens.ScreenManager.GetInstance().AddScreen(this.ws);
			}

			public override void Update()
			{
				// The export and background reset happen only on the update where StackIndex is 3,
				// not on every update.
				if (this.StackIndex == 3)
				{
					SealBoxScene.ExportRoomImage(this.Scene.placedSeals);
					Engine.DrawBackground.LoadBackground(null);
				}
				else if (this.ws != null && this.ws.IsLoadSucceeded())
				{
					this.ws = null;
					this.Scene.Manager.AddScreen(new LoadingScreen(new DecosealLoadRequest(GameState.user.user.id), new MyPageScene(true), false));
				}
			}
		}

		/// <summary>
		/// Decides what a tap on a panel seal means: a vertical move over 8 or a hold longer than
		/// FPS(0.25) picks the seal up, a horizontal move over 4 starts a scroll, and a release
		/// does nothing. The vertical-or-time check comes first, so a diagonal move wins as a
		/// pick-up.
		/// </summary>
		private class DragSealState : Engine.State
		{
			private SealBoxScene.SealItem Seal;

			private SealBoxScene Scene;

			private Vector2 startPosition = Vector2.Zero;

			public DragSealState(SealBoxScene.SealItem Seal)
			{
				this.Seal = Seal;
				this.startPosition = Engine.TouchManager.GetFirstTouch().Position;
			}

			public override void Initialize()
			{
				this.Scene = (base.Parent as SealBoxScene);
			}

			public override void Update()
			{
				if (Math.Abs(this.startPosition.Y - Engine.TouchManager.GetFirstTouch().Position.Y) > 8f || this.StackIndex > Engine.Utility.FPS(0.25))
				{
					Engine.Sound.QueueSe(1);
					// With a single id, the clone keeps the shared stack and the panel entry is
					// removed. With several ids, the clone gets a fresh stack holding one popped
					// id, and the panel entry stays with one fewer.
					if (this.Seal.UserItemIds.Count == 1)
					{
						SealBoxScene.SealItem item = this.Seal.Clone();
						// The placed seal starts where its thumbnail was. DropSealState's
						// constructor runs after this and records the finger offset from this
						// location.
						item.Location = item.HomeLocation;
						this.Scene.placedSeals.Add(item);
						this.Scene.Add(new SealBoxScene.DropSealState(item));
						this.Scene.sealPanel.Remove(this.Seal);
					}
					else
					{
						SealBoxScene.SealItem item = this.Seal.Clone();
						item.UserItemIds = new Stack<int>();
						item.UserItemIds.Push(this.Seal.UserItemIds.Pop());
						item.Location = item.HomeLocation;
                        this.Scene.placedSeals.Add(item);
                        this.Scene.Add(new SealBoxScene.DropSealState(item));
                    }
                    this.Exit();
				}
				else if (Math.Abs(this.startPosition.X - Engine.TouchManager.GetFirstTouch().Position.X) > 4f)
				{
                    this.Scene.Add(new SealBoxScene.ScrollState());
					this.Exit();
				}
				else if (Engine.TouchManager.GetFirstTouch().State == Engine.TouchPoint.KIND.RELEASE)
				{
                    this.Exit();
                }
			}
		}

		/// <summary>
		/// Scrolls the panel with the finger and hands the release velocity to InertiaScrollState.
		/// </summary>
		private class ScrollState : Engine.State
		{
			private SealBoxScene Scene;

			private int Scroll;

			private Vector2 startPosition = Vector2.Zero;

			private Queue<int> Speed = new Queue<int>();

			public ScrollState()
			{
				this.startPosition = Engine.TouchManager.GetFirstTouch().Position;
			}

			public override void Initialize()
			{
				this.Scene = (base.Parent as SealBoxScene);
				this.Scroll = this.Scene.sealPanel.Scroll;
				this.Scene.activeSeal = null;
			}

			public override void Update()
			{
				this.Scene.sealPanel.Visible = true;
				if (this.Scene.menuSprites != null)
				{
					this.Scene.menuSprites.Visible = true;
				}
				this.Scene.sortButton.Visible = false;
				// Per-frame horizontal delta, positive when the finger moves left. The queue keeps
				// the last 8 deltas.
				int num = (int)(Engine.TouchManager.GetFirstTouch().PreviousPosition.X - Engine.TouchManager.GetFirstTouch().Position.X);
				this.Speed.Enqueue(num);
				if (this.Speed.Count > 8)
				{
					this.Speed.Dequeue();
				}
				if (Engine.TouchManager.GetFirstTouch().GetState() == Engine.TouchPoint.KIND.TOUCH)
				{
					// The content follows the finger from the scroll value recorded at the start.
					// A finger moving left lowers Scroll.
					this.Scene.sealPanel.Scroll = this.Scroll - (int)(this.startPosition.X - Engine.TouchManager.GetFirstTouch().Position.X);
					// IsPastStart(-63) is true once Scroll exceeds the start by more than 63, and
					// ResetScroll(-64) then pins it at 64 past the start. The end side is held the
					// same way by ScrollUntilVisible(64).
					if (this.Scene.sealPanel.IsPastStart(-63))
					{
						this.Scene.sealPanel.ResetScroll(-64);
					}
					else if (this.Scene.sealPanel.IsPastEnd(-63))
					{
						this.Scene.sealPanel.ScrollUntilVisible(64);
					}
				}
				else
				{
					int num2 = 0;
					foreach (int current in this.Speed)
					{
						num2 += current;
					}
					// Eight frames of 10 give 80 / 4 = 20 as the starting inertia.
					this.Scene.Add(new SealBoxScene.InertiaScrollState(num2 / 4));
					this.Exit();
				}
			}
		}

		/// <summary>
		/// Each update subtracts the velocity from Scroll and moves it 1 toward zero, so a start of
		/// 20 moves the panel by 20, 19, 18 and so on.
		/// </summary>
		private class InertiaScrollState : Engine.State
		{
			private SealBoxScene Scene;

			private int Scroll;

			public InertiaScrollState(int sc)
			{
				this.Scroll = sc;
			}

			public override void Initialize()
			{
				this.Scene = (base.Parent as SealBoxScene);
			}

			public override void Update()
			{
				this.Scene.sealPanel.Visible = true;
				if (this.Scene.menuSprites != null)
				{
					this.Scene.menuSprites.Visible = true;
				}
				this.Scene.sortButton.Visible = false;
				this.Scene.sealPanel.Scroll -= this.Scroll;
				if (this.Scroll > 0)
				{
					this.Scroll--;
				}
				else
				{
					this.Scroll++;
				}
				// A new touch on the list bar switches back to finger scrolling. A touch elsewhere
				// lets the motion continue.
				if (Engine.TouchManager.GetFirstTouch().GetState() == Engine.TouchPoint.KIND.TOUCH)
				{
					if (this.Scene.sealListBar.HitTouchPoint(true))
					{
						this.Scene.Add(new SealBoxScene.ScrollState());
						this.Exit();
						return;
					}
				}
				else
				{
					// Checked after the decrement, so the state ends once the velocity is within 2
					// of zero. Overscrolling more than 63 stops the motion and pins the panel at
					// 64 past the limit.
					if (Math.Abs(this.Scroll) <= 2)
					{
						this.Exit();
						return;
					}
					if (this.Scene.sealPanel.IsPastStart(-63))
					{
						this.Scroll = 0;
						this.Scene.sealPanel.ResetScroll(-64);
					}
					else if (this.Scene.sealPanel.IsPastEnd(-63))
					{
						this.Scroll = 0;
						this.Scene.sealPanel.ScrollUntilVisible(64);
					}
				}
			}
		}

		/// <summary>
		/// Moves a placed seal with the finger and, on release, either clamps it into the room or
		/// returns it to the panel.
		/// </summary>
		private class DropSealState : Engine.State
		{
			private SealBoxScene.SealItem Seal;

			private SealBoxScene Scene;

			private int GapX;

			private int GapY;

			private bool moved;

			public DropSealState(SealBoxScene.SealItem Seal)
			{
				this.Seal = Seal;
				// The offset between the seal and the finger keeps the seal from jumping under the
				// finger when the drag starts.
				this.GapX = Seal.Location.X - Engine.TouchManager.GetFirstTouch().GetX();
				this.GapY = Seal.Location.Y - Engine.TouchManager.GetFirstTouch().GetY();
			}

			public override void Initialize()
			{
				this.Scene = (base.Parent as SealBoxScene);
				this.Scene.activeSeal = this.Seal;
			}

			public override void Update()
			{
				this.Scene.sealPanel.Visible = true;
				this.Scene.sealPanel.Active = false;
				if (this.Scene.menuSprites != null)
				{
					this.Scene.menuSprites.Visible = true;
				}
				this.Scene.sortButton.Visible = false;
				if (Engine.TouchManager.GetFirstTouch().GetState() == Engine.TouchPoint.KIND.TOUCH)
				{
					this.Seal.Location = new Point((int)Engine.TouchManager.GetFirstTouch().Position.X + this.GapX, (int)Engine.TouchManager.GetFirstTouch().Position.Y + this.GapY);
					// Under is false here, so the seal can be dragged below the room onto the list
					// bar.
					this.Seal.Clipping(false);
				}
				else if (this.Seal.Sp.Hit(this.Scene.sealListBar))
				{
					Engine.Sound.QueueSe(1);
					// The panel accepts at most 999 stacks. Past that a popup is shown and the
					// state does not exit.
					if (this.Scene.sealPanel.Seals.Count >= 999)
					{
						this.Scene.Add(new SealBoxScene.PopupMessageState("SEAL_BOX_FULL"));
					}
					else
					{
						// A shallow clone goes back to the panel. Add merges it into an existing
						// stack with the same ItemId, or appends it at the end.
						this.Scene.sealPanel.Add(this.Scene.activeSeal.Clone());
						this.Scene.placedSeals.Remove(this.Scene.activeSeal);
                        this.Scene.activeSeal = null;
						this.Exit();
					}
				}
				else
				{
					// A release anywhere else clamps the seal into the room, bottom edge included.
					this.Seal.Clipping(true);
					this.Exit();
				}
			}
		}

		/// <summary>
		/// Asks for confirmation and on yes removes the seal from placedSeals only. It is not added
		/// to removedSeals.
		/// </summary>
		public class ConfirmDeleteState : Engine.State
		{
			private SealBoxScene.SealItem Seal;

			private PopupDialog msgbox;

			private SealBoxScene Scene;

			public ConfirmDeleteState(SealBoxScene.SealItem Seal)
			{
				this.Seal = Seal;
			}

			public override void Initialize()
			{
				this.Scene = (base.Parent as SealBoxScene);
				this.msgbox = new PopupDialog(PopupDialog.DialogType.YesNo, "common/popupwindow_02").SetLocalizedText("SEAL_DELETE", new object[0]);
			}

			public override void Update()
			{
				if (this.msgbox.IsButtonPressed(PopupDialog.Button.YES))
				{
					this.Scene.placedSeals.Remove(this.Seal);
					this.Exit();
				}
				else if (this.msgbox.IsButtonPressed(PopupDialog.Button.NO))
				{
					this.Exit();
				}
			}

			public override void Draw()
			{
				using (new Engine.SpriteBatchScope(Engine.SpriteBatchScope.DrawMode2.DEFAULT))
				{
					this.msgbox.Draw(Screens.ScreenManager.GetInstance().SpriteBatch);
				}
			}
		}

		/// <summary>
		/// Multi-select mode. Initialize shows the delete button and check boxes, and Unload hides
		/// them again.
		/// </summary>
		public class SelectSealState : Engine.State
		{
			private SealBoxScene Scene;

			private SealBoxScene.ConfirmDeleteAllState Dialog;

			public SelectSealState()
			{
			}

			public override void Initialize()
			{
				this.Scene = (base.Parent as SealBoxScene);
				if (this.Scene.extraButton != null)
				{
					this.Scene.extraButton.SetVisible(false);
				}
				this.Scene.deleteButton.SetVisible(true);
				this.Scene.showCheckBoxes = true;
			}

			public override void Unload()
			{
				if (this.Scene.extraButton != null)
				{
					this.Scene.extraButton.SetVisible(true);
				}
				this.Scene.deleteButton.SetVisible(false);
				this.Scene.showCheckBoxes = false;
			}

			public override void Update()
			{
				// Once a delete dialog has been pushed, the next update that reaches here exits if
				// it was confirmed and otherwise clears it so selection continues.
				if (this.Dialog != null)
				{
					if (this.Dialog.Confirmed)
					{
						this.Exit();
					}
					else
					{
						this.Dialog = null;
					}
				}
				else if (this.Scene.deleteButton.HitTouchPoint(true))
				{
					if (Engine.TouchManager.GetFirstTouch().IsQuickTap(36))
					{
						// Pressing delete with nothing checked simply leaves selection mode.
						if (this.Scene.checkedSeals.Count == 0)
						{
							this.Exit();
						}
						else
						{
							this.Dialog = new SealBoxScene.ConfirmDeleteAllState();
							this.Scene.Add(this.Dialog);
						}
					}
				}
				else if (FooterScreen.GetInstance().IsTouchBlocked())
				{
					this.Exit();
				}
				else if (Engine.TouchManager.GetFirstTouch().IsTapped())
				{
					SealBoxScene.SealItem seal = this.Scene.sealPanel.GetSealAtPointer();
					if (seal != null)
					{
						Engine.Sound.QueueSe(1);
						this.ToggleChecked(seal);
					}
					else
					{
						for (int num = this.Scene.placedSeals.Count - 1; num >= 0; num--)
						{
							seal = this.Scene.placedSeals.ElementAt(num);
							seal.ApplyPosition();
							if (seal.Sp.HitTouchPoint(true) && seal != null)
							{
								Engine.Sound.QueueSe(1);
								this.ToggleChecked(seal);
								return;
							}
						}
						if (this.Scene.sealListBar.HitTouchPoint(true))
						{
							this.Scene.Add(new SealBoxScene.ScrollState());
						}
					}
				}
			}

			/// <summary>
			/// Membership is by reference, so a second tap on the same seal unchecks it.
			/// </summary>
			private void ToggleChecked(SealBoxScene.SealItem Seal)
			{
				if (this.Scene.checkedSeals.Contains(Seal))
				{
					this.Scene.checkedSeals.Remove(Seal);
				}
				else
				{
					this.Scene.checkedSeals.Add(Seal);
				}
			}
		}

		/// <summary>
		/// Deletes every checked seal after a yes.
		/// </summary>
		public class ConfirmDeleteAllState : Engine.State
		{
			private PopupDialog msgbox;

			private SealBoxScene Scene;

			public bool Confirmed;

			public ConfirmDeleteAllState()
			{
			}

			public override void Initialize()
			{
				this.Scene = (base.Parent as SealBoxScene);
				this.msgbox = new PopupDialog(PopupDialog.DialogType.YesNo, "common/popupwindow_02").SetLocalizedText("SEAL_ALL_DELETE", new object[0]);
			}

			public override void Update()
			{
				if (this.msgbox.IsButtonPressed(PopupDialog.Button.YES))
				{
					this.Confirmed = true;
					// Each seal is taken from the panel if it is there, otherwise from
					// placedSeals. The whole SealItem, with all its user ids, goes to
					// removedSeals, and the save request lists each of those ids.
					foreach (SealBoxScene.SealItem current in this.Scene.checkedSeals)
					{
						if (this.Scene.sealPanel.Seals.Contains(current))
						{
							this.Scene.sealPanel.Seals.Remove(current);
						}
						else if (this.Scene.placedSeals.Contains(current))
						{
							this.Scene.placedSeals.Remove(current);
						}
						this.Scene.removedSeals.Add(current);
					}
					this.Scene.checkedSeals.Clear();
					this.Exit();
				}
				else if (this.msgbox.IsButtonPressed(PopupDialog.Button.NO))
				{
					Engine.Sound.QueueSe(2);
					this.Confirmed = false;
					this.Exit();
				}
			}

			public override void Draw()
			{
				using (new Engine.SpriteBatchScope(Engine.SpriteBatchScope.DrawMode2.DEFAULT))
				{
					this.msgbox.Draw(Screens.ScreenManager.GetInstance().SpriteBatch);
				}
			}
		}

		/// <summary>
		/// Confirms and then returns every placed seal to the panel.
		/// </summary>
		public class ResetSealsState : Engine.State
		{
			private PopupDialog msgbox;

			private SealBoxScene Scene;

			public ResetSealsState()
			{
			}

			public override void Initialize()
			{
				this.Scene = (base.Parent as SealBoxScene);
				this.msgbox = new PopupDialog(PopupDialog.DialogType.YesNo, "common/popupwindow_02").SetLocalizedText("SEAL_RESET", new object[0]);
			}

			public override void Update()
			{
				// If a quick tap dismisses a help panel, that tap is used up and the dialog
				// buttons are not checked on this update.
				if (Engine.TouchManager.GetFirstTouch().IsQuickTap(36))
				{
					if (FooterScreen.GetInstance().HideHelp())
					{
						return;
					}
				}
				if (this.msgbox.IsButtonPressed(PopupDialog.Button.YES))
				{
					Engine.Sound.QueueSe(1);
					foreach (SealBoxScene.SealItem current in this.Scene.placedSeals)
					{
						// Each placed seal is merged into the panel by ItemId, then the list is
						// sorted by ItemId in descending order as LoadSeals does, and the filter
						// on both the button and the panel is set back to All.
						this.Scene.sealPanel.Add(current);
					}
					this.Scene.placedSeals.Clear();
					this.Scene.sealPanel.Seals.Sort((SealBoxScene.SealItem a, SealBoxScene.SealItem b) => b.ItemId - a.ItemId);
					this.Scene.sealPanel.SortMode = (this.Scene.sortButton.SortMode = SealBoxScene.SortButton.SealSortMode.All);
					this.Scene.sortButton.TextUpdate();
					this.Exit();
				}
				else if (this.msgbox.IsButtonPressed(PopupDialog.Button.NO))
				{
					Engine.Sound.QueueSe(2);
					this.Exit();
				}
			}

			public override void Draw()
			{
				using (new Engine.SpriteBatchScope(Engine.SpriteBatchScope.DrawMode2.DEFAULT))
				{
					this.msgbox.Draw(Screens.ScreenManager.GetInstance().SpriteBatch);
				}
			}
		}

		/// <summary>
		/// Blocks the scene when there are more seal items than box capacity. Its three buttons
		/// each load a different screen and clear the footer hint. None of the branches exits the
		/// state.
		/// </summary>
		public class ItemBoxFullState : Engine.State
		{
			private PopupDialog msgbox;

			private SealBoxScene Scene;

			public ItemBoxFullState()
			{
			}

			public override void Initialize()
			{
				this.Scene = (base.Parent as SealBoxScene);
				this.msgbox = new PopupDialog(PopupDialog.DialogType.Synthesis, "common/popupwindow_02").SetLocalizedText("ITEM_BOX_FULL", new object[0]);
			}

			public override void Update()
			{
				if (this.msgbox.IsButtonPressed(PopupDialog.Button.GOUSEI))
				{
					Engine.Sound.QueueSe(1);
					Screens.LoadingScreen.Load(this.Scene.Manager, true, null, new Screens.GameScreen[]
					{
						new KittyMixScreen()
					});
					FooterScreen.GetInstance().SetHintFormatted(false, string.Empty, new object[0]);
				}
				else if (this.msgbox.IsButtonPressed(PopupDialog.Button.SELL))
				{
					Engine.Sound.QueueSe(1);
					Screens.LoadingScreen.Load(this.Scene.Manager, true, null, new Screens.GameScreen[]
					{
						new ExchangeScreen()
					});
					FooterScreen.GetInstance().SetHintFormatted(false, string.Empty, new object[0]);
				}
				else if (this.msgbox.IsButtonPressed(PopupDialog.Button.Expansion))
				{
					Engine.Sound.QueueSe(1);
					Screens.LoadingScreen.Load(this.Scene.Manager, true, null, new Screens.GameScreen[]
					{
						new KittyBoxScene2()
					});
					FooterScreen.GetInstance().SetHintFormatted(false, string.Empty, new object[0]);
				}
			}

			public override void Draw()
			{
				using (new Engine.SpriteBatchScope(Engine.SpriteBatchScope.DrawMode2.DEFAULT))
				{
					this.msgbox.Draw(Screens.ScreenManager.GetInstance().SpriteBatch);
				}
			}
		}

		/// <summary>
		/// Shows a localized OK message for the given key and exits when OK is pressed.
		/// </summary>
		public class PopupMessageState : Engine.State
		{
			private PopupDialog msgbox;

			private string meskey;

			public PopupMessageState(string meskey)
			{
				this.meskey = meskey;
			}

			public override void Initialize()
			{
				this.msgbox = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02").SetLocalizedText(this.meskey, new object[0]);
			}

			public override void Update()
			{
				if (this.msgbox.IsButtonPressed(PopupDialog.Button.OK))
				{
					Engine.Sound.QueueSe(1);
					this.Exit();
				}
			}

			public override void Draw()
			{
				using (new Engine.SpriteBatchScope(Engine.SpriteBatchScope.DrawMode2.DEFAULT))
				{
					this.msgbox.Draw(Screens.ScreenManager.GetInstance().SpriteBatch);
				}
			}
		}
	}
}
