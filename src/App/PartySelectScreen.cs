/*
 * Draws a row of party or selection panels from an array of slot records, with one stack of
 * sprites per slot, and rebuilds them whenever the global display mode in GameState.IntSlotA
 * changes. LoadContent lays down the tray backgrounds and builds every panel. Update bobs the
 * tutorial arrow and compares IntSlotA with LastMode to decide on a full rebuild, which first
 * rewrites each record's eval through RefreshEval. BuildSlotPanels does all building: it removes a
 * slot's old sprites from SpriteGroup, creates new ones from the record's panel kind and number,
 * then moves slot 4 onto the support tray and places the arrow.
 */
using System;
using System.Collections.Generic;
using Engine;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

using Master = Net.Master;
using User = Net.User;

namespace App
{
	// チームメンバういじぇっと
	class PartySelectScreen : TouchScreen
	{
		/// <summary>
		/// The state field starts at StateArrow, and Update bobs the arrow only while state holds
		/// that value.
		/// </summary>
		const int StateArrow = 0;
		const int StateFlicker = 1;
		const int StateIdle = 2;

		// キットのパネル位置調整
		readonly int[][] panelLayout =
		{
			new[]{0, 0, 106, 106},
			new[]{0, -8, 120, 120},
			new[]{0, 0, 90,  90}
		};
		
		/// <summary>
		/// Column indexes into each panelLayout row: x offset, y offset, width and height. Width
		/// and height are used either as pixel sizes or, divided by 100, as scale factors. Row 0
		/// serves frames and covers, row 1 character images and row 2 item and seal images, so row
		/// 1 gives a 1.2 scale and an image 8 pixels higher than its frame.
		/// </summary>
		const int sx = 0;	// キットのパネル位置調整配列インデックス
		const int sy = 1;
		const int sw = 2;
		const int sh = 3;
		
		// ================================================================
		public const int ExtraSlotIndex = 5;
		public const int LevelLabelSlot = 6;
		public const int MaxPanelSlots = 8;
		/// <summary>
		/// Each inner array of SlotSprites has 9 entries, the same count as SlotsPerParty.
		/// </summary>
		public const int SlotsPerParty = 9;

		// 表示する数値の種類
		public const int ModeLevel = 0;
		/// <summary>
		/// Mode values are compared with GameState.IntSlotA and also index TrayPaths when the mark
		/// sprite is picked, so their order has to match that path table.
		/// </summary>
		public const int ModeAttack = 1;
		public const int ModeHp = 2;
		public const int ModeAttribute = 3;
		public const int ModeFavorite = 4;
		public const int ModeId = 5;
		public const int ModeLevelDisplay = 6;
		public const int ModeCost = 7;
		

		// 状態
		int state = StateArrow;
		// 再描画するか判定する為にパーティー情報をセーブする
		public int LastMode;
		public Boolean IsReady = false;
		Sprite trayLong;
		private Sprite supportTray;
		/// <summary>
		/// Hidden frame that SetSlotVisible moves onto a slot's frame sprite and shows.
		/// </summary>
		public Sprite SelectionFrame;
		Sprite spareSprite1;
		Sprite spareSprite2;
		public int PageIndex;
		/// <summary>
		/// Same sentinel, -99, as the default choiceA and choiceB of the build methods.
		/// </summary>
		public int NoSelection = -99;
		
		/// <summary>
		/// Horizontal pixel step between neighbouring panels: slot i is placed 108*i pixels to the
		/// left of the x given to BuildSlotPanels, so slot 0 is the rightmost.
		/// </summary>
		int space_x = 108;
		
		
		/// <summary>
		/// Number of slots from the constructor's max_. It sizes markSprites and numberLabels and
		/// is the slot count Update passes when it rebuilds.
		/// </summary>
		int slotCount;

		private readonly Sprite[] reserveSprites = new Sprite[40];

		// ==================================================
		// チームメンバーの位置情報を渡す
		// ==========
		public readonly Sprite[][] SlotSprites = new Sprite[][] {
			new Sprite[9],
			new Sprite[9],
			new Sprite[9],
			new Sprite[9],
			new Sprite[9]
		};

		/// <summary>
		/// Tutorial arrow sprite, or null when none is shown. BuildSlotPanels creates it,
		/// HideTutorialArrow removes it and Update moves it.
		/// </summary>
		public Sprite arrow = null;
		/// <summary>
		/// arrow_x and arrow_y hold the arrow's rest position, arrow_ofs its current lift in
		/// pixels, and arrow_v the step added each Update, whose sign flips at the 0 and 24 bounds.
		/// </summary>
		int arrow_x, arrow_y, arrow_ofs, arrow_v = 2;

		// アローのフリッカー完了通知
		Boolean arrow_finish_friker = false;

		// LVや能力値の数字画像
		// ================================================================
		NumberLabel[] numberLabels;
		// 数値の種類を示すマーク
		Sprite[] markSprites;
		// 上で使うアルファベットの文字たち
		public string[] TrayPaths;
		public string[] AttributePaths;
		// --------------------------------------------------
		// 呼び出し元の種類
		int parentKind;
		/// <summary>
		/// Base coordinates from the constructor, used for the trays and for every rebuild Update
		/// makes.
		/// </summary>
		public int OriginX;
		public int OriginY;
		/// <summary>
		/// Slot records read by index during each build. RefreshEval walks the whole array and
		/// writes eval into it.
		/// </summary>
		KittyBoxMenuScreen.SlotInfo[] pld;
		/// <summary>
		/// Returns the arrow's rest position, not the bobbing y that Update draws each frame.
		/// </summary>
		public int TutorialArrowX
		{
			get { return arrow_x; }
		}
		public int TutorialArrowY
		{
			get { return arrow_y; }
		}

		// ================================================================
		// チームメンバー選択
		public PartySelectScreen( KittyBoxMenuScreen.SlotInfo[] pld_, int posX_, int posY_, int max_, int parent_ )
		{
			// The array is kept by reference, so eval values that RefreshEval writes are visible
			// to any holder of the same array.
			pld = pld_;
			slotCount = max_;
			OriginX = posX_;
			OriginY = posY_;
			// -1 matches no mode, so the first Update always rebuilds.
			LastMode = -1;
			markSprites = new Sprite[ slotCount ];
			numberLabels = new NumberLabel[ slotCount ];
			// Indexes SlotSprites[a], so slotCount can be at most 5, the number of rows in
			// SlotSprites.
			for ( int a = 0; a < slotCount; a ++ ) {
				markSprites[a] = null;
				numberLabels[a] = null;
				SlotSprites[a][5] = null;
			}
			TrayPaths = KittyBoxScreen.ItemLabelPaths;
			AttributePaths = KittyBoxScreen.ElementIconPaths;
			parentKind = parent_;
		}
		// ================================================================
		// 初期化
		public override void LoadContent()
		{
			base.LoadContent();
			// Adds the footer screen made for this screen to the manager as soon as content loads.
			Manager.AddScreen( FooterScreen.CreateInstance( this ) );
			LastMode = -1;
			// 親の土台
			trayLong = SpriteGroup.AddSprite( "kittybox/kittytraybord_long", 0, 0 );
			trayLong.SetPosition(
				panelLayout[0][sx] + OriginX - space_x *3 + trayLong.W /2 -panelLayout[0][sw]/2 -5,
				panelLayout[0][sy] + OriginY +3 ).SetLayer( 0.501f );
			// The short tray exists only with five slots. BuildSlotPanels reads its position when
			// it reaches slot 4.
			if ( slotCount == 5) {
				// 支援枠
				supportTray = SpriteGroup.AddSprite( "kittybox/kittytraybord_short", 0, 0 );
				supportTray.SetPosition(
					trayLong.x+ trayLong.W/2 + supportTray.W/2 +10,
					trayLong.y );
			}

			// メンバー情報
			LastMode = -1;

			// First build of all slots. Because LastMode is still -1, the first Update rebuilds
			// once more after RefreshEval.
			BuildSlots(pld, slotCount, OriginX, OriginY  );
			// Created after the panels and left hidden until SetSlotVisible places it.
			SelectionFrame = SpriteGroup.AddSprite("kittybox/blanktray_nomal", 0,0).SetSize(panelLayout[0][sw],panelLayout[0][sh]).SetLayer(0.510f).SetVisible(false);
		}
		// ================================================================
		// 画面の描画終了
		public override void UnloadContent()
		{
			base.UnloadContent();
			// Brings the footer screen made for this screen to the front when this screen unloads.
			Manager.BringToFront(FooterScreen.CreateInstance(this));
		}
		// ================================================================
		public override void Update( Microsoft.Xna.Framework.GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen )
		{
			// Passes false as coveredByOtherScreen whatever the caller gave, then runs this
			// screen's own per-frame work.
			base.Update(gameTime, otherScreenHasFocus, false);
			if (state == StateArrow)
			{
				// 矢印を上下に揺らす
				if (arrow != null)
				{
					// The arrow is drawn 8 pixels plus the current lift above its rest y. Starting
					// from lift 0 and step 2, the lift climbs to 22, reaches 24, flips and falls
					// back to 22, then runs down to 2, so after the first frame y stays between
					// arrow_y - 30 and arrow_y - 10.
					arrow.y = (int)((float)arrow_y - (float)arrow_ofs - (float)8);
					arrow_ofs += arrow_v;
					// On reaching a bound the step is undone at once, so arrow_ofs never stays at
					// 24 or 0 for a drawn frame.
					if (arrow_ofs >= 24)
					{
						arrow_v = -arrow_v;
						arrow_ofs += arrow_v;
					}
					else if (arrow_ofs <= 0)
					{
						arrow_v = -arrow_v;
						arrow_ofs += arrow_v;
					}
				}
			}
			// 表示する数値の種類が変わったら作り直す
			if (GameState.IntSlotA != LastMode)
			{
				// パーティーの表示を作り直す
				RefreshEval();
				// Both choices stay at -99, so every slot is rebuilt. RefreshEval runs first, so
				// eval values match the new mode.
				BuildSlots(pld, slotCount, OriginX, OriginY  );
				// Stored after the rebuild, so the next Update skips rebuilding until IntSlotA
				// changes again.
				LastMode = GameState.IntSlotA ;
			}
		}

		/// <summary>
		/// Empty override: touches are not handled here.
		/// </summary>
		public override void Touch( TouchPoint tl, int Count )
		{
		}
		// ================================================================
		public override void Draw( Microsoft.Xna.Framework.GameTime gameTime )
		{
			// 合成モード無し。通常表示	
			using ( new SpriteBatchScope( SpriteBatchScope.DrawMode2.DEFAULT ) )
			{
				// The whole SpriteGroup is drawn in one default-mode batch, and layer values set
				// the order among panels, texts and arrow.
				SpriteGroup.Draw( Manager.SpriteBatch );
			}
		}

		/// <summary>
		/// Sets the visibility of every existing sprite of the slot at pd.indexInPanel, and of its
		/// number label and mark. Null entries are skipped.
		/// </summary>
		public void SetSlotVisible( KittyBoxMenuScreen.SlotInfo pd, Boolean visb )
		{
			if ( SlotSprites[pd.indexInPanel][0] != null) {SlotSprites[pd.indexInPanel][0].SetVisible(visb);}
			if ( SlotSprites[pd.indexInPanel][1] != null) {SlotSprites[pd.indexInPanel][1].SetVisible(visb);}
			if ( SlotSprites[pd.indexInPanel][2] != null) {SlotSprites[pd.indexInPanel][2].SetVisible(visb);}
			if ( SlotSprites[pd.indexInPanel][3] != null) {SlotSprites[pd.indexInPanel][3].SetVisible(visb);}
			if ( SlotSprites[pd.indexInPanel][4] != null) {SlotSprites[pd.indexInPanel][4].SetVisible(visb);}
			if ( SlotSprites[pd.indexInPanel][5] != null) {SlotSprites[pd.indexInPanel][5].SetVisible(visb);}
			if ( SlotSprites[pd.indexInPanel][6] != null) {SlotSprites[pd.indexInPanel][6].SetVisible(visb);}
			if ( SlotSprites[pd.indexInPanel][7] != null) {SlotSprites[pd.indexInPanel][7].SetVisible(visb);}
			
			if ( SlotSprites[pd.indexInPanel][8] != null) {SlotSprites[pd.indexInPanel][8].SetVisible(visb);}
			
			if ( numberLabels[pd.indexInPanel] != null) {numberLabels[pd.indexInPanel].SetVisible(visb);}
			if ( markSprites[pd.indexInPanel] != null) {markSprites[pd.indexInPanel].SetVisible(visb);}
			
			// The selection frame is moved to the slot's frame and shown whenever that frame
			// exists, even when visb is false.
			if ( SlotSprites[pd.indexInPanel][0] != null)
			{
				SelectionFrame.SetPosition( SlotSprites[pd.indexInPanel][0].x, SlotSprites[pd.indexInPanel][0].y).SetVisible(true);
			}
		}

		/// <summary>
		/// Shows every sprite the panel has, as SetSlotVisible does, without moving the selection
		/// frame.
		/// </summary>
		public void ShowSlot( KittyBoxMenuScreen.SlotInfo pd )
		{
			if ( SlotSprites[pd.indexInPanel][0] != null) {SlotSprites[pd.indexInPanel][0].SetVisible( true );}
			if ( SlotSprites[pd.indexInPanel][1] != null) {SlotSprites[pd.indexInPanel][1].SetVisible( true );}
			if ( SlotSprites[pd.indexInPanel][2] != null) {SlotSprites[pd.indexInPanel][2].SetVisible( true );}
			if ( SlotSprites[pd.indexInPanel][3] != null) {SlotSprites[pd.indexInPanel][3].SetVisible( true );}
			if ( SlotSprites[pd.indexInPanel][4] != null) {SlotSprites[pd.indexInPanel][4].SetVisible( true );}
			if ( SlotSprites[pd.indexInPanel][5] != null) {SlotSprites[pd.indexInPanel][5].SetVisible( true );}
			if ( SlotSprites[pd.indexInPanel][6] != null) {SlotSprites[pd.indexInPanel][6].SetVisible( true );}
			if ( SlotSprites[pd.indexInPanel][7] != null) {SlotSprites[pd.indexInPanel][7].SetVisible( true );}
			if ( SlotSprites[pd.indexInPanel][8] != null) {SlotSprites[pd.indexInPanel][8].SetVisible( true );}
			if ( numberLabels[pd.indexInPanel] != null) {numberLabels[pd.indexInPanel].SetVisible( true );}
			if ( markSprites[pd.indexInPanel] != null) {markSprites[pd.indexInPanel].SetVisible( true );}
		}
		// ================================================================
        public void BuildSlotsWithChoices( KittyBoxMenuScreen.SlotInfo[] pd, int point, int x, int y, int choiceA = -99, int choiceB = -99 )
        {
			// Rebuilds only the slots at choiceA and choiceB. Other slots keep their sprites, and
			// the rebuilt ones also get the zoom-back animation.
			BuildSlotPanels(pd,point,x,y,choiceA,choiceB);
        }
		// ================================================================
        public void BuildSlots( KittyBoxMenuScreen.SlotInfo[] pd, int point, int x, int y )
        {
			// With both choices at -99, every slot from 0 to point - 1 is rebuilt and no zoom
			// runs.
			BuildSlotPanels(pd,point,x,y,-99,-99);
        }

		// キットの位置配列にsetPosYを足して再描画する
		public void BuildSlotPanels( KittyBoxMenuScreen.SlotInfo[] pd, int point, int x, int y, int choiceA, int choiceB )
		{
			// This frame image is used only for empty slots, whose number is -1. parentKind 4 and
			// 2 pick different tray images.
			String paneltype = "kittybox/blanktray_nomal";
			if (parentKind == 4)
			{		// チュートリアル(相棒)では黄緑色
				paneltype = "kittybox/blanktray_nomal_t";
			}
			else if (parentKind == 2)
			{		// 期間限定クエストでは水色
				paneltype = "kittybox/blanktray_nomal2";
			}

			// pd needs at least point entries, and point must not exceed 5, the rows in
			// SlotSprites.
			for ( int i = 0; i < point; i ++ )
			{
				// 作り直す対象のパネルだけ処理する
				if (choiceA == -99 && choiceB == -99 || i == choiceA || i == choiceB)
				{
					// Old sprites and texts leave SpriteGroup before their references are cleared,
					// so a rebuild does not leave the previous stack drawn underneath.
					SpriteGroup.Remove(SlotSprites[i][0]);
					SpriteGroup.Remove(SlotSprites[i][1]);
					SpriteGroup.Remove(SlotSprites[i][2]);
					SpriteGroup.Remove(SlotSprites[i][3]);
					SpriteGroup.Remove(SlotSprites[i][4]);
					SpriteGroup.Remove(SlotSprites[i][5]);
					SpriteGroup.Remove(SlotSprites[i][6]);
					SpriteGroup.Remove(SlotSprites[i][7]);
					SpriteGroup.Remove(SlotSprites[i][8]);
					// 追加された情報の回収
					SpriteGroup.Remove(numberLabels[i]);
					SpriteGroup.Remove(markSprites[i]);
					SlotSprites[i][0] = null;
					SlotSprites[i][1] = null;
					SlotSprites[i][2] = null;
					SlotSprites[i][3] = null;
					SlotSprites[i][4] = null;
					SlotSprites[i][6] = null;
					SlotSprites[i][7] = null;
					SlotSprites[i][8] = null;

					// --------------------------------------------------
					// LVや能力値の数字画像
					// ================================================================
					numberLabels[i] = null;
					markSprites[i] = null;
					// --------------------------------------------------

					if (pd[i].number >= 0)
					{
						if (pd[i].panel == PossessionScreen.PanelKind.Kitty)
						{	// キット
							// Cleared only in ModeLevel with parentKind 1, where the mark becomes
							// the blank sprite.
							bool ok_flag = true;
							// Top bar at index 7 is made for every character panel but hidden
							// below unless this is slot 0 and GameState.IntSlotC is 2.
							SlotSprites[i][7] = SpriteGroup.AddSprite( "kittybox/blanktray_top", 0, 0 ).SetSize(panelLayout[0][sw],panelLayout[0][sh]).SetPosition(
									panelLayout[0][sx] - space_x*i + x,
									panelLayout[0][sy] +y).SetLayer(0.51001f);
							// Frame at index 0 is named "partyButton" plus the index. Layers rise
							// from frame 0.5101 to image 0.511, cover 0.512 and texts 0.513.
							if (pd[i].dark)
							{		// 暗い枠
								SlotSprites[i][0] = SpriteGroup.AddSprite("kittybox/blanktray_dark", 0, 0).SetSize(panelLayout[0][sw], panelLayout[0][sh]).SetPosition(
															panelLayout[0][sx] - space_x * i + x,
															panelLayout[0][sy] + y).SetLayer(0.51010f).SetName("partyButton" + i);
							}
							else
							{		// キット本体
								SlotSprites[i][0] = SpriteGroup.AddSprite("kittybox/blanktray_nomal", 0, 0).SetSize(panelLayout[0][sw], panelLayout[0][sh]).SetPosition(
															panelLayout[0][sx] - space_x * i + x,
															panelLayout[0][sy] + y).SetLayer(0.51010f).SetName("partyButton" + i);
							}
							// Character image scaled by 1.2 from row 1 and drawn 8 pixels above
							// the frame position.
							SlotSprites[i][1] = SpriteGroup.Add(GameState.CreateItemSprite(pd[i].id, pd[i].screw)).SetScale(
								panelLayout[1][sw]/100.0f, panelLayout[1][sh]/100.0f
										).SetPosition(
								panelLayout[1][sx] - space_x*i + x,
								panelLayout[1][sy] +y).SetLayer(0.51100f);
							SlotSprites[i][2] = SpriteGroup.AddSprite( "anywhay/blankpanel", 0, 0 ).SetSize(panelLayout[0][sw],panelLayout[0][sh]).SetPosition(
									panelLayout[0][sx] - space_x*i + x,
									panelLayout[0][sy] +y ).SetLayer(0.51200f);


							// 最初のキットには説明棒を入れる
							if ( i != 0 || GameState.IntSlotC != 2)
							{
								SlotSprites[i][7].SetVisible(false);
							}
							
							// お気に入り
							if (GameState.IsKittyFavorite(pd[i].global_id))
							{		// お気に入りだったらせんたん赤く自己主張する
								SlotSprites[i][4] = SpriteGroup.AddSprite("kittybox/kittybox_txt_favo", 0, 0).SetLayer(0.513f).SetPosition(
										panelLayout[0][sx] - space_x * i + x,
										panelLayout[0][sy] + y - 20);
							}
							// 所持しているキットは表示する。
							if (GameState.FindCharacterByDbId(pld[i].global_id) != null)
							{
								// LVや能力値の数字画像
								if (GameState.IntSlotA == ModeLevel
									|| GameState.IntSlotA == ModeAttack
									|| GameState.IntSlotA == ModeCost
									|| GameState.IntSlotA == ModeHp
									|| GameState.IntSlotA == ModeLevelDisplay
									|| GameState.IntSlotA == ModeId
									)
								{
									// レベルなり指定値なり

									if (GameState.IntSlotA == ModeLevel)
									{
										// With parentKind 1, a hidden label reading "0" is still
										// created so later code finds a non-null label.
										if (parentKind!=1)
										{
											// LV表示用
											int num = 1;
											// A global_id of 0 or less keeps the default level 1
											// without any lookup.
											if (pd[i].global_id > 0)
											{
												num = GameState.FindCharacterByDbId(pd[i].global_id).characterLevelNum;
											}
											// Anchored middle-right at 45 pixels right of and 50
											// below the panel position, so digits grow leftwards.
											// For slot 2 with x = 500, the right edge is at 500 -
											// 216 + 45 = 329.
											numberLabels[i] = (NumberLabel)SpriteGroup.AddFontText("kittybox_txt_lv", string.Format("" + num),  0, 0).SetLayer(0.513f).SetPosition(
													panelLayout[0][sx] - space_x * i + x +45,
													panelLayout[0][sy] + y + 50).SetOrigin(Sprite.Anchor.MiddleRight);
										}
										else
										{
											// LV表示用
											numberLabels[i] = (NumberLabel)SpriteGroup.AddFontText("kittybox_txt_lv", "0",  0, 0).SetLayer(0.513f).SetPosition(
													panelLayout[0][sx] - space_x * i + x +45,
													panelLayout[0][sy] + y + 50).SetOrigin(Sprite.Anchor.MiddleRight).SetVisible(false);
											ok_flag = false;
										}
									}
									else if (GameState.IntSlotA == ModeCost)
									{
										// コスト表示用
										int num = 0;
										// Cost needs both the user record and its master
										// character. If either lookup fails, 0 is shown.
										if (pd[i].global_id > 0)
										{
											User.UserCharacterResponseDto dto =
												GameState.FindCharacterByDbId(pd[i].global_id);
											if (dto != null)
											{
												Master.MasterCharacterResponseDto mcrDto =
													MasterDataCache.FindCharacter(dto.characterId);
												if (mcrDto != null)
													num = mcrDto.cost;
											}
										}
										numberLabels[i] = (NumberLabel)SpriteGroup.AddFontText("kittybox_txt_cost", string.Format("" + num),  0, 0).SetLayer(0.513f).SetPosition(
												panelLayout[0][sx] - space_x * i + x +45,
												panelLayout[0][sy] + y + 50).SetOrigin(Sprite.Anchor.MiddleRight);
									}
									else if (GameState.IntSlotA == ModeAttack)
									{
										// 攻撃力表示用
										int num = 0;
										// Attack comes from the computed character status and
										// falls back to 0 when no status is found.
										if (pd[i].global_id > 0)
										{
											GameState.CharacterStatus data =
												GameState.GetCharacterStatusByGid(pd[i].global_id);
											if (data != null)
												num = data.attack;
										}
										numberLabels[i] = (NumberLabel)SpriteGroup.AddFontText("kittybox_txt_cost", string.Format("" + num),  0, 0).SetLayer(0.513f).SetPosition(
												panelLayout[0][sx] - space_x * i + x +45,
												panelLayout[0][sy] + y + 50).SetOrigin(Sprite.Anchor.MiddleRight);
									}
									else if (GameState.IntSlotA == ModeHp)
									{
										// HP表示用
										int num = 0;
										if (pd[i].global_id > 0)
										{
											GameState.CharacterStatus data =
												GameState.GetCharacterStatusByGid(pd[i].global_id);
											if (data != null)
												num = data.HitPoints;
										}
										numberLabels[i] = (NumberLabel)SpriteGroup.AddFontText("kittybox_txt_cost", string.Format("" + num),  0, 0).SetLayer(0.513f).SetPosition(
												panelLayout[0][sx] - space_x * i + x +45,
												panelLayout[0][sy] + y + 50).SetOrigin(Sprite.Anchor.MiddleRight);
									}
									else if (GameState.IntSlotA == ModeId)
									{
										// ID表示用
										int num = 1;
										// Shows the character's characterId, defaulting to 1 when
										// there is no global_id or record.
										if (pd[i].global_id > 0)
										{
											User.UserCharacterResponseDto dto =
												GameState.FindCharacterByDbId(pd[i].global_id);
											if (dto != null)
												num = dto.characterId;
										}

										numberLabels[i] = (NumberLabel)SpriteGroup.AddFontText("kittybox_txt_id", string.Format("" + num),  0, 0).SetLayer(0.513f).SetPosition(
												panelLayout[0][sx] - space_x * i + x +45,
												panelLayout[0][sy] + y + 50).SetOrigin(Sprite.Anchor.MiddleRight);
									}
									else if (GameState.IntSlotA == ModeLevelDisplay)
									{
										// LV表示用
										int num = 1;
										// Level read straight from the user record, defaulting to
										// 1.
										if (pd[i].global_id > 0)
										{
											User.UserCharacterResponseDto dto =
												GameState.FindCharacterByDbId(pd[i].global_id);
											if (dto != null)
												num = dto.characterLevelNum;
										}

										numberLabels[i] = (NumberLabel)SpriteGroup.AddFontText("kittybox_txt_lv", string.Format("" + num),  0, 0).SetLayer(0.513f).SetPosition(
												panelLayout[0][sx] - space_x*i + x +45,
												panelLayout[0][sy] + y + 50).SetOrigin(Sprite.Anchor.MiddleRight);
									}
									else
									{
										// LV表示用
										numberLabels[i] = (NumberLabel)SpriteGroup.AddFontText("kittybox_txt_lv", string.Format("" + pd[i].eval),  0, 0).SetLayer(0.513f).SetPosition(
												panelLayout[0][sx] - space_x * i + x +45,
												panelLayout[0][sy] + y + 50).SetOrigin(Sprite.Anchor.MiddleRight);
									}

									// Mark image picked by indexing TrayPaths with the current
									// mode.
									if (ok_flag)
									{
										// TYPE用
										markSprites[i] = SpriteGroup.AddSprite(TrayPaths[GameState.IntSlotA], 0, 0 );
									}
									else
									{
										markSprites[i] = SpriteGroup.AddSprite("anywhay/blank", 0, 0 );
									}
									// Mark placed left of the label: x is the label's x minus the
									// label width and the mark width, and y is the label's y minus
									// half its height.
									markSprites[i].SetPosition(
												numberLabels[i].x - numberLabels[i].W - markSprites[i].W, 
												numberLabels[i].y - numberLabels[i].H / 2 ).SetLayer(0.513f);
								}
								else
								{
									// LV表示用
									numberLabels[i] = (NumberLabel)SpriteGroup.AddFontText("kittybox_txt_lv", "0",  0, 0).SetLayer(0.513f).SetPosition(
											panelLayout[0][sx] - space_x*i + x +45,
											panelLayout[0][sy] + y + 50).SetOrigin(Sprite.Anchor.MiddleRight).SetVisible(false);
									// TYPE用
									markSprites[i] = SpriteGroup.AddSprite( TrayPaths[GameState.IntSlotA], 0, 0 ).SetVisible(false);
									// 属性の場合は属性アイコンに変更する
									if (GameState.IntSlotA == ModeAttribute)
									{
										// In attribute mode the hidden mark reference is replaced
										// by the icon for pd[i].attribute, placed 20 pixels closer
										// to the label.
										markSprites[i] = SpriteGroup.AddSprite( AttributePaths[pd[i].attribute], 0, 0 );
										markSprites[i].SetPosition(
													numberLabels[i].x - numberLabels[i].W - markSprites[i].W + 20,
													numberLabels[i].y - numberLabels[i].H / 2 ).SetLayer(0.513f);
									}
								}
							}

							
							// LV上限のキットは数値を出さない
							if ((GameState.IntSlotC == 8 || GameState.IntSlotC == 4)
								&& pd[i].lvmax)
							{
								// When IntSlotC is 8 or 4, a character at level cap shows neither
								// number nor mark.
								markSprites[i].visible = false;
								numberLabels[i].visible = false;
							}
						}
						else if (pd[i].panel == PossessionScreen.PanelKind.Item)
						{	// アイテム
							// Items get the same frame choice as characters, but the image uses
							// row 2's 0.9 scale with no vertical shift.
							if (pd[i].dark)
							{		// 暗い枠
								SlotSprites[i][0] = SpriteGroup.AddSprite("kittybox/blanktray_dark", 0, 0).SetSize(panelLayout[0][sw], panelLayout[0][sh]).SetPosition(
															panelLayout[0][sx] - space_x * i + x,
															panelLayout[0][sy] + y).SetLayer(0.51010f).SetName("partyButton" + i);
							}
							else
							{		// 通常の枠
								SlotSprites[i][0] = SpriteGroup.AddSprite("kittybox/blanktray_nomal", 0, 0).SetSize(panelLayout[0][sw], panelLayout[0][sh]).SetPosition(
															panelLayout[0][sx] - space_x * i + x,
															panelLayout[0][sy] + y).SetLayer(0.51010f).SetName("partyButton" + i);
							}
							SlotSprites[i][1] = SpriteGroup.Add(GameState.GetItemSprite(pd[i].id, 0,0,0,0)).SetScale(
								panelLayout[2][sw]/100.0f, panelLayout[2][sh]/100.0f
										).SetPosition(
								panelLayout[0][sx] - space_x*i + x,
								panelLayout[0][sy] +y).SetLayer(0.51100f);
							SlotSprites[i][2] = SpriteGroup.AddSprite( "anywhay/blankpanel", 0, 0 ).SetSize(panelLayout[0][sw],panelLayout[0][sh]).SetPosition(
									panelLayout[0][sx] - space_x*i + x,
									panelLayout[0][sy] +y ).SetLayer(0.51200f);
						}
						else if (pd[i].panel == PossessionScreen.PanelKind.Sal)
						{	// シール
							if (pd[i].dark)
							{		// 暗い枠
								SlotSprites[i][0] = SpriteGroup.AddSprite("kittybox/blanktray_dark", 0, 0).SetSize(panelLayout[0][sw], panelLayout[0][sh]).SetPosition(
															panelLayout[0][sx] - space_x * i + x,
															panelLayout[0][sy] + y).SetLayer(0.51010f).SetName("partyButton" + i);
							}
							else
							{		// 通常の枠
								SlotSprites[i][0] = SpriteGroup.AddSprite("kittybox/blanktray_nomal", 0, 0).SetSize(panelLayout[0][sw], panelLayout[0][sh]).SetPosition(
															panelLayout[0][sx] - space_x * i + x,
															panelLayout[0][sy] + y).SetLayer(0.51010f).SetName("partyButton" + i);
							}
							// The seal thumbnail path is built from the image name of the seal
							// found by item id, at the same 0.9 scale as items.
							SlotSprites[i][1] = SpriteGroup.AddSprite("sealthumbnail/" + MasterDataCache.FindDecosealByItemId(pd[i].id).imageName, 0, 0).SetScale(
								panelLayout[2][sw]/100.0f, panelLayout[2][sh]/100.0f
										).SetPosition(
								panelLayout[0][sx] - space_x*i + x,
								panelLayout[0][sy] +y).SetLayer(0.51100f);
							SlotSprites[i][2] = SpriteGroup.AddSprite( "anywhay/blankpanel", 0, 0 ).SetSize(panelLayout[0][sw],panelLayout[0][sh]).SetPosition(
									panelLayout[0][sx] - space_x*i + x,
									panelLayout[0][sy] +y ).SetLayer(0.51200f);
						}
						else if (pd[i].panel == PossessionScreen.PanelKind.None && GameState.IntSlotC == 1)
						{	// 空きパネル
							// Empty-kind records are drawn only when IntSlotC is 1: blank frame
							// and image with a nodrop icon on layer 0.9.
							SlotSprites[i][0] = SpriteGroup.AddSprite( "anywhay/blankpanel", 0, 0 ).SetSize(panelLayout[0][sw],panelLayout[0][sh]).SetPosition(
									panelLayout[0][sx] - space_x*i + x,
									panelLayout[0][sy] +y).SetLayer(0.51010f).SetName("partyButton" + i);
							SlotSprites[i][1] = SpriteGroup.AddSprite( "anywhay/blankpanel", 0, 0 ).SetScale(
								panelLayout[2][sw]/100.0f, panelLayout[2][sh]/100.0f
										).SetPosition(
								panelLayout[0][sx] - space_x*i + x,
								panelLayout[0][sy] +y).SetLayer(0.51100f);
							SlotSprites[i][2] = SpriteGroup.AddSprite( "kittybox/kittyicon_nodrop", 0, 0 ).SetSize(panelLayout[0][sw],panelLayout[0][sh]).SetPosition(
									panelLayout[0][sx] - space_x*i + x,
									panelLayout[0][sy] +y ).SetLayer(0.9f);
						}
						
						// The "used" text at index 3 is created in both branches and only its
						// visibility follows useparty, so index 3 is non-null for every filled
						// record.
						if (pd[i].useparty ==true)
						{
							// パーティー登録中
							SlotSprites[i][3] = SpriteGroup.AddSprite( "kittybox/kittybox_txt_used", 0, 0 ).SetSize(panelLayout[0][sw],panelLayout[0][sh]).SetLayer(0.513f).SetPosition(
									panelLayout[0][sx] - space_x*i + x,
									panelLayout[0][sy] +y);
						}
						else
						{
							// パーティー登録中
							SlotSprites[i][3] = SpriteGroup.AddSprite( "kittybox/kittybox_txt_used", 0, 0 ).SetSize(panelLayout[0][sw],panelLayout[0][sh]).SetLayer(0.513f).SetPosition(
									panelLayout[0][sx] - space_x*i + x,
									panelLayout[0][sy] +y).SetVisible(false);
						}
						// Same pattern at index 8 for not_have: always created, shown only when
						// the flag is true.
						if ( pd[ i ].not_have == true )
						{
							SlotSprites[ i ][8] = SpriteGroup.AddSprite( "kittybox/kittybox_txt_notuse", 0, 0 ).SetSize(panelLayout[0][sw],panelLayout[0][sh]).SetLayer(0.513f).SetPosition(
									panelLayout[0][sx] - space_x*i + x,
									panelLayout[0][sy] +y);
						}
						else
						{
							SlotSprites[ i ][8] = SpriteGroup.AddSprite( "kittybox/kittybox_txt_notuse", 0, 0 ).SetSize(panelLayout[0][sw],panelLayout[0][sh]).SetLayer(0.513f).SetPosition(
									panelLayout[0][sx] - space_x*i + x,
									panelLayout[0][sy] +y).SetVisible(false);
						}

						// LV上限 または 素養不足
						if (SlotSprites[i][6] != null)
						{
							// 再描画時の後始末
							SlotSprites[i][6].visible = false;
							SlotSprites[i][6].Delete = true;
							SlotSprites[i][6] = null;
						}
						// lvmax takes priority, so a record with both flags shows only the
						// level-cap text.
						if (pd[ i ].lvmax == true )
						{
							SlotSprites[ i ][6] = SpriteGroup.AddSprite( "kittybox/kittybox_txt_lvmax", 0, 0 ).SetSize(panelLayout[0][sw],panelLayout[0][sh]).SetLayer(0.513f).SetPosition(
									panelLayout[0][sx] - space_x*i + x,
									panelLayout[0][sy] +y);
						}
						else if (pd[ i ].lvlack == true )
						{
							SlotSprites[ i ][6] = SpriteGroup.AddSprite( "kittybox/kittybox_txt_lvshorage", 0, 0 ).SetSize(panelLayout[0][sw],panelLayout[0][sh]).SetLayer(0.513f).SetPosition(
									panelLayout[0][sx] - space_x*i + x,
									panelLayout[0][sy] +y);
						}

						// 暗くするかは選択時の情報に従う
						if (pd[i].dark)
						{
							if (SlotSprites[i][1] != null)
							{
								// White is set before DarkGray, so the tint is always DarkGray for
								// dark records and always White otherwise.
								SlotSprites[i][1].SetColor(Color.White);
								SlotSprites[i][1].SetColor(Color.DarkGray);
							}
						}
						else
						{
							if (SlotSprites[i][1] != null)
							{
								SlotSprites[i][1].SetColor(Color.White);
							}
						}

						// 選択されたパネルを拡大してから元に戻す
						if ((choiceA != -99 || choiceB != -99) && SlotSprites[i][0] != null)
						{
							int order = 0;
							if (pd[i].panel == PossessionScreen.PanelKind.Kitty)
							{
								order = 1;
							}
							else
							{
								order = 2;
							}
							SlotSprites[i][1].SetScale(panelLayout[order][sw]/100.0f *1.2f, panelLayout[order][sh]/100.0f *1.2f);
							Anime.Add(SlotSprites[i][1], new Anime.AnimeEffect[] { new Anime.ScaleAnimeEffect(4,
									panelLayout[order][sw]/100.0f, panelLayout[order][sh]/100.0f) });
						}
					}
					else if (pd[i].number == -2)
					{
						// フレンドキット
						SlotSprites[i][0] = 
							SpriteGroup.AddSprite( "kittybox/kittyicon_friendkitty", 0, 0 ).SetSize(panelLayout[0][sw],panelLayout[0][sh]).Move(
								panelLayout[0][sx] - space_x *i + x,
								panelLayout[0][sy] +y).SetLayer(0.51f).SetName("partyButton" + i);
						// Friend slot: a friend icon frame plus blank image and cover at layers
						// 0.51, 0.511 and 0.512, placed with Move instead of SetPosition.
						SlotSprites[i][1] = SpriteGroup.AddSprite( "anywhay/blankpanel", 0, 0 ).SetScale(
								panelLayout[1][sw]/100.0f, panelLayout[1][sh]/100.0f
										).Move(
								panelLayout[1][sx] - space_x*i + x,
								panelLayout[1][sy] +y).SetLayer(0.51100f);
						SlotSprites[i][2] = SpriteGroup.AddSprite( "anywhay/blankpanel", 0, 0 ).SetSize(panelLayout[0][sw],panelLayout[0][sh]).Move(
								panelLayout[0][sx] - space_x *i + x,
								panelLayout[0][sy] +y).SetLayer(0.51200f);
					}
					else if (pd[i].number == -1)
					{
						// Empty slot: the frame chosen by parentKind, with blank image and cover
						// so indexes 0 to 2 are all non-null.
						SlotSprites[i][0] = 
							SpriteGroup.AddSprite( paneltype, 0, 0 ).SetSize(panelLayout[0][sw],panelLayout[0][sh]).Move(
								panelLayout[0][sx] - space_x *i + x,
								panelLayout[0][sy] +y).SetLayer(0.510f).SetName("partyButton" + i);
						SlotSprites[i][1] = SpriteGroup.AddSprite( "anywhay/blankpanel", 0, 0 ).SetScale(
								panelLayout[1][sw]/100.0f, panelLayout[1][sh]/100.0f
										).Move(
								panelLayout[1][sx] - space_x*i + x,
								panelLayout[1][sy] +y).SetLayer(0.511f);
						SlotSprites[i][2] = SpriteGroup.AddSprite( "anywhay/blankpanel", 0, 0 ).SetSize(panelLayout[0][sw],panelLayout[0][sh]).Move(
								panelLayout[0][sx] - space_x *i + x,
								panelLayout[0][sy] +y).SetLayer(0.512f);
					}
				}

				// 支援
				if (i == 4)
				{
					// Runs on every pass, even when slot 4 was not rebuilt, and reads supportTray,
					// so this path assumes five slots.
					int supporter_x = -42;	// 支援キットの隙間用
					if (SlotSprites[i][0]!=null)
					{
						// The frame is resized to 104 pixels square and centred 42 pixels left of
						// the short tray's centre, 2 pixels higher.
						SlotSprites[i][0].SetPosition(supportTray.x + supporter_x, supportTray.y - 2).SetSize(104,104);
						if (pd[i].panel == PossessionScreen.PanelKind.Kitty)
						{
							// Character images sit 10 pixels higher than items, matching the
							// upward shift they get from row 1 on other slots.
							SlotSprites[i][1].SetPosition(supportTray.x + supporter_x, supportTray.y - 0 - 10);
						}
						else
						{
							SlotSprites[i][1].SetPosition(supportTray.x + supporter_x, supportTray.y - 0);
						}
						SlotSprites[i][2].SetPosition(supportTray.x + supporter_x, supportTray.y - 0);

						if (markSprites[i] != null)
						{
							// Per-mode offset of the mark from the tray centre. In cost mode the
							// mark goes to tray.x - 48, and the label's right edge is mark x +
							// mark width + label width, 9 pixels lower.
							int markOffset = 54;
							// LVや能力値の数字画像
							if (GameState.IntSlotA == ModeAttack)
							{
								markOffset =54;
							}
							else if (GameState.IntSlotA == ModeId)
							{
								markOffset =50;
							}
							else if (GameState.IntSlotA == ModeCost)
							{
								markOffset =48;
							}
							else if (GameState.IntSlotA == ModeLevel || GameState.IntSlotA == ModeLevelDisplay)
							{
								markOffset =36;
							}
							else if (GameState.IntSlotA == ModeAttribute)
							{
								markOffset =15;
							}
							markSprites[i].SetPosition( supportTray.x - markOffset, supportTray.y +38);
							// Assumes numberLabels[i] is non-null whenever the mark is, which
							// holds for every branch above that creates a mark.
							numberLabels[i].SetPosition(markSprites[i].x + markSprites[i].W + numberLabels[i].W,markSprites[i].y+9).SetOrigin(Sprite.Anchor.MiddleRight);
						}

						if (SlotSprites[i][3] != null)
						{
							SlotSprites[i][3].SetPosition(supportTray.x + supporter_x, supportTray.y - 8+5);
						}
						if (SlotSprites[i][8] != null)
						{
							SlotSprites[i][8].SetPosition(supportTray.x + supporter_x, supportTray.y - 8+5);
						}
						if (SlotSprites[i][4] != null)
						{
							// The favourite text is moved only if the character is still a
							// favourite; otherwise it keeps the spot the build gave it.
							if (GameState.IsKittyFavorite(pd[i].global_id))
							{		// お気に入りだったらせんたん赤く自己主張する
								SlotSprites[i][4].SetPosition(supportTray.x + supporter_x, supportTray.y - 25+5);
							}
						}
						if (SlotSprites[i][6] != null)
						{
							SlotSprites[i][6].SetPosition(supportTray.x + supporter_x, supportTray.y - 8+5);
						}
					}
				}
			}
			
			// --------------------------------------------------
			// 最後に矢印モードの判定で矢印の表示/非表示
			int point_ = -1;
			// Only parentKind 4 or 2 show the arrow, and only slots 0 to 3 are searched, so the
			// support slot never gets it.
			if (parentKind == 4 || parentKind == 2)
			{		// チュートリアル等では空き枠に矢印を表示する
				for (int i = 0; i < 4; i++)
				{
					if (pd[i].panel == PossessionScreen.PanelKind.None
						&& pd[i].number == -1)
					{
						point_ = i;
						break;
					}
				}

				// ここで一旦リセットしてみる
				SpriteGroup.Remove(arrow);
				arrow = null;
				if (point_ >= 0)
				{
					// 矢印を空き枠の下に表示する
					arrow_x = (int)SlotSprites[point_][0].x;
					// Rest position is 64 pixels below the first empty slot's frame. Update then
					// lifts the arrow 8 to 32 pixels from there.
					arrow_y = (int)SlotSprites[point_][0].y + 64;
					arrow = SpriteGroup.AddSprite( "kittybox/kittybox_tutorial_arrow", 0, 0 ).Move( (float)arrow_x, (float)arrow_y ).SetLayer(1.0f);
					// Set when an arrow is shown and cleared by HideTutorialArrow.
					arrow_finish_friker = true;
				}
				else
				{
					HideTutorialArrow();
				}
			}
		}
		// ================================================================
		// 矢印を削除する
		public void HideTutorialArrow()
		{
			// The flag is cleared even when there is no arrow to remove.
			arrow_finish_friker = false;
			if (arrow != null)
			{
				SpriteGroup.Remove(arrow);
				arrow = null;
			}
		}
		// ================================================================
		// --------------------------------------------------
		// 並び替え用の評価値を更新する
		private void RefreshEval()
		{
			// Walks every record in pld, not just the first slotCount.
			for (int i = 0; i < pld.Length; i++)
			{
				// Only character records get a new eval; other kinds keep whatever value they had.
				if (pld[i].panel == PossessionScreen.PanelKind.Kitty)
				{		// パーティメンバ
					switch (GameState.IntSlotA)
					{
					case ModeLevel:
					{
						// With parentKind 1, slot 4 takes mode values from master data or fixed
						// numbers rather than the user's own records.
						if (parentKind == 1 && i == 4)
						{
							pld[i].eval = 0;
						}
						else
						{
							// Level mode uses the record's number plus one, so number 0 gives eval
							// 1.
							pld[i].eval = pld[i].number + 1;
						}
						break;
					}
					case ModeAttack:
					{
						if (parentKind == 1 && i == 4)
						{
							pld[i].eval = MasterDataCache.FindCharacter(pld[i].id).attack;
							break;
						}

						User.UserCharacterResponseDto dto =
							GameState.FindCharacterByDbId(pld[i].global_id);
						
						// Inside the switch, continue moves on to the next record and leaves this
						// record's eval unchanged.
						if (dto == null)
							continue;
						
						GameState.CharacterStatus data =
							GameState.BuildCharacterStatus(dto);
						pld[i].eval = data.attack;
						break;
					}
					case ModeHp:
					{
						if (parentKind == 1 && i == 4)
						{
							pld[i].eval = MasterDataCache.FindCharacter(pld[i].id).hitPoint;
							break;
						}

						User.UserCharacterResponseDto dto =
							GameState.FindCharacterByDbId(pld[i].global_id);
						
						if (dto == null)
							continue;
						
						GameState.CharacterStatus data =
							GameState.BuildCharacterStatus(dto);
						pld[i].eval = data.HitPoints;
						break;
					}
					case ModeAttribute:
					{
						if (parentKind == 1 && i == 4)
						{
							pld[i].eval = MasterDataCache.FindCharacter(pld[i].id).attributeId;
							break;
						}
						pld[i].eval = pld[i].attribute;
						break;
					}
					// Favourites get 0 and others 1. Slot 4 under parentKind 1 gets 2.
					case ModeFavorite:
					{
						if (parentKind == 1 && i == 4)
						{
							pld[i].eval = 2;
							break;
						}
						pld[i].eval = 1;
						if (GameState.IsKittyFavorite(pld[i].global_id))
						{
							pld[i].eval = 0;
						}
						break;
					}
					case ModeId:
					{
						// ID mode reads orderNum from the master character for every character
						// record, with no special slot.
						pld[i].eval = MasterDataCache.FindCharacter(pld[i].id).orderNum;
						break;
					}
					case ModeLevelDisplay:
					{
						if (parentKind == 1 && i == 4)
						{
							pld[i].eval = 1;
							break;
						}
						// An owned character gives its current level; otherwise the master data's
						// maximum level for that character is used.
						if (GameState.FindCharacterByDbId(pld[i].global_id) != null)
						{
							pld[i].eval =
								GameState.FindCharacterByDbId(pld[i].global_id).characterLevelNum;
						}
						else
						{
							pld[i].eval =
								MasterDataCache.GetMaxCharacterLevel(MasterDataCache.FindCharacter(pld[i].id).id).levelNum;
						}
						break;
					}
					case ModeCost:
					{
						// Cost comes straight from the master character, so it does not depend on
						// ownership.
						pld[i].eval = MasterDataCache.FindCharacter(pld[i].id).cost;
						break;
					}
					}
				}
			}
		}
	}
}
