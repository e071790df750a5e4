/*
 * Runs the my-page screen as a frame-driven state machine. LoadContent builds the status panel and
 * notification icons, then enters either the tutorial or the intro. From the intro, a chain of
 * popups runs in turn: friend points, visitor bonus, continuous login, total login, next total
 * login and, if enabled, the monthly panel. Each popup is shown by its Init method and dismissed
 * by its Update method until Idle hands over to Ready, where kitties walk and taps route to other
 * screens. SetState only records the next state; ChangeState applies it and runs the matching
 * Init, and UpdateState runs the per-frame handler. Static fields carry flags across scene
 * instances, and all header buttons, hints and help live on the shared FooterScreen instance.
 */
namespace  App
{
	using System;
	using System.Linq;
	using System.Collections.Generic;
	
	//------------------------------------------------------------------------
	    //トップメニュー
	internal class MyPageScene : Engine.TouchScreen
	{
		/// <summary>
		/// Static, so it survives scene reloads: the news request in InitIntro is made at most once
		/// per process, and starting the tutorial sets it too, so the news step is skipped after
		/// the tutorial.
		/// </summary>
		private static bool introShown = false;
		private static int HintRunGameCount = 0;
		private static int HintMixCount = 0;
		/// <summary>
		/// Set by UpdateTutorial when the tutorial ends; ShowHelp and Touch combine it with
		/// CONST.SkipTutorialFlag to choose the post-tutorial help chain.
		/// </summary>
		private static bool tutorialFinished = false;
		/// <summary>
		/// ChargeManager.ProcessPurchases is consulted only on the first Ready frame per process;
		/// UpdateReady sets this to true whether or not anything was found.
		/// </summary>
		private static bool purchaseChecked = false;

		/// <summary>
		/// Shared name tag for every sprite of the monthly panel and for the close cross, so one
		/// SearchAndRemove call with this name clears the whole panel.
		/// </summary>
		private const string SpriteMonthly = "SpriteMonthly";

		/*----------------------------
		*
		* enum
		* 
		*/
		public enum STATE:int
			{
			/// <summary>
			/// Values count up from 0 in declaration order. Transitions go only through SetState
			/// calls, not through these numbers, and TOP has neither an Init nor an Update handler.
			/// </summary>
			TOP = 0,
			TUTORIAL,
			Intro,
			FriendPointReward,
			VisitorReward,
			ContinueLogin,
			ContinueLoginResult,
			TotalLogin,
			NextTotalLogin,//8
			MONTHLY_LOGIN,
			/// <summary>
			/// Idle has no Update handler, because InitIdle always queues Ready at once.
			/// </summary>
			Idle,
			Ready,
			PRESENT_BOX,
			}
		/*----------------------------
		*
		* 変数
		* 
		*/
	private MyPageScene.STATE state;//
	/// <summary>
	/// Pending transition, written by SetState and consumed by ChangeState on the next Update; if
	/// SetState runs twice before that, only the last target is kept.
	/// </summary>
	private bool		isStateChanged;
	private MyPageScene.STATE nextState;//
		
	/// <summary>
	/// Set by InitPresentBox and polled by UpdatePresentBox until IsPresentBoxActive turns false,
	/// then dropped.
	/// </summary>
	private PresentBoxScreen		presentBox;
	/// <summary>
	/// While true, Touch ignores all input.
	/// </summary>
	public	bool		isPopupOpen;
		
		//プレゼント
		private	PopupDialog			msgbox;
		/// <summary>
		/// Icon and button pairs for unread mail, pending friend requests and visitors.
		/// CreateNotificationIcons creates them hidden, InitIdle sets their visibility from
		/// GameState, and SetRoomMode hides or restores them.
		/// </summary>
		private	Engine.Sprite	giftIcon;
		private Engine.Sprite	giftButton;
		private Engine.Sprite	letterIcon;
		private Engine.Sprite	friendsButton;
		private Engine.Sprite	visitorIcon;
		private Engine.Sprite	visitorButton;
		
		/// <summary>
		/// Separate screen added to the manager by ShowLoginBonus. It runs alongside the OK popup
		/// and is exited when that popup's OK is pressed in UpdateTotalLogin or
		/// UpdateNextTotalLogin.
		/// </summary>
		private LoginBonusPopup loginBonusPopup;
		private LoadingScreen connect = null;//通信用

		//ﾎｰﾑ画面へ
		private Engine.Sprite	roomButton;
		/// <summary>
		/// The four header buttons are footer sprites created only in InitReady. They stay null
		/// before Ready, which is why SetRoomMode null-checks them, while UpdateReady, which only
		/// runs after InitReady, uses them directly.
		/// </summary>
		private Engine.Sprite	backgroundButton;
		private Engine.Sprite	roomModeButton;
		private Engine.Sprite	backButton;

		//ﾙｰﾑ
		private	Engine.SpriteList	statusPanel;
		
		
		/// <summary>
		/// Initial visibility for the letter icon and friends button in CreateNotificationIcons;
		/// InitIdle later replaces it with the real friend-request state.
		/// </summary>
		private bool showLetterIcon = false;
		private bool reservedFlagA = false;
		private bool reservedFlagB = false;
		private bool startInRoomMode = false;
		/// <summary>
		/// Cached results of the mail, friend and visitor checks, so leaving room mode can restore
		/// the icons without asking GameState again.
		/// </summary>
		private bool hasUnreadMail = false;
		private bool hasFriendRequests = false;
		private bool hasVisitors = false;
		/// <summary>
		/// Close cross used both by the total-login banner and by the monthly panel;
		/// UpdateTotalLogin and LogicMonthly hit-test it.
		/// </summary>
		private Engine.Sprite InitGetTotalLoginCloseButton;
		
		
		
		/// <summary>
		/// While true, UpdateReady handles only the Yes/No restore dialog and skips every other
		/// input.
		/// </summary>
		private bool isRestorePromptOpen = false;
		/// <summary>
		/// Six slots filled by ShowConfirmWindow and removed together by HideConfirmWindow.
		/// </summary>
		private readonly Engine.Sprite[] confirmSprites =new  Engine.Sprite[6];
	
	/*----------------------------
	 *
	 * ﾙｰﾑ空間で動かすﾈｺ達
	 */
		private readonly List<Engine.AnimatedSprite>	kittySprites = new List<Engine.AnimatedSprite>();
		
		/// <summary>
		/// Part and sub-part sprites for each walking kitty, indexed by the walkingKitties count at
		/// spawn time, so at most ten slots are used; AnimateKittyParts rescales them every frame.
		/// </summary>
		private readonly Engine.Sprite[]	kittyPartSprites = new Engine.Sprite[10];
		private readonly Engine.Sprite[]	kittySubPartSprites = new Engine.Sprite[10];
		
		/// <summary>
		/// Kitties currently walking in the room; SpawnKitties rebuilds this list, and
		/// UpdateKitties and Draw iterate it.
		/// </summary>
		private readonly List<MyPageKitty> walkingKitties = new List<MyPageKitty>();

		/// <summary>
		/// With SealStateAuto, the start mode follows the previous instance's panel visibility: if
		/// the panel was hidden when the last scene unloaded, this one starts in room mode. Without
		/// it, startInRoomMode stays false.
		/// </summary>
		public MyPageScene(bool SealStateAuto=false)
			{
			
			state  = STATE.TOP;
			isStateChanged = false;
			{
				if(SealStateAuto)
				{
					if(lastPanelVisible)
					{
						startInRoomMode = false;
					}
					else
					{
						startInRoomMode = true;
					}
				}
			}
		}
	
		/*----------------------------
		* 
		* @brief 初期化
		* 
		*/
		public override void LoadContent()
			{
			base.LoadContent();
			Engine.DrawBackground.isDraw = true;
			GameState.Optimize();
			CheckMasterData();
	
			// The footer must be created with this scene before any FooterScreen.GetInstance call
			// below, since every one of those calls uses that instance.
			Manager.AddScreen(FooterScreen.CreateInstance(this));
			FooterScreen.GetInstance().SetTitleSprite("header/header_title_mypage");
			Engine.AnimatedSprite.AnimationEnabled =true;

			SetFooterComment();
			
			FooterScreen.GetInstance().SetHintPosition( false );
			FooterScreen.GetInstance().SetFooterVisible(true);
			Engine.Sound.BGMLoopPlay(1);

			// The status panel is built before the icons. BuildStatusPanel also hides the footer
			// back button as a side effect.
			statusPanel = BuildStatusPanel();
			CreateNotificationIcons();
			FooterScreen.GetInstance().SetBlackoutVisible(true);
			
			
			// The tutorial wins whenever it can run. Setting introShown here makes InitIntro skip
			// the news request once the tutorial finishes. startInRoomMode is applied here and
			// again in InitReady, because the header buttons do not exist yet at this point.
			if(Tutorial.CanRunTutorial()){
				introShown = true;
				SetState(MyPageScene.STATE.TUTORIAL);
			}
			else
				SetState(MyPageScene.STATE.Intro);	
			//初期からﾙｰﾑ常駐にするならtrue
			if(startInRoomMode)
				SetRoomMode(true);
			}
		
		/// <summary>
		/// Shows a random my-page comment from master data as the footer hint, indexing the list
		/// with Engine.Utility.Random(Count). It falls back to an empty hint when master data or
		/// the list is missing or empty.
		/// </summary>
		private static void SetFooterComment(){

			if (MasterDataCache.data != null && MasterDataCache.data.masterMypageCommentList != null && MasterDataCache.data.masterMypageCommentList.Count > 0)
			{
				FooterScreen.GetInstance().SetHint(true,MasterDataCache.data.masterMypageCommentList[Engine.Utility.Random(MasterDataCache.data.masterMypageCommentList.Count)].text);
			}
			else
			{
				FooterScreen.GetInstance().SetHint(true,string.Empty); 
			}
		}

		/*----------------------------
		* 
		* @brief 更新
		* 
		* @param gameTime -
		* 
		*/
		public override void Update(Microsoft.Xna.Framework.GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
			{
			// The covered flag is always passed to the base as false. The first three frames
			// return early, and Touch skips the same frames.
			base.Update(gameTime, otherScreenHasFocus,false);
			if(FrameCount < 3) return;

			// ChangeState runs first, so a newly queued state gets its Init before its Update. The
			// Update also runs in that same frame, even when the Init has already queued another
			// state. An Init that skips its popup with SetState takes effect only on the next
			// frame, so each skipped step costs one frame.
			ChangeState();//ｽﾃｰﾄ遷移処理
			UpdateState();//ｽﾃｰﾄ処理
			
			UpdateStaminaDisplay(statusPanel);//ｽﾀﾐﾅ更新
			
			// Server requests are pumped only while the footer close button is hidden. If the
			// request message box is closing, it is closed and the last request retried instead of
			// running the normal update.
			if (FooterScreen.GetInstance() != null && FooterScreen.GetInstance().IsCloseButtonVisible() == false)
			{
				if (ServerRequestHandler.IsMessageBoxExiting())
				{
					ServerRequestHandler.CloseMessageBox();
					ServerRequestHandler.RetryLastRequest();
				}
				else
				{
					ServerRequestHandler.Update();
					ServerRequestHandler.exec();
				}
			}
			}

		/*========================================
		 * 
		 *  状態遷移処理
		 *  
		 */
		void ChangeState()
			{
				// Init runs once per queued transition, including when the queued state equals the
				// current one.
				if(isStateChanged)
				{
					isStateChanged	= false;
					state = nextState;
	
					switch(state)
						{
						case MyPageScene.STATE.TUTORIAL:			InitTutorial();	break;//ﾁｭｰﾄﾘｱﾙ処理
						case MyPageScene.STATE.Intro:				InitIntro();		break;
						case MyPageScene.STATE.FriendPointReward:				InitFriendPointReward();	break;
						case MyPageScene.STATE.VisitorReward:				InitVisitorReward();	break;
						case MyPageScene.STATE.ContinueLogin: 				InitContinueLogin();	break;
						case MyPageScene.STATE.ContinueLoginResult: 				InitContinueLoginResult();	break;
						case MyPageScene.STATE.TotalLogin:				InitTotalLogin();	break;
						case MyPageScene.STATE.NextTotalLogin: 				InitNextTotalLogin();	break;
						case MyPageScene.STATE.MONTHLY_LOGIN: 	InitMonthly();	break;
						case MyPageScene.STATE.Idle: 				InitIdle();		break;
						case MyPageScene.STATE.Ready: 				InitReady();	break;
						case MyPageScene.STATE.PRESENT_BOX:	InitPresentBox();	break;
						}
				}
			}

		/*========================================
		 * 
		 *  状態毎の処理
		 *  
		 */
		void UpdateState()
			{
			// TOP and Idle have no entry here, so nothing runs per frame in those states.
			switch(state)
				{
				case MyPageScene.STATE.TUTORIAL:			UpdateTutorial();	break;
				case MyPageScene.STATE.Intro:					UpdateIntro();	break;
				case MyPageScene.STATE.FriendPointReward:					UpdateFriendPointReward();	break;
				case MyPageScene.STATE.VisitorReward:					UpdateVisitorReward();	break;
				case MyPageScene.STATE.ContinueLogin: 					UpdateContinueLogin();	break;
				case MyPageScene.STATE.ContinueLoginResult: 					UpdateContinueLoginResult();	break;
				case MyPageScene.STATE.TotalLogin:					UpdateTotalLogin();	break;
				case MyPageScene.STATE.NextTotalLogin: 					UpdateNextTotalLogin();	break;
				case MyPageScene.STATE.MONTHLY_LOGIN: 		LogicMonthly();	break;
				case MyPageScene.STATE.Ready: 					UpdateReady();	break;
				case MyPageScene.STATE.PRESENT_BOX:		UpdatePresentBox();	break;
				}
			}
		
		/*========================================
		 *  状態:ﾁｭｰﾄﾘｱﾙに入る                 
		 */
		void InitTutorial()
			{
			// Maps userTutorialId to a script position kept in GameState.IntSlotB. Cases 1 and 3
			// start the tutorial game through the loading screen; case 3 returns right away. Cases
			// 5 and 8 open another screen and exit this one: case 5 returns, but case 8 still
			// falls through to the script jump and the kitty spawn below.
			FooterScreen.GetInstance().SetBlackoutVisible(false);
			Tutorial.Begin(this);
			// Example: tutorial id 1 with slot 0 sets the slot to 1, case 1 loads the tutorial
			// game, and the rounding below turns 1 back into 0 before JumpToScript(0), so the
			// stored slot ends as 0.
			if(GameState.IntSlotB == 0 && GameState.user.userTutorialId == 1)
				GameState.IntSlotB =1;			
			switch(GameState.user.userTutorialId)
				{
					case  1:
							Screens.LoadingScreen.Load( Manager , true , null , Tutorial.GetTutorialGameRun()); break;

					case  3:
							Screens.LoadingScreen.Load( Manager , true , null , Tutorial.GetTutorialGameRun()); return;

					case  4: GameState.IntSlotB =5;						break;

					case  5:
							GameState.IntSlotB =11;
							Manager.AddScreen( new KittyBoxMenuScreen() );
							ExitScreen();
							return;

					case  6: GameState.IntSlotB =14;		break;

					case  7:
							if( Engine.Environment.IsJapanese() )
								GameState.IntSlotB = 19;

							else
								{
								GameState.IntSlotB = 23;
								FooterScreen.GetInstance().IsActive = true;
								FooterScreen.GetInstance().EnableAllButtons();
								}							
							break;				

					case  8:
							GameState.IntSlotB =22;
							Manager.AddScreen( new GachaScreen() );
							ExitScreen();
							break;

					case  9:
							GameState.IntSlotB = 23; break;

					default:break;
				}

			
			
			
			// Only slots 1 to 254 jump; 0, or 255 and above, leave the script where it is.
			if(GameState.IntSlotB > 0 && GameState.IntSlotB<255)
				{
				//まるめ
				if(GameState.IntSlotB==1)GameState.IntSlotB--;
				Tutorial.JumpToScript(GameState.IntSlotB);
				}
			SpawnKitties();
			}

		/*========================================
		 *  状態:初回ログイン時                
		 */
		void InitIntro()
			{
			// On the first entry per process, the footer opens the news request and the frame rate
			// is raised to 90 while it shows; UpdateIntro waits for it to be closed. On later
			// entries the chain moves straight on to the friend-point reward.
			if(!introShown)
				{
				introShown = true;
				FooterScreen.GetInstance().StartServerRequest(CONST.NewsUrl , null , true);
				Engine.MainGame.GetInstance().SetFPS( 90 );
				}
			else
				SetState(MyPageScene.STATE.FriendPointReward);
			}

		/*========================================
		 *  状態:初回ログイン時待ち            
		 */
		void UpdateIntro()
			{	
				// The news view can be left in two ways: the back button hides the web view, the
				// close button stops the server request. Both restore 30 FPS and continue the
				// chain with the friend-point reward.
				if(FooterScreen.GetInstance().IsBackButtonVisible())
				{
					if(FooterScreen.GetInstance().IsTouchBlocked(Engine.TouchManager.GetFirstTouch()))
					{
						Engine.Sound.QueueSe(2);
						Engine.WebViewBridge.HideWebView(0);
						Engine.MainGame.GetInstance().SetFPS( 30 );
						FooterScreen.GetInstance().SetBackButtonVisible(false);
						SetState(MyPageScene.STATE.FriendPointReward);
					}
				}
				else if(FooterScreen.GetInstance().IsCloseButtonVisible())
				{
					if(FooterScreen.GetInstance().IsTouchBlocked(Engine.TouchManager.GetFirstTouch()))
					{
						Engine.Sound.QueueSe(2);
						FooterScreen.GetInstance().StopServerRequest();
						Engine.MainGame.GetInstance().SetFPS( 30 );
						SetState(MyPageScene.STATE.FriendPointReward);
					}
				}
			}

		/*========================================
		 *  状態:待機に入る
		 */
		void InitIdle()
			{
			// Merges server mail into the saved mailbox and saves it before reading the unread
			// flag, so the gift icon reflects the merged list.
			MergeMailbox();
			GameState.SaveMailbox();

			hasUnreadMail = GameState.HasUnreadMail();
			giftIcon.SetVisible(hasUnreadMail);
			giftButton.SetVisible(hasUnreadMail);

			hasFriendRequests = GameState.HasPendingFriendRequests();
			letterIcon.SetVisible(hasFriendRequests);
			friendsButton.SetVisible(hasFriendRequests);

			// visitBonus is read here for the visitor icon and then zeroed, so the visitor popup
			// and icon appear only once per bonus.
			hasVisitors = GameState.user.visitBonus > 0;
			visitorIcon.SetVisible(hasVisitors);
			visitorButton.SetVisible(hasVisitors);
			GameState.user.visitBonus = 0;

			SetState(MyPageScene.STATE.Ready);

			// Unlocks stage achievements for every area below the current one: areaId 4 unlocks 3,
			// 2 and 1, and areaId 1 or lower unlocks none.
			for(int area = GameState.user.userStage.areaId - 1 ; area > 0 ; area--)
				Achievements.UnlockByProgress(Achievements.AchievementType.Stage , area);
			}

		/*========================================
		 *  状態:ﾌﾚﾝﾄﾞへのﾌﾟﾚｾﾞﾝﾄ結果         
		 */
		void InitFriendPointReward()
			{
			// Shows the friend-point popup only when help count is positive, then zeroes the count
			// so it is shown once; with nothing to show, the chain skips ahead.
			if(GameState.user.userHelpCount > 0)
				{
				msgbox = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02").SetLocalizedText("GET_FRIEND_POINT2" , GameState.user.userHelpCount , GameState.user.userHelpFriendPoint);
				SpriteGroup.Add(msgbox);
				GameState.user.userHelpCount = 0;
				}

			else
				SetState(MyPageScene.STATE.VisitorReward);
			}

		/*========================================
		 *  状態:訪問してきたﾌﾚﾝﾄﾞとの結果      
		 */
		void InitVisitorReward()
			{
			if(GameState.user.visitBonus > 0)
				{
				// The first format argument uses integer division: a visitBonus of 25 passes 2 and
				// 25. visitBonus itself is left for InitIdle, which reads it again.
				msgbox = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02").SetLocalizedText("GET_VISITOR_POINT" , GameState.user.visitBonus/10 , GameState.user.visitBonus);
				SpriteGroup.Add(msgbox);
				GameState.user.userHelpCount = 0;
				}

			else
				SetState(MyPageScene.STATE.ContinueLogin);
			}

		/*========================================
		 *  状態:ﾌﾚﾝﾄﾞからのﾌﾟﾚｾﾞﾝﾄ結果(OKで消える) 
		 */
		void UpdateFriendPointReward()
			{
			if( CloseMessageIfOk() )
				SetState(MyPageScene.STATE.VisitorReward);
			}

		/*========================================
		 *  状態:訪問してきたﾌﾚﾝﾄﾞの結果(OKで消える) 
		 */
		void UpdateVisitorReward()
			{
			if( CloseMessageIfOk() )
				SetState(MyPageScene.STATE.ContinueLogin);
			}

		/*========================================
		 *  状態:連続ログイン結果              
		 */
		void InitContinueLogin()
			{			
			// The popup text comes from the CONTINUE_LOGIN_COUNTER text; the bonus field is
			// cleared afterwards so the popup appears once.
			if(GameState.user.userContinueLoginBonuses!=null)
				{
					string strDate =string.Format( GetText("CONTINUE_LOGIN_COUNTER") );

					msgbox = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02").SetText(strDate);
					SpriteGroup.Add(msgbox);
					GameState.user.userContinueLoginBonuses = null;
				}
			else
				SetState(MyPageScene.STATE.ContinueLoginResult);
			}

		/*========================================
		 *  状態:連続ログイン結果              
		 */
		void UpdateContinueLogin()
			{
			if( CloseMessageIfOk() )
				SetState(MyPageScene.STATE.ContinueLoginResult);
			}

		/*========================================
		 *  状態:累計ログイン結果              
		 */
		void InitContinueLoginResult()
			{
			// Total-login bonuses are not cleared here, because InitTotalLogin reads the same
			// field next.
			if(GameState.user.userTotalLoginBonuses != null)
				{
					string strDate =string.Format( GetText("TOTAL_LOGIN_COUNTER") );

					msgbox = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02").SetText(strDate);
					SpriteGroup.Add( msgbox );
				}
			else
				SetState(MyPageScene.STATE.TotalLogin);
			}

		/*========================================
		 *  状態:累計ログイン結果              
		 */
		void UpdateContinueLoginResult()
			{
			if( CloseMessageIfOk() )
				SetState(MyPageScene.STATE.TotalLogin);
			}

		/*========================================
		 *  状態:累計ログイン結果              
		 */
		void InitTotalLogin()
			{			
			// Two presentations. Outside Japanese with an image name of at least two characters, a
			// full banner sprite is shown and msgbox is set to null to mark banner mode, with the
			// footer disabled. Otherwise an OK popup is paired with a LoginBonusPopup screen.
			if( GameState.user.userTotalLoginBonuses != null)
			{	
				Net.User.UserTotalLoginBonusesResponseDto totalLoginBonus = GameState.user.userTotalLoginBonuses;

				if( Engine.Environment.IsJapanese() == false && totalLoginBonus.imageName != null && 2 <= totalLoginBonus.imageName.Length)
				{
					msgbox = null;

					{
						string bannerName = totalLoginBonus.imageName.Trim();

						{
							SpriteGroup.AddSprite(bannerName, 0, 0).SetName("continueloginbonuses");
							InitGetTotalLoginCloseButton = SpriteGroup.AddSprite("common/button_cross", 0,0).SetName(SpriteMonthly).SetPosition(285,-205);
						}
					}

					FooterScreen.GetInstance().DisableAllButtons(); 

					FooterScreen.GetInstance().IsVisibleBelow                   = false;

					return;
				}
				
				{
					int num4 = GameState.user.userTotalLogins;

					// A total login count of 0 is shown as day 1.
					if(num4==0) num4 = 1;

					msgbox = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02").SetText("");			
					SpriteGroup.Add( msgbox );
					// Arguments in order: item id, amount, the item's master category,
					// userTotalLoginCount as the next-day value, the day count, and get_ = true
					// for a bonus already received.
					ShowLoginBonus(GameState.user.userTotalLoginBonuses.itemId, GameState.user.userTotalLoginBonuses.amount, MasterDataCache.Item(GameState.user.userTotalLoginBonuses.itemId).itemCategoryId, GameState.user.userTotalLoginCount, num4, true);
				}
			}
			else
				SetState(MyPageScene.STATE.NextTotalLogin);
			}

		/*========================================
		 *  状態:累計ログイン結果              
		 */
		void UpdateTotalLogin()
			{
				// A null msgbox means banner mode: a quick tap closes the banner when there is no
				// close button or the tap hits it. The footer is restored and the chain continues.
				// In popup mode, OK closes both the popup and the LoginBonusPopup screen.
				if (null == msgbox)
				{
					if(Engine.TouchManager.GetFirstTouch().IsQuickTap(36))
					{
						if(null == InitGetTotalLoginCloseButton || InitGetTotalLoginCloseButton.HitTouchPoint(true))
						{
							SpriteGroup.SearchAndRemove("continueloginbonuses");

							FooterScreen.GetInstance().EnableAllButtons(); 
				
							FooterScreen.GetInstance().IsVisibleBelow                   = true;

							SetState(MyPageScene.STATE.NextTotalLogin);

							return;
						}
					}
				}
				else
				{
					if ( CloseMessageIfOk() )
					{
						if ( loginBonusPopup != null )
						{
							loginBonusPopup.ExitScreen();
							loginBonusPopup = null;
						}
						SetState(MyPageScene.STATE.NextTotalLogin);
					}
				}
			}

		/*========================================
		 *  状態:累計ログイン結果              
		 */
		void InitNextTotalLogin()
			{
				// Only in the Japanese environment with a next-day bonus present: stores today's
				// date string in SaveCache.beforeLoginDay and shows the upcoming bonus with get_ =
				// false. Both the next and current total-login bonuses are then cleared.
				if (true == Engine.Environment.IsJapanese() && GameState.user.userNextTotalLoginBonuses != null)
				{					
					SaveCache.GetInstance().beforeLoginDay = DateTime.Now.Date.ToString();

					Net.User.UserTotalLoginBonusesResponseDto totalLoginBonus = GameState.user.userTotalLoginBonuses;
					int num4 = GameState.user.userTotalLogins;

					if( num4 == 0 )
					{
						num4 = 1;
					}

					msgbox = new PopupDialog( PopupDialog.DialogType.OK, "common/popupwindow_02" ).SetText( "" );
					SpriteGroup.Add( msgbox );

					ShowLoginBonus( GameState.user.userNextTotalLoginBonuses.itemId
						,GameState.user.userNextTotalLoginBonuses.amount
						,MasterDataCache.Item( GameState.user.userNextTotalLoginBonuses.itemId ).itemCategoryId
						,GameState.user.userNextTotalLoginCount
						,num4
						,false);
					GameState.user.userNextTotalLoginBonuses = null;
					GameState.user.userTotalLoginBonuses = null;
				}
				else
				{
					// When this popup is skipped, the chain goes to the monthly panel if that
					// feature constant is on, otherwise straight to Idle.
					if(CONST.マンスリーログインボーナス)
						SetState(MyPageScene.STATE.MONTHLY_LOGIN);
					else
						SetState(MyPageScene.STATE.Idle);
				}
			}
		
		/*========================================
		 *  状態:月間ログインボーナス取得後            
		 */
		void InitMonthly()
			{
				// When DEBUG.DebugFlagU is set, the three monthly bonus slots are filled with
				// fixed sample values before the panel is built.
				if(DEBUG.DebugFlagU)
				{
					GameState.user.userMonthlyLoginBonuses=new Net.User.UserTotalLoginBonusesResponseDto();
					{
						GameState.user.userMonthlyLoginBonuses.itemId	= 1;
						GameState.user.userMonthlyLoginBonuses.amount	= 10;
						GameState.user.userMonthlyLoginCount			= 23;
					}

					GameState.user.userNextMonthlyLoginBonuses=new Net.User.UserTotalLoginBonusesResponseDto();
					{
						GameState.user.userNextMonthlyLoginBonuses.itemId	= 102;
						GameState.user.userNextMonthlyLoginBonuses.amount	= 20;
						GameState.user.userNextMonthlyLoginCount			= 5;
					}

					GameState.user.userLastMonthlyLoginBonuses = new Net.User.UserTotalLoginBonusesResponseDto();
					{
						GameState.user.userLastMonthlyLoginBonuses.itemId	= 103;
						GameState.user.userLastMonthlyLoginBonuses.amount	= 1;
						GameState.user.userLastMonthlyLoginCount			= 25;
						GameState.user.userLastMonthlyLoginBonuses.lastText	= "A B C D E F G H I J K L N M O P Q R S T U V W X Y Z A B C D E F G H I J K L N M O P Q R";
					}
				}

				// Builds three slots: today's bonus, the next day's bonus and the last-day bonus.
				// A missing DTO leaves its slot's item id at 0.
				if (CONST.マンスリーログインボーナス == true
					&& GameState.user.userMonthlyLoginBonuses != null)
				{
					// ﾛｸﾞｲﾝﾎﾞｰﾅｽ
					int monthly0_itemID			= 0;
					int monthly0_amount			= 0;
					int monthly0_getloginCount	= 0;

					if( GameState.user.userMonthlyLoginBonuses != null )
					{
						monthly0_itemID			= GameState.user.userMonthlyLoginBonuses.itemId;
						monthly0_amount			= GameState.user.userMonthlyLoginBonuses.amount;
						monthly0_getloginCount	= GameState.user.userMonthlyLoginCount;
					}
				
					int monthly1_itemID			= 0;		// (翌日の)ﾛｸﾞｲﾝﾎﾞｰﾅｽ
					int monthly1_amount			= 0;

					if( GameState.user.userNextMonthlyLoginBonuses != null )
					{
						monthly1_itemID			 = GameState.user.userNextMonthlyLoginBonuses.itemId;
						monthly1_amount			 = GameState.user.userNextMonthlyLoginBonuses.amount;
					}

					int monthly2_itemID			= 0;		// ﾗｽﾄﾛｸﾞｲﾝﾎﾞｰﾅｽ
					int monthly2_amount			= 0;
					int monthly2_getloginCount	= 0;
					string monthly2_lastText	= string.Empty;


					if( GameState.user.userLastMonthlyLoginBonuses != null )
					{
						monthly2_itemID			= GameState.user.userLastMonthlyLoginBonuses.itemId;
						monthly2_amount			= GameState.user.userLastMonthlyLoginBonuses.amount;
						monthly2_getloginCount	= GameState.user.userLastMonthlyLoginCount;
						monthly2_lastText		= GameState.user.userLastMonthlyLoginBonuses.lastText;
					}

					// Item ids unknown to master data are reset to 0, and an id of 0 skips that
					// slot's sprites below.
					if( MasterDataCache.Item( monthly0_itemID ) == null ) monthly0_itemID = 0;
					if( MasterDataCache.Item( monthly1_itemID ) == null )	monthly1_itemID = 0;
					if( MasterDataCache.Item( monthly2_itemID ) == null )	monthly2_itemID = 0;

					// Dimmed backdrop and close cross; like every sprite of the panel, they carry
					// the SpriteMonthly name so LogicMonthly can remove them together.
					SpriteGroup.AddSprite("fullw", 0, 0).SetName(SpriteMonthly).SetSize(630,470).SetAlpha(0.75f);
					InitGetTotalLoginCloseButton = SpriteGroup.AddSprite("common/button_cross", 0,0).SetName(SpriteMonthly).SetPosition(285,-205);
					
					SpriteGroup.AddSprite( "loginbonus/monthly_title" , 0 , 0 ).SetName(SpriteMonthly).SetPosition( -40 , -202 );

					// 通常ﾛｸﾞｲﾝﾎﾞｰﾅｽの設定
					if( monthly0_itemID != 0 )
					{
						SpriteGroup.AddSprite(  "loginbonus/monthly_window_p00" , 0 , 0 ).SetName(SpriteMonthly).SetPosition(-155 , -80 );
						
						// Items of category 3 are placed 20 pixels higher than others (-94 instead
						// of -74), and the same 20-pixel offset is used for the next-day and
						// last-day slots.
						if( MasterDataCache.Item( monthly0_itemID ).itemCategoryId == 3 )
						{
							SpriteGroup.Add( GameState.GetItemSprite( monthly0_itemID , 0 , 0 , 0 , 0 ) ).Move(-243 , -94 ).SetName(SpriteMonthly);
						}
						else
						{
							SpriteGroup.Add( GameState.GetItemSprite( monthly0_itemID , 0 , 0 , 0 , 0 ) ).Move(-243 , -74 ).SetName(SpriteMonthly);
						}
							
						
						SpriteGroup.AddText(monthly0_getloginCount.ToString(),0 , 0 ).SetScale(1.0f).Move(-265 , -153 ).SetName(SpriteMonthly);
						SpriteGroup.AddText(
							GetItemCountString( monthly0_itemID , monthly0_amount )
						,0 , 0 ).SetScale(0.9f).Move(-120 , -70 ).SetName(SpriteMonthly);
						
						SpriteGroup.AddSprite( "loginbonus/monthly_font_congratulation" , 0 , 0).SetName(SpriteMonthly).SetPosition(-150 , -125 );
					}

					// 翌日ﾌﾟﾚｾﾞﾝﾄの設定
					if( monthly1_itemID != 0 )
					{
						SpriteGroup.AddSprite( "loginbonus/monthly_window_p01" , 0 , 0).SetName(SpriteMonthly).SetPosition( -155 , 130 );

						if( MasterDataCache.Item( monthly1_itemID ).itemCategoryId == 3 )
						{
							SpriteGroup.Add( GameState.GetItemSprite( monthly1_itemID , 0 , 0 , 0 , 0 ) ).Move(-243 , 115 ).SetName(SpriteMonthly);
						}
						else
						{
							SpriteGroup.Add( GameState.GetItemSprite( monthly1_itemID , 0 , 0 , 0 , 0 ) ).Move(-243 , 135 ).SetName(SpriteMonthly);							
						}
						SpriteGroup.AddText(
								GetItemCountString( monthly1_itemID , monthly1_amount )
						,0 , 0).SetScale(0.9f).Move(-120 , 135 ).SetName(SpriteMonthly);
					 }

					// 最終日ﾌﾟﾚｾﾞﾝﾄの設定
					if (monthly2_itemID != 0)
					{
						SpriteGroup.AddSprite( "loginbonus/monthly_window_g" , 0 , 0 ).SetName(SpriteMonthly).SetPosition(162 , 25 );

						if( MasterDataCache.Item( monthly2_itemID ).itemCategoryId == 3 )
						{
							SpriteGroup.Add( GameState.GetItemSprite( monthly2_itemID , 0 , 0 , 0 , 0 ) ).Move(155 , -100 ).SetName(SpriteMonthly).SetScale(1.5f);
						}
						else
						{
							SpriteGroup.Add( GameState.GetItemSprite( monthly2_itemID , 0 , 0 , 0 , 0 ) ).Move(155 , -80 ).SetName(SpriteMonthly).SetScale(1.5f);
						}
						
						SpriteGroup.AddText(
							GetItemCountString( monthly2_itemID , monthly2_amount )
						,0 , 0 ).SetScale(0.9f).Move(   160 , 15 ).SetName(SpriteMonthly);
						SpriteGroup.AddText(	PopupDialog.WrapText( monthly2_lastText , 12 ),0 , 0 ).SetScale(0.9f).Move(155 , 125 ).SetName(SpriteMonthly);

						// For category 3 the rarity comes from a scan of masterCharacterList for
						// entries with the same itemId, and the last match wins. One star is drawn
						// per rarity level, 20 pixels apart from the rare label: rarity 3 puts
						// stars at offsets 60, 80 and 100.
						if (MasterDataCache.Item( monthly2_itemID ).itemCategoryId == 3)
						{
							int monthlyKittyRarityId = 0;
							foreach (Net.Master.MasterCharacterResponseDto cd in MasterDataCache.data.masterCharacterList)
							{
								if (cd.itemId == monthly2_itemID) monthlyKittyRarityId = cd.rarityId;
							}

							if (monthlyKittyRarityId > 0)
							{
								Engine.Sprite star_c = SpriteGroup.AddSprite("kittybox/kittybox_detail_txt_rare",0 , 0).Move( 80 , 45 ).SetName(SpriteMonthly);

								for (int i = 0; i < monthlyKittyRarityId; i++)
								{
									SpriteGroup.AddSprite("kittybox/icon_star", 0, 0).Move(star_c).Move(60 + i * 20, 0).SetName(SpriteMonthly);
								}
							}
						}

						{
							// 数値描画
							int tens_ =  monthly2_getloginCount / 10; // 10 桁
							// Only two digit sprites are drawn: a count of 25 gives tens 2 and
							// units 5, so monthly_fontg_02 and monthly_fontg_05.
							int units_ = monthly2_getloginCount - tens_ * 10; // 1 桁

							SpriteGroup.AddSprite( "loginbonus/monthly_fontg_0" + (tens_) , 0 , 0 ).SetName(SpriteMonthly).SetPosition( 25 , -157 );
							SpriteGroup.AddSprite( "loginbonus/monthly_fontg_0" + (units_) , 0 , 0).SetName(SpriteMonthly).SetPosition( 47 , -157 );						
						}
					}
				
					// The next-day and last-day DTOs are kept; only the current monthly bonus is
					// cleared.
					GameState.user.userMonthlyLoginBonuses = null; // clientに残らないので削除処理

					// Moves this scene in front of the footer so the panel covers it; LogicMonthly
					// brings the footer back when the panel closes.
					Manager.BringToFront(this);
				}
				else
				{
					SetState(MyPageScene.STATE.Idle);
				}
			}

		/// <summary>
		/// Returns the item name, adding a second line with the count when the amount is not 1, for
		/// example "Name", a newline, then "x20". Category 3 items take their name from
		/// KittyJobItemID, others from the master item.
		/// </summary>
		private static string GetItemCountString( int ItemID , int ItemCount )
		{	

			if (MasterDataCache.Item(ItemID).itemCategoryId == 3)
			{
				if( ItemCount == 1 )
				{
					return MasterDataCache.KittyJobItemID(ItemID).name;
				}
				else
				{
					return MasterDataCache.KittyJobItemID(ItemID).name + System.Environment.NewLine  + "x" + ItemCount;
				}
			}
			else
			{
				if(1==ItemCount) return MasterDataCache.Item(ItemID).name;
				return MasterDataCache.Item(ItemID).name + System.Environment.NewLine  + "x" + ItemCount;
			}
		}

		/*========================================
		 *  状態:累計ログイン結果          
		 */
		void UpdateNextTotalLogin()
			{
				// Runs on the frame OK is pressed: closes the LoginBonusPopup screen, then chooses
				// the next state.
				if ( CloseMessageIfOk() )
				{
					if ( loginBonusPopup != null )
					{
						loginBonusPopup.ExitScreen();
						loginBonusPopup = null;
					}
					// The monthly bonus is cleared here only when MONTHLY_LOGIN is not entered.
					if(CONST.マンスリーログインボーナス)
						SetState(MyPageScene.STATE.MONTHLY_LOGIN);
					else
					{
						GameState.user.userMonthlyLoginBonuses = null;
						SetState(MyPageScene.STATE.Idle);
					}
	
				}
			}

		/*========================================
		 *  状態:月間ログインボーナス          
		 */
		void LogicMonthly()
			{
				// Closes the monthly panel on a quick tap on the close cross, restores the footer
				// to the front and removes every SpriteMonthly sprite before going to Idle.
				if(Engine.TouchManager.GetFirstTouch().IsQuickTap(36) && InitGetTotalLoginCloseButton.HitTouchPoint(true))
				{
					Manager.BringToFront(FooterScreen.GetInstance());
					SpriteGroup.SearchAndRemove(SpriteMonthly);
					
					SetState(MyPageScene.STATE.Idle);
				}
			}

		/*========================================
		 *  状態:ﾎﾞﾀﾝ準備
		 */
		void InitReady()
			{
			// Respawns kitties and creates the four header buttons on the footer. The room and
			// background buttons start hidden and are shown only in room mode.
			SpawnKitties();
			
			FooterScreen.GetInstance().SetBlackoutVisible(false);

			roomButton = FooterScreen.GetInstance().AddNamedSprite("header/header_button_room");
			roomButton.MoveToBottom().SetVisible(false).Move( 1 , -5);

			backgroundButton = FooterScreen.GetInstance().AddNamedSprite("header/header_button_background");
			// The background button sits to the right of the room button by its width plus 5
			// pixels.
			backgroundButton.Move( roomButton.W + 5 , 0).MoveToBottom().SetVisible(false).Move(2 , -5);

			roomModeButton = FooterScreen.GetInstance().AddNamedSprite("header/header_button_invisible_on");
			roomModeButton.MoveToRight().MoveToTop().Move(-5 , 0 );

			backButton = FooterScreen.GetInstance().AddNamedSprite("header/header_button_back");
			backButton.SetVisible(false).Move(Engine.Sprite.Anchor.TopLeft).Move(4,0).SetVisible(false);

			// Room mode is applied here because the header buttons it toggles only exist from this
			// point on.
			if(startInRoomMode)SetRoomMode(true);

			ShowHelp();
			// Clears any total-login bonus still held, so a later pass through the chain cannot
			// show it again.
			GameState.user.userTotalLoginBonuses = null;
			}

		/*========================================
		 *  状態:ﾍﾙﾌﾟの登場                     
		 */
		void ShowHelp()
			{
			// Help is offered only outside room mode. Each nested TryShowHelp is tried only when
			// the previous one returned false, so the first help that can be shown wins. After a
			// finished tutorial, the chain starts with TUTORIAL_LAST.
			if(statusPanel.Visible)
				{
				if(CONST.SkipTutorialFlag && tutorialFinished)//ﾁｭｰﾄﾘｱﾙ最後2回目(ﾍﾙﾌﾟ)
					{
					if(!FooterScreen.GetInstance().TryShowHelp(FooterScreen.HELPLIST.TUTORIAL_LAST,false,false,true))
					if(!FooterScreen.GetInstance().TryShowHelp(FooterScreen.HELPLIST.RoomDecoHelp1,false,false,true))
					if(!FooterScreen.GetInstance().TryShowHelp(FooterScreen.HELPLIST.TutorialEndHelp1,false,false,true))
					FooterScreen.GetInstance().TryShowHelp(FooterScreen.HELPLIST.FriendHelp1,false,false,true);
					}
				else
					{
					if(!FooterScreen.GetInstance().TryShowHelp(FooterScreen.HELPLIST.RoomDecoHelp1,false,false,true))//ﾘｽﾄ1
					if(!FooterScreen.GetInstance().TryShowHelp(FooterScreen.HELPLIST.TutorialEndHelp1,false,false,true))
					FooterScreen.GetInstance().TryShowHelp(FooterScreen.HELPLIST.FriendHelp1,false,false,true);
					}
				}
			}
		/*========================================
		 *  状態:色んなﾎﾞﾀﾝの処理
		 */
		void UpdateReady()
			{
				// Runs every master data validator on each frame this key check reports true.
				if(Engine.Utility2.IsKeyDown(67))
				{
					MasterDataCache.ValidateSupportSkills();
					MasterDataCache.ValidateStages();
					MasterDataCache.ValidateAreas();
					MasterDataCache.ValidateKeyItems();
					MasterDataCache.ValidateDecosegs();
					MasterDataCache.ValidateCharacters();
				}
			
			AnimateKittyParts();
			UpdateKitties();
			
			// ProcessPurchases runs only while purchaseChecked is false, which is on the first
			// Ready frame per process; if it returns true, a Yes/No restore prompt opens.
			if(purchaseChecked == false)
			if (ChargeManager.ProcessPurchases())
			{
				isRestorePromptOpen = true;
				msgbox = new PopupDialog(PopupDialog.DialogType.YesNo, "common/popupwindow_02").SetLocalizedText("PURCHASE_RESTORE_MYPAGE" );
				SpriteGroup.Add(msgbox);
			}
			purchaseChecked = true;
			// While the prompt is open, YES reloads MainGame through the loading screen and NO
			// only clears the flag; every branch returns, so no tap below is handled that frame.
			if (isRestorePromptOpen)
			{
				if (msgbox.IsButtonPressed(PopupDialog.Button.YES))
				{
					Screens.LoadingScreen.Load(Manager, true, null, new MainGame());
					return;
				}
				if (msgbox.IsButtonPressed(PopupDialog.Button.NO))
				{
					isRestorePromptOpen = false;
					return;
				}
				return;
			}
			else
			if(Engine.TouchManager.GetFirstTouch().IsQuickTap(36))//ﾀｯﾁ判定
				{
				// Notification icons take priority over the header buttons. Each one clears this
				// scene's sprites, exits the screen and opens its target: presents with mode 1,
				// friends with mode 1, visitors with mode 2. The header buttons are footer sprites
				// that ClearSprites does not touch, so they are hidden by hand.
				if(giftIcon!=null && giftIcon.visible)
					if(giftIcon.HitTouchPoint(true))
						{
						Engine.Sound.QueueSe(1);
						ClearSprites();
						ExitScreen();
						System.GC.Collect();
						Manager.AddScreen( new PresentBoxScreen(1) );
						
						if(roomModeButton!=null)roomModeButton.SetVisible(false);
						if(backButton!=null)backButton.SetVisible(false);
						if(backgroundButton!=null)backgroundButton.SetVisible(false);
						if(roomButton!=null)roomButton.SetVisible(false);
						
						if(roomModeButton!=null)roomModeButton.SetVisible(false);
						if(backButton!=null)backButton.SetVisible(false);
						if(backgroundButton!=null)backgroundButton.SetVisible(false);
						if(roomButton!=null)roomButton.SetVisible(false);
						return;
						}
				if(letterIcon!=null && letterIcon.visible)
				if(letterIcon.HitTouchPoint(true))
					{
					Engine.Sound.QueueSe(1);
					ClearSprites();
					ExitScreen();
					System.GC.Collect();
					Manager.AddScreen( new FriendListScreen(1) );
					
					if(roomModeButton!=null)roomModeButton.SetVisible(false);
					if(backButton!=null)backButton.SetVisible(false);
					if(backgroundButton!=null)backgroundButton.SetVisible(false);
					if(roomButton!=null)roomButton.SetVisible(false);
					
					if(roomModeButton!=null)roomModeButton.SetVisible(false);
					if(backButton!=null)backButton.SetVisible(false);
					if(backgroundButton!=null)backgroundButton.SetVisible(false);
					if(roomButton!=null)roomButton.SetVisible(false);
					return;
					}
				if(visitorIcon!=null && visitorIcon.visible)
				if(visitorIcon.HitTouchPoint(true))
					{
					Engine.Sound.QueueSe(1);
					ClearSprites();
					ExitScreen();
					System.GC.Collect();
					Manager.AddScreen( new FriendListScreen(2));
					
					if(roomModeButton!=null)roomModeButton.SetVisible(false);
					if(backButton!=null)backButton.SetVisible(false);
					if(backgroundButton!=null)backgroundButton.SetVisible(false);
					if(roomButton!=null)roomButton.SetVisible(false);
					return;
					}
				// The header buttons form one else-if chain: the room button opens SealBoxScene,
				// the background button opens WallpaperScene, the room-mode button enters room
				// mode with its help, and the back button leaves it. A footer touch with no popup
				// open also leaves room mode while the back button shows.
				if(roomButton.visible && roomButton.HitTouchPoint(true) )
					{
					Screens.LoadingScreen.Load( Manager , true , null , new SealBoxScene() );
					}
				else
				if(backgroundButton.visible && backgroundButton.HitTouchPoint(true) )
					{
					Screens.LoadingScreen.Load( Manager , true , null , new WallpaperScene(false) );
					}
				else
				if(roomModeButton.visible && roomModeButton.HitTouchPoint(true) )// ﾙｰﾑへ
					{
						SetRoomMode(true);FooterScreen.GetInstance().TryShowHelp(FooterScreen.HELPLIST.RoomDecoHelp2,false,true,true);
						
						Engine.TouchManager.ReleaseTouch();
					}
				else
				if(backButton.visible && backButton.HitTouchPoint(true) )// ﾎｰﾑへ
					{
					SetRoomMode(false);
					}					
				else
				if(FooterScreen.GetInstance().IsTouchBlocked()      && msgbox==null && backButton.visible) // ﾎｰﾑへ
					{
					SetRoomMode(false);
					}					
				}
			else
				{
				
				// Without a tap, a pending resume with no popup open leaves room mode if it is
				// active; otherwise MainGame is reloaded.
				if(Engine.MainGame.GetInstance().ResumePending )
					{
						if(msgbox==null)
						{
							if(backButton.visible)
							{
								SetRoomMode(false);
							}
							else
							{
								Screens.LoadingScreen.Load( Manager , true , null , new MainGame() );
							}
						}
					}
				}
			}

		/*========================================
		 *  状態:ﾙｰﾑ切り替え
		 */
		void SetRoomMode(bool b)
			{
			// Switches between home and room mode. Room mode hides the status panel, the footer
			// and all notification icons, and shows the room, background and back buttons. Leaving
			// it reverses this, restoring the icons from the cached flags. statusPanel.Visible is
			// what UnloadContent saves as the mode.
			if(b)
				{
				statusPanel.Visible = false;
				if(roomModeButton!=null) roomModeButton.SetVisible(false);
				if(backButton!=null) backButton.SetVisible(true);
					
				FooterScreen.GetInstance().SetFooterVisible(false);
				
				if(roomButton!=null) roomButton.SetVisible(true);
				if(backgroundButton!=null) backgroundButton.SetVisible(true);

				if(giftIcon!=null) giftIcon.SetVisible(false);
				if(giftButton!=null) giftButton.SetVisible(false);

				if(letterIcon!=null) letterIcon.SetVisible(false);
				if(friendsButton!=null) friendsButton.SetVisible(false);

				if(visitorIcon!=null) visitorIcon.SetVisible(false);
				if(visitorButton!=null) visitorButton.SetVisible(false);

				// In room mode the footer hint shows the room-mode text; leaving room mode picks a
				// new random comment instead.
				FooterScreen.GetInstance().SetHintFormatted( true , "MYPAGE_ROOMMODE_FOOTER_HINT" );
				}
			else
				{
				statusPanel.Visible = true;
				if(roomModeButton!=null) roomModeButton.SetVisible(true);
				if(backButton!=null) backButton.SetVisible(false);
					
				FooterScreen.GetInstance().SetFooterVisible(true);
				
				if(roomButton!=null) roomButton.SetVisible(false);
				if(backgroundButton!=null) backgroundButton.SetVisible(false);

				if(giftIcon!=null) giftIcon.SetVisible(hasUnreadMail);
				if(giftButton!=null) giftButton.SetVisible(hasUnreadMail);

				if(letterIcon!=null) letterIcon.SetVisible(hasFriendRequests);
				if(friendsButton!=null) friendsButton.SetVisible(hasFriendRequests);

				if(visitorIcon!=null) visitorIcon.SetVisible(hasVisitors);
				if(visitorButton!=null) visitorButton.SetVisible(hasVisitors);
				
				SetFooterComment();
				}
			}

		/*============================
		 *  状態  ：  ﾌﾟﾚｾﾞﾝﾄﾎﾞｯｸｽ
		 */
		void InitPresentBox()
			{
			// Clears this scene's sprites, including the notification icons, before showing the
			// present box, so UpdatePresentBox has to rebuild them.
			ClearSprites();
			presentBox = new PresentBoxScreen(0);
			Manager.AddScreen(presentBox);
			isPopupOpen = false;
			FooterScreen.GetInstance().SetTitleSprite("header/header_title_presentbox");
			}
		/*============================
		 *  状態  ：  ﾌﾟﾚｾﾞﾝﾄﾎﾞｯｸｽから戻って来た      
		 */
		void UpdatePresentBox()
			{
			// Once the present box is no longer active, rebuilds the panel and icons and goes to
			// Idle. InitIdle re-merges mail and re-evaluates the icons before Ready respawns the
			// kitties.
			if(!presentBox.IsPresentBoxActive)
				{
				presentBox	= null;
				System.GC.Collect();
				statusPanel = BuildStatusPanel();
				CreateNotificationIcons();
				
				SetState(MyPageScene.STATE.Idle);
				FooterScreen.GetInstance().SetTitleSprite("header/header_title_mypage");
				}
			}

		/*----------------------------
		* 
		* @brief ﾁｭｰﾄﾘｱﾙ
		* 
		*/
		void UpdateTutorial()
			{
			// Kitties animate during the tutorial as well.
			AnimateKittyParts();
			UpdateKitties();
			
			// While the tutorial popup is closing, it is closed and the connection retried instead
			// of stepping the script.
			if(Tutorial.IsPopupExiting())
				{
				Tutorial.ClosePopupMessage();
				Tutorial.RetryConnection();
				}
			else
				{
				Tutorial.Update();
				// The tutorial is complete when exec returns true and either the current command
				// is 10, or outside Japanese the tutorial id is 9. Both cases go to Intro, where
				// introShown is already true, so the reward chain follows. Other exec completions
				// leave the state unchanged.
				if(Tutorial.exec())//ﾁｭｰﾄﾘｱﾙ終了
					{
					if(Tutorial.GetNowCmd() == 10)//ﾁｭｰﾄﾘｱﾙ最後(2画面目)終了
						{
						tutorialFinished	= true;
						SetState(MyPageScene.STATE.Intro);
						return;
						}
					else
					if( Engine.Environment.IsJapanese() == false && GameState.user.userTutorialId == 9 )
						{
						tutorialFinished = true;
						SetState(MyPageScene.STATE.Intro);
						return;
						}
					}
				Tutorial.HasScript();
				Tutorial.HasPopup();
				}
			}

		/*----------------------------
		* 
		* @brief ﾀｯﾁ
		* 
		* @param	tl	-
		* @param	Count	- 
		*/
		public override void Touch(Engine.TouchPoint tl, int Count)
			{
			// Ignores the first three frames and any touch while isPopupOpen is set.
			if(FrameCount < 3) return;
			if(isPopupOpen) return;

			// After the post-tutorial help TUTORIAL_LAST has been seen, each quick tap tries the
			// next help, RoomDecoHelp1.
			if(tl.IsQuickTap(36) && CONST.SkipTutorialFlag && tutorialFinished && FooterScreen.GetInstance().isHelpVisited(FooterScreen.HELPLIST.TUTORIAL_LAST))//ﾁｭｰﾄﾘｱﾙ最後2回目(ﾍﾙﾌﾟ)
				{
					FooterScreen.GetInstance().TryShowHelp(FooterScreen.HELPLIST.RoomDecoHelp1,false,false,true);//ﾘｽﾄ2へ
				}
			}
	
		/*----------------------------
		* 
		* @brief 終了処理
		* 
		*/
		public override void OnFirstFrame()
			{
			base.OnFirstFrame();
			// Puts the footer in front once this scene draws its first frame.
			Manager.BringToFront(FooterScreen.CreateInstance(this));
			}

		/*----------------------------
		* 
		* @brief ｽﾌﾟﾗｲﾄ解放
		* 
		*/
		public override void OnWarmup()
			{
			// Each call passes one sprite path key with false. The prefixes this scene itself uses
			// (mypage/, common/, header/, loginbonus/, kittybox/) are not in the list.
			Engine.Sprite.ReleaseCached("anywhay/" , false);
			Engine.Sprite.ReleaseCached("areaimage/" , false);
			Engine.Sprite.ReleaseCached("data/" , false);
			Engine.Sprite.ReleaseCached("friends/" , false);
			Engine.Sprite.ReleaseCached("gasha/" , false);
			Engine.Sprite.ReleaseCached("gasya/" , false);
			Engine.Sprite.ReleaseCached("idsearch/" , false);
			Engine.Sprite.ReleaseCached("market/" , false);
			Engine.Sprite.ReleaseCached("other/" , false);
			Engine.Sprite.ReleaseCached("result/" , false);
			Engine.Sprite.ReleaseCached("stage/" , false);
			Engine.Sprite.ReleaseCached("startstage/" , false);
			Engine.Sprite.ReleaseCached("splash" , false);
			Engine.Sprite.ReleaseCached("seal/" , false);
			}
		
		/*============================
		 *  
		 *  ﾏｽﾀﾃﾞｰﾀﾁｪｯｸ
		 *  
		 */
		static void CheckMasterData()
			{
				if( MasterDataCache.data != null)
				{
				  var hash = MasterDataCache.data.masterDataHash;
				}
			}

		/*============================
		 *  
		 *  ﾀｲﾑﾎﾞｰﾅｽ出力
		 *  
		 */
		static void DumpTimeBonuses()
			{
			// Windows only. Flushes the log, then writes each time bonus's type, time range and
			// area id, followed by the matching area name, or a not-found line when no area id
			// matches. Several matches each get a line.
			if(Engine.Environment.os == Engine.Environment.OS.WINDOWS)
				{
				Engine.Log.Flush();
				foreach( var item in MasterDataCache.data.masterTimeBonusList)
					{
					Engine.Log.LogWarning("-------------------------------------------------------------------------");
					Engine.Log.LogWarning("item.bonusTypeId ="+item.bonusTypeId);
					Engine.Log.LogWarning("item.startTime ="+item.startTime);
					Engine.Log.LogWarning("item.endTime ="+item.endTime);
					Engine.Log.LogWarning("item.areaId ="+item.areaId);
					bool found = false;
					
					foreach(var area in MasterDataCache.data.masterAreaList )
						{
						if( area.id == item.areaId)
							{
							Engine.Log.LogWarning("該当エリア名 ="+area.name);
							found =true;
							}
						}
					if(!found)
						Engine.Log.LogWarning("該当エリアを発見出来ませんでした");
					Engine.Log.LogWarning("-------------------------------------------------------------------------");
					}
				}
			}




		/// <summary>
		/// Saved from the panel's visibility in UnloadContent and read by the next constructor with
		/// SealStateAuto. It starts as true, so the first scene opens in home mode.
		/// </summary>
		private static bool lastPanelVisible= true;


		/// <summary>
		/// Linear search by userMailId; a null list counts as not containing the mail.
		/// </summary>
		private static bool ContainsMail(int mailid , List<Net.Mail.MailResponseDto> ml)
			{
				if(ml == null) return false;
				for(int i=0;i<ml.Count;i++)
				{
					if(ml[i].userMailId == mailid) return true;
				}
					return false;
			}

		/*----------------------------
		 *
		 *	@brief	ﾈｺ配置
		 *	
		 */
		
		private void SpawnKitties()
			{
			// Drops the previous kitties by marking their sprites deleted and invisible. It then
			// collects up to 100 candidates in order: deck slots 1 to 4, favorite friends'
			// characters, and the user's favorite kitties. Duplicates are removed, the array is
			// shuffled, and at most ten kitties are spawned.
			MyPageKitty.isDragAnotherkitty=false;
			
			int r;
			for( r=0;r<walkingKitties.Count;r++ )
				{
				if(walkingKitties[r]!=null && walkingKitties[r].Spritekitty != null)
					{
					walkingKitties[r].Spritekitty.Delete=true;
					walkingKitties[r].Spritekitty.visible=false;
					}
				}
			walkingKitties.Clear();
			
			Net.User.UserCharacterResponseDto [] s = new Net.User.UserCharacterResponseDto[100];
			int cnt= 0;
			for( r = 0 ; r < s.Length ; r++ ) s[r] = null;

			for(r = 0; r < 4; r++)//ﾃﾞｯｷの4匹追加
				{
				// Empty deck slots return null and are skipped, so the deck adds 0 to 4
				// candidates.
				var c = GameState.GetDeckCharacter(r + 1);	
				if(c != null)
					{
					s[cnt] = c;
					cnt++;
					}
				}
			
			if(GameState.friend != null &&  GameState.friend.userFriendList != null)
			{
				List<Net.Friend.UserFriendListResponseDto> friends =GameState.friend.userFriendList;
	
				for(r=0 ; r < friends.Count ; r++)
					{
					if(cnt < s.Length)
					{
						// A favorite friend's character is wrapped in a new DTO holding only its
						// character id, parts id and id, which is all the spawn loop reads.
						var b = GameState.IsFriendFavorite( friends[r].friendUserId);
						if(b)
						{
							Net.User.UserCharacterResponseDto d = new Net.User.UserCharacterResponseDto();
							d.characterId			= friends[r].characterId;
							d.characterPartsId		= friends[r].characterPartsId;
							d.id					= friends[r].id;
							s[cnt] = d;
							cnt++;
						}
					}
				}
			}
			int x;
			for( x=0 ; x < GameState.GetCharacterCount() ; x++)
			{
				if(cnt < s.Length)
				{
					var b = GameState.IsKittyFavorite(GameState.Kitty(x).id);
					if(b)
					{
						s[cnt] = GameState.Kitty(x);
						cnt++;
					}
				}
			}
			
			// 【重複処理】 ﾌﾚﾝﾄﾞのｷﾃｨと重複するﾈｺを配列から外す
			for(int r1 = 0 ; r1 < s.Length ; r1 ++)
			{
				// Pairwise pass by id: the entry met first as r1 stays and later copies are
				// cleared. If indices 2 and 5 share an id, r1 = 2 clears index 5.
				for( int r2 = 0 ; r2 < s.Length ; r2 ++)
				{
					if( r1 != r2)
					{
						if(s[r1] != null && s[r2] != null)
						{
							if( s[r1].id == s[r2].id ) s[r2] = null;
						}
					}
				}
			}

			 
			
			
			// Fisher–Yates shuffle over all 100 slots, nulls included: each slot swaps with a
			// random slot at or below it. The order is random, but every candidate is kept.
			var gf = new Random();			//掻き交ぜる
			int rn = s.Length;
			while(rn > 1)
				{
				rn--;
				int z = gf.Next(rn + 1);
				var d = s[z];
				s[z]  = s[rn];
				s[rn] = d;
				}
			
			
			// Each kitty's parts get layer 0.10, 0.11, 0.12 and so on, and the sub-part adds
			// 0.001, so the sub-part draws just above its own part.
			float mm = 0.1f;
			int highcnt = 0;
			// cnt was counted before duplicates were removed, so it can exceed the kitties
			// actually spawned; it is capped at 10 and used only for row spacing.
			if(cnt > 10)cnt = 10;			//10匹以上は出さない
			for( r = 0; r < s.Length; r++)
				{

				if(s[r] != null)
					{
					// An exception for one candidate is swallowed, and the loop continues with the
					// next candidate.
					try
						{
						if(walkingKitties.Count >= 10)	break;
						kittyPartSprites[walkingKitties.Count] = GameState.GetItemSprite(s[r].characterPartsId , 0 , 0 , 0 , 0).SetLayer(mm);			//ｹﾞｰﾑのﾊﾟｰﾂ表示と同じ
						kittySubPartSprites[walkingKitties.Count] = GameState.GetItemSprite(s[r].characterPartsId , 9 , 20 , 0 , -20).SetLayer(mm + 0.001f);			//ｹﾞｰﾑのﾊﾟｰﾂ表示と同じ
						
						mm+=0.01f;
						
						SpriteGroup.Add( kittyPartSprites[walkingKitties.Count] );
						SpriteGroup.Add( kittySubPartSprites[walkingKitties.Count] );
						
						Engine.AnimatedSprite p = SpriteGroup.AddTexture( MasterDataCache.FindCharacter( s[r].characterId).imageName , null );
						// X is random between -300 and 300; Y is 55 plus 8 per row, so the rows
						// sit at 55, 63 and 71.
						p.Move(Engine.Utility.Random( -300 , 300 ), 55 + highcnt * 8);
						kittySprites.Add(p);
						kittyPartSprites[walkingKitties.Count].SetParent(p, -25, +45);
						kittyPartSprites[walkingKitties.Count].SetScale(  0.7f ,  0.7f);
						
						kittySubPartSprites[walkingKitties.Count].SetParent(p, -25, +45);
						kittySubPartSprites[walkingKitties.Count].SetScale(  0.7f ,  0.7f);
						
						// Holds the new sprite's animation for half a second's worth of frames
						// before anything else queued on it.
						Anime.Add(p , new Engine.Anime.AnimeWait(Engine.Utility.FPS(0.5)));

						MyPageKitty cat = new MyPageKitty();
						cat.Spritekitty=p;
						cat.Walk();
						walkingKitties.Add(cat);
						
						// Row stepping: with cnt 10, the step is 3. Kitty 1 is at row 0; the count
						// reaching 1 moves to row 1 for kitties 2 to 4, and the count reaching 4
						// moves to row 2 for the rest. With cnt 3 or less each kitty gets its own
						// row. With cnt 4 or 5 the step is 1, so the modulo never equals 1 and all
						// stay on row 0.
						int hosuu = cnt/3;
						if(hosuu==0)
							hosuu=hosuu+1;

						if(walkingKitties.Count % hosuu == 1 ||cnt <= 3 )
						{
							highcnt++;
							if(highcnt>2)
								highcnt=2;
						}
						}
					catch(Exception ex)
						{
						}
					}
				}
			}

		/*============================
		 *  
		 *  ﾈｺ更新
		 *  
		 */
		void UpdateKitties()
			{
			// Each kitty updates inside its own try block, so an exception from one kitty does not
			// stop the others.
			if(walkingKitties == null) return;
			for( int r = 0 ; r <walkingKitties. Count ; r++)
				{
				try
					{
					if(walkingKitties[r] != null)
						walkingKitties[r].Update();
					}
				catch(Exception ex)
					{
					}
				}
			}

		/*============================
		 *  
		 *  ﾒｰﾙﾎﾞｯｸｽ更新
		 *  
		 */
		void MergeMailbox()
			{
			// Merges server mail into the saved mailbox. Each server mail whose userMailId is not
			// saved yet is stamped with the regional time and inserted at the front, so later
			// server entries end up ahead of earlier ones. Any exception, including a null
			// GameState.mail, ends the merge silently.
			try
			{
				SaveCache a = SaveCache.GetInstance();
				if( a.mail == null) return;
				if( a.mail.mailList == null) return;
				int gcmailcnt = GameState.mail.mailList.Count;
				List<Net.Mail.MailResponseDto> xs  = a.mail.mailList;
				if(gcmailcnt > 0)
					{
					for(int r = 0 ; r < gcmailcnt ; r++)
						{
						if(!ContainsMail(GameState.mail.mailList[r].userMailId , xs))
							{
							GameState.mail.mailList[r].date = Engine.Utility.GetRegionalTime().ToString();
							xs.Insert(0 ,GameState.mail.mailList[r]);
							// Past 50 entries, the oldest (last) entry is removed only when its
							// status is 2. With 50 saved and one new mail, the list returns to 50
							// or stays at 51.
							if(xs.Count >50)
								{
								//50通を超えたら一番古いものを削除
								if(xs.ElementAt( xs.Count -1 ).status == 2)
									{
									xs.RemoveAt(xs.Count -1);
									}
								}
							}

						}
					}
				}
			catch(Exception ex)
				{
				}
			}

		/*============================
		 *  
		 *  ｷﾗﾝ処理
		 *  
		 */
		void AnimateKittyParts()
			{
			if(kittyPartSprites == null) return;
			for( int r = 0 ; r <kittyPartSprites. Length; r++)
				{
				try
					{
					if( kittyPartSprites[r] != null)
						{
						int hz = 4;
						// The phase is (FrameCount % 20) / 4, a value from 0 to 4, each held for 4
						// frames. FrameCount 13 gives 13 / 4 = 3, which squashes the part to 0.07
						// in height while the sub-part stays at 0.56.
						int mm = (FrameCount % (5*hz))/hz;
						if(mm==0)kittyPartSprites[r].SetScale(  0.7f , 0.70f);
						if(mm==1)kittyPartSprites[r].SetScale(  0.7f , 0.63f);
						if(mm==2)kittyPartSprites[r].SetScale(  0.7f , 0.35f);
						if(mm==3)kittyPartSprites[r].SetScale(  0.7f , 0.07f);
						if(mm==4)kittyPartSprites[r].SetScale(  0.7f , 0.49f);
						
						if(mm==0)kittySubPartSprites[r].SetScale(  0.7f , 0.70f);
						if(mm==1)kittySubPartSprites[r].SetScale(  0.7f , 0.63f);
						if(mm==2)kittySubPartSprites[r].SetScale(  0.7f , 0.56f);
						if(mm==3)kittySubPartSprites[r].SetScale(  0.7f , 0.56f);
						if(mm==4)kittySubPartSprites[r].SetScale(  0.7f , 0.63f);
						}
					}
				catch(Exception ex)
					{
					}
				}
			}



		/*----------------------------
		* 
		* @brief 描画
		* 
		* @param gameTime -
		* 
		*/

		public override void Draw(Microsoft.Xna.Framework.GameTime gameTime)
			{	
				// Nothing of this scene is drawn while the footer close button is visible.
				if(FooterScreen.GetInstance().IsCloseButtonVisible()) return;
				// The status panel, sprite group and popup are drawn in that order inside one
				// batch scope. The kitties are drawn after the scope with their own animation
				// calls, each guarded by its own try block.
				using(new Engine.SpriteBatchScope( Engine.SpriteBatchScope.DrawMode2.DEFAULT ))
				{
					//ﾙｰﾑ描画
					statusPanel.Draw( Manager.SpriteBatch );
					
					SpriteGroup.Draw(Manager.SpriteBatch);
					if(msgbox != null)
					{
						msgbox.Draw(Manager.SpriteBatch);
					}
				}
			
			if(walkingKitties!=null)
				{
				for(int r=0;r<walkingKitties.Count;r++)
					{
					try
						{
						if(walkingKitties[r]!=null)
							walkingKitties[r].DrawAnimation();
						}
					catch(Exception ex)
						{
						}
					}
				}
			}
		
		/*------------------------------------------------------------
		 *
		 *	部品処理
		 *	
		 *	
		 */
		void ClearSprites()
			{
			SpriteGroup.Clear();
			}

		void Noop()
			{
			}

		/// <summary>
		/// Only records the target; ChangeState applies it and runs its Init at the start of the
		/// next Update.
		/// </summary>
		void SetState(MyPageScene.STATE _stat)
			{
			nextState	= _stat;
			isStateChanged	= true;
			}

		/*============================
		 * 確認ｳｨﾝﾄﾞｳを出す
		 * 
		 */
		void ShowConfirmWindow(int id)
			{
			// Builds a window with an empty comment, an OK button named btn_ok and a delete button
			// named btn_del, layered upwards from 0.75 so the texts sit above their buttons.
			float h = 0.75f;
			const int i = 110;

			string	t	= string.Empty;

			confirmSprites[0]		= SpriteGroup.AddWindow("common/popupwindow_3" , 550,290).Move(0,-10).SetLayer(h );//背景
			confirmSprites[1]		= SpriteGroup.AddText(t , 0 , 0).MoveToTop().Move(0 , i + 12).SetLayer(h + 0.03f);//コメント

			confirmSprites[2]		= SpriteGroup.AddSprite("common/button_blank_blue_small" , 0 , 0).Move(-150 , 90).SetLayer(h + 0.06f).SetName("btn_ok");//OKボタン1
			confirmSprites[3]		= SpriteGroup.AddText(GetText("OK") , 0 , 0).Move(-150 , 90).SetLayer(h + 0.061f);

			confirmSprites[4]		= SpriteGroup.AddSprite("common/button_blank_red_small" , 0 , 0).Move(150 , 90).SetLayer(h + 0.06f).SetName("btn_del"); //削除ボタン2
			confirmSprites[5]		= SpriteGroup.AddText(GetText("DELETE") , 0 , 0).Move(150 , 90).SetLayer(h + 0.061f);

			isPopupOpen			= false;

			FooterScreen.GetInstance().SetBackButtonVisible( true );

			}

		/*============================
		 * 確認ｳｨﾝﾄﾞｳ消す
		 * 
		 */
		void HideConfirmWindow()
			{
			// Removes all six sprites that ShowConfirmWindow stored.
			for(var r = 0 ; r < confirmSprites.Length; r++)
			SpriteGroup.Remove(confirmSprites[r]);
			}



		/*============================
		 *  
		 *  報酬ｳｨﾝﾄﾞｳたち [item_id_=ｱｲﾃﾑID,amount_=ｱｲﾃﾑの数,next_day_=次のｱｲﾃﾑゲトまでの日数,catgry=ｶﾃｺﾞﾘ(ｷﾃｨ)の場合だけ必要][デフォで単発]
		 *  
		 */
		private void ShowLoginBonus(int item_id_ = 100,int amount_ = 1,int catgry = 3, int next_day_ = 999 , int day_ = 0 , bool get_ = false)
		{
			// Adds the bonus popup as its own screen; the defaults give item 100, amount 1,
			// category 3, next day 999, day 0 and not received.
			loginBonusPopup = new LoginBonusPopup(item_id_,amount_,catgry,next_day_,day_,get_);
			Manager.AddScreen(loginBonusPopup);
		}

		//私的メソッド
		private static string GetText(string str)
			{
			return GameState.TextProvider.GetText(str);
			}

		/// <summary>
		/// Ids below 100 index a table of localized format strings with an empty slot 0 and fill in
		/// the amount. Other ids use the master item name with "×" and the amount, for example
		/// "Name×3".
		/// </summary>
		private string GetItemLabel(int itemId , int characterId , int amount)
			{			
			string[] charaName = new string[] { "",GetText("ITEM_ID_1"),GetText("ITEM_ID_2"),GetText("ITEM_ID_3"),GetText("ITEM_ID_4"),GetText("ITEM_ID_5"),GetText("ITEM_ID_6"),GetText("ITEM_ID_7")};

			if(itemId < 100)
				return string.Format(charaName[itemId] , amount);
			else
				{
				Net.Master.MasterItemResponseDto item = MasterDataCache.Item(itemId);
				return item.name+"×"+amount;
				}
			}

		/*============================
		 * OKﾎﾞﾀﾝ処理
		 * 
		 */
		private bool CloseMessageIfOk()
			{
			// Returns true only on the frame OK is pressed: the popup is hidden, marked for
			// deletion and dropped, so the next state can open a new one. With no popup it returns
			// false.
			if(msgbox != null)
				if(msgbox.IsButtonPressed(PopupDialog.Button.OK))
					{
					msgbox.visible	= false;
					msgbox.Delete 	= true;
					msgbox			= null;
					return true;
					}
			return false;
			}

		/*============================
		 *  
		 *  終了
		 *  
		 */
		public override void UnloadContent()
			{
			// Saves the panel visibility for the next instance's SealStateAuto, then persists the
			// save cache. The header buttons are footer sprites that outlive this scene, so they
			// are deleted and dropped explicitly.
			base.UnloadContent();
			
			lastPanelVisible = statusPanel.Visible;

			SaveCache.Save();

			if(roomButton != null)
				{ 
				roomButton.Delete		= true;	
				roomButton.visible		= false;
				roomButton				= null;
				}

			if(backgroundButton != null)
				{ 
				backgroundButton.Delete		= true;
				backgroundButton.visible		= false;	
				backgroundButton				= null;
				}
			
			if(roomModeButton != null)
				{ 
				roomModeButton.Delete		= true;		
				roomModeButton.visible		= false;
				roomModeButton				= null;	
				}
			
			if(backButton != null)
				{ 
				backButton.Delete		= true;		
				backButton.visible		= false;
				backButton				= null;	
				}
			}					
		/*============================
		 *  
		 *  ﾌﾟﾚｾﾞﾝﾄｱｲｺﾝ
		 *  
		 */
		private void CreateNotificationIcons()
			{
			// Each button is placed at its icon and moved 50 pixels up. The gift and visitor pairs
			// start hidden, and InitIdle sets the real visibility.
			giftIcon	= SpriteGroup.AddSprite("mypage/mypage_icon_gift",120,120).SetLayer(0.9f).SetVisible(false);//ﾌﾟﾚｾﾞﾝﾄ
			giftButton	= SpriteGroup.AddSprite("mypage/mypage_button_gift",100,100).SetLayer(0.9f).Move(giftIcon).Move(0,-50).SetVisible(false);

			letterIcon	= SpriteGroup.AddSprite("mypage/mypage_icon_letter",-120,120).SetLayer(0.9f).SetVisible(showLetterIcon);//手紙
			friendsButton	= SpriteGroup.AddSprite("mypage/mypage_button_friends",-100,100).SetLayer(0.9f).Move(letterIcon).Move(0,-50).SetVisible(showLetterIcon);

			visitorIcon	= SpriteGroup.AddSprite("mypage/mypage_icon_visitor",0,120).SetLayer(0.9f).SetVisible(false);
			visitorButton	= SpriteGroup.AddSprite("mypage/mypage_button_visitor",-100,100).SetLayer(0.9f).Move(visitorIcon).Move(0,-50).SetVisible(false);
			}

		/*============================
		 *  
		 *  ﾏｲﾙｰﾑ
		 *  
		 */
		public static Engine.SpriteList BuildStatusPanel()
			{
			// Builds a standalone sprite list. It names the sprites that UpdateStaminaDisplay
			// later finds ("StaminaNumber", "StaminaTime", "StaminaBar"), and it also hides the
			// footer back button.
			Engine.SpriteList a = new Engine.SpriteList();
			var hp				= new Engine.Sprite[19];
 
			Net.Master.MasterRankResponseDto astatus	= GameState.GetUserMasterRank();
			Net.Master.MasterRankResponseDto nstatus	= GameState.GetUserMasterRankDetail();
			
			Net.User.UserRankResponseDto ustatus= GameState.user.userRank;
			// The experience still needed is the rank threshold minus current experience. The
			// gauge rate uses the same two values: 300 of 1200 gives 0.25.
			int nextexp					= astatus.experience - ustatus.experience; 
			float rate					= (float)ustatus.experience / (float)astatus.experience;
			int x						= 0;
			int y						= -140;

			// Stamina above the rank's maximum is clamped to that maximum before it is displayed.
			if( GameState.LastSyncSeconds >= GameState.GetUserMasterRank().maxAction) GameState.LastSyncSeconds = GameState.GetUserMasterRank().maxAction;
		//背景					 
			hp[0] = a.AddSprite("mypage/mypage_status_bg" , 0 , 0).Move(x , y).SetLayer(0.7f);//背景
		//ランク
			hp[2] = a.AddSprite("mypage/mypage_txt_rank" , 0 , 0).Move(x-245,y-23).SetLayer(0.71f).SetName("RankName");//ﾗﾝｸ
			hp[1] = a.AddFontText("limenum13" , astatus.rankNum.ToString() , 0 , 0).Move(x-180,y-13).SetLayer(0.71f).SetOrigin(Engine.Sprite.Anchor.MiddleLeft).SetName("Rank");
		//ｽﾀﾐﾅ
			hp[3] = a.AddSprite("mypage/mypage_txt_stamina" , 0 , 0).Move(x-50 , y-23).SetLayer(0.71f);//ｽﾀﾐﾅ
			hp[6] = a.AddFontText("limenum13" , "n     "+nextexp.ToString() , 0 , 0).Move(x-98 , y+28).SetLayer(0.71f).SetOrigin(Engine.Sprite.Anchor.MiddleRight);
			// Both numbers are right-aligned to three characters: 5 of 120 shows as "  5/120".
			hp[8] = a.AddFontText("skynum13" , string.Format("{0,3}/{1,3}", (int)GameState.LastSyncSeconds , GameState.GetUserMasterRank().maxAction) , 0 , 0).Move(x+142 , y-14).SetLayer(0.71f).SetOrigin(Engine.Sprite.Anchor.MiddleRight).SetName("StaminaNumber");
			hp[10] = a.AddFontText("skynum13" ,"a"+GameState.GetPlayTimeText() , 0 , 0).Move(x+142 , y + 28).SetLayer(0.71f).SetOrigin(Engine.Sprite.Anchor.MiddleRight).SetName("StaminaTime");

			// Money values use group separators from the format string, so 1234567 shows as
			// 1,234,567 under a culture that uses commas.
			hp[11] = a.AddFontText("skynum13" ,string.Format("{0:#,0}",
				MasterDataCache.ClampMoney(GameState.user.user.gameMoney)), 0, 0).Move(x+286, y-8).SetLayer(0.71f).SetOrigin(Engine.Sprite.Anchor.MiddleRight);
			hp[12] = a.AddFontText("skynum13" ,string.Format("{0:#,0}",
				GameState.user.user.chargeMoney) , 0 , 0).Move(x+286, y+30).SetLayer(0.71f).SetOrigin(Engine.Sprite.Anchor.MiddleRight);

			hp[13] = a.AddSprite("common/icon_apple" , 0 , 0).Move(x + 170, y-20).SetLayer( 0.73f);
			hp[14] = a.AddSprite("common/icon_gems" , 0 , 0).Move(x + 170, y+20).SetLayer( 0.73f);

		//バー
			hp[15] = a.AddSprite("mypage/mypage_rankgauge_frame"      , 0 , 0).SetScale(  0.8f , 1 ).Move(x - 278, y).SetOrigin(Engine.Sprite.Anchor.MiddleLeft).SetLayer( 0.73f).SetName("RankGaugeFlame");//ｸﾞﾗﾌﾊﾞｰ
			hp[16] = a.AddSprite("mypage/mypage_staminagauge_frame"   , 0 , 0).Move(x - 92, y).SetOrigin(Engine.Sprite.Anchor.MiddleLeft).SetLayer( 0.73f);//ｸﾞﾗﾌﾊﾞｰ
			
			// The recovery time is hidden once stamina is at its maximum.
			if( GameState.LastSyncSeconds >= GameState.GetUserMasterRank().maxAction) hp[10].SetVisible(false);						//ｽﾀﾐﾅ最大なら時間消す

			// Rank gauge width is 162 times the rate, clamped to 1..162: a rate of 0.25 gives
			// 40.5, drawn as 40 pixels.
			float w = (162) * rate;
			if(w<1)		w = 1;
			if(w>162)	w = 162;
			
			hp[17] = a.AddSprite("mypage/mypage_rankgauge_gauge"     , 0 , 0).Move(x-278+2, y).SetSize((int)w , 12).SetLayer( 0.72f).SetOrigin(Engine.Sprite.Anchor.MiddleLeft);//ｸﾞﾗﾌｹﾞｰｼﾞ
			hp[18] = a.AddSprite("mypage/mypage_staminagauge_gauge"  , 0 , 0).Move(x-92+4, y).SetLayer(0.72f).SetOrigin(Engine.Sprite.Anchor.MiddleLeft).SetName("StaminaBar");
			
			hp[17].SetName("RankBar");

			FooterScreen.GetInstance().SetBackButtonVisible(false);

			//ムービング
			hp[1].Move(-20,0);
			// These value labels and icons are all shifted 20 pixels left together.
			hp[6].Move(-20,0);
			hp[8].Move(-20,0);
			hp[10].Move(-20,0);
			hp[13].Move(-20,0);
			hp[14].Move(-20,0);
			
			// With CONST.SkipTutorialFlag, the second money value and the gem icon are hidden.
			if( CONST.SkipTutorialFlag)
				{
				hp[12].SetVisible(false);
				hp[14].SetVisible(false);
				}
				
			return a;
			}
		
		/*============================
		 *  
		 *  ｽﾀﾐﾅ表示更新
		 *  
		 */
		private static float lastStamina = int.MinValue;
		/// <summary>
		/// Redraws only when the stamina value differs from the static cache, which starts at
		/// int.MinValue, so the first call always redraws. If a named sprite is missing, it returns
		/// before caching and tries again on the next call.
		/// </summary>
		public static void UpdateStaminaDisplay(Engine.SpriteList panel)
			{
			if(panel == null) return;
			
			if(lastStamina != GameState.LastSyncSeconds)
				{
				Engine.Sprite a = panel.Search("StaminaNumber");
				Engine.Sprite b = panel.Search("StaminaTime");
				Engine.Sprite c = panel.Search("StaminaBar");
				if(a == null || b == null || c == null) return;
				
				lastStamina = GameState.LastSyncSeconds;
				((Engine.NumberLabel)a).SetText("skynum13" ,  string.Format("{0,3}/{1,3}", (int)GameState.LastSyncSeconds , GameState.GetUserMasterRank().maxAction));

				// At or above the maximum, stamina is clamped to it and the recovery time is
				// hidden; otherwise the time label is shown and refreshed.
				if(GameState.LastSyncSeconds >= GameState.GetUserMasterRank().maxAction)
					{
						{
						GameState.LastSyncSeconds = GameState.GetUserMasterRank().maxAction;
						b.SetVisible(false);
						}
					
					}
				else
					{
					b.SetVisible(true);
					((Engine.NumberLabel)b).SetText("skynum13" ,  "a" + GameState.GetPlayTimeText());
					}


				// The bar is 200 pixels at full stamina: 45 of 120 gives a rate of 0.375 and a
				// width of 75. At or above the maximum, the full 200 is used.
				float w = 200;	//100%の幅
				int  ii = (int)GameState.LastSyncSeconds;
				float rate = (float)((float)ii / (float)GameState.GetUserMasterRank().maxAction);
				if(rate>1)	rate = 1;
				
				float mm = (int)(w * rate);
				if(mm > w || GameState.LastSyncSeconds >= GameState.GetUserMasterRank().maxAction)
					{
					mm = w;					//200を超えたらﾘｾｯﾄ
					}
				
				c.SetSize((int)mm , 12);
				c.W = (int)mm;
				}			
			}
		}
	//------------------------------------------------------------------------
	}//end of namespace
