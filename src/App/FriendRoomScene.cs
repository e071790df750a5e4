/*
 * Displays another user's decorated room. OnFirstFrame adds the footer and header buttons and
 * pushes LoadUserInfoState. That state fetches the room data and then pushes RoomSetupState, which
 * renders the background, status panel, walking characters and the like, friend request and random
 * friend buttons. Taps on those buttons push nested states that send a request behind an
 * input-locking LoadingScreen, then report the outcome through MessageState or load another
 * FriendRoomScene. All states reach the scene's fields through Parent, so responseDto must be
 * filled before RoomSetupState initializes, and Draw skips anything that is still null until then.
 */
namespace App
{
	using  Net.Decoseal;
	using  Engine;
	using  Engine.Anime;
	using  System;
	using System.Collections.Generic;
	using System.Linq;
	using  Microsoft.Xna.Framework;
	
	class FriendRoomScene : ScreenStack
	{
		/// <summary>
		/// Id of the user whose room is shown; it is passed to every request and friend check in
		/// this scene.
		/// </summary>
		private int UserId = -1;

		public FriendRoomScene(int userid)
		{
			UserId = userid;
		}
		
		/// <summary>
		/// Characters walking in the room, rebuilt by CreateKitties; Draw and UpdateKitties walk
		/// this list each frame.
		/// </summary>
		private readonly List<MyPageKitty> kitties = new List<MyPageKitty>();
		private readonly List<AnimatedSprite> kittySprites = new List<AnimatedSprite>();

		/// <summary>
		/// Slot i holds the part sprites of the i-th entry in kitties, so both arrays cap the room
		/// at 10 characters; AnimateParts expects a sub part wherever a part is set.
		/// </summary>
		private readonly Sprite[] partSprites = new Sprite[10];
		private readonly Sprite[] subPartSprites = new Sprite[10];

		private SpriteList statusPanel;
		/// <summary>
		/// Set only after a successful like request, and only for this scene instance; later like
		/// taps then show the RESULTCODE_54 message without sending another request.
		/// </summary>
		private bool isLiked;
		private DecosealLoadResponseDto responseDto;

		private Sprite sp_like;
		private Sprite sp_random_friend;
		private Sprite sp_friend_request;
		private Sprite invisibleButton;
		private Sprite backButton;
		private TextSprite headerText;
		/// <summary>
		/// Set just before loading the next random friend's room, so UnloadContent leaves the
		/// shared background in place for that room.
		/// </summary>
		private bool isMovingToNextRoom;

		/// <summary>
		/// Main interactive state, pushed by LoadUserInfoState once responseDto holds the room data
		/// it reads.
		/// </summary>
		private class RoomSetupState : State
		{
			private FriendRoomScene Scene;

			public override void Initialize()
			{
				Scene = Parent as FriendRoomScene;

				//部屋背景
				var sets = new List<SealBoxScene.SealItem>();
				// Each placed seal becomes one SealItem with its single user item id, seal id,
				// position and sprite, and the list is composited onto the wallpaper.
				for (var i = 0; i < Scene.responseDto.userDecosealList.Count; i++)
				{
					var set = new SealBoxScene.SealItem();
					set.UserItemIds.Push(Scene.responseDto.userDecosealList[i].userItemId);
					set.ItemId = Scene.responseDto.userDecosealList[i].decosealId;
					set.Location = new Microsoft.Xna.Framework.Point(Scene.responseDto.userDecosealList[i].xPosition, Scene.responseDto.userDecosealList[i].yPosition);
					set.Sp = SealBoxScene.LoadSealSprite(set.ItemId, false);
					sets.Add(set);
				}
				// The room is exported under the fixed name "friendbackground", which the next
				// line loads as the scene background.
				SealBoxScene.ExportRoomImage("friendbackground", DrawBackground.GetMasterBackgroundPath(Scene.responseDto.wallpaperId), sets);
				DrawBackground.LoadBackground("friendbackground");

				// BuildRoom and CreateKitties both read responseDto, so they must run after
				// LoadUserInfoState has stored it.
				Scene.statusPanel = Scene.BuildRoom();
				Scene.CreateKitties();
				// Buttons are chained left to right: friend request sits the like button's width
				// plus 25 to the right, and random friend sits the request button's width plus 5
				// to its right, shifted 15 back.
				Scene.sp_like = Sprite.CreateFromPath("common/button_like", 0, 0).Move(78, -140);
				Scene.sp_friend_request = Sprite.CreateFromPath("common/button_friend_request", 0, 0).Move(Scene.sp_like).Move(Scene.sp_like.W + 25, 0);
				Scene.sp_random_friend = Sprite.CreateFromPath("common/button_random_friend", 0, 0).Move(Scene.sp_friend_request).Move(Scene.sp_friend_request.W + 5, 0);
				Scene.sp_random_friend.Move(-15, 0);
				// This shift runs after random friend has been placed from the request button, so
				// only the like and request buttons move by (-305, 12).
				Scene.sp_like.Move(-305, 12);
				Scene.sp_friend_request.Move(-305, 12);
				// The friend request button stays hidden when the visited user is already a
				// friend.
				if(GameState.IsFriendUser(Scene.UserId)) {
					Scene.sp_friend_request.visible = false;
				}
				ShowHelp();
			}

			/// <summary>
			/// Tries the FriendHelp3 message first and falls back to FriendHelp5 when TryShowHelp
			/// returns false.
			/// </summary>
			private static void ShowHelp()
			{
				if (!FooterScreen.GetInstance().TryShowHelp(FooterScreen.HELPLIST.FriendHelp3, false, false, true))
				{
					FooterScreen.GetInstance().TryShowHelp(FooterScreen.HELPLIST.FriendHelp5, false, false, true);
				}
			}

			public override void Update()
			{
				Scene.AnimateParts();
				Scene.UpdateKitties();
				// Help is re-shown on any tap, and also every 15 frames while no help message is
				// showing.
				if (TouchManager.GetFirstTouch().IsTapped())
				{
					ShowHelp();
				}
				else if (StackIndex % 15 == 0 && FooterScreen.GetInstance().GetShowHelp() == FooterScreen.HELPLIST.NULL)
				{
					ShowHelp();
				}

				// The branches form one else-if chain, so each frame acts on at most one button,
				// and a kitty is only considered when no button was hit.
				if (Scene.sp_like.visible && Scene.sp_like.HitTouchPoint(true) && TouchManager.GetFirstTouch().IsTapped())
				{
					if (!Scene.isLiked)
					{
						Scene.Add(new LikeState());
						return;
					}
					string k = GameState.TextProvider.GetText("RESULTCODE_54");
					Scene.Add(new MessageState(k));
				}
				else if (Scene.sp_random_friend.visible && Scene.sp_random_friend.HitTouchPoint(true) && TouchManager.GetFirstTouch().IsTapped())
				{
					Scene.Add(new RandomFriendState());
				}
				else if (Scene.sp_friend_request.visible && Scene.sp_friend_request.HitTouchPoint(true) && TouchManager.GetFirstTouch().IsTapped())
				{
					Scene.Add(new FriendRequestState());
				}
				else if (Scene.invisibleButton != null && Scene.invisibleButton.visible && Scene.invisibleButton.HitTouchPoint(true) && TouchManager.GetFirstTouch().IsTapped())
				{
					// The invisible header button hides the status panel and all three buttons and
					// reveals the back button, leaving only the room visible.
					Scene.statusPanel.Visible = false;
					Scene.invisibleButton.SetVisible(false);
					Scene.backButton.SetVisible(true);
					Scene.sp_like.SetVisible(false);
					Scene.sp_random_friend.SetVisible(false);
					Scene.sp_friend_request.SetVisible(false);
				}
				else if (Scene.invisibleButton != null && Scene.backButton.visible && Scene.backButton.HitTouchPoint(true) && TouchManager.GetFirstTouch().IsTapped())
				{
					// The back button reverses the hide, then re-applies the rule that keeps
					// friend request hidden for existing friends.
					Scene.statusPanel.Visible = true;
					Scene.invisibleButton.SetVisible(true);
					Scene.backButton.SetVisible(false);
					Scene.sp_like.SetVisible(true);
					Scene.sp_random_friend.SetVisible(true);
					Scene.sp_friend_request.SetVisible(true);
					if(GameState.IsFriendUser(Scene.UserId)) {
						Scene.sp_friend_request.visible = false;
					}
				}
				else
				{
					// Only the first kitty under the tap plays the "攻撃" animation, and returning
					// here skips the footer check below.
					foreach (MyPageKitty myPageKitty in Scene.kitties)
					{
						if (myPageKitty.Spritekitty.HitTouchPoint(false) && TouchManager.GetFirstTouch().IsTapped())
						{
							myPageKitty.Anime("攻撃");
							return;
						}
					}
					// When the footer reports the touch as blocked, the scene loads MyPageScene
					// through the loading screen.
					if (FooterScreen.GetInstance().IsTouchBlocked(TouchManager.GetFirstTouch()))
					{
						Screens.LoadingScreen.Load(Scene.Manager, true, null, new Screens.GameScreen[] { new MyPageScene(true) });
					}
				}

			}

			public override void Draw()
			{
			}
		}

		/// <summary>
		/// Sends the like request and reports how many friend points it earned.
		/// </summary>
		public class LikeState : State, IDisposable
		{
			private FriendRoomScene Scene;
			private FriendTouchRequest Api;
			private LoadingScreen loadingScreen;
			private int previousFriendPoint;
			private bool disposed;
			public LikeState()
			{
				// The friend point total is recorded at construction, before the request runs, so
				// the gain can be computed afterwards as new total minus this value.
				this.previousFriendPoint = GameState.user.userFriendPoint.friendPoint;
			}
			public override void Initialize()
			{
				Scene = Parent as FriendRoomScene;
				this.loadingScreen = new LoadingScreen(new FriendTouchRequest(Scene.UserId), null, false);
				this.loadingScreen.LockInput = true;
				Scene.Manager.AddScreen(loadingScreen);
			}
			public override void Update()
			{
				Scene.AnimateParts();
				Scene.UpdateKitties();
				if (this.loadingScreen.IsLoadSucceeded())
				{
					// Result code "54" shows the RESULTCODE_54 message and does not set isLiked.
					if (this.loadingScreen.Api.GetResultCode() == "54") {
						this.loadingScreen.ExitScreen();
						string str = GameState.TextProvider.GetText("RESULTCODE_54");
						Scene.Add(new MessageState(str));
						base.Exit();
					} else {
						this.loadingScreen.ExitScreen();
						// Example: 120 points before and 130 after give a gain of 10, which is
						// passed to the message along with the new total 130.
						string str = GameState.TextProvider.GetText("GET_FRIEND_POINT_LIKE", GameState.user.userFriendPoint.friendPoint - this.previousFriendPoint, GameState.user.userFriendPoint.friendPoint);
						Scene.Add(new MessageState(str));
						Scene.isLiked = true;
						base.Exit();
					}
				}
			}
			public override void Draw()
			{
			}
			public void Dispose()
			{
				this.Dispose(true);
				GC.SuppressFinalize(this);
			}
			/// <summary>
			/// Explicit disposal also disposes the loading screen; the finalizer path only sets the
			/// flag and leaves managed objects alone.
			/// </summary>
			protected virtual void Dispose(bool disposing)
			{
				if (!this.disposed)
				{
					if (disposing)
					{
						if (this.loadingScreen != null)
						{
							this.loadingScreen.Dispose();
						}
					}
					this.disposed = true;
				}
			}
			~LikeState()
			{
				this.Dispose(false);
			}
		}

		/// <summary>
		/// Sends the friend request and always shows a message keyed from the result code, whether
		/// the call succeeded or failed.
		/// </summary>
		public class FriendRequestState : State, IDisposable
		{
			private FriendRoomScene Scene;
			private MotionResultTask Api;
			private LoadingScreen loadingScreen;
			private bool disposed;

			public override void Initialize()
			{
				Scene = Parent as FriendRoomScene;
				Api = new MotionResultTask(Scene.UserId);
				this.loadingScreen = new LoadingScreen(Api, null, false);
				this.loadingScreen.LockInput = true;
				Scene.Manager.AddScreen(this.loadingScreen);
			}
			public override void Update()
			{
				Scene.AnimateParts();
				Scene.UpdateKitties();
				// The state waits for the 通信終了 state rather than for success, so an error code
				// also reaches the message.
				if (this.loadingScreen.GetState() == ApiRequestBase.状態.通信終了)
				{
					string str = this.loadingScreen.GetResultCode();
					this.loadingScreen.ExitScreen();
					// StageClearScreen.GetFriendErrorKey maps the raw result code to the message
					// passed to MessageState.
					Scene.Add(new MessageState(StageClearScreen.GetFriendErrorKey(str)));
					base.Exit();
				}
			}
			public void Dispose()
			{
				this.Dispose(true);
				GC.SuppressFinalize(this);
			}
			protected virtual void Dispose(bool disposing)
			{
				if (!this.disposed)
				{
					if (disposing)
					{
						if (this.loadingScreen != null)
						{
							this.loadingScreen.Dispose();
						}
					}
					this.disposed = true;
				}
			}
			~FriendRequestState()
			{
				this.Dispose(false);
			}
		}

		/// <summary>
		/// Asks the server for another user to visit and replaces this scene with that user's room.
		/// </summary>
		public class RandomFriendState : State, IDisposable
		{
			private FriendRoomScene Scene;
			private NextVisitUserTask Api;
			private LoadingScreen loadingScreen;
			private bool disposed;

			public override void Initialize()
			{
				Scene = Parent as FriendRoomScene;
				Api = new NextVisitUserTask(Scene.UserId);
				this.loadingScreen = new LoadingScreen(Api, null, false);
				this.loadingScreen.LockInput = true;
				Scene.Manager.AddScreen(this.loadingScreen);
			}
			public override void Update()
			{
				Scene.AnimateParts();
				Scene.UpdateKitties();
				if (this.loadingScreen.IsLoadSucceeded())
				{
					this.loadingScreen.ExitScreen();
					// Setting the flag before loading keeps UnloadContent from clearing the
					// background that the next room rebuilds.
					Scene.isMovingToNextRoom = true;
					Screens.LoadingScreen.Load(Scene.Manager, true, null, new Screens.GameScreen[] { new FriendRoomScene(Api.Get().userId) });
					base.Exit();
				}
			}
			public void Dispose()
			{
				this.Dispose(true);
				GC.SuppressFinalize(this);
			}
			protected virtual void Dispose(bool disposing)
			{
				if (!this.disposed)
				{
					if (disposing)
					{
						if (this.loadingScreen != null)
						{
							this.loadingScreen.Dispose();
						}
					}
					this.disposed = true;
				}
			}
			~RandomFriendState()
			{
				this.Dispose(false);
			}
		}

		/// <summary>
		/// Shows a floating friend-point text above one kitty for about 60 frames, then exits.
		/// </summary>
		public class LikePointPopupState : State
		{
			private FriendRoomScene Scene;
			private FriendTouchRequest Api;
			private LoadingScreen loadingScreen;
			private MyPageKitty Kitty;
			private TextLabel Text;

			public LikePointPopupState(MyPageKitty Kitty)
			{
				this.Kitty = Kitty;
			}
			public override void Initialize()
			{
				Scene = Parent as FriendRoomScene;
				// The gain shown here is the fixed value 10, together with the user's current
				// point total.
				this.Text = TextLabel.Create(GameState.TextProvider.GetText("GET_FRIEND_POINT_LIKE", 10, GameState.user.userFriendPoint.friendPoint), 0, 0);
				this.Text.SetScale(0.7f);
			}
			public override void Update()
			{
				Scene.AnimateParts();
				Scene.UpdateKitties();
				// StackIndex counts the state's frames, so the popup exits on the 61st frame.
				if (StackIndex > 60)
				{
					Exit();
				}
			}
			public override void Draw()
			{
				using (new Engine.SpriteBatchScope(Engine.SpriteBatchScope.DrawMode2.DEFAULT))
				{
					// The text is anchored to the kitty and rises one pixel per frame, starting 32
					// pixels above it.
					this.Text.Move(Kitty.Spritekitty).Move(0, -32 - StackIndex);
					this.Text.SetColor(Color.Black);
					// The first draw is black, offset one pixel left and down, as a shadow under
					// the gold copy drawn at the kitty's own offset.
					this.Text.drawgapx = Kitty.Spritekitty.drawgapx - 1;
					this.Text.drawgapy = Kitty.Spritekitty.drawgapy + 1;
					this.Text.Draw();
					this.Text.SetColor(Color.Gold);
					this.Text.drawgapx = Kitty.Spritekitty.drawgapx;
					this.Text.drawgapy = Kitty.Spritekitty.drawgapy;
					this.Text.Draw();
				}
			}
		}

		/// <summary>
		/// Shows a single OK dialog for the given text and exits when OK is pressed; the scene's
		/// other sprites stay drawn behind it.
		/// </summary>
		public class MessageState : State
		{
			private PopupDialog msgbox;
			private string meskey;

			public MessageState(string meskey)
			{
				this.meskey = meskey;
			}

			public override void Initialize()
			{
				msgbox = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02").SetLocalizedText(meskey);
			}

			public override void Update()
			{
				if (msgbox.IsButtonPressed(PopupDialog.Button.OK))
				{
					base.Exit();
				}
			}

			public override void Draw()
			{
				using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
				{
					msgbox.Draw(Screens.ScreenManager.GetInstance().SpriteBatch);
				}
			}
		}

		/// <summary>
		/// Loads the visited user's room data, builds the header, then hands over to
		/// RoomSetupState.
		/// </summary>
		private class LoadUserInfoState : State, IDisposable
		{
			private FriendRoomScene Scene;
			private DecosealLoadRequest api;
			private LoadingScreen loadingScreen;
			private bool disposed;
			public override void Initialize()
			{
				Scene = Parent as FriendRoomScene;
				api = new DecosealLoadRequest(Scene.UserId);
				loadingScreen = new LoadingScreen(api, null, false);
				Screens.ScreenManager.GetInstance().AddScreen(loadingScreen);
			}
			public override void Update()
			{
				if (loadingScreen.IsLoadSucceeded())
				{
					// The response must be stored before RoomSetupState is added, because that
					// state's Initialize reads it straight away.
					Scene.responseDto = api.Get();
					loadingScreen.ExitScreen();
					// A missing user name is replaced by "x", so the header and the Trim below
					// never see null.
					if (Scene.responseDto.userName == null)
					{
						Scene.responseDto.userName = "x";
					}
					// Line breaks are stripped so the header stays on one line.
					string text = Scene.responseDto.userName.Trim().Replace("\r", string.Empty).Replace("\n", string.Empty);
					string text2 = GameState.TextProvider.GetText("FRIENDROOM_HEADER", text).Trim();
					Scene.headerText = new TextSprite(text2, 512, 64, TextSprite.FONTSIZE.BIG);
					// The header is shifted left by 7 units per display-width unit; for example, a
					// width of 20 moves it 140 to the left.
					Scene.headerText.Move(250, -201).Move((float)(-7 * Utility.GetDisplayWidth(text2)), 0f);
					FooterScreen.GetInstance().AddSprite(Scene.headerText);
					Scene.Add(new FriendRoomScene.RoomSetupState());
					Exit();
				}
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
			protected virtual void Dispose(bool disposing)
			{
				if (!this.disposed)
				{
					if (disposing)
					{
						if (this.loadingScreen != null)
						{
							this.loadingScreen.Dispose();
						}
					}
					this.disposed = true;
				}
			}
			~LoadUserInfoState()
			{
				Dispose(false);
			}
		}

		/// <summary>
		/// Runs once: it sets up the footer and the header buttons, then starts loading the room
		/// data.
		/// </summary>
		public override void OnFirstFrame()
		{
			base.OnFirstFrame();
			Manager.AddScreen(FooterScreen.CreateInstance(this));
			FooterScreen.GetInstance().SetTitleSprite("anywhay/blank");
			// CreateInstance is called a second time here, and BringToFront is given its result.
			Manager.BringToFront(FooterScreen.CreateInstance(this));
			FooterScreen.GetInstance().SetBackButtonVisible(false);
			invisibleButton = FooterScreen.GetInstance().AddNamedSprite("header/header_button_invisible_on");
			invisibleButton.MoveToRight().MoveToTop().Move(-5, 0);
			backButton = FooterScreen.GetInstance().AddNamedSprite("header/header_button_back");
			backButton.SetVisible(false).Move(Sprite.Anchor.TopLeft).Move(4, 0).SetVisible(false);
			// All room content waits on this state; until it finishes, Draw finds statusPanel and
			// the buttons still null.
			base.Add(new LoadUserInfoState());
		}

		/// <summary>
		/// Builds the status panel with its background, rank label and rank number, and returns it
		/// for Draw to render.
		/// </summary>
		public SpriteList BuildRoom()
		{
			var items = new SpriteList();
			var list = new Sprite[19];
			int x = 0;
			int y = -140;
			
			bool friend2 = GameState.IsFriendUser(UserId);
			// Friends get a different background image, placed 55 units further left.
			if(friend2) {
				list[0] = items.AddSprite("mypage/friend2_status_bg", 0, 0).Move(x - 185 + 15 - 55, y).SetLayer(0.7f);
			} else {
				list[0] = items.AddSprite("mypage/friend_status_bg", 0, 0).Move(x - 185 + 15, y).SetLayer(0.7f);
			}
			list[2] = items.AddSprite("mypage/mypage_txt_rank", 0, 0).Move(x - 245, y - 23).SetLayer(0.71f);
			list[2].SetName("RankName");
			list[1] = items.AddFontText("limenum13", responseDto.rank.ToString(), 0, 0).Move(x - 180, y - 13).SetLayer(0.71f).SetOrigin(Sprite.Anchor.MiddleLeft);
			list[1].SetName("Rank");
			return items;
		}

		/// <summary>
		/// Draws the scene's sprite group, then the panel and buttons in one batch, then the kitty
		/// animations on top.
		/// </summary>
		public override void Draw(GameTime gameTime)
		{
			if (statusPanel != null)
			{
				// The panel is passed to MyPageScene.UpdateStaminaDisplay before each draw.
				MyPageScene.UpdateStaminaDisplay(this.statusPanel);
			}
			this.DrawSprites();
			using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
			{
				if (statusPanel != null)
				{
					statusPanel.Draw();
				}
				if(this.sp_like != null) {
					this.sp_like.Draw();
				}
				if (this.sp_random_friend != null)
				{
					this.sp_random_friend.Draw();
				}
				if(this.sp_friend_request != null) {
					this.sp_friend_request.Draw();
				}
			}
			// PopFinishedScreen runs between the button batch and the kitty animations.
			this.PopFinishedScreen();
			if (this.kitties != null)
			{
				for (int i = 0; i < this.kitties.Count; i++)
				{
					// An exception from one kitty is swallowed, so the remaining kitties still
					// draw.
					try
					{
						if (kitties[i] != null)
						{
							kitties[i].DrawAnimation();
						}
					}
					catch (Exception)
					{
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the walking characters from responseDto.roomCharacterList, up to 10, together
		/// with their part sprites.
		/// </summary>
		private void CreateKitties()
		{
			// Old kitty sprites are hidden and flagged for deletion before the list is cleared, so
			// repeated calls do not leave stale sprites behind.
			MyPageKitty.isDragAnotherkitty = false;
			for (int i = 0; i < this.kitties.Count; i++)
			{
				if (this.kitties[i] != null && this.kitties[i].Spritekitty != null)
				{
					this.kitties[i].Spritekitty.Delete = true;
					this.kitties[i].Spritekitty.visible = false;
				}
			}
			this.kitties.Clear();
			float num = 0.1f;
			int num2 = 0;
			for (int i = 0; i < this.responseDto.roomCharacterList.Count; i++)
			{
				if (this.responseDto.roomCharacterList[i] != null)
				{
					try
					{
						// Stops at 10 kitties because partSprites and subPartSprites have ten
						// slots, indexed by the current kitty count.
						if (this.kitties.Count >= 10)
						{
							break;
						}
						// Each kitty's part layer starts at 0.1 and rises by 0.01 per kitty; the
						// sub part sits 0.001 above it, so later kitties draw over earlier ones.
						this.partSprites[this.kitties.Count] = GameState.GetItemSprite(this.responseDto.roomCharacterList[i].characterPartsId, 0, 0, 0, 0).SetLayer(num);
						this.subPartSprites[this.kitties.Count] = GameState.GetItemSprite(this.responseDto.roomCharacterList[i].characterPartsId, 9, 20, 0, -20).SetLayer(num + 0.001f);
						num += 0.01f;
						this.SpriteGroup.Add(this.partSprites[this.kitties.Count]);
						this.SpriteGroup.Add(this.subPartSprites[this.kitties.Count]);
						AnimatedSprite item = this.SpriteGroup.AddTexture(MasterDataCache.FindCharacter(this.responseDto.roomCharacterList[i].characterId).imageName, null);
						// X is random between -300 and 300; y starts at 55 and moves down 8 per
						// row, for rows 0 to 2.
						item.Move(Utility.Random(-300, 300), 55 + num2 * 8);
						this.kittySprites.Add(item);
						this.partSprites[this.kitties.Count].SetParent(item, -25, 45);
						this.partSprites[this.kitties.Count].SetScale(0.7f, 0.7f);
						this.subPartSprites[this.kitties.Count].SetParent(item, -25, 45);
						this.subPartSprites[this.kitties.Count].SetScale(0.7f, 0.7f);
						Anime.Add(item, new Engine.Anime.AnimeEffect[]
						{
							new Engine.Anime.AnimeWait(Utility.FPS(0.5))
						});
						MyPageKitty myPageKitty = new MyPageKitty();
						myPageKitty.Spritekitty = item;
						myPageKitty.Walk();
						this.kitties.Add(myPageKitty);
						// Example: with 9 characters the group size is 9 / 3 = 3, so the row
						// advances after kitties 1, 4 and 7. That gives y = 55 for kitty 1, 63 for
						// kitties 2 to 4, and 71 for the rest, because the row is capped at 2.
						int num3 = this.responseDto.roomCharacterList.Count / 3;
						if (num3 == 0)
						{
							num3++;
						}
						// With three or fewer characters the row advances after every kitty.
						if (this.kitties.Count % num3 == 1 || this.responseDto.roomCharacterList.Count <= 3)
						{
							num2++;
							if (num2 > 2)
							{
								num2 = 2;
							}
						}
					}
					catch (Exception)
					{

					}
				}
			}
		}

		/// <summary>
		/// Releases the header sprites that were added to the footer, since the footer instance
		/// outlives this scene.
		/// </summary>
		public override void UnloadContent()
		{
			base.UnloadContent();
			// The background is cleared unless RandomFriendState is moving to another room.
			if (!this.isMovingToNextRoom)
			{
				DrawBackground.LoadBackground(null);
			}
			if (this.invisibleButton != null)
			{
				invisibleButton.Delete = true;
				invisibleButton.visible = false;
				invisibleButton = null;
			}
			if (this.backButton != null)
			{
				backButton.Delete = true;
				backButton.visible = false;
				backButton = null;
			}
			if (this.headerText != null)
			{
				headerText.Delete = true;
				headerText.visible = false;
				headerText = null;
			}
		}

		/// <summary>
		/// Updates each kitty, skipping null entries and swallowing per-kitty exceptions so one
		/// failure does not stop the others.
		/// </summary>
		private void UpdateKitties()
		{
			if (this.kitties == null)
			{
				return;
			}
			for (int i = 0; i < this.kitties.Count; i++)
			{
				try
				{
					if (kitties[i] != null)
					{
						kitties[i].Update();
					}
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Gives each part sprite a five-step squash cycle on its vertical scale, with each step
		/// held for 4 frames.
		/// </summary>
		private void AnimateParts()
		{
			if (partSprites == null)
			{
				return;
			}
			for (int i = 0; i < this.partSprites.Length; i++)
			{
				try
				{
					if (this.partSprites[i] != null)
					{
						int num = 4;
						// The phase is FrameCount mod 20, divided by 4. For example, frame 13
						// gives 13 / 4 = 3, which squashes the part to 0.07 and the sub part to
						// 0.56.
						int num2 = FrameCount % (5 * num) / num;
						if (num2 == 0)
						{
							this.partSprites[i].SetScale(0.7f, 0.7f);
						}
						if (num2 == 1)
						{
							this.partSprites[i].SetScale(0.7f, 0.63f);
						}
						if (num2 == 2)
						{
							this.partSprites[i].SetScale(0.7f, 0.35f);
						}
						if (num2 == 3)
						{
							this.partSprites[i].SetScale(0.7f, 0.07f);
						}
						if (num2 == 4)
						{
							this.partSprites[i].SetScale(0.7f, 0.49f);
						}
						// Sub parts use a milder cycle, with vertical scale between 0.56 and 0.7,
						// in the same phase as their part.
						if (num2 == 0)
						{
							this.subPartSprites[i].SetScale(0.7f, 0.7f);
						}
						if (num2 == 1)
						{
							this.subPartSprites[i].SetScale(0.7f, 0.63f);
						}
						if (num2 == 2)
						{
							this.subPartSprites[i].SetScale(0.7f, 0.56f);
						}
						if (num2 == 3)
						{
							this.subPartSprites[i].SetScale(0.7f, 0.56f);
						}
						if (num2 == 4)
						{
							this.subPartSprites[i].SetScale(0.7f, 0.63f);
						}
					}
				}
				catch (Exception)
				{
				}
			}
		}
	}
}
