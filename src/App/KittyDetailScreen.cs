/*
 * Shows a popup with one owned character's details: name, rarity stars, level against its maximum,
 * cost, hit points, attack, magic and both skills. These come from the response object, the status
 * built once in the constructor and master-data lookups. Callers choose the bottom buttons by
 * calling the Set...Mode methods before LoadContent runs CreateSprites. Touch itself handles only
 * the close and favorite buttons; other buttons can be polled from outside through Hit, using the
 * public name constants. A null character makes the constructor exit the screen, and LoadContent
 * and Touch then do nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Engine;

namespace App
{
	class KittyDetailScreen : TouchScreen
	{
		/// <summary>
		/// Touches during the first 15 frames are ignored, so a tap that opened the screen cannot
		/// also press one of its buttons.
		/// </summary>
		private const int TouchWaitFrames = 15;
		private const int OffsetY = -190;
		private Net.User.UserCharacterResponseDto kitty;
		private GameState.CharacterStatus stats;
		public bool IsActive = false;

		public Net.User.UserCharacterResponseDto Kitty { get { return this.kitty; } }
		public GameState.CharacterStatus Stats { get { return this.stats; } }

		/// <summary>
		/// Names given to button sprites with SetName and looked up with SpriteGroup.Search.
		/// CreateSprites, Touch and outside callers of Hit must use these same constants. The add
		/// and remove modes both label their action button AddButton.
		/// </summary>
		public const string CloseButton = "ﾊﾐ";
		public const string SelectButton = "ﾊｱ";
		public const string FavButton = "favButton";
		public const string AddButton = "AddButton";
		public const string ExtraButton = "ﾌｱ";
		
		/// <summary>
		/// Mode flags read only by CreateSprites, so they take effect only when set before
		/// LoadContent. For the buttons, closeMode wins over cancelMode, then addMode, then
		/// removeMode. sozaiMode and patyinMode only change the select button's image, and
		/// patyinMode wins if both are set.
		/// </summary>
		private bool closeMode;
		private bool cancelMode;
		private bool addMode;
		private bool removeMode;
		private bool sozaiMode;
		private bool patyinMode;
		
		/// <summary>
		/// Each screen element keeps a fixed slot. The rarity stars take slots from 9 upward, one
		/// per rarity point.
		/// </summary>
		private readonly Sprite[] sprites = new Sprite[40];
		public KittyDetailScreen(Net.User.UserCharacterResponseDto kitty)
		{
			// With no character, the screen marks itself exiting and returns at once. IsActive
			// stays false and stats is never built.
			if (kitty == null)
			{
				this.IsExiting = true;
				this.ExitScreen();
				return;
			}
			this.IsActive = true;
			this.kitty = kitty;
			// Status is computed once here. Later level changes are not reflected while this
			// screen is open.
			this.stats = GameState.BuildCharacterStatus(kitty);
		}

		public override void LoadContent()
		{
			base.LoadContent();
			if (this.kitty == null)
			{
				return;
			}

			this.CreateSprites();
			// Hides the footer's back button, but only when a footer instance exists.
			if (FooterScreen.GetInstance() != null)
			{
				FooterScreen.GetInstance().SetBackButtonVisible(false);
			}
		}
		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			base.Update(gameTime, otherScreenHasFocus, false);
		}
		
		public override void Touch(TouchPoint tl, int Count)
		{
			if (kitty == null)
			{
				return;
			}
			if (this.FrameCount < TouchWaitFrames)
			{
				return;
			}

			// A pending resume is handled like a tap, and it closes the screen no matter where the
			// touch lies, the same as the close button.
			if (tl.IsQuickTap(36) || Engine.MainGame.GetInstance().ResumePending)
			{
				if (SpriteGroup.Search(CloseButton).Hit(tl, true) || Engine.MainGame.GetInstance().ResumePending)
				{
					Engine.Sound.QueueSe(2);
					this.IsActive = false;
					this.ExitScreen();
					return;
				}

				Sprite spFavo = SpriteGroup.Search(FavButton);
				if (spFavo != null && spFavo.Hit(tl, true))
				{
					Engine.Sound.QueueSe(2);
					// Flips the stored favorite flag and sets the cache's sendKitty flag. The
					// screen then closes instead of redrawing the button, whose image was chosen
					// once in CreateSprites.
					bool ret = GameState.IsKittyFavorite(this.kitty.id);
					if (ret == true)
					{
						GameState.SetKittyFavorite(this.kitty.id, false);
					}
					else
					{
						GameState.SetKittyFavorite(this.kitty.id, true);
					}
					
					SaveCache cache = SaveCache.GetInstance();
					cache.sendKitty = true;
					this.IsActive = false;
					this.ExitScreen();
					return;
				}
			}
		}
		
		/// <summary>
		/// Returns true only for a quick tap that lands on a sprite found under buttonname. An
		/// unknown name returns false because of the null check.
		/// </summary>
		public bool Hit(string buttonname, TouchPoint tl)
		{
			if (tl.IsQuickTap(36))
			{
				Sprite sp = SpriteGroup.Search(buttonname);
				if (sp != null && sp.Hit(tl, true))
				{
					return true;
				}
			}
			return false;
		}
		
		public override void Draw(GameTime gameTime)
		{
			using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
			{
				SpriteGroup.Draw(Manager.SpriteBatch);
			}
		}

		public void SetCloseMode()
		{
			this.closeMode = true;
		}

		public void SetCancelMode()
		{
			this.cancelMode = true;
		}

		public void SetAddMode()
		{
			this.addMode = true;
		}

		public void SetSozaiMode()
		{
			this.sozaiMode = true;
		}

		public void SetPatyinMode()
		{
			this.patyinMode = true;
		}

		public void SetRemoveMode()
		{
			this.removeMode = true;
		}

		/// <summary>
		/// Every position is an offset from (xx, yy) = (0, -10), and every layer sits above z =
		/// 1.0, so the text and icons draw over the detail window.
		/// </summary>
		private void CreateSprites()
		{
			float z = 1.0f;
			int xx = 0;
			int yy = -10;

			int kittyid = kitty.characterId;
			int kittypartsid = kitty.characterPartsId;
			var cr = MasterDataCache.FindCharacter(kittyid);
			var crSkill = MasterDataCache.FindCharacterSkill(kittyid);
			var crSupportSkill = MasterDataCache.FindCharacterSupportSkill(kittyid);
			// lv is the character's maximum level from master data. It is the right-hand number of
			// the level display.
			int lv = MasterDataCache.GetMaxCharacterLevel(kittyid).levelNum;

			sprites[1] = SpriteGroup.AddSprite("kittybox/kittybox_detail_window", 0, 0).Move(xx, yy + 18).SetLayer(z + 0.001f);

			int px = xx - 180;
			int py = yy - 85;
			sprites[3] = SpriteGroup.Add(GameState.CreateItemSprite(kittyid, kittypartsid)).Move(px, py - 12).SetScale(1.5f).SetLayer(z + 0.003f);
			// Black copy one pixel right and down, one layer below the name drawn next, which
			// gives the name a drop shadow.
			sprites[5] = SpriteGroup.AddText(cr.name, 0, 0).SetOrigin(Sprite.Anchor.TopLeft).Move(xx - 140 + 1, yy - 130 + 1).SetScale(1f).SetLayer(z + 0.004f).SetColor(Color.Black);
			sprites[6] = SpriteGroup.AddText(cr.name, 0, 0).SetOrigin(Sprite.Anchor.TopLeft).Move(xx - 140, yy - 130).SetScale(1f).SetLayer(z + 0.005f);

			px = xx + 110;
			sprites[39] = SpriteGroup.AddSprite("kittybox/kittybox_detail_txt_rare", 0, 0).Move(px + TouchWaitFrames, yy - 135).SetLayer(z + 0.005f).SetOrigin(Sprite.Anchor.MiddleLeft);
			// One star per rarity point, 22 pixels apart. With px at 110 before the loop, the
			// first star is at x 135.
			for (int i = 0; i < cr.rarityId; i++)
			{
				sprites[9 + i] = SpriteGroup.AddSprite("kittybox/icon_star", 0, 0).Move(px + 25, yy - 110).SetLayer(z + 0.005f);
				px += 22;
			}
			sprites[30] = SpriteGroup.AddSprite("kittybox/kittytraybord_shorttxt_lv", 0, 0).Move(xx - 90, yy - 78).SetLayer(z + 0.005f);
			// Both numbers are right-aligned to width 3, so level 5 of 50 reads "  5/ 50".
			sprites[31] = SpriteGroup.AddFontText("skynum18", string.Format("{0,3}/{1,3}", kitty.characterLevelNum, lv), 0, 0).SetOrigin(Sprite.Anchor.MiddleRight).Move(xx + 46, yy - 70).SetLayer(z + 0.005f);

			sprites[26] = SpriteGroup.AddSprite("kittybox/kittybox_detail_txt_cost", 0, 0).Move(xx + 100, yy - 79).SetLayer(z + 0.005f);
			sprites[27] = SpriteGroup.AddFontText("yellnum18", cr.cost.ToString(), 0, 0).SetOrigin(Sprite.Anchor.MiddleRight).Move(xx + 208, yy - 70).SetLayer(z + 0.005f);

			sprites[20] = SpriteGroup.AddSprite("kittybox/icon_hp", 0, 0).Move(xx - 86, yy - 44).SetLayer(z + 0.005f);
			sprites[21] = SpriteGroup.AddFontText("spinknum18", stats.HitPoints.ToString(), 0, 0).SetOrigin(Sprite.Anchor.MiddleRight).Move(xx + 2, yy - 36).SetLayer(z + 0.005f);
			sprites[22] = SpriteGroup.AddSprite("kittybox/icon_strange", 0, 0).Move(xx + 18, yy - 44).SetLayer(z + 0.005f);
			sprites[23] = SpriteGroup.AddFontText("bluenum18", stats.attack.ToString(), 0, 0).SetOrigin(Sprite.Anchor.MiddleRight).Move(xx + 104, yy - 36).SetLayer(z + 0.005f);
			sprites[24] = SpriteGroup.AddSprite("kittybox/icon_magic", 0, 0).Move(xx + 122, yy - 44).SetLayer(z + 0.005f);
			sprites[25] = SpriteGroup.AddFontText("orannum18", stats.magic.ToString(), 0, 0).SetOrigin(Sprite.Anchor.MiddleRight).Move(xx + 209, yy - 36).SetLayer(z + 0.005f);

			sprites[32] = SpriteGroup.AddText(crSupportSkill.name, 0, 0).SetOrigin(Sprite.Anchor.MiddleLeft).SetScale(0.7f).Move(xx - 50, yy + 5).SetLayer(z + 0.010f);
			sprites[33] = SpriteGroup.AddText(crSupportSkill.description, 0, 0).SetOrigin(Sprite.Anchor.MiddleLeft).SetScale(0.7f).Move(xx - 220, yy + 31).SetLayer(z + 0.010f);
			sprites[34] = SpriteGroup.AddText(crSkill.name, 0, 0).SetOrigin(Sprite.Anchor.MiddleLeft).SetScale(0.7f).Move(xx - 50, yy + 77).SetLayer(z + 0.010f);
			sprites[35] = SpriteGroup.AddText(crSkill.description, 0, 0).SetOrigin(Sprite.Anchor.MiddleLeft).SetScale(0.7f).Move(xx - 220, yy + 103).SetLayer(z + 0.010f);

			
			string choose = "common/button_select";
			if (sozaiMode)
			{
				choose = "common/button_select_sozai";
			}
			if (patyinMode)
			{
				choose = "common/button_select_patyin";
			}

			// Two-button modes put cancel at +72 and the action at -72. Close mode spaces its pair
			// at +100 and -100, and the default shows a single centered close button.
			if (closeMode)
			{
				sprites[37] = SpriteGroup.AddSprite("common/button_close", 0, 0).Move(xx + 100, yy + 150).SetLayer(z + 0.010f).SetName(CloseButton).SetButton(true);
				// The favorite button shows add or erase based on the flag at build time.
				var isFavo = GameState.IsKittyFavorite(this.kitty.id);
				sprites[38] = SpriteGroup.AddSprite(!isFavo ? "common/button_addfavo" : "common/button_erasefavo", 0, 0).Move(xx - 100, yy + 150).SetLayer(z + 0.010f).SetName(FavButton).SetButton(true);
			}
			else if (cancelMode)
			{
				sprites[37] = SpriteGroup.AddSprite("common/button_cancell", 0, 0).Move(xx + 72, yy + 150).SetLayer(z + 0.010f).SetName(CloseButton).SetButton(true);
				sprites[38] = SpriteGroup.AddSprite(choose, 0, 0).Move(xx - 72, yy + 150).SetLayer(z + 0.010f).SetName(SelectButton).SetButton(true);
			}
			else if (addMode)
			{
				sprites[37] = SpriteGroup.AddSprite("common/button_cancell", 0, 0).Move(xx + 72, yy + 150).SetLayer(z + 0.010f).SetName(CloseButton).SetButton(true);
				sprites[38] = SpriteGroup.AddSprite(choose, 0, 0).Move(xx - 72, yy + 150).SetLayer(z + 0.010f).SetName(AddButton).SetButton(true);
			}
			else if (removeMode)
			{
				sprites[37] = SpriteGroup.AddSprite("common/button_cancell", 0, 0).Move(xx + 72, yy + 150).SetLayer(z + 0.010f).SetName(CloseButton).SetButton(true);
				sprites[38] = SpriteGroup.AddSprite("common/button_select_hazusu", 0, 0).Move(xx - 72, yy + 150).SetLayer(z + 0.010f).SetName(AddButton).SetButton(true);
			}
			else
			{
				sprites[37] = SpriteGroup.AddSprite("common/button_close", 0, 0).Move(xx, yy + 150).SetLayer(z + 0.010f).SetName(CloseButton).SetButton(true);
			}
		}

		public override void UnloadContent()
		{
			base.UnloadContent();
		}
	}
}
