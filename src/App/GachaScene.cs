/*
 * Runs a one-prize lottery screen as a chain of states, where each state calls Exit() and then
 * Add()s its successor to the scene. The scene first builds hidden sprites from the prize in
 * StageGachaDataRequest.ResponseDtoJustBefore, and a reveal state shows them. A choice state then
 * routes taps on the ticket or normal button through confirm screens. An open request sends
 * StageGachaResultRequest behind a loading screen and, by its result, starts a normal or rare
 * movie state. That state steps through the scene's shared anime_phase field and goes back to
 * stage selection on a tap.
 */
using System;
using Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Net.Master;

namespace App {
	class GachaScene : ScreenStack {
		/// <summary>
		/// Compared against the user's chargeMoney when no ticket is held: below this amount the
		/// market popup opens instead of a direct key item purchase.
		/// </summary>
		const int TicketPrice = 300;
		/// <summary>
		/// Passed to StageGachaResultRequest, and also picks the movie state's starting symbol: 7
		/// for a normal open, 0 for a ticket open.
		/// </summary>
		const int OpenTypeNormal = 1;
		const int OpenTypeTicket = 2;

		public const int BaseYOffset = -40;

		Sprite popupWindow;
		Sprite cageSprite;
		Sprite prizeSprite;
		
		Sprite ticketOpenButton;
		Sprite normalOpenButton;

		TextLabel SpText;
		TextLabel ticketText;

		/// <summary>
		/// Shared by the movie states: Initialize in each movie state sets it from NonePhase to
		/// IdlePhase, and their Draw methods advance it. Taps are ignored while it is NonePhase.
		/// </summary>
		public int anime_phase;
		/// <summary>
		/// These phase values are instance fields, so IdlePhase is 0 by default.
		/// </summary>
		public int IdlePhase;
		public int OpenMoviePhase = 1;
		public int RareLoopPhase = 2;
		public int ResultPhase = 3;
		public int NormalLoopPhase = 4;
		public int CompletePhase = 5;
		public int NonePhase = 99;

		public override void OnFirstFrame() {
			base.OnFirstFrame();

			// Keeps taps inert until an open state sets IdlePhase.
			anime_phase = NonePhase;

			Manager.AddScreen(FooterScreen.CreateInstance(this));
			FooterScreen.GetInstance().SetBackButtonVisible(false);
			FooterScreen.GetInstance().SetFooterVisible(false);
			FooterScreen.GetInstance().SetHint(false, "");
			FooterScreen.GetInstance().SetTitleSprite("anywhay/blank");

			SpriteGroup.AddSprite("blackpanel", 0, 0)
				 .SetScale(+30f)
				 .SetAlpha(0.50f)
				 .SetLayer(0.40f)
				 .SetVisible(false)
			;
			// Every sprite here is created hidden; RevealState makes the popup, buttons and prize
			// visible later.
			popupWindow = SpriteGroup.AddSprite("common/popupwindow_02", 0, 0)
						.SetPosition(0f, 0f)
						.SetVisible(true)
						.SetLayer(0.50f)
						.SetVisible(false)
			;
			// Width is 60% of the adjusted screen width, truncated by the cast; for example, 1280
			// gives 768. The height stays the sprite's own.
			popupWindow.SetSize((int) (ScreenInfo.GetAdjustedWidth() * 0.6), popupWindow.H);
			
			// The prize shown is the first given character if there is one, else the first given
			// item, else a blank sprite, so prizeSprite is never null below.
			if (StageGachaDataRequest.ResponseDtoJustBefore.givingCharacterList.Count > 0) {
				prizeSprite = SpriteGroup.Add(GameState.CreateItemSprite(StageGachaDataRequest.ResponseDtoJustBefore.givingCharacterList[0].characterId, 
								  StageGachaDataRequest.ResponseDtoJustBefore.givingCharacterList[0].characterPartsId)
							 )
							 .SetScale(1.5f).SetVisible(false);
			}
			else if (StageGachaDataRequest.ResponseDtoJustBefore.givingItemList.Count > 0) {
				prizeSprite = SpriteGroup.Add(GameState.GetItemSprite(StageGachaDataRequest.ResponseDtoJustBefore.givingItemList[0].itemId,0,0,0,0)).SetVisible(false);
			}else{
				prizeSprite = SpriteGroup.AddSprite("anywhay/blank",0,0).SetVisible(false);
			}
			
			cageSprite =
			SpriteGroup.AddSprite("adventure/torikago", 0, 0)
				 .SetPosition(0f, -30f)
				 .SetVisible(true)
				 .SetLayer(0.53f)
				 .SetVisible(false)
			;

			ticketOpenButton =
			SpriteGroup.AddSprite("adventure/button_ticket_open", 0, 0)
				 .SetPosition(-109f, 166f)
				 .SetLayer(0.60f)
				 .SetButton(true)
				 .SetVisible(false)
			;
			normalOpenButton =
			SpriteGroup.AddSprite("adventure/button_normal_open", 0, 0)
				 .SetPosition(108f, 166f)
				 .SetLayer(0.60f)
				 .SetButton(true)
				 .SetVisible(false)
			;
			
			prizeSprite.Move(cageSprite).Move(0f, (cageSprite.H - prizeSprite.H)/2 + BaseYOffset + 30 - 50);
			prizeSprite.SetLayer(0.52f);

			// With these offsets the ticket button ends near (-89, 101) and the normal button near
			// (88, 101).
			ticketOpenButton.Move(20f, -65f);
			normalOpenButton.Move(-20f, -65f);
			prizeSprite.Move(0f, -55f);

			// RevealState drives the rest of the scene, and every later state is added by the one
			// before it.
			Add(new GachaScene.RevealState());
		}

		/// <summary>
		/// Draws a rarity caption and one star per rarityId. It does this only when a character is
		/// the prize; item prizes get no stars.
		/// </summary>
		void ShowRarityStars() {
			if (StageGachaDataRequest.ResponseDtoJustBefore.givingCharacterList.Count > 0) {
				MasterCharacterResponseDto masterChar = MasterDataCache.FindCharacter(StageGachaDataRequest.ResponseDtoJustBefore.givingCharacterList[0].characterId);
				int x = -260;
				int y = -55;
				const int kIconRarityStarOffset = 110;
				int pos_x = x + kIconRarityStarOffset;
				// Caption x is -260 + 110 + 15 = -135, and its two vertical moves total -135 + 75
				// = -60 from y.
				SpriteGroup.AddSprite("kittybox/kittybox_detail_txt_rare", 0, 0).Move(pos_x + 15, y - 135).SetOrigin(Sprite.Anchor.MiddleLeft).Move(0, 75).SetLayer(0.8f);
				for(int i = 0; i<masterChar.rarityId; i++){
					// Stars are spaced 22 apart and centred on x = 0. For example, rarity 3 puts
					// them at -22, 0 and 22.
					SpriteGroup.AddSprite("kittybox/icon_star", 0, 0).Move(22 * i - (masterChar.rarityId - 1) * 11, y - 135).Move(0, 75).SetLayer(0.8f);
				}
			}
		}

		/// <summary>
		/// Removes the previous labels before adding new ones, so calling this again after a
		/// purchase replaces the ticket count rather than stacking copies.
		/// </summary>
		void UpdateTexts() {
			if(SpText != null) {
				SpriteGroup.Remove(SpText);
				SpText = null;
			}
			SpText = (TextLabel)SpriteGroup.AddText(GameState.TextProvider.GetText("STAGE_GACHA"), 0, 0)
				.SetPosition(0f, -100f)
				.SetLayer(0.70f);
			// The title label is created hidden.
			SpText.SetVisible(false);

			if(ticketText != null) {
				SpriteGroup.Remove(ticketText);
				ticketText = null;
			}
			ticketText = (TextLabel)SpriteGroup.AddText(GameState.TextProvider.GetText("STAGE_GACHA_TICKET", GameState.CountItemsId7()), 0, 0)
				.SetPosition(0f, 80f)
				.SetLayer(0.70f)
				.SetColor(new Microsoft.Xna.Framework.Color(154,255,194));
			
			// Shrinks the ticket label and lifts it from y 80 by 40.
			ticketText.SetScale(0.80f).Move(0f, - 40f);
		}

		/// <summary>
		/// Waits until StackIndex reaches 5, then reveals the popup contents once and hands control
		/// to OpenChoiceState.
		/// </summary>
		class RevealState : State {
			GachaScene Scene;

			public override void Initialize() {
				Scene = Parent as GachaScene;
			}

			public override void Update() {
				if (StackIndex == 5) {
					if(StackIndex == 5){
						Exit();
						Scene.popupWindow.SetVisible(true);
						Scene.ticketOpenButton.SetVisible(true);
						Scene.normalOpenButton.SetVisible(true);
						Scene.prizeSprite.SetVisible(true);
						// Puts the prize above the popup, overriding the 0.52 layer set in
						// OnFirstFrame.
						Scene.prizeSprite.Layer = Scene.popupWindow.Layer + 10f;
						Scene.ShowRarityStars();
						Scene.UpdateTexts();
					
						Scene.Add(new GachaScene.OpenChoiceState());
					}
				}
			}
		}

		/// <summary>
		/// Handles a quick tap on either button. Both paths go through a ConfirmScreen that is
		/// paired with a fresh OpenChoiceState as the alternative, since this state has already
		/// exited.
		/// </summary>
		class OpenChoiceState : State{
			GachaScene Scene;

			public override void Initialize() {
				Scene = Parent as GachaScene;
			}
			public override void Update() {

			if (TouchManager.GetFirstTouch().IsQuickTap(36)) {
				if (Scene.ticketOpenButton.HitTouchPoint(true)) {
					Exit ();
					State nextState;
					nextState = new OpenRequestState (OpenTypeTicket);
					// With no ticket, the open request is replaced by a purchase prompt. A user
					// with 250 chargeMoney goes to GemsPurchaseState, while 300 or more goes to
					// RetryOpenState, so an empty ticket count means two confirmations in a row.
					if (GameState.CountItemsId7 () < 1){
						State buyState = new RetryOpenState();
						if (GameState.user.user.chargeMoney < TicketPrice){
							buyState = new GemsPurchaseState();
						}
						nextState = new ConfirmScreen(GameState.TextProvider.GetText(GameState.WWTicketString("STAGE_GACHA_TICKET_BUY")), buyState, new OpenChoiceState());
					}
					Scene.Add (new ConfirmScreen ("STAGE_GACHA_TICKET_OPEN_YESNO", nextState, new OpenChoiceState()));
				} else if (Scene.normalOpenButton.HitTouchPoint(true)) {
					Exit ();
					Scene.Add (new ConfirmScreen ("STAGE_GACHA_NORMAL_OPEN_YESNO", new OpenRequestState(OpenTypeNormal), new OpenChoiceState()));
				}
			}
			}
		}

		/// <summary>
		/// Sends the open request for the chosen type and, once loading succeeds, picks the movie
		/// state from the response. Only success is handled; until then Update does nothing.
		/// </summary>
		class OpenRequestState : State, IDisposable {
			GachaScene			Scene;
			StageGachaResultRequest			api;
			LoadingScreen			loading;
			int openType;
			bool disposed;

			public OpenRequestState(int openType) {
				this.openType = openType;
			}

			public override void Initialize() {
				Scene = Parent as GachaScene;
				api = new StageGachaResultRequest(openType);
				loading = new LoadingScreen(api, null, false);
				Scene.Manager.AddScreen(loading);
			}

			public override void Update() {
				if (loading.IsLoadSucceeded()) {
					// The success flag and the ticket-open user state are written before the movie
					// starts.
					SaveCache.GetInstance().isStageGatyaClear = true;
					loading.ExitScreen();

					if(openType == OpenTypeTicket){
						GameState.user.lastStageGachaState = 6;
					}

					Exit();
					// A result of 5 plays the normal movie; any other result plays the rare one.
					if (StageGachaResultRequest.ResponseDtoJustBefore.result == 5) {
						Scene.Add(new GachaScene.NormalOpenState(openType));
					} else {
						Scene.Add(new GachaScene.RareOpenState(openType));
					}
				}
			}
		
			public void Dispose() {
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			/// <summary>
			/// The disposed flag makes repeat calls harmless. When called from the finalizer
			/// (disposing false), the loading screen is not touched.
			/// </summary>
			protected virtual void Dispose(bool disposing) {
				if (!disposed) {
					if (disposing) {
						if (loading != null)
							loading.Dispose();
					}
					disposed = true;
				}
			}

			~OpenRequestState() {
				Dispose(false);
			}
		}

		/// <summary>
		/// Plays the rare reveal movie. The phase changes happen in Draw, while Update only starts
		/// the opening and handles the closing tap.
		/// </summary>
		class RareOpenState : State{
			FlashMovie xfl;
			GachaScene Scene;
			int rare_movie;
			int xfl_movie = 7;

			int openType;

			public RareOpenState(int openType) {
				this.openType = openType;
			}

			public override void Initialize(){
				Scene = Parent as GachaScene;
				Scene.anime_phase = Scene.IdlePhase;
				// SetupMovie runs before the ticket check, so for ticket opens xfl_movie goes from
				// 7 to 0 after the textures are set.
				SetupMovie();
				if(openType == OpenTypeTicket){
					xfl_movie = 0;
				}
			}
		
			public override void Update(){
				// Keeps the footer from drawing under the movie, and the closing tap restores it.
				FooterScreen.GetInstance().IsVisibleBelow = false;
				// On every multiple of 30 of StackIndex while idle, this jumps to frame 20. The
				// idle loop ends there, and because the phase changes at the same time, Draw no
				// longer wraps the frame, so the same symbol plays on past frame 20.
				if ((StackIndex % 30) == 0) {
					if(Scene.anime_phase != Scene.NonePhase) {
						if(Scene.anime_phase == Scene.IdlePhase) {
							xfl.Frame = 20;
							Scene.anime_phase = Scene.OpenMoviePhase;
						}
					}
				}
				if (TouchManager.GetFirstTouch().IsQuickTap(36)) {
					if (Scene.anime_phase != Scene.NonePhase) {
						if (Scene.anime_phase == Scene.ResultPhase){
							FooterScreen.GetInstance().IsVisibleBelow = true;
							// Both ResultPhase and CompletePhase leave through the same load of
							// StageSelectScene for the user's current area.
							Screens.LoadingScreen.Load(new Screens.GameScreen[] { new StageSelectScene(0, GameState.user.userStage.areaId, 0) });
						}else if(Scene.anime_phase == Scene.CompletePhase) {
								FooterScreen.GetInstance().IsVisibleBelow = true;
								Screens.LoadingScreen.Load(new Screens.GameScreen[] { new StageSelectScene(0, GameState.user.userStage.areaId, 0) });
						}
					}
				}
			}
		
			public override void Draw(){
				using(new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT)) {
					// The idle phase loops frames 0 to 19, because the frame is reset once it
					// reaches 20.
					if(Scene.anime_phase == Scene.IdlePhase) {
						if(xfl.Frame >= 20) {
							xfl.Frame = 0;
						}
					}
					if(Scene.anime_phase == Scene.OpenMoviePhase) {
						// When the opening symbol ends, this switches to the rarity symbol chosen
						// by SetupMovie. rare_movie is always 1, 2 or 3 there.
						if (xfl.IsSymbolFinished(xfl_movie)) {
							if (rare_movie == 1){
								xfl_movie = 1;
							}else if (rare_movie == 2){
								xfl_movie = 2;
							}else if (rare_movie == 3){
								xfl_movie = 3;
							}
							xfl.Frame = 0;
							Scene.anime_phase = Scene.RareLoopPhase;
						}
					}
					if(Scene.anime_phase == Scene.RareLoopPhase) {
						// After the rarity symbol, symbol 4 plays and then repeats in ResultPhase
						// until the user taps.
						if (xfl.IsSymbolFinished(xfl_movie)) {
							xfl.Frame = 0;
							xfl_movie = 4;
							Scene.anime_phase = Scene.ResultPhase;
						}
					}
					if(Scene.anime_phase == Scene.ResultPhase){
						if (xfl.IsSymbolFinished(xfl_movie)) {
							xfl.Frame = 0;
						}
					}
				}

				// Drawing and frame advance happen after the phase checks and outside the batch
				// scope, on every Draw call.
				xfl.Draw(Scene.Manager.SpriteBatch, xfl_movie, 0, 0, false);
				xfl.NextFrame();
			}

			/// <summary>
			/// Loads the movie and fills its texture slots from the prize in
			/// StageGachaDataRequest.ResponseDtoJustBefore, and sets rare_movie on the way.
			/// </summary>
			void SetupMovie(){
				xfl = new FlashMovie("stagegatya");

				bool isNew = false;

				if(StageGachaDataRequest.ResponseDtoJustBefore.givingCharacterList.Count > 0) {
					int characterId=StageGachaDataRequest.ResponseDtoJustBefore.givingCharacterList[0].characterId;
					MasterCharacterResponseDto chara = MasterDataCache.FindCharacter(characterId);

					// Rarity 4 maps to symbol 2 and any other rarity maps to 3. For example,
					// rarity 5 gives 3.
					if(chara.rarityId <= 3) {
						rare_movie = 3;
					}else if(chara.rarityId == 4) {
						rare_movie = 2;
					}else {
						rare_movie = 3;
					}

					xfl.SetTexture(0, ScrewSprite.GetImageName(chara.id));
					xfl.SetTexture(12, "anywhay/blankpanel");
					xfl.SetTexture(1, "anywhay/blankpanel");
					xfl.SetTexture(2, "anywhay/blankpanel");
					xfl.SetTexture(3, "gasya/gasya_rea_bg");
					xfl.SetTexture(4, "gasya/box_rea_01");
					xfl.SetTexture(5, "gasya/box_friend_02");
					xfl.SetTexture(5, "gasya/box_rea_02");
					// The slot 6 name ends in the rarity number; rarity 3 gives "gasya/get_rea3".
					xfl.SetTexture(6, "gasya/get_rea" + chara.rarityId);

					if(isNew) {
						xfl.SetTexture(7,"gasya/txt_new");
					}else {
						xfl.SetTexture(7,"anywhay/blankpanel");
					}
					xfl.SetTexture(8, "screw/" + 0x7D1);
					// Slot 9 depends on rarity: below 3 uses kitty1, exactly 3 uses kitty2, and 4
					// or more uses kitty3. The early returns mean slot 11 is set only for rarities
					// below 4.
					if(chara.rarityId < 3) {
						xfl.SetTexture(9, "gasya/get_kitty1");
						xfl.SetTexture(11, "anywhay/blankpanel");
						return;
					}
					if(chara.rarityId < 4) {
						xfl.SetTexture(9, "gasya/get_kitty2");
						xfl.SetTexture(11, "anywhay/blankpanel");
						return;
					}
					xfl.SetTexture(9, "gasya/get_kitty3");
				}else {
					// Assumes the item list has an entry whenever no character is given; with both
					// lists empty, this index fails.
					int itemId = StageGachaDataRequest.ResponseDtoJustBefore.givingItemList[0].itemId;
					rare_movie = 1;

					MasterItemResponseDto itemMasterData = MasterDataCache.Item(itemId);

					// Categories 8, 11 and 13 each put the item picture in slot 12 with slot 0
					// blanked. Any other category leaves both slots unset.
					if (itemMasterData.itemCategoryId == 8) {
						xfl.SetTexture(0, "anywhay/blankpanel");
						xfl.SetTextureFromSheet(12, "item/item", itemMasterData.imageName);
					}else if(itemMasterData.itemCategoryId == 11) {
						xfl.SetTexture(0, "anywhay/blankpanel");
						xfl.SetTexture(12, "sealthumbnail/" + itemMasterData.imageName);
					}else if (itemMasterData.itemCategoryId == 13) {
						xfl.SetTexture(0, "anywhay/blankpanel");
						xfl.SetTexture(12, "wallpaperthumbnail/" + itemMasterData.imageName);
					}

					xfl.SetTexture(1, "anywhay/blankpanel");
					xfl.SetTexture(2, "anywhay/blankpanel");
					xfl.SetTexture(3, "gasya/gasya_rea_bg");
					xfl.SetTexture(4, "gasya/box_rea_01");
					xfl.SetTexture(5, "gasya/box_rea_02");
					xfl.SetTexture(6, "gasya/get_item");
					xfl.SetTexture(7, "blank");
					xfl.SetTexture(8, "anywhay/blrankpanel");
					xfl.SetTexture(9, "gasya/get_item_txt");
					xfl.SetTexture(11,"anywhay/blankpanel");
				}

			}
		}

		/// <summary>
		/// Plays the normal reveal movie with the same idle-to-opening start as RareOpenState.
		/// After the opening, symbol 5 plays, then symbol 6 repeats in CompletePhase until a tap.
		/// </summary>
		class NormalOpenState : State{
			FlashMovie xfl;
			GachaScene Scene;
			int rare_movie;
			int xfl_movie = 7;

			int openType;

			public NormalOpenState(int openType) {
				this.openType = openType;
			}

			public override void Initialize(){
				Scene = Parent as GachaScene;
				Scene.anime_phase = Scene.IdlePhase;
				SetupMovie();
				if(openType == OpenTypeTicket){
					xfl_movie = 0;
				}
			}
		
			public override void Update(){
				// Unlike RareOpenState, this state does not hide the footer while the movie plays.
				if ((StackIndex % 30) == 0) {
					if(Scene.anime_phase != Scene.NonePhase) {
						if(Scene.anime_phase == Scene.IdlePhase) {
							xfl.Frame = 20;
							Scene.anime_phase = Scene.OpenMoviePhase;
						}
					}
				}
				if (TouchManager.GetFirstTouch().IsQuickTap(36)) {
					if(Scene.anime_phase != Scene.NonePhase) {
						if (Scene.anime_phase == Scene.ResultPhase){
							FooterScreen.GetInstance().IsVisibleBelow = true;
							Screens.LoadingScreen.Load(new Screens.GameScreen[] { new StageSelectScene(0, GameState.user.userStage.areaId, 0) });
						}else if(Scene.anime_phase == Scene.CompletePhase) {
							FooterScreen.GetInstance().IsVisibleBelow = true;
							Screens.LoadingScreen.Load(new Screens.GameScreen[] { new StageSelectScene(0, GameState.user.userStage.areaId, 0) });
						}
					}
				}
			}
		
			public override void Draw(){
				using(new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT)) {
					if(Scene.anime_phase == Scene.IdlePhase) {
						if(xfl.Frame >= 20) {
							xfl.Frame = 0;
						}
					}
					if(Scene.anime_phase == Scene.OpenMoviePhase) {
						if (xfl.IsSymbolFinished(xfl_movie)) {
							xfl_movie = 5;
							xfl.Frame = 0;
							Scene.anime_phase = Scene.NormalLoopPhase;
						}
					}
					if(Scene.anime_phase == Scene.NormalLoopPhase) {
						if (xfl.IsSymbolFinished(xfl_movie)) {
							xfl_movie = 6;
							xfl.Frame = 0;
							Scene.anime_phase = Scene.CompletePhase;
						}
					}
					if(Scene.anime_phase == Scene.CompletePhase) {
						if (xfl.IsSymbolFinished(xfl_movie)) {
							xfl.Frame = 0;
						}
					}
				}

				xfl.Draw(Scene.Manager.SpriteBatch, xfl_movie, 0, 0, false);
				xfl.NextFrame();
			}

			/// <summary>
			/// Sets up textures the same way as RareOpenState.SetupMovie, including the dependence
			/// on the item list when no character is given.
			/// </summary>
			void SetupMovie(){
				xfl = new FlashMovie("stagegatya");

				bool isNew = false;

				if(StageGachaDataRequest.ResponseDtoJustBefore.givingCharacterList.Count > 0) {
					int characterId=StageGachaDataRequest.ResponseDtoJustBefore.givingCharacterList[0].characterId;
					MasterCharacterResponseDto chara = MasterDataCache.FindCharacter(characterId);

					if(chara.rarityId <= 3) {
						rare_movie = 3;
					}else if(chara.rarityId == 4) {
						rare_movie = 2;
					}else {
						rare_movie = 3;
					}

					xfl.SetTexture(0, ScrewSprite.GetImageName(chara.id));
					xfl.SetTexture(12, "anywhay/blankpanel");
					xfl.SetTexture(1, "anywhay/blankpanel");
					xfl.SetTexture(2, "anywhay/blankpanel");
					xfl.SetTexture(3, "gasya/gasya_rea_bg");
					xfl.SetTexture(4, "gasya/box_rea_01");
					xfl.SetTexture(5, "gasya/box_friend_02");
					xfl.SetTexture(5, "gasya/box_rea_02");
					xfl.SetTexture(6, "gasya/get_rea" + chara.rarityId);
					if(isNew) {
						xfl.SetTexture(7,"gasya/txt_new");
					}else {
						xfl.SetTexture(7,"anywhay/blankpanel");
					}
					xfl.SetTexture(8, "screw/" + 0x7D1);
					if(chara.rarityId < 3) {
						xfl.SetTexture(9, "gasya/get_kitty1");
						xfl.SetTexture(11,"anywhay/blankpanel");
						return;
					}
					if(chara.rarityId < 4) {
						xfl.SetTexture(9, "gasya/get_kitty2");
						xfl.SetTexture(11,"anywhay/blankpanel");
						return;
					}
					xfl.SetTexture(9, "gasya/get_kitty3");
				}else {
					int itemId = StageGachaDataRequest.ResponseDtoJustBefore.givingItemList[0].itemId;
					rare_movie = 1;

					MasterItemResponseDto itemMasterData = MasterDataCache.Item(itemId);

					if (itemMasterData.itemCategoryId == 8) {
						xfl.SetTexture(0, "anywhay/blankpanel");
						xfl.SetTextureFromSheet(12, "item/item", itemMasterData.imageName);
					}else if(itemMasterData.itemCategoryId == 11) {
						xfl.SetTexture(0, "anywhay/blankpanel");
						xfl.SetTexture(12, "sealthumbnail/" + itemMasterData.imageName);
					}else if (itemMasterData.itemCategoryId == 13) {
						xfl.SetTexture(0, "anywhay/blankpanel");
						xfl.SetTexture(12, "wallpaperthumbnail/" + itemMasterData.imageName);
					}

					xfl.SetTexture(1, "anywhay/blankpanel");
					xfl.SetTexture(2, "anywhay/blankpanel");
					xfl.SetTexture(3, "gasya/gasya_rea_bg");
					xfl.SetTexture(4, "gasya/box_rea_01");
					xfl.SetTexture(5, "gasya/box_rea_02");
					xfl.SetTexture(6, "gasya/get_item");
					xfl.SetTexture(7, "blank");
					xfl.SetTexture(8, "anywhay/blrankpanel");
					xfl.SetTexture(9, "gasya/get_item_txt");
					xfl.SetTexture(11,"anywhay/blankpanel");
				}
			}
		}

		/// <summary>
		/// Buys the key item through BuyKeyItemRequest behind a loading screen, then goes straight
		/// to a ticket open without a further choice.
		/// </summary>
		class RetryOpenState : State, IDisposable{
			GachaScene Scene;
			BuyKeyItemRequest api;
			LoadingScreen loading;
			bool disposed = false;

			public RetryOpenState(){
			}

			public override void Initialize(){
				Scene = Parent as GachaScene;
				api = new BuyKeyItemRequest(5);
				loading = new LoadingScreen(api, null, false);
				Scene.Manager.AddScreen(loading);
			}

			public override void Update(){
				if (loading.IsLoadSucceeded()) {
					loading.ExitScreen();
					// Refreshes the label so the ticket count is re-read before the open request.
					Scene.UpdateTexts();
					Exit();
					Scene.Add(new GachaScene.OpenRequestState(OpenTypeTicket));
				}
			}
			
			public void Dispose() {
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			protected virtual void Dispose(bool disposing) {
				if (!disposed) {
					if (disposing) {
						if (loading != null)
							loading.Dispose();
					}
					disposed = true;
				}
			}

			~RetryOpenState() {
				Dispose(false);
			}
		}

		/// <summary>
		/// Shows the market as a popup above the scene and waits for it to start exiting. It then
		/// refreshes the ticket label and returns to the button choice instead of opening directly.
		/// </summary>
		class GemsPurchaseState : State{
			GachaScene Scene;
			MarketScene gems_scene;

			public override void Initialize(){
				Scene = Parent as GachaScene;
				gems_scene = new MarketScene(MarketScene.MODE.POPUP,7);
				Scene.Manager.AddScreen(gems_scene);
				Scene.Manager.BringToFront(gems_scene);
				// The scene underneath is hidden while the market is up and shown again when the
				// market exits.
				Scene.IsVisibleBelow = false;
			}

			public override void Update(){
				if (gems_scene.IsExiting) {
					Scene.UpdateTexts();
					Scene.IsVisibleBelow = true;
					Exit();
					Scene.Add(new GachaScene.OpenChoiceState());
				}
			}

			/// <summary>
			/// Draws nothing itself while the market popup is in front.
			/// </summary>
			public override void Draw(){
			}
		}
	}
}
