/*
 * Shows a paged grid of slot icons for characters, items, seals, wallpapers, friend entries and
 * empty slots inside a tray, along with tab counters, a pager, a sort button and readouts for
 * money, cost and experience that depend on the mode. Init sizes the per-slot arrays from the grid
 * size and item count. LoadContent builds the fixed interface and then either sorts through seiton
 * or draws the current page. BuildPage removes and recreates the sprites for one page, then lays
 * them out row by row. seiton moves filled slots ahead of empty ones, orders them with SortItems,
 * renumbers indexInPanel and saves the sort choice; Update applies a pending sortRequested, and
 * Touch cycles sort modes and pages. pld is held by reference and reordered in place, so any
 * caller holding the same array sees the new order.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Engine;
using Engine.Anime;
using Net.User;

namespace App
{
	/// <summary>
	/// Each slot holds up to nine layered sprites plus a number label and a label icon, all indexed
	/// by the slot's position within the current page rather than its position in the full list.
	/// </summary>
	class KittyBoxScreen : TouchScreen
	{
		/// <summary>
		/// Row indices into iconSizes: row 0 sizes panel backgrounds, row 1 scales character art
		/// and row 2 scales item, seal and wallpaper art. Columns 2 and 3 of each row are read as
		/// width and height.
		/// </summary>
		private const int SizePanel = 0;
		private const int SizeKitty = 1;
		private const int SizeItem = 2;
		private const int sx = 0;
		private const int sy = 1;
		private const int sw = 2;
		private const int sh = 3;
		/// <summary>
		/// Values compared against screenMode; most checks in this class use the raw numbers rather
		/// than these names.
		/// </summary>
		public const int ModeCharacter = 0;
		public const int ModeItem = 1;
		public const int ModeSeal = 2;
		public const int ModeWallpaper = 3;
		public const int ModeExp = 4;
		public const int ModeEvolve = 5;
		public const int ModeSell = 6;
		public const int ModeCost = 7;
		public const int ModeFriend = 8;
		public const int ModeSummary = 9;
		public const int ModeSubBox = 10;
		/// <summary>
		/// Values taken by sortMode; each one indexes SortLabels and ItemLabelPaths and selects a
		/// case in SortItems.
		/// </summary>
		public const int SortByNumber = 0;
		public const int SortByAttack = 1;
		public const int SortByHp = 2;
		public const int SortByAttribute = 3;
		public const int SortByFriend = 4;
		public const int SortById = 5;
		public const int SortByLevel = 6;
		public const int SortByCost = 7;
		public const int IdSortSlot = 5;
		public const int ModeWallpaperSub = 3;
		public const int SlotLevelSort = 6;
		public const int SortAlt8 = 8;
		public const int SortAlt9 = 9;

		//背景テクスチャのサイズ
		private readonly int[][] iconSizes = new int[][] {
				new int[]{ 0,0,100,100 }
				,new int[]{ 0,0,120,120 }
				,new int[]{ 0,0,90,90 }
		};

		/// <summary>
		/// Rebuilds every slot on the page, because -99 in both choice arguments means no
		/// selection. A negative page number is clamped to 0.
		/// </summary>
		public void RefreshPage(int pageNumber_ ,KittyBoxMenuScreen.SlotInfo[] pd_) { if (pageNumber_ < 0) { pageNumber_ = 0; } BuildPage(pageNumber_, pd_, -99, -99); }
		/// <summary>
		/// When choiceA or choiceB holds an absolute slot index, only those slots are recreated,
		/// and they play a scale pop animation. With the defaults this acts like RefreshPage.
		/// </summary>
		public void ShowPage(int pageNumber_ ,KittyBoxMenuScreen.SlotInfo[] pd_, int choiceA = -99, int choiceB = -99) { if (pageNumber_ < 0) { pageNumber_ = 0; } BuildPage(pageNumber_, pd_, choiceA, choiceB); }

		public void SetPageItemVisible(KittyBoxMenuScreen.SlotInfo pd , bool visb) {
			// Converts the absolute indexInPanel to a slot on the current page. For example, with
			// 5 columns, 4 rows and currentPage 2, index 43 maps to slot 43 - 40 = 3.
			int count_ = pd.indexInPanel - columns * rows * currentPage;

			if (KittySprites.Length <= count_)
			{
				return;
			}

			if (KittySprites[count_][0] != null)
			{
				KittySprites[count_][0].SetVisible(visb);
			}

			if (KittySprites[count_][1] != null)
			{
				KittySprites[count_][1].SetVisible(visb);
			}

			if (KittySprites[count_][2] != null) {
				KittySprites[count_][2].SetVisible(visb);
			}

			if (KittySprites[count_][3] != null) {
				KittySprites[count_][3].SetVisible(visb);
			}

			if (KittySprites[count_][4] != null) {
				KittySprites[count_][4].SetVisible(visb);
			}

			if (KittySprites[count_][5] != null) {
				KittySprites[count_][5].SetVisible(visb);
			}

			if (KittySprites[count_][6] != null) {
				KittySprites[count_][6].SetVisible(visb);
			}

			if (numFonts[count_] != null) {
				numFonts[count_].SetVisible(visb);
			}

			if (conditionFonts[count_] != null) {
				conditionFonts[count_].SetVisible(visb);
			}

			// The single shared noGetIcon moves over this slot and is shown whatever visb is, so
			// calling this for another slot moves the marker there.
			if (KittySprites[count_][0] != null)
			{
				noGetIcon.SetPosition(KittySprites[count_][0].x, KittySprites[count_][0].y).SetVisible(true);
			}
		}

		/// <summary>
		/// Same as SetPageItemVisible, except the marker placed over the slot comes from
		/// noGetIcons, one per slot, so several slots can show a marker at the same time.
		/// </summary>
		public void SetKittyIconVisible(KittyBoxMenuScreen.SlotInfo pd, bool visb) {
			int count_ = pd.indexInPanel - columns * rows * currentPage;

			if (KittySprites.Length <= count_) {
				return;
			}

            if (KittySprites[count_][0] != null) {
                KittySprites[count_][0].SetVisible(visb);
            }

            if (KittySprites[count_][1] != null) {
                KittySprites[count_][1].SetVisible(visb);
            }

            if (KittySprites[count_][2] != null) {
                KittySprites[count_][2].SetVisible(visb);
            }

            if (KittySprites[count_][3] != null) {
                KittySprites[count_][3].SetVisible(visb);
            }

            if (KittySprites[count_][4] != null) {
                KittySprites[count_][4].SetVisible(visb);
            }

			if (KittySprites[count_][5] != null) {
				KittySprites[count_][5].SetVisible(visb);
			}

			if (KittySprites[count_][6] != null) {
				KittySprites[count_][6].SetVisible(visb);
			}

			if (numFonts[count_] != null) {
				numFonts[count_].SetVisible(visb);
			}

            if (conditionFonts[count_] != null) {
                conditionFonts[count_].SetVisible(visb);
            }

            if (KittySprites[count_][0] != null)
            {
                noGetIcons[count_].SetPosition(KittySprites[count_][0].x, KittySprites[count_][0].y).SetVisible(true);
            }
        }

		/// <summary>
		/// Selects which extras LoadContent creates and which readouts Update refreshes. Update
		/// also copies it into GameState.IntSlotC on every frame.
		/// </summary>
		public int screenMode;
		/// <summary>
		/// The caller's slot array. seiton and SortItems reorder it in place, and BuildPage reads
		/// it by absolute index.
		/// </summary>
		private KittyBoxMenuScreen.SlotInfo[] pld;
		//並び順の番号
		public int sortSlot;

		//ページ移動
		private Sprite pagerBg;
		/// <summary>
		/// Touch hit-tests these arrows with an enlarged area, so they work even though they carry
		/// no explicit button flag.
		/// </summary>
		private Sprite pagerLeft;
		private Sprite pagerRight;
		private TextLabel pagerFontPic;

		/// <summary>
		/// Created only in mode 10, where it sits at the spot the hidden pager would use.
		/// </summary>
		public Sprite closeButton;
		/// <summary>
		/// Created only when screenMode is not 5, 9, 10 or 1. Code that positions relative to it
		/// runs only in modes that create it.
		/// </summary>
		private Sprite sortButton;
		/// <summary>
		/// Set from outside this class; Update applies the current sortMode once and then clears
		/// the flag.
		/// </summary>
		public bool sortRequested;

		/// <summary>
		/// Both arrays are indexed by page slot and stay null until BuildPage fills that slot. The
		/// layout pass reads them for every slot whose background exists.
		/// </summary>
		private NumberLabel[] numFonts;
		private Sprite[] conditionFonts;

		/// <summary>
		/// Index into SortLabels and ItemLabelPaths, kept in the range 0 to 7 by wrapping. It is
		/// mirrored into GameState.IntSlotA and saved by seiton.
		/// </summary>
		public int sortMode;
		/// <summary>
		/// When true, LoadContent sorts the data (which redraws the page) instead of drawing it in
		/// its stored order.
		/// </summary>
		public bool sortInit;
		private Sprite sortLabel;

		/// <summary>
		/// Sized by tab.tab, but only the first three entries are ever filled.
		/// </summary>
		public Sprite[] TabButtons;
		public Sprite[] TabIcons;
		/// <summary>
		/// Highlight sprite that SetPanelData moves horizontally over the tab of the active panel.
		/// </summary>
		private Sprite activeTab;
		private TextLabel[] tabTexts;

		/// <summary>
		/// Centre of each slot. Creation code places new sprites at the previous value, and the
		/// layout pass in BuildPage then overwrites both the value and the sprite positions.
		/// </summary>
		public int[][] KittyPositions;
		/// <summary>
		/// Layers per slot: 0 is the panel background, 1 the art, 2 an overlay, 3 the "used" tag, 4
		/// the favourite tag, 6 a status tag chosen from cantevo, lvmax or lvlack, and 8 the
		/// "notuse" tag.
		/// </summary>
		public Sprite[][] KittySprites;
		public Sprite noGetIcon;
		public Sprite[] noGetIcons;

		//バック
		private Sprite boxBG;

		/// <summary>
		/// Zero-based page index. The pager shows it plus one.
		/// </summary>
		public int currentPage;
		//x座標オフセット
		private int xOffset;
		//y座標オフセット
		private int yOffset;

		private TextLabel evoNameText;
		private Sprite evoFrame;
		private Sprite expLabel;
		private Sprite expNext;

		/// <summary>
		/// Gauge inputs for mode 4. The caller sets them before LoadContent, which uses them for
		/// the first gauge, and Update redraws the gauge from them on every frame.
		/// </summary>
		public int expNow;
		public int expMax;
		public float expGain;
		/// <summary>
		/// Shown as the second money figure in modes 1, 4 and 6, and as the current cost against
		/// the rank limit in mode 2.
		/// </summary>
		public int sellTotal;

		private DoubleGaugeBar expGauge;

		/// <summary>
		/// While true, Touch ignores every input.
		/// </summary>
		public bool touchLocked;
		/// <summary>
		/// Each call to Touch while this is positive uses up one count and ignores the touch.
		/// </summary>
		public int touchCooldown;

		/// <summary>
		/// Grid size of one page; columns times rows slots are shown on each page.
		/// </summary>
		private int columns;
		private int rows;
		private int itemCount;
		private int posX;
		private int posY;

		/// <summary>
		/// Supplies the number of tabs and the count and limit pairs shown on them.
		/// </summary>
		public KittyBoxMenuScreen.MenuState tab;

		/// <summary>
		/// Number of pages derived from itemCount. BuildPage raises it from 0 to 1.
		/// </summary>
		private int pageCount;
		/// <summary>
		/// Set by SetPanelData. On the Item and Sal panels, sort cycling is restricted to modes 0
		/// and 5.
		/// </summary>
		private PossessionScreen.PanelKind currentPanel;
		/// <summary>
		/// Makes the tutorial finger search run at most once, even when it finds nothing to point
		/// at because tutorialAllowed is false.
		/// </summary>
		private bool tutorialShown;
		private bool tutorialAllowed;
		private Sprite tutorialFinger;

		public Sprite SortButton { get { return sortButton; } set { sortButton = value; } }

		/// <summary>
		/// Vertical offset applied to character art so it sits above the panel centre.
		/// </summary>
		private int kitty_pos_y = -20;
		public readonly int[] resultBuffer = new int[4];
		/// <summary>
		/// Controls only the sort button. Paging still works when this is false.
		/// </summary>
		public bool touchEnabled = true;

		/// <summary>
		/// One label sprite per sortMode. The array length of 8 is the point where sort cycling
		/// wraps back to 0.
		/// </summary>
		public readonly string[] SortLabels = {
				"kittybox/kittybox_sorttxt_get",//0
				"kittybox/kittybox_sorttxt_attack",//1
				"kittybox/kittybox_sorttxt_hp",//2
				"kittybox/kittybox_sorttxt_property",//3
				"kittybox/kittybox_sorttxt_favo",//4
				"kittybox/kittybox_sorttxt_id",//5
				"kittybox/kittybox_sorttxt_level",//6
				"kittybox/kittybox_sorttxt_cost",//7
		};

		private readonly Sprite[] spareSprites = new Sprite[40];

		/// <summary>
		/// Gaps between neighbouring slots that the layout pass adds to the slot width and height.
		/// </summary>
		private int spacingX = 4;
		private int spacingY = 10;

		/// <summary>
		/// Element 0 is the frame behind the money or cost figures. moneyNumbers 0 and 1 are money
		/// and sell or cost, and 2 and 3 are experience.
		/// </summary>
		private readonly Sprite[] frameSprites = new Sprite[3];
		private readonly TextLabel[] frameTexts = new TextLabel[2];
		private readonly NumberLabel[] moneyNumbers = new NumberLabel[4];

		/// <summary>
		/// Read once in LoadContent in mode 1, so changes made after loading are not shown.
		/// </summary>
		public string evoName = string.Empty;
		/// <summary>
		/// When false, Touch ignores all quick taps: sort button and pager alike.
		/// </summary>
		public bool touchActive = true;

		/// <summary>
		/// Overwritten in LoadContent from the board position before the pager is placed.
		/// </summary>
		private readonly int[] pagerPos = {
				250
				,100
		};

        /// <summary>
        /// All setup is delegated to Init. The parent-class argument becomes screenMode, and pnum
        /// and sort become the starting page and sort mode.
        /// </summary>
        public KittyBoxScreen(KittyBoxMenuScreen.SlotInfo[] pld_, int posX_, int posY_, int xLength_, int yLength_, int max_, KittyBoxMenuScreen.MenuState tab_, int prentCrass_, int pnum_ = 0, int sort_ = 0, bool sortinit_ = true)
        {
			tab_ = Init(pld_, posX_, posY_, xLength_, yLength_, max_, tab_, prentCrass_, pnum_, sort_, sortinit_);
		}
        
		/// <summary>
		/// Only stores settings and allocates arrays; no sprites exist until LoadContent runs.
		/// </summary>
		public KittyBoxMenuScreen.MenuState Init(KittyBoxMenuScreen.SlotInfo[] pld_, int posX_, int posY_, int xLength_, int yLength_, int max_, KittyBoxMenuScreen.MenuState tab_, int parentClass_, int pnum = 0, int sort = 0, bool sortinit_ = true)
		{
			Benchmark bm_ = new Benchmark();
			pld = pld_;
			tab = tab_;
			posX = posX_;
			posY = posY_;
			columns = xLength_;
			rows = yLength_;
			itemCount = max_;
			screenMode = parentClass_;
			//故意的に端数とる
			pageCount = (int)((float)itemCount / (float)(columns * rows) + 0.9);
			int max = itemCount;
			// The slot arrays hold at least one full page, so page-relative indices always fit.
			// For example, 3 by 4 slots with 5 items still gives 12 entries.
			if (columns * rows >= itemCount)
			{
				max = columns * rows;
			}
			KittySprites = new Sprite[max][];
			KittyPositions = new int[max][];
			conditionFonts = new Sprite[max];
			numFonts = new NumberLabel[max];
           
			for (int i = 0; i < KittySprites.Length; ++i)
			{
				// Nine layers per slot, addressed as described at KittySprites.
				KittySprites[i] = new Sprite[9];
				KittyPositions[i] = new int[2];
				conditionFonts[i] = null;
				numFonts[i] = null;
			}
			TabButtons = new Sprite[tab.tab];
			TabIcons = new Sprite[tab.tab];
			tabTexts = new TextLabel[tab.tab];
			
			sortMode = sort;
			sortInit = sortinit_;
			// The starting sort is published to GameState.IntSlotA before any sprite exists.
			GameState.IntSlotA = sortMode;
			// Not clamped here; RefreshPage and ShowPage clamp negative pages when they draw.
			currentPage = pnum;

            return tab_;
        }

		/// <summary>
		/// The footer screen is added before base loading. Everything after that is positioned from
		/// boxBG, so the board must be created first.
		/// </summary>
		public override void LoadContent()
		{
			Benchmark bm_ = new Benchmark();
			Manager.AddScreen(FooterScreen.CreateInstance(this));
			base.LoadContent();

            //バック
            if (screenMode != ModeSubBox)
            {
                // The board is moved to the bottom and then offset by posX and posY. Tabs, pager
                // and slot layout all use its centre and size.
                boxBG = SpriteGroup.AddSprite("kittybox/kittytraybord_big", 0, 0).MoveToBottom().Move((float)posX, (float)posY);
            }
            else
            {
                boxBG = SpriteGroup.AddSprite("kittybox/kittytraybord_sub", 0, 0).MoveToBottom().Move((float)posX, (float)posY);
            }

            if (tab.tab > 0) {
                TabButtons[0] = SpriteGroup.AddSprite("kittybox/kittybox_noactab", 0, 0).SetButton(true);
                // The first tab lines up with the board's left edge and sits just above its top
                // edge: x is the board's left side plus half the tab width, and y is the board's
                // top minus half the tab height.
                TabButtons[0].SetPosition(boxBG.x - boxBG.W / 2 + TabButtons[0].W / 2, boxBG.y - boxBG.H / 2 - TabButtons[0].H / 2).SetLayer(0.502f);
                TabIcons[0] = SpriteGroup.AddSprite("common/icon_kitty", 0, 0).SetPosition(TabButtons[0].x - 40f, TabButtons[0].y).SetLayer(0.503f);

                tabTexts[0] = (TextLabel)SpriteGroup.AddText(tab.kty + "/" + tab.ktyMax, 0, 0).SetPosition((int)TabButtons[0].x + 20, (int)TabButtons[0].y).SetScale(0.7f, 0.7f).SetLayer(0.503f);
                // The kitty counter turns red when the count reaches or passes the limit, except
                // in modes 5, 7, 8, 9 and 1. Update applies the same test but also exempts mode 2.
                if (tab.kty >= tab.ktyMax && screenMode != 5 && screenMode != 7 && screenMode != 8 && screenMode != 9 && screenMode != 1) {
                    tabTexts[0].SetColor(Color.Red);
                } else {
                    tabTexts[0].SetColor(Color.SaddleBrown);
                }
            }
            if (tab.tab > 1) {
                TabButtons[1] = SpriteGroup.AddSprite("kittybox/kittybox_noactab", 0, 0).SetButton(true);
                // Each later tab is placed directly to the right of the previous one, one tab
                // width along.
                TabButtons[1].SetPosition(TabButtons[0].x + TabButtons[0].W, boxBG.y - boxBG.H / 2 - TabButtons[1].H / 2).SetLayer(0.501f);
                TabIcons[1] = SpriteGroup.AddSprite("common/icon_candy", 0, 0).SetPosition(TabButtons[1].x - 40f, TabButtons[1].y).SetLayer(0.503f);

                tabTexts[1] = (TextLabel)SpriteGroup.AddText(tab.item + "/" + tab.exchangeCount, 0, 0).SetPosition((int)TabButtons[1].x + 20, (int)TabButtons[1].y).SetScale(0.7f, 0.7f).SetLayer(0.503f);
                if (tab.item >= tab.exchangeCount) {
                    tabTexts[1].SetColor(Color.Red);
                } else {
                    tabTexts[1].SetColor(Color.SaddleBrown);
                }
            }
            if (tab.tab > 2) {
                TabButtons[2] = SpriteGroup.AddSprite("kittybox/kittybox_noactab", 0, 0).SetButton(true);
                TabButtons[2].SetPosition(TabButtons[1].x + TabButtons[1].W, boxBG.y - boxBG.H / 2 - TabButtons[2].H / 2).SetLayer(0.501f);
                TabIcons[2] = SpriteGroup.AddSprite("common/icon_sticker", 0, 0).SetPosition(TabButtons[2].x - 40f, TabButtons[2].y).SetLayer(0.503f);

                tabTexts[2] = (TextLabel)SpriteGroup.AddText(tab.seal + "/" + tab.evoCount, 0, 0).SetPosition((int)TabButtons[2].x + 20, (int)TabButtons[1].y).SetScale(0.7f, 0.7f).SetLayer(0.503f);
                if (tab.seal >= tab.evoCount) {
                    tabTexts[2].SetColor(Color.Red);
                }
                else {
                    tabTexts[2].SetColor(Color.SaddleBrown);
                }
            }
            
            if (TabButtons.Length > 0) {
                // The highlight starts over the first tab. Its layer, 0.5021, puts it above the
                // tab backgrounds (0.501 and 0.502) and below the icons and text (0.503).
                activeTab = SpriteGroup.AddSprite("kittybox/kittybox_actab", 0, 0).SetPosition(TabButtons[0].x, TabButtons[0].y).SetLayer(0.5021f);
            }

            //ページ移動バック
            pagerPos[0] = (int)boxBG.x;
            // Pager height is computed from the grid. For example, with icon height 100, spacingY
            // 10, 4 rows and a board centred at y 0 with height 600, it is 100 + 440 - 300 - 50 -
            // 40 = 150; the background then sits 15 lower.
            pagerPos[1] = iconSizes[0][3] + (iconSizes[0][3] + spacingY) * rows + (int)boxBG.y - boxBG.H / 2 - iconSizes[0][3] / 2 - 40;
            pagerBg = SpriteGroup.AddWindow("kittybox/kittybox_pager_bg", 164, 24).SetPosition(pagerPos[0], pagerPos[1] + 15);
            pagerLeft = SpriteGroup.AddSprite("kittybox/kittybox_pager_arrow_left", 0, 0).SetPosition(pagerBg.x - 130f, pagerBg.y).SetScale(0.9f, 0.9f).SetButton(true);
			pagerRight = SpriteGroup.AddSprite("kittybox/kittybox_pager_arrow_right", 0, 0).SetPosition(pagerBg.x + 130f, pagerBg.y).SetScale(0.9f, 0.9f).SetButton(true);

            // With no pages the label reads the current page over 1 rather than over 0.
            if (pageCount > 0)
            {
                pagerFontPic = (TextLabel)SpriteGroup.AddText(string.Empty + (currentPage + 1) + " / " + pageCount, 0, 0).SetPosition(pagerBg.x, pagerBg.y + 3f).SetScale(0.8f, 0.8f).SetColor(Color.SaddleBrown);
            }
            else
            {
                pagerFontPic = (TextLabel)SpriteGroup.AddText(string.Empty + (currentPage + 1) + " / " + 1, 0, 0).SetPosition(pagerBg.x, pagerBg.y + 3f).SetScale(0.8f, 0.8f).SetColor(Color.SaddleBrown);
            }
            
            // In mode 10 the pager is hidden and a close button takes its place. The pager still
            // exists, so code that reads pagerFontPic keeps working.
            if (screenMode == ModeSubBox)
            {
                pagerBg.visible = false;
                pagerLeft.visible = false;
				pagerRight.visible = false;
                pagerFontPic.visible = false;

                closeButton = SpriteGroup.AddSprite("common/button_close_small", 0, 0).SetPosition(pagerPos[0], pagerPos[1] + 20);
                closeButton.IsButton = true;
            }

            //ソート開始位置
			int[] sortPos = new int[] { 215, 40 };
            if (screenMode != 5 && screenMode != 9 && screenMode != ModeSubBox && screenMode != 1)
            {
				sortButton = SpriteGroup.AddSprite("kittybox/button_view_sort", 0, 0).SetSize(192, 60).SetPosition(sortPos[0], sortPos[1]).SetButton(true);
                // The label sits 10 units below the button centre and is chosen by sortMode, which
                // must be in the range 0 to 7.
                sortLabel = SpriteGroup.AddSprite(SortLabels[sortMode], 0, 0).SetPosition(sortButton.x, sortButton.y + 10f);
            }

            // Modes 1 and 4 share the money frame. The second figure starts at 0, and Update then
            // replaces it with sellTotal.
            if (screenMode == 1 || screenMode == 4)
            {
                frameSprites[0] = SpriteGroup.AddSprite("kittybox/kittybox_haveappleframe", 0, 0).SetPosition(215f, -30f);

                //所持数フォント
                moneyNumbers[0] = (NumberLabel)SpriteGroup.AddFontText("skynum13", string.Format("{0:#,0}", MasterDataCache.ClampMoney(GameState.user.user.gameMoney)), 0, 0).SetPosition(frameSprites[0].x + 90f, frameSprites[0].y - 5f).SetOrigin(Sprite.Anchor.MiddleRight);
                moneyNumbers[1] = (NumberLabel)SpriteGroup.AddFontText("skynum13", string.Format("{0:#,0}", 0), 0, 0).SetPosition(frameSprites[0].x + 90f, frameSprites[0].y + 25f).SetOrigin(Sprite.Anchor.MiddleRight);

                if (screenMode == 4)
                {
                    expGauge = DoubleGaugeBar.Create("kittybox/kittybox_exp_bg", "kittybox/kittybox_exp_frame", "kittybox/kittybox_exp_gauge", "kittybox/kittybox_exp_gauge2");
                    // Both gauge parts start at expNow / expMax. Update adds the gain to the
                    // second part.
                    expGauge.SetGauges((float)expNow / (float)expMax, (float)expNow / (float)expMax);
                    expGauge.x = frameSprites[0].x + 55f;
                    expGauge.y = -105f;

                    expLabel = SpriteGroup.AddSprite("kittybox/kittytraybord_shorttxt_exp", 0, 0).SetPosition(250f, -173f).SetScale(0.8f);
                    expNext = SpriteGroup.AddSprite("kittybox/mypage_txt_next", 0, 0).SetPosition(250f, -140f);
                    moneyNumbers[2] = SpriteGroup.AddFontText("skynum13", string.Format(string.Empty + (expNow + (int)expGain)), 0, 0);
                    moneyNumbers[3] = SpriteGroup.AddFontText("skynum13", string.Format(string.Empty + expMax), 0, 0);
                }
                if (screenMode == 1)
                {
                    evoFrame = SpriteGroup.AddSprite("kittybox/kittytraybord_shorttxt_evo", 0, 0).SetPosition(270f, -160f);
                    evoNameText = (TextLabel)SpriteGroup.AddText(string.Empty + evoName, 0, 0).SetPosition(frameSprites[0].x + 25f, frameSprites[0].y - 80f).SetScale(0.8f, 0.8f);
                }
            }
            if (screenMode == 6)
            {
                // Mode 6 positions relative to sortButton, which exists here because mode 6 is not
                // among the modes that skip creating it.
                frameSprites[0] = SpriteGroup.AddSprite("kittybox/kittybox_sellappleframe", 0, 0).SetPosition(sortButton.x, sortButton.y - 130f + 60f);
                moneyNumbers[0] = (NumberLabel)SpriteGroup.AddFontText("skynum13", string.Format("{0:#,0}", MasterDataCache.ClampMoney(GameState.user.user.gameMoney)), 0, 0).SetPosition(frameSprites[0].x + 90f, frameSprites[0].y - 5f).SetOrigin(Sprite.Anchor.MiddleRight);
                moneyNumbers[1] = (NumberLabel)SpriteGroup.AddFontText("skynum13", string.Format("{0:#,0}", sellTotal), 0, 0).SetPosition(frameSprites[0].x + 90f, frameSprites[0].y + 25f).SetOrigin(Sprite.Anchor.MiddleRight);
            }
            if (screenMode == 2)
            {
                // Mode 2 starts the cost readout at 0; Update then shows sellTotal against the
                // rank's maximum cost.
                frameSprites[0] = SpriteGroup.AddSprite("kittybox/button_view_cost", 0, 0).SetPosition(sortButton.x, sortButton.y - 130f + 65f);
                moneyNumbers[0] = (NumberLabel)SpriteGroup.AddFontText("num18", 0 + "/" + GameState.GetUserMasterRank().maxCharacterCost, 0, 0).SetPosition(frameSprites[0].x + 20f, frameSprites[0].y + 20f);
            }

            // Modes 3, 8 and 7 move the sort button and label down by the same amount, so the
            // label stays aligned with the button.
            if (screenMode == 3 || screenMode == 8 || screenMode == 7)
            {
                //ソート表示位置の指定
                sortButton.Move(-20f, 143f);
                sortLabel.Move(-20f, 143f);
            }

            // Hidden until SetPageItemVisible places it over a slot.
            noGetIcon = SpriteGroup.AddSprite("kittybox/kittyicon_noget", 0, 0).SetSize(iconSizes[0][2], iconSizes[0][3]).SetLayer(0.51f).SetVisible(false);
			
			// One hidden marker per slot array entry, used by SetKittyIconVisible.
			noGetIcons = new Sprite[KittySprites.Length];
			for (int i = 0; i < KittySprites.Length; ++i)
			{
				noGetIcons[i] = SpriteGroup.AddSprite("kittybox/kittyicon_noget", 0, 0).SetSize(iconSizes[0][2], iconSizes[0][3]).SetLayer(0.51f).SetVisible(false);
			}

			// With no items, no page is built and no sort runs; the grid stays empty until the
			// page is rebuilt later.
			if (pageCount == 0)
			{
				return;
			}
			// This does not return, so in mode 10 the page is built again by one of the branches
			// below.
			if (screenMode == ModeSubBox)
			{
				RefreshPage(currentPage, pld);
			}
			// Mode 5 forces the ID sort and sorts all itemCount entries without first moving empty
			// slots to the end, then draws the page.
			if (screenMode == 5)
			{
				sortMode = 5;
				SortItems(itemCount, true);
				RefreshPage(currentPage, pld);
				return;
			}
            // seiton redraws the page itself, so the plain refresh below is skipped.
            if (sortInit)
			{
				seiton(true);//ソート
				return;
			}
			RefreshPage(currentPage, pld);
		}

		public override void OnFirstFrame()
		{
			base.OnFirstFrame();
		}

		public override void UnloadContent()
		{
			base.UnloadContent();
		}

		/// <summary>
		/// Always passes false for coveredByOtherScreen, whatever the caller passes.
		/// </summary>
		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			base.Update(gameTime, otherScreenHasFocus, false);
			GameState.IntSlotC = screenMode;

			// Each mode refreshes its own figures every frame, so changes to sellTotal or to the
			// user's money appear without rebuilding anything.
			if (screenMode == 2)
			{
				moneyNumbers[0].SetText("num18", sellTotal + "/" + GameState.GetUserMasterRank().maxCharacterCost).SetPosition(frameSprites[0].x + 20f, frameSprites[0].y + 20f);
			}
			else if (screenMode == 6)
			{
				moneyNumbers[0].SetText("skynum13", string.Format("{0:#,0}", MasterDataCache.ClampMoney(GameState.user.user.gameMoney))).SetPosition(frameSprites[0].x + 90f, frameSprites[0].y - 5f).SetOrigin(Sprite.Anchor.MiddleRight);
				moneyNumbers[1].SetText("skynum13", string.Format("{0:#,0}", sellTotal)).SetPosition(frameSprites[0].x + 90f, frameSprites[0].y + 25f).SetOrigin(Sprite.Anchor.MiddleRight);
			}
			else if (screenMode == 4)
			{
				moneyNumbers[0].SetText("skynum13", string.Format("{0:#,0}", MasterDataCache.ClampMoney(GameState.user.user.gameMoney))).SetPosition(frameSprites[0].x + 90f, frameSprites[0].y - 5f).SetOrigin(Sprite.Anchor.MiddleRight);
				moneyNumbers[1].SetText("skynum13", string.Format("{0:#,0}", sellTotal)).SetPosition(frameSprites[0].x + 90f, frameSprites[0].y + 25f).SetOrigin(Sprite.Anchor.MiddleRight);

				// If the projected experience reaches the maximum, the second bar is drawn full.
				// For example, expNow 30, expMax 100 and gain 80 give bars of 0.3 and 1.0; a gain
				// of 20 gives 0.3 and 0.5.
				if (expNow + (int)expGain >= expMax)
				{
					expGauge.SetGauges((float)expNow / (float)expMax, (float)expMax / (float)expMax);
				}
				else
				{
					expGauge.SetGauges((float)expNow / (float)expMax, (expNow + expGain) / expMax);
				}

				//経験値フォント
				moneyNumbers[2].SetText("skynum13", string.Format(string.Empty + (expNow + (int)expGain))).SetPosition(frameSprites[0].x + 90f, frameSprites[0].y - 130f + 10f).SetOrigin(Sprite.Anchor.MiddleRight);
				moneyNumbers[3].SetText("skynum13", string.Format(string.Empty + expMax)).SetPosition(frameSprites[0].x + 90f, frameSprites[0].y - 98f + 10f).SetOrigin(Sprite.Anchor.MiddleRight);
			}
			else if (screenMode == 1)
			{
				moneyNumbers[0].SetText("skynum13", string.Format("{0:#,0}", MasterDataCache.ClampMoney(GameState.user.user.gameMoney))).SetPosition(frameSprites[0].x + 90f, frameSprites[0].y - 5f).SetOrigin(Sprite.Anchor.MiddleRight);
				moneyNumbers[1].SetText("skynum13", string.Format("{0:#,0}", sellTotal)).SetPosition(frameSprites[0].x + 90f, frameSprites[0].y + 25f).SetOrigin(Sprite.Anchor.MiddleRight);
			}

            if (tab.tab > 0)
			{
                tabTexts[0].SetText(tab.kty + "/" + tab.ktyMax).SetPosition((int)TabButtons[0].x + 17, (int)TabButtons[0].y + 2).SetScale(0.7f, 0.7f).SetLayer(0.503f);
				// Same red-versus-brown test as in LoadContent, with mode 2 also exempted here.
				if (tab.kty >= tab.ktyMax && screenMode != 2 && screenMode != 5 && screenMode != 7 && screenMode != 8 && screenMode != 9 && screenMode != 1)
				{
					tabTexts[0].SetColor(Color.Red);
				}
				else
				{
					tabTexts[0].SetColor(Color.SaddleBrown);
				}
			}
			if (tab.tab > 1)
			{
                tabTexts[1].SetText(tab.item + "/" + tab.exchangeCount).SetPosition((int)TabButtons[1].x + 17, (int)TabButtons[1].y + 2);
				if (tab.item >= tab.exchangeCount)
				{
					tabTexts[1].SetColor(Color.Red);
				}
				else
				{
					tabTexts[1].SetColor(Color.SaddleBrown);
				}
			}
			if (tab.tab > 2)
			{
                tabTexts[2].SetText(tab.seal + "/" + tab.evoCount).SetPosition((int)TabButtons[2].x + 17, (int)TabButtons[2].y + 2);
				if (tab.seal >= tab.evoCount)
				{
					tabTexts[2].SetColor(Color.Red);
				}
				else
				{
					tabTexts[2].SetColor(Color.SaddleBrown);
				}
			}

			// Unlike Touch, this does not advance sortMode first: it applies the current value,
			// adjusted for the panel.
			if (sortRequested)
			{
				// On the Item panel, any mode other than 0 or 5 steps forward, wrapping at 8,
				// until it reaches one of them. For example, 2 becomes 5 and 6 becomes 0.
				if (currentPanel == PossessionScreen.PanelKind.Item)
				{
					while (sortMode != 0 && sortMode != 5)
					{
						sortMode++;
						if (SortLabels.Length <= sortMode)
						{
							sortMode = 0;
						}
					}
				}
				if (currentPanel == PossessionScreen.PanelKind.Sal)
				{
					while (sortMode != 0 && sortMode != 5)
					{
						sortMode++;
						if (SortLabels.Length <= sortMode)
						{
							sortMode = 0;
						}
					}
				}

				// Final wrap, so SortLabels[sortMode] below cannot go out of range.
				if (SortLabels.Length <= sortMode)
				{
					sortMode = 0;
				}

				// The label sprite is replaced rather than retextured, so the old one must be
				// removed first.
				SpriteGroup.Remove(sortLabel);
				sortLabel = SpriteGroup.AddSprite(SortLabels[sortMode], 0, 0).SetPosition(sortButton.x, sortButton.y + 10f);

				seiton(true);//ソート

				GameState.IntSlotA = sortMode;

				sortRequested = false;
			}
        }

		/// <summary>
		/// Input is dropped, in this order, when touch is locked, when a cooldown count is pending,
		/// during the first five frames, or while a detail screen is open.
		/// </summary>
		public override void Touch(TouchPoint tl, int Count)
		{
            if (touchLocked)
            {
                return;
            }
            if (touchCooldown > 0)
            {
                touchCooldown--;
                return;
            }
            if (FrameCount < 5)
            {
                return;
            }
            if (Manager.ContainsScreenOfType(typeof(KittyDetailScreen)) || Manager.ContainsScreenOfType(typeof(ItemDetailScreen)))
            {
                return;
            }

            // Only quick taps count: tl.IsQuickTap(36) must be true.
            if (touchActive && tl.IsQuickTap(36))
            {
                //並び順ボタンを押す
                if (sortButton != null && sortButton.Hit(tl, true) && touchEnabled)
                {
                    // While a tutorial can run, sort and paging taps are swallowed.
                    if (Tutorial.CanRunTutorial())
                    {
                        return;
                    }

                    // Advances one step, then applies the same restriction as Update. On the Item
                    // or Sal panel, 0 goes to 1 and then steps on to 5, and 5 goes to 6 and then
                    // steps on to 0, so those panels toggle between 0 and 5. Other panels cycle 0
                    // to 7.
                    sortMode++;

                    if (currentPanel == PossessionScreen.PanelKind.Item)
                    {
                        while (sortMode != 0 && sortMode != 5)
                        {
                            sortMode++;
                            if (SortLabels.Length <= sortMode)
                            {
                                sortMode = 0;
                            }
                        }
                    }
                    if (currentPanel == PossessionScreen.PanelKind.Sal)
                    {
                        while (sortMode != 0 && sortMode != 5)
                        {
                            sortMode++;
                            if (SortLabels.Length <= sortMode)
                            {
                                sortMode = 0;
                            }
                        }
                    }

                    if (SortLabels.Length <= sortMode)
                    {
                        sortMode = 0;
                    }

                    SpriteGroup.Remove(sortLabel);

                    sortLabel = SpriteGroup.AddSprite(SortLabels[sortMode], 0, 0).SetPosition(sortButton.x, sortButton.y + 10f);

                    seiton(true);//ソート

                    GameState.IntSlotA = sortMode;
                    return;
                }
                // The arrow's hit area is scaled by 1.5 horizontally and 1.1 vertically. Going
                // back from the first page wraps to the last page.
                if (pagerLeft.HitScaled(tl.GetX(), tl.GetY(), 1.5f, 1.1f))
                {
                    if (Tutorial.CanRunTutorial())
                    {
                        return;
                    }
                    if (currentPage > 0)
                    {
                        currentPage--;
                        RefreshPage(currentPage, pld);
                        return;
                    }
                    currentPage = pageCount - 1;
                    RefreshPage(currentPage, pld);
                    return;
				}
				// Going forward from the last page wraps to the first.
				if (pagerRight.HitScaled(tl.GetX(), tl.GetY(), 1.5f, 1.1f))
				{
					if (Tutorial.CanRunTutorial())
					{
						return;
					}
					if (currentPage < pageCount - 1)
					{
						currentPage++;
						RefreshPage(currentPage, pld);
						return;
					}
					currentPage = 0;
					RefreshPage(currentPage, pld);
				}
			}
		}

		/// <summary>
		/// The gauge is drawn after the sprite group, so it appears on top, and only in mode 4.
		/// </summary>
		public override void Draw(GameTime gameTime)
		{
			using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
			{
				SpriteGroup.Draw(Manager.SpriteBatch);
				if (screenMode == 4 && expGauge != null)
				{
					expGauge.Draw(Manager.SpriteBatch);
				}
			}
		}

		/// <summary>
		/// Replaces the data and recomputes pageCount with the same rounding as Init, and moves the
		/// tab highlight. It does not redraw or reset currentPage, so the caller must refresh the
		/// page afterwards. It needs LoadContent to have created activeTab and enough tab buttons.
		/// </summary>
		public void SetPanelData(KittyBoxMenuScreen.SlotInfo[] pld_, int max_, PossessionScreen.PanelKind panel)
		{
			pld = pld_;
			itemCount = max_;
			pageCount = (int)((float)itemCount / (float)(columns * rows) + 0.9);
			currentPanel = panel;
			if (panel == PossessionScreen.PanelKind.Kitty)
			{
				activeTab.x = TabButtons[0].x;
				return;
			}
			if (panel == PossessionScreen.PanelKind.Item)
			{
				activeTab.x = TabButtons[1].x;
				return;
			}
			if (panel == PossessionScreen.PanelKind.Sal)
			{
				activeTab.x = TabButtons[2].x;
				return;
			}
			// Extra2 shares the third tab with Sal.
			if (panel == PossessionScreen.PanelKind.Extra2)
			{
				activeTab.x = TabButtons[2].x;
			}
		}

		/// <summary>
		/// Runs in three passes: remove old slot sprites, create new ones from pd_, then lay out
		/// every filled slot. After that it may start the tutorial finger. Slot e on the page
		/// corresponds to pd_[e + pageNumber_ * columns * rows].
		/// </summary>
		public void BuildPage(int pageNumber_, KittyBoxMenuScreen.SlotInfo[] pd_, int choiceA, int choiceB)
		{
			int pageSize = columns * rows;
			// Raised permanently so the label never reads over 0.
			if (pageCount == 0)
			{
				pageCount = 1;
			}
			pagerFontPic.SetText((pageNumber_ + 1) + " / " + pageCount);
			int pageOffset = columns * rows * pageNumber_;
			int index = 0;
			for (int d = 0; d < columns * rows; d++)
			{
				index = d + pageOffset;
				// Because && binds tighter than ||, this means either no selection at all, or this
				// index is one of the selected ones.
				if (choiceA == -99 && choiceB == -99 || (index == choiceA || index == choiceB))
				{
					if (d < KittySprites.Length)
					{
						// Layers 0 to 6 and 8 and both labels are removed and set to null, so the
						// null checks during creation and layout see an empty slot.
						SpriteGroup.Remove(KittySprites[d][0]);
						SpriteGroup.Remove(KittySprites[d][1]);
						SpriteGroup.Remove(KittySprites[d][2]);
						SpriteGroup.Remove(KittySprites[d][3]);
						SpriteGroup.Remove(KittySprites[d][4]);
						SpriteGroup.Remove(KittySprites[d][5]);
						SpriteGroup.Remove(KittySprites[d][6]);
						SpriteGroup.Remove(KittySprites[d][8]);
						SpriteGroup.Remove(numFonts[d]);
						SpriteGroup.Remove(conditionFonts[d]);
						KittySprites[d][0] = null;
						KittySprites[d][1] = null;
						KittySprites[d][2] = null;
						KittySprites[d][3] = null;
						KittySprites[d][4] = null;
						KittySprites[d][5] = null;
						KittySprites[d][6] = null;
						KittySprites[d][8] = null;
						numFonts[d] = null;
						conditionFonts[d] = null;
					}
				}
			}
			for (int e = 0; e < pageSize; e++)
			{
				index = e + pageOffset;
				// Slots past the end of pd_ stay null, so the layout pass skips them.
				if (pd_.Length > index)
				{
					if (choiceA == -99 && choiceB == -99 || (index == choiceA || index == choiceB))
					{
						// The four owned kinds share the flag and tag handling below. The default
						// kind is an empty slot and Extra1 is a friend slot.
						if (pd_[index].panel == PossessionScreen.PanelKind.Kitty || pd_[index].panel == PossessionScreen.PanelKind.Item || pd_[index].panel == PossessionScreen.PanelKind.Sal || pd_[index].panel == PossessionScreen.PanelKind.Extra2)
						{
							if (pd_[index].panel == PossessionScreen.PanelKind.Kitty)
							{
								bool showLabel = true;
								// Placed at the previous KittyPositions value, which is (0, 0) the
								// first time; the layout pass then moves it. Every background is
								// named with a prefix plus the slot number.
								KittySprites[e][0] = SpriteGroup.AddSprite("anywhay/blankpanel", 0, 0).SetSize(iconSizes[0][2], iconSizes[0][3]).SetLayer(0.51f).SetName("ｿｵｱ" + e).SetPosition(KittyPositions[e][0], KittyPositions[e][1]);
								// Character art is scaled by 120 / 100 = 1.2 and raised by
								// kitty_pos_y.
								KittySprites[e][1] = SpriteGroup.Add(GameState.CreateItemSprite(pd_[index].id, pd_[index].screw)).SetScale(iconSizes[1][2] / 100f, iconSizes[1][3] / 100f).SetLayer(0.511f).SetPosition(KittyPositions[e][0], KittyPositions[e][1] + kitty_pos_y);
								KittySprites[e][2] = SpriteGroup.AddSprite("anywhay/blankpanel", 0, 0).SetSize(iconSizes[0][2], iconSizes[0][3]).SetLayer(0.512f).SetPosition(KittyPositions[e][0], KittyPositions[e][1]);
								if (GameState.IsKittyFavorite(pd_[index].global_id))
								{
									KittySprites[e][4] = SpriteGroup.AddSprite("kittybox/kittybox_txt_favo", 0, 0).SetLayer(0.513f).SetPosition(KittyPositions[e][0], KittyPositions[e][1] - 24);
								}
								// Sort modes 0, 1, 2, 5, 6 and 7 show a number under the icon.
								// Modes 3 and 4 go to the else branch.
								if (sortMode == 0 || sortMode == 1 || sortMode == 7 || sortMode == 2 || sortMode == 6 || sortMode == 5)
								{
									if (sortMode == 7)
									{
										numFonts[e] = (NumberLabel)SpriteGroup.AddFontText("kittybox_txt_cost", string.Format(string.Empty + pd_[index].eval), 0, 0).SetLayer(0.513f).SetPosition(KittyPositions[e][0] + 45, KittyPositions[e][1] + 40).SetOrigin(Sprite.Anchor.MiddleRight);
									}
									else if (sortMode == 0)
									{
										// The level shows only in modes 2, 6, 3, 8 and 4. In other
										// modes a hidden "0" is created and the label is left
										// blank.
										if (screenMode == 2 || screenMode == 6 || screenMode == 3 || screenMode == 8 || screenMode == 4)
										{
											int level = 1;
											// Entries with no database id show level 1.
											if (pld[index].global_id > 0)
											{
												level = GameState.FindCharacterByDbId(pld[index].global_id).characterLevelNum;
											}
											numFonts[e] = (NumberLabel)SpriteGroup.AddFontText("kittybox_txt_lv", string.Format(string.Empty + level), 0, 0).SetLayer(0.513f).SetPosition(KittyPositions[e][0] + 45, KittyPositions[e][1] + 40).SetOrigin(Sprite.Anchor.MiddleRight);
										}
										else
										{
											numFonts[e] = (NumberLabel)SpriteGroup.AddFontText("kittybox_txt_lv", "0", 0, 0).SetLayer(0.513f).SetPosition(KittyPositions[e][0] + 45, KittyPositions[e][1] + 40).SetOrigin(Sprite.Anchor.MiddleRight).SetVisible(false);
											showLabel = false;
										}
									}
									else if (sortMode == 5)
									{
										numFonts[e] = (NumberLabel)SpriteGroup.AddFontText("kittybox_txt_id", string.Format(string.Empty + pd_[index].eval), 0, 0).SetLayer(0.513f).SetPosition(KittyPositions[e][0] + 45, KittyPositions[e][1] + 40).SetOrigin(Sprite.Anchor.MiddleRight);
									}
									else
									{
										numFonts[e] = (NumberLabel)SpriteGroup.AddFontText("kittybox_txt_lv", string.Format(string.Empty + pd_[index].eval), 0, 0).SetLayer(0.513f).SetPosition(KittyPositions[e][0] + 45, KittyPositions[e][1] + 40).SetOrigin(Sprite.Anchor.MiddleRight);
									}
									// The label icon, chosen by sortMode, goes to the left of the
									// number.
									if (showLabel)
									{
										conditionFonts[e] = SpriteGroup.AddSprite(ItemLabelPaths[sortMode], 0, 0);
									}
									else
									{
										conditionFonts[e] = SpriteGroup.AddSprite("anywhay/blank", 0, 0);
									}
									// The number is anchored middle-right at x + 45, so x minus
									// the number's width minus the label's width puts the label
									// just left of it.
									conditionFonts[e].SetPosition(numFonts[e].x - numFonts[e].W - conditionFonts[e].W, numFonts[e].y - numFonts[e].H / 2).SetLayer(0.513f);
								}
								else
								{
									// Modes 3 and 4 still get hidden placeholders, because the
									// layout pass needs both labels to be non-null.
									numFonts[e] = (NumberLabel)SpriteGroup.AddFontText("kittybox_txt_lv", "0", 0, 0).SetLayer(0.513f).SetPosition(KittyPositions[e][0] + 45, KittyPositions[e][1] + 40).SetOrigin(Sprite.Anchor.MiddleRight).SetVisible(false);
									conditionFonts[e] = SpriteGroup.AddSprite(ItemLabelPaths[sortMode], 0, 0).SetVisible(false);
									// For the attribute sort, eval holds the attribute value set
									// by SortItems case 3 and picks the element icon. It is
									// shifted 15 to the right, and the layout pass repeats that
									// shift.
									if (sortMode == 3)
									{
										//属性
										conditionFonts[e] = SpriteGroup.AddSprite(ElementIconPaths[pd_[index].eval], 0, 0);
										conditionFonts[e].SetPosition(numFonts[e].x - numFonts[e].W - conditionFonts[e].W + 15f, numFonts[e].y - numFonts[e].H / 2).SetLayer(0.513f);
									}
								}
								if (screenMode == 8 || screenMode == 7)
								{
									// lvmax hides the readout in both modes 8 and 7; lvlack or
									// cantevo hides it only in mode 7.
									if (pd_[index].lvmax || (pd_[index].lvlack && screenMode == 7 || pd_[index].cantevo && screenMode == 7))
									{
										conditionFonts[e].visible = false;
										numFonts[e].visible = false;
									}
								}
								if (screenMode == ModeSubBox)
								{
									conditionFonts[e].visible = false;
									numFonts[e].visible = false;
								}
							}
							else if (pd_[index].panel == PossessionScreen.PanelKind.Item)
							{
								KittySprites[e][0] = SpriteGroup.AddSprite("anywhay/blankpanel", 0, 0).SetSize(iconSizes[0][2], iconSizes[0][3]).SetLayer(0.51f).SetName("ｿｵｱ" + e).SetPosition(KittyPositions[e][0], KittyPositions[e][1]);
								// Item art is scaled by 90 / 100 = 0.9 and is not raised. Its
								// hidden labels only satisfy the layout pass.
								KittySprites[e][1] = SpriteGroup.Add(GameState.GetItemSprite(pd_[index].id, 0, 0, 0, 0)).SetScale(iconSizes[2][2] / 100f, iconSizes[2][3] / 100f).SetLayer(0.511f).SetPosition(KittyPositions[e][0], KittyPositions[e][1]);
								KittySprites[e][2] = SpriteGroup.AddSprite("anywhay/blankpanel", 0, 0).SetSize(iconSizes[0][2], iconSizes[0][3]).SetLayer(0.512f).SetPosition(KittyPositions[e][0], KittyPositions[e][1]);
								numFonts[e] = (NumberLabel)SpriteGroup.AddFontText("kittybox_txt_lv", "0", 0, 0).SetVisible(false);
								conditionFonts[e] = SpriteGroup.AddSprite(ItemLabelPaths[sortMode], 0, 0).SetVisible(false);
							}
							else if (pd_[index].panel == PossessionScreen.PanelKind.Sal)
							{
								KittySprites[e][0] = SpriteGroup.AddSprite("anywhay/blankpanel", 0, 0).SetSize(iconSizes[0][2], iconSizes[0][3]).SetLayer(0.51f).SetName("ｿｵｱ" + e).SetPosition(KittyPositions[e][0], KittyPositions[e][1]);
								// The seal thumbnail path comes from the master entry found by the
								// item id.
								KittySprites[e][1] = SpriteGroup.AddSprite("sealthumbnail/" + MasterDataCache.FindDecosealByItemId(pd_[index].id).imageName, 0, 0).SetScale(iconSizes[2][2] / 100f, iconSizes[2][3] / 100f).SetLayer(0.511f).SetPosition(KittyPositions[e][0], KittyPositions[e][1]);
								KittySprites[e][2] = SpriteGroup.AddSprite("anywhay/blankpanel", 0, 0).SetSize(iconSizes[0][2], iconSizes[0][3]).SetLayer(0.512f).SetPosition(KittyPositions[e][0], KittyPositions[e][1]);
								numFonts[e] = (NumberLabel)SpriteGroup.AddFontText("kittybox_txt_lv", "0", 0, 0).SetVisible(false);
								conditionFonts[e] = SpriteGroup.AddSprite(ItemLabelPaths[sortMode], 0, 0).SetVisible(false);
							}
							else if (pd_[index].panel == PossessionScreen.PanelKind.Extra2)
							{
								KittySprites[e][0] = SpriteGroup.AddSprite("anywhay/blankpanel", 0, 0).SetSize(iconSizes[0][2], iconSizes[0][3]).SetLayer(0.51f).SetName("ｿｵｱ" + e).SetPosition(KittyPositions[e][0], KittyPositions[e][1]);
								// The wallpaper thumbnail path comes from the master item entry.
								KittySprites[e][1] = SpriteGroup.AddSprite("wallpaperthumbnail/" + MasterDataCache.Item(pd_[index].id).imageName, 0, 0).SetScale(iconSizes[2][2] / 100f, iconSizes[2][3] / 100f).SetLayer(0.511f).SetPosition(KittyPositions[e][0], KittyPositions[e][1]);
								KittySprites[e][2] = SpriteGroup.AddSprite("anywhay/blankpanel", 0, 0).SetSize(iconSizes[0][2], iconSizes[0][3]).SetLayer(0.512f).SetPosition(KittyPositions[e][0], KittyPositions[e][1]);
								numFonts[e] = (NumberLabel)SpriteGroup.AddFontText("kittybox_txt_lv", "0", 0, 0).SetVisible(false);
								conditionFonts[e] = SpriteGroup.AddSprite(ItemLabelPaths[sortMode], 0, 0).SetVisible(false);
							}
							if (pd_[index].silhouette)
							{
								KittySprites[e][1].SetColor(Color.DarkGray);
							}
							// Dark slots get gray art; otherwise the art is reset to white and
							// layer 5 is hidden if it exists.
							if (pd_[index].dark)
							{
								if (KittySprites[e][1] != null)
								{
									KittySprites[e][1].SetColor(Color.DarkGray);
								}
							}
							else
							{
								if (KittySprites[e][5] != null)
								{
									KittySprites[e][5].SetVisible(false);
								}
								if (KittySprites[e][1] != null)
								{
									KittySprites[e][1].SetColor(Color.White);
								}
							}
							// A hidden "used" tag is created even when the slot is not in a party,
							// so layer 3 is always set for owned kinds.
							if (pd_[index].useparty)
							{
								KittySprites[e][3] = SpriteGroup.AddSprite("kittybox/kittybox_txt_used", 0, 0).SetSize(iconSizes[0][2], iconSizes[0][3]).SetLayer(0.513f).SetPosition(KittyPositions[e][0], KittyPositions[e][1] - 12);
							}
							else
							{
								KittySprites[e][3] = SpriteGroup.AddSprite("kittybox/kittybox_txt_used", 0, 0).SetSize(iconSizes[0][2], iconSizes[0][3]).SetLayer(0.513f).SetPosition(KittyPositions[e][0], KittyPositions[e][1]).SetVisible(false);
							}
							// The "notuse" tag in layer 8 is likewise always created, and shown
							// only for not_have.
							if (pd_[index].not_have)
							{
								KittySprites[e][8] = SpriteGroup.AddSprite("kittybox/kittybox_txt_notuse", 0, 0).SetSize(iconSizes[0][2], iconSizes[0][3]).SetLayer(0.513f).SetPosition(KittyPositions[e][0], KittyPositions[e][1] - 12);
							}
							else
							{
								KittySprites[e][8] = SpriteGroup.AddSprite("kittybox/kittybox_txt_notuse", 0, 0).SetSize(iconSizes[0][2], iconSizes[0][3]).SetLayer(0.513f).SetPosition(KittyPositions[e][0], KittyPositions[e][1]).SetVisible(false);
							}
							// Any earlier status tag is hidden, flagged for deletion and cleared
							// before a new one is chosen.
							if (KittySprites[e][6] != null)
							{
								KittySprites[e][6].visible = false;
								KittySprites[e][6].Delete = true;
								KittySprites[e][6] = null;
							}
							// In every mode but 4 at most one status tag appears, checked in the
							// order cantevo, then lvmax, then lvlack.
							if (screenMode != 4)
							{
								if (pd_[index].cantevo)
								{
									KittySprites[e][6] = SpriteGroup.AddSprite("kittybox/kittybox_txt_notevo", 0, 0).SetSize(iconSizes[0][2], iconSizes[0][3]).SetLayer(0.513f).SetPosition(KittyPositions[e][0], KittyPositions[e][1] - 12);
								}
								else if (pd_[index].lvmax)
								{
									KittySprites[e][6] = SpriteGroup.AddSprite("kittybox/kittybox_txt_lvmax", 0, 0).SetSize(iconSizes[0][2], iconSizes[0][3]).SetLayer(0.513f).SetPosition(KittyPositions[e][0], KittyPositions[e][1] - 12);
								}
								else if (pd_[index].lvlack)
								{
									KittySprites[e][6] = SpriteGroup.AddSprite("kittybox/kittybox_txt_lvshorage", 0, 0).SetSize(iconSizes[0][2], iconSizes[0][3]).SetLayer(0.513f).SetPosition(KittyPositions[e][0], KittyPositions[e][1] - 12);
								}
							}
							// Selected slots pop: the art starts at 1.2 times its base scale and a
							// ScaleAnimeEffect with 4 returns it to the base. For example,
							// character art goes from 1.44 to 1.2, and other art from 1.08 to 0.9.
							if (choiceA != -99 || choiceB != -99)
							{
								int sizeIndex = 0;
								if (pd_[index].panel == PossessionScreen.PanelKind.Kitty)
								{
									sizeIndex = 1;
								}
								else
								{
									sizeIndex = 2;
								}
								KittySprites[e][1].SetScale(iconSizes[sizeIndex][2] / 100f * 1.2f, iconSizes[sizeIndex][3] / 100f * 1.2f);
								Anime.Add(KittySprites[e][1], new AnimeEffect[] { new ScaleAnimeEffect(4, iconSizes[sizeIndex][2] / 100f, iconSizes[sizeIndex][3] / 100f) });
							}
						}
						else if (pd_[index].panel == default(PossessionScreen.PanelKind))
						{
							// Empty slots show the noget icon with blank art. The mode 5 check
							// selects the same path.
							string emptyIcon = "kittybox/kittyicon_noget";
							if (screenMode == 5)
							{
								emptyIcon = "kittybox/kittyicon_noget";
							}
							// Guarded so that an index past the slot arrays stays null instead of
							// being created.
							if (e < KittyPositions.Length)
							{
								KittySprites[e][0] = SpriteGroup.AddSprite(emptyIcon, 0, 0).SetSize(iconSizes[0][2], iconSizes[0][3]).SetLayer(0.51f).SetName("ｿｵｱ" + e).SetPosition(KittyPositions[e][0], KittyPositions[e][1]);
								KittySprites[e][1] = SpriteGroup.AddSprite("anywhay/blank", 0, 0).SetSize(iconSizes[1][2], iconSizes[1][3]).SetLayer(0.511f).SetPosition(KittyPositions[e][0], KittyPositions[e][1] - 10);
								KittySprites[e][2] = SpriteGroup.AddSprite("anywhay/blank", 0, 0).SetSize(iconSizes[0][2], iconSizes[0][3]).SetLayer(0.512f).SetPosition(KittyPositions[e][0], KittyPositions[e][1]);
								// Layer 3 receives the result of hiding the blank art in layer 1.
								KittySprites[e][3] = KittySprites[e][1].SetVisible(false);
								// In mode 5, empty slots still show their eval with the ID label,
								// since the mode 5 sort keeps them in ID order.
								if (screenMode == 5)
								{
									numFonts[e] = (NumberLabel)SpriteGroup.AddFontText("kittybox_txt_id", string.Format(string.Empty + pd_[index].eval), 0, 0).SetLayer(0.513f).SetPosition(KittyPositions[e][0] + 45, KittyPositions[e][1] + 40).SetOrigin(Sprite.Anchor.MiddleRight);
									conditionFonts[e] = SpriteGroup.AddSprite(ItemLabelPaths[5], 0, 0);
									conditionFonts[e].SetPosition(numFonts[e].x - numFonts[e].W - conditionFonts[e].W, numFonts[e].y - numFonts[e].H / 2).SetLayer(0.513f);
								}
								else
								{
									numFonts[e] = (NumberLabel)SpriteGroup.AddFontText("kittybox_txt_lv", "0", 0, 0).SetVisible(false);
									conditionFonts[e] = SpriteGroup.AddSprite(ItemLabelPaths[sortMode], 0, 0).SetVisible(false);
								}
							}
						}
						else if (pd_[index].panel == PossessionScreen.PanelKind.Extra1)
						{
							// Friend slots get a fixed friend icon and hidden placeholders, with
							// no flags or tags.
							KittySprites[e][0] = SpriteGroup.AddSprite("kittybox/kittyicon_friendkitty", 0, 0).SetSize(iconSizes[0][2], iconSizes[0][3]).SetLayer(0.51f).SetName("ｿｵｱ" + e).SetPosition(KittyPositions[e][0], KittyPositions[e][1]);
							KittySprites[e][1] = SpriteGroup.AddSprite("anywhay/blank", 0, 0).SetSize(iconSizes[1][2], iconSizes[1][3]).SetLayer(0.511f).SetPosition(KittyPositions[e][0], KittyPositions[e][1] - 10);
							KittySprites[e][2] = SpriteGroup.AddSprite("anywhay/blank", 0, 0).SetSize(iconSizes[0][2], iconSizes[0][3]).SetLayer(0.512f).SetPosition(KittyPositions[e][0], KittyPositions[e][1]);
							KittySprites[e][3] = KittySprites[e][1].SetVisible(false);
							numFonts[e] = (NumberLabel)SpriteGroup.AddFontText("kittybox_txt_lv", "0", 0, 0).SetVisible(false);
							conditionFonts[e] = SpriteGroup.AddSprite(ItemLabelPaths[sortMode], 0, 0).SetVisible(false);
						}
					}
				}
			}
			// Layout pass: every slot with a background takes the next cell in reading order.
			// xOffset is the column and wraps into yOffset at columns, so null slots do not use up
			// a cell.
			xOffset = 0;
			yOffset = 0;
			for (int j = 0; j < KittySprites.Length; j++)
			{
				if (KittySprites[j][0] != null)
				{
					int shiftX = 0;
					int shiftY = 0;
					// In mode 10, the data entry whose indexInPanel equals j shifts its slot: Item
					// moves 15 down, and Sal or Extra2 moves 15 left and 15 down.
					if (screenMode == ModeSubBox)
					{
						for (int m = 0; m < pd_.Length; m++)
						{
							if (pd_[m].indexInPanel == j)
							{
								if (pd_[m].panel == PossessionScreen.PanelKind.Item)
								{
									shiftY = 15;
								}
								else if (pd_[m].panel == PossessionScreen.PanelKind.Sal)
								{
									shiftX = -15;
									shiftY = 15;
								}
								else if (pd_[m].panel == PossessionScreen.PanelKind.Extra2)
								{
									shiftX = -15;
									shiftY = 15;
								}
							}
						}
					}
					// Cell centre from the slot size, spacing and board's top-left corner. For
					// example, width 100, spacingX 4, column 2 and a 600-wide board centred at 0
					// give 100 + 208 - 300 - 50 + 5 = -37; height 100, spacingY 10 and row 1 on a
					// 600-high board give 100 + 110 - 300 - 50 + 15 = -125.
					KittyPositions[j][0] = KittySprites[j][0].W + (KittySprites[j][0].W + spacingX) * xOffset + (int)boxBG.x - boxBG.W / 2 - KittySprites[j][0].W / 2 + 5 + shiftX;
					KittyPositions[j][1] = KittySprites[j][0].H + (KittySprites[j][0].H + spacingY) * yOffset + (int)boxBG.y - boxBG.H / 2 - KittySprites[j][0].H / 2 + 15 + shiftY;
					KittySprites[j][0].x = KittyPositions[j][0];
					KittySprites[j][0].y = KittyPositions[j][1];
					// These positions override the ones used at creation: art always moves 10
					// right and by kitty_pos_y, and tags sit 12 or 24 above the centre.
					KittySprites[j][1].x = KittyPositions[j][0] + 10;
					KittySprites[j][1].y = KittyPositions[j][1] + kitty_pos_y;
					KittySprites[j][2].x = KittyPositions[j][0];
					KittySprites[j][2].y = KittyPositions[j][1];
					if (KittySprites[j][3] != null)
					{
						KittySprites[j][3].x = KittyPositions[j][0] + 10;
						KittySprites[j][3].y = KittyPositions[j][1] - 12;
					}
					if (KittySprites[j][6] != null)
					{
						KittySprites[j][6].x = KittyPositions[j][0] + 10;
						KittySprites[j][6].y = KittyPositions[j][1] - 12;
					}
					if (KittySprites[j][4] != null)
					{
						KittySprites[j][4].x = KittyPositions[j][0] + 10;
						KittySprites[j][4].y = KittyPositions[j][1] - 24;
					}
					// Number and label positions are recomputed with the same rule as at creation,
					// and the label shifts again for the attribute sort.
					numFonts[j].x = KittyPositions[j][0] + 45;
					numFonts[j].y = KittyPositions[j][1] + 40;
					conditionFonts[j].x = numFonts[j].x - numFonts[j].W - conditionFonts[j].W;
					conditionFonts[j].y = numFonts[j].y - numFonts[j].H / 2;
					if (sortMode == 3)
					{
						conditionFonts[j].x += 15f;
					}
					xOffset++;
					if (xOffset >= columns)
					{
						xOffset = 0;
						yOffset++;
					}
				}
			}
			// On the first build while a tutorial can run, the first ten slots of the page are
			// searched for a character not in a party. tutorialShown is set even when the finger
			// is not allowed, so AllowTutorial must be called before that first build for the
			// finger to appear.
			if (Tutorial.CanRunTutorial() && !tutorialShown)
			{
				for (int n = 0; n < 10; n++)
				{
					index = n + pageOffset;
					if (pd_[index].panel == PossessionScreen.PanelKind.Kitty && !pd_[index].useparty)
					{
						tutorialShown = true;
						if (!tutorialAllowed)
						{
							break;
						}
						// The finger starts at the art plus (10, 10), rotated 45 degrees and
						// scaled to 2.
						tutorialFinger = SpriteGroup.AddSprite("kittybox/kittybox_tutorial_finger", 0, 0).Move(KittySprites[n][1]).Move(10f, 10f).SetRotationDegrees(45f);
						tutorialFinger.SetScale(2f);
						// Offsets from the art to the point (65, -115). The finger moves there
						// over Utility.FPS(3d), jumps back in 1, and the two moves are nested in a
						// 無限 effect.
						float moveX = 65f - KittySprites[n][1].x;
						float moveY = -115f - KittySprites[n][1].y;
						Anime.Add(tutorialFinger, new AnimeEffect[] { new 無限(new AnimeEffect[] { new MoveAnime(Utility.FPS(3d), moveX, moveY), new MoveAnime(1, -moveX, -moveY) }) });
						return;
					}
				}
			}
		}

		/// <summary>
		/// Must be called before BuildPage first finds a tutorial target, since that search runs
		/// only once.
		/// </summary>
		public void AllowTutorial()
		{
			tutorialAllowed = true;
		}

		/// <summary>
		/// Stops the animation, hides the finger and flags it for deletion. It returns at once if
		/// no finger was created.
		/// </summary>
		public void StopTutorialFinger()
		{
			if (tutorialFinger == null)
			{
				return;
			}
			Anime.Remove(tutorialFinger);
			tutorialFinger.SetVisible(false);
			tutorialFinger.Delete = true;
		}

		/// <summary>
		/// Stable partition that puts filled slots first, so [A, empty, B, empty, C] becomes [A, B,
		/// C, empty, empty] with filledCount 3. SortItems then orders them, indexInPanel is
		/// renumbered to each entry's new position, and the chosen sort is saved.
		/// </summary>
		public void seiton(bool sorat_updata)
		{
			KittyBoxMenuScreen.SlotInfo[] filled = new KittyBoxMenuScreen.SlotInfo[pld.Length];
			KittyBoxMenuScreen.SlotInfo[] empty = new KittyBoxMenuScreen.SlotInfo[pld.Length];
			int filledCount = 0;
			int emptyCount = 0;
			for (int a = 0; a < pld.Length; a++)
			{
				if (pld[a].panel != default(PossessionScreen.PanelKind))
				{
					filled[filledCount++] = pld[a];
				}
				else
				{
					empty[emptyCount++] = pld[a];
				}
			}
			for (int f = 0; f < emptyCount; f++)
			{
				filled[filledCount + f] = empty[f];
			}
			// Writes back into the same array the caller passed in, so the caller sees the new
			// order.
			filled.CopyTo(pld, 0);
			SortItems(filledCount, sorat_updata);
			for (int a = 0; a < pld.Length; a++)
			{
				pld[a].indexInPanel = a;
			}
			if (sorat_updata)
			{
				RefreshPage(currentPage, pld);
			}
			// sortSlot must be a valid index into SaveCache.sortNumberSave.
			SaveCache.GetInstance().sortNumberSave[sortSlot] = sortMode;
		}

		/// <summary>
		/// num is the count of leading filled entries. Entries from num to the end get a sentinel
		/// eval that keeps them last: -1 or long.MinValue for descending sorts, long.MaxValue for
		/// ascending ones. When num is 0 or less, nothing changes.
		/// </summary>
		public void SortItems(int num, bool sorat_updata)
		{
			if (num <= 0)
			{
				return;
			}
			int a;
			UserCharacterResponseDto character;
			GameState.CharacterStatus status;
			switch (sortMode)
			{
			case 0:
				for (a = num; a < pld.Length; a++)
				{
					pld[a].eval = -1L;
				}
				for (a = 0; a < num; a++)
				{
					// Descending on number + 1. For example, numbers 0, 4 and 2 give evals 1, 5
					// and 3, so the order is 4, 2, 0, with empty slots at -1 after them.
					pld[a].eval = pld[a].number + 1;
				}
				// Cases 0 and 6 sort even when sorat_updata is false. Array.Sort is not stable, so
				// entries with equal eval can change their relative order between sorts.
				Array.Sort(pld, (x, y) => y.eval.CompareTo(x.eval));
				break;
			case 1:
				for (a = num; a < pld.Length; a++)
				{
					pld[a].eval = long.MinValue;
				}
				for (a = 0; a < num; a++)
				{
					// Entries with global_id -1 use the master attack. Others use the attack built
					// from the owned character. If that character is not found, eval keeps its
					// previous value.
					if (pld[a].global_id == -1)
					{
						pld[a].eval = MasterDataCache.FindCharacter(pld[a].id).attack;
					}
					else
					{
						character = GameState.FindCharacterByDbId(pld[a].global_id);
						if (character != null)
						{
							status = GameState.BuildCharacterStatus(character);
							pld[a].eval = status.attack;
						}
					}
				}
				if (sorat_updata)
				{
					Array.Sort(pld, (x, y) => y.eval.CompareTo(x.eval));
				}
				break;
			case 2:
				for (a = num; a < pld.Length; a++)
				{
					pld[a].eval = long.MinValue;
				}
				for (a = 0; a < num; a++)
				{
					// Same lookup as case 1, but using hit points.
					if (pld[a].global_id == -1)
					{
						pld[a].eval = MasterDataCache.FindCharacter(pld[a].id).hitPoint;
					}
					else
					{
						character = GameState.FindCharacterByDbId(pld[a].global_id);
						if (character != null)
						{
							status = GameState.BuildCharacterStatus(character);
							pld[a].eval = status.HitPoints;
						}
					}
				}
				if (sorat_updata)
				{
					Array.Sort(pld, (x, y) => y.eval.CompareTo(x.eval));
				}
				break;
			case 3:
				for (a = num; a < pld.Length; a++)
				{
					pld[a].eval = long.MaxValue;
				}
				for (a = 0; a < num; a++)
				{
					// Ascending by attribute. BuildPage later uses this eval as an index into
					// ElementIconPaths.
					pld[a].eval = pld[a].attribute;
				}
				if (sorat_updata)
				{
					Array.Sort(pld, (x, y) => x.eval.CompareTo(y.eval));
				}
				break;
			case 4:
				for (a = num; a < pld.Length; a++)
				{
					pld[a].eval = long.MaxValue;
				}
				for (a = 0; a < num; a++)
				{
					// Favourites and entries with global_id -1 score 0 and everything else 1, so
					// the ascending sort puts them first.
					pld[a].eval = 1L;
					if (pld[a].global_id == -1)
					{
						pld[a].eval = 0L;
					}
					else if (GameState.IsKittyFavorite(pld[a].global_id))
					{
						pld[a].eval = 0L;
					}
				}
				if (sorat_updata)
				{
					Array.Sort(pld, (x, y) => x.eval.CompareTo(y.eval));
				}
				break;
			case 5:
				for (a = num; a < pld.Length; a++)
				{
					pld[a].eval = long.MaxValue;
				}
				for (a = 0; a < num; a++)
				{
					// Items, seals and wallpapers order by item id, and characters by their master
					// orderNum, all ascending.
					if (pld[a].panel == PossessionScreen.PanelKind.Item)
					{
						pld[a].eval = pld[a].id;
					}
					else if (pld[a].panel == PossessionScreen.PanelKind.Sal)
					{
						pld[a].eval = pld[a].id;
					}
					else if (pld[a].panel == PossessionScreen.PanelKind.Extra2)
					{
						pld[a].eval = pld[a].id;
					}
					else if (screenMode != 5)
					{
						pld[a].eval = MasterDataCache.FindCharacter(pld[a].id).orderNum;
					}
					else
					{
						pld[a].eval = MasterDataCache.FindCharacter(pld[a].id).orderNum;
					}
				}
				if (sorat_updata)
				{
					Array.Sort(pld, (x, y) => x.eval.CompareTo(y.eval));
				}
				break;
			case 6:
				for (a = num; a < pld.Length; a++)
				{
					pld[a].eval = -1L;
				}
				for (a = 0; a < num; a++)
				{
					// Descending by level; entries with global_id -1 count as level 1.
					if (pld[a].global_id == -1)
					{
						pld[a].eval = 1L;
					}
					else
					{
						pld[a].eval = GameState.FindCharacterByDbId(pld[a].global_id).characterLevelNum;
					}
				}
				Array.Sort(pld, (x, y) => y.eval.CompareTo(x.eval));
				break;
			case 7:
				for (a = num; a < pld.Length; a++)
				{
					pld[a].eval = long.MaxValue;
				}
				for (a = 0; a < num; a++)
				{
					// Ascending by master cost.
					pld[a].eval = MasterDataCache.FindCharacter(pld[a].id).cost;
				}
				if (sorat_updata)
				{
					Array.Sort(pld, (x, y) => x.eval.CompareTo(y.eval));
				}
				break;
			}
			// When the debug flag is set, characters in the deck are moved to the front. Unused
			// cells keep int.MinValue ids and are dropped when the array is compacted. For
			// example, [X, D, Y] with D in the deck fills ordered[0] = D, ordered[3] = X and
			// ordered[5] = Y, which compacts to [D, X, Y].
			if (DEBUG.DebugFlagP)
			{
				KittyBoxMenuScreen.SlotInfo[] ordered = new KittyBoxMenuScreen.SlotInfo[pld.Length + 3];
				for (a = 0; a < ordered.Length; a++)
				{
					ordered[a].id = int.MinValue;
				}
				int deckCount = 0;
				for (a = 0; a < pld.Length; a++)
				{
					if (GameState.IsCharacterInDeck(pld[a].global_id))
					{
						ordered[deckCount] = pld[a];
						deckCount++;
					}
					else
					{
						ordered[a + 3] = pld[a];
					}
				}
				int count = 0;
				for (a = 0; a < ordered.Length; a++)
				{
					if (ordered[a].id != int.MinValue)
					{
						pld[count] = ordered[a];
						count++;
					}
				}
			}
		}

		/// <summary>
		/// Label icon beside the number under each slot, indexed by sortMode. Entries 3 and 4 are
		/// blank, because those sorts show no number.
		/// </summary>
		public static readonly string[] ItemLabelPaths = {
				"kittybox/kittybox_txt_lv",
				"kittybox/icon_strange",
				"kittybox/icon_hp",
				"anywhay/blank",
				"anywhay/blank",
				"kittybox/kittybox_txt_ID",
				"kittybox/kittybox_txt_lv",
				"kittybox/kittybox_txt_cost",
		};

		//属性
		public static readonly string[] ElementIconPaths =  {
				"anywhay/blank"
				,"kittybox/kitty_element00"
				,"kittybox/kitty_element01"
				,"kittybox/kitty_element02"
				,"kittybox/kitty_element03"
				,"kittybox/kitty_element04"
				,"kittybox/kitty_element05"
		};
    }
}
