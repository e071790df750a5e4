/*
 * Runs the first-launch flow as a state machine driven by Update and Touch: a Wi-Fi check on
 * Android, an initial server check, terms agreement, login and player name registration, or entry
 * of a transfer ID and password. Each network step adds a LoadingScreen over this one and polls it
 * from Update until its state reaches 通信終了, then branches on the result code. All dialogs share
 * the sprites array and name their buttons so Touch can find them with SpriteGroup.Search. Errors
 * go through dlg_result, whose OK button runs a callback that usually restarts the failed step.
 * Most state changes pass through set_stat and take effect on the next Update.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

using Engine;

namespace App {
	/**
	 * 開始画面です。
     */
	internal class StartScreen : TouchScreen, IDisposable {
		
		/** ユニークエンドポイント */
		private LoadingScreen connection;
		
		/** ダイアログ */
		private PopupDialog dlg;
		
		/** ダイアログ */
		private PopupDialog messagebox;

		/** 状態 */
		public enum STAT : int {
			NONE,
			Agreement,
			AgreementRetry,
			UniqueCheck,
			NewGame,
			LoggingIn,
			NameInput,
			NameRegistering,
			/// <summary>
			/// NONE through NameRegistering are 0 to 7; this one is pinned to 9, so 8 has no member
			/// and Inheriting, Inviting, Dialog and PolicyView become 10, 11, 12 and 13.
			/// </summary>
			InheritIdInput = 9,
			Inheriting,
			Inviting,
			Dialog,
			PolicyView,
		}

		/** 状態 */
		private StartScreen.STAT stat;

		/** 状態 */
		private bool  statChanged;

		/** 状態 */
		private StartScreen.STAT nextStat;


		/// <summary>
		/// Set by dlg_result or namereg_start; the next Update that applies no state change builds
		/// the popup from dialogMessage and clears this flag.
		/// </summary>
		private bool  dialogRequested;
		private string dialogMessage;
		/// <summary>
		/// Run from Touch when OK is pressed on the popup while the state is Dialog; null means OK
		/// only closes it.
		/// </summary>
		private Callback dialogCallback;
		
		/// <summary>
		/// Shared slots for whichever dialog is on screen; each show method fills slots from 0, and
		/// the remove methods pass all 20 to SpriteGroup.Remove.
		/// </summary>
		private readonly Engine.Sprite[] sprites = new Engine.Sprite[20];

		int zoku;
		string sName;
		string str_id;
		string str_pass;

		private Engine.Sprite policyWindow;
		private Engine.Sprite policyCloseButton;

		public StartScreen () {
			
			// The constructor queues no change; LoadContent then calls Init, which sets the real
			// first state.
			this.stat = STAT.UniqueCheck;
			this.statChanged   = false;
			
		}
		
		
		/** 初期化 */
		public override void LoadContent () {
			
			base.LoadContent();
			
			this.Init();
		}
		
		/** 初期化 */
		private void Init () {
			
			// On Android the SIM and Wi-Fi check comes first; other platforms go straight to the
			// server check.
			if (Engine.Environment.os == (Engine.Environment.OS.ANDROID)) {
				
				wificheck_start();
				
			} else {
				
				unique_start();
				
			}
		}
		

		/** 更新 */
		public override void Update (GameTime	gameTime,
				  bool       otherScreenHasFocus,	bool       coveredByOtherScreen)
		{
			base.Update( gameTime, otherScreenHasFocus, false );
			
			// 新状態
			if ( this.statChanged  ) {
				// A queued state is applied here and nothing else runs this call. After
				// dlg_result, the switch to Dialog therefore happens on one Update and the popup
				// is built on the next. Returning to NONE redraws the top menu.
				this.statChanged = false;
				this.stat =  this.nextStat;
				
				// 何か出力する
				if (this.stat == STAT.NONE) {
					
					this.top_dlg_show();
					
				}
			} else {
				
				// 表示する
				if ( this.dialogRequested  ) {
					// The popup added to SpriteGroup is built here from dialogMessage and replaces
					// the one dlg_result assigned to dlg.
					this.dlg = new PopupDialog (PopupDialog.DialogType.OK, "common/popupwindow_02");
					this.dlg.SetText(dialogMessage);
					SpriteGroup.Add(this.dlg);
					
					this.dialogRequested = false;
				}
				
				// Only states that wait on a LoadingScreen do work here; the rest are advanced by
				// Touch.
				switch (this.stat) {
				
				case STAT.NONE:
					
					break;
				
				case STAT.Agreement:
					
					break;
				
				case STAT.AgreementRetry:
					
					break;
				
				case STAT.UniqueCheck:
					
					this.unique_update();
					break;
				
				case STAT.NewGame:
					
					break;
				
				case STAT.LoggingIn:
					
					this.login_update();
					break;
				
				case STAT.NameInput:
					
					break;
				
				case STAT.NameRegistering:
					
					this.namereg_con_update();
					break;
				
				case STAT.InheritIdInput:
					
					break;
				
				case STAT.Inheriting:
					
					this.hikitsugi_update();
					break;
				
				case STAT.Inviting:
					
					this.invite_update();
					break;
				
				
				case STAT.Dialog:
					
					break;
				case STAT.PolicyView:
					break;
				}

			}
		}
		
		/** タップ*/
		public override void Touch( TouchPoint tl, int Count) {
			
			float pX = tl.GetX();
			float pY = tl.GetY();
			
			if (tl.IsReleased()) {
				
				// While the FIRST_RUN message box is up on the top menu, a release only hides it
				// and reaches no button.
				if (this.messagebox != null && this.messagebox.IsMessageKey("FIRST_RUN") && this.stat == STAT.NONE) {
					messagebox.SetVisible(false);
					return;
				}

				if (this.stat != STAT.NONE)
				{
					if (this.stat == STAT.Agreement) {
						Engine.Sprite sp = SpriteGroup.Search( "button_agree" );
						
						if (sp != null && sp.Hit(tl, true))
						{
							// In Agreement the OK button does nothing until Wi-Fi is turned on;
							// then the prompt is cleared and the server check starts.
							if (Engine.Environment.IsWifiEnabled())
							{
								previous_remove();
								this.unique_start();
								return;
							}
						}
					}
					else if(this.stat == STAT.AgreementRetry)
					{
						// Same button as Agreement, without the Wi-Fi condition.
						Engine.Sprite sp = SpriteGroup.Search("button_agree");
						
						if (sp != null && sp.Hit(tl, true))
						{
							previous_remove();
							this.unique_start();
							return;
						}
					}
					else if (this.stat == STAT.NewGame) {
						Engine.Sprite sp = SpriteGroup.Search( "button_agree" );
						
						if (sp != null && sp.Hit(tl, true))
						{
							previous_remove();
							this.login_start();
							return;
						}
						
						sp = SpriteGroup.Search("view_policy");
						
						if (sp != null && sp.Hit(tl, true))
						{
							// The agreement sprites are not removed, so they are still there when
							// PolicyView hands back to NewGame.
							this.policy_view_start();
							this.set_stat(STAT.PolicyView);
							return;
						}
					}
					else if (this.stat == STAT.PolicyView) {
					}
					else if (this.stat == STAT.InheritIdInput)
					{
						Engine.Sprite sp = SpriteGroup.Search("inh_id_input");
						
						if (sp != null && sp.Hit(tl, true))
						{
							// The typed ID and password are read into fields before
							// hikitsugi_start builds the request from them.
							this.hikitsugi_dlg_end();
							this.hikitsugi_start();
							return;
						}
						else
						{
							sp = SpriteGroup.Search("inh_id_return");
							
							if (sp != null && sp.Hit(tl, true))
							{
								this.hikitsugi_dlg_end();
								
								// Back returns to the top menu, which Update redraws when it
								// applies NONE.
								this.set_stat(STAT.NONE);
								return;
							}
						}
					}
					else if (this.stat == STAT.NameInput)
					{
						Engine.Sprite sp = SpriteGroup.Search("name_input");
						
						if (sp != null && sp.Hit(tl, true))
						{
							this.namereg_start();
							return;
						}
					}
				}
				else
				{
					// The top menu: "start" begins a new game, "inh_id_input" opens the transfer
					// code entry.
					Engine.Sprite sp = SpriteGroup.Search("start");
					
					if (sp != null && sp.Hit(tl, true))
					{
						this.top_dlg_remove();
						this.start_newgame();
						return;
					}
					
					sp = SpriteGroup.Search("inh_id_input");
					
					if (sp != null && sp.Hit(tl, true))
					{
						this.top_dlg_remove();
						this.hikitsugi_dlg_start();
						return;
					}
				}

				
				// ダイアログ
				if ( this.dlg != null ) {
					
					// Once dlg exists, a release is consumed by it even when OK was not hit. The
					// callback runs only in the Dialog state, for example retrying unique_start
					// after a failed server check.
					if ( dlg.IsButtonPressed( PopupDialog.Button.OK ) ) {
						SpriteGroup.Remove( dlg );
						this.dlg = null;
						
						if ( this.stat == STAT.Dialog ) {
							this.dialogCallback();
						}
					}
					return;
				}
				
			}
			
			// Any touch that reaches this point while the policy is shown and the web view reports
			// open hides the view, removes its sprites and returns to the agreement state.
			if (this.stat == STAT.PolicyView)
			{
				if (WebViewBridge.IsOpen) {
					
					policy_view_delete();
					this.set_stat(STAT.NewGame);
					
				}
			}
			
		}
		
		/** 描画 */
		public override void Draw( Microsoft.Xna.Framework.GameTime gameTime ) {

			using( new Engine.SpriteBatchScope(Engine.SpriteBatchScope.DrawMode2.DEFAULT) ) {
				SpriteGroup.Draw( Manager.SpriteBatch );

				if (this.messagebox != null)
				{
					messagebox.Draw(Manager.SpriteBatch);
				}
			}
		}
		
		
		private void start_newgame() {

			// Sets stat directly instead of through set_stat, so NewGame is active on the same
			// call that shows the agreement dialog.
			this.stat = STAT.NewGame;
			this.policy_agree_show();
        }
		
		
		private void start_reboot() {
			
			this.stat = STAT.NONE;
			
			// Replaces this flow with a fresh SplashScreen; used as the OK callback after a
			// transfer or invitation succeeds.
			Screens.LoadingScreen.Load( Manager, true, null, new Screens.GameScreen[]{
			     new SplashScreen()
			});
		}
		
		/* wifi判定 */
		private void wificheck_start()
		{
			// A non-empty SIM identifier or enabled Wi-Fi lets the flow go straight to the server
			// check; otherwise the device ID is cleared and a prompt asks for Wi-Fi.
			if (Engine.Environment.DeviceID.iccid != null && Engine.Environment.DeviceID.iccid.Length > 0) {
				
				simagree_start();
				return;
			}
			
			if (Engine.Environment.IsWifiEnabled()) {
				simagree_start();
				return;
			}
			Engine.Environment.DeviceID = null;
			
			float zoom = 0.75f;
			int y = 0;
			
			sprites[0] = SpriteGroup.AddWindow( "common/popupwindow_02",   380, 284).Move( 0, y).SetLayer(zoom);
			sprites[3] = SpriteGroup.AddText(GameState.TextProvider.GetText("WIFI_ON"), 0 ,0).Move(-2,y - 10 - 25).SetScale(0.8f).SetLayer(zoom + 0.001f);
			// Named button_agree so the Agreement branch of Touch finds it.
			sprites[4] = SpriteGroup.AddSprite( "common/button_ok", 0, 0).SetName("button_agree").Move( 0,  y + 90 + 15).SetLayer(zoom + 0.002f).SetButton(true);
			
			this.set_stat(STAT.Agreement);
		}
		
		private void simagree_start()
		{
			this.unique_start();
		}
		
		/** ユニークにアクセスします */
		private void unique_start () {
			
			// unique_update polls this LoadingScreen on each Update while the state is
			// UniqueCheck.
			this.connection = new LoadingScreen( new InitialSetupRequest(true), null, false );
			
			Manager.AddScreen( this.connection );
			
			this.set_stat(STAT.UniqueCheck);
		}
		
		private void unique_update () {

			if ( this.connection.GetState() == ApiRequestBase.状態.通信終了 ) {
				
				string code = this.connection.GetResultCode();
				string msg = this.connection.GetErrorMessage();
				
				// Result 0 goes to terms agreement, 4 hands off to RestorePurchaseScene, and
				// anything else shows the server message with unique_start as the retry. Every
				// branch exits and clears the connection so that a retry can create a new one.
				if (code.Equals("0")) {
					
					this.connection.ExitScreen();
					this.connection = null;
					
					this.stat = STAT.NewGame;

					this.policy_agree_show();
					
					return;
				}else if (code.Equals("4")) {
					
					this.connection.ExitScreen();
					this.connection = null;
					
					Screens.LoadingScreen.Load( Manager, true, null, new Screens.GameScreen[]{
					     new RestorePurchaseScene()
					});
					
					return;
				}else {
					this.connection.ExitScreen();
					this.connection = null;
					
					dlg_result(msg, this.unique_start);
				}
			}
		}


		/// <summary>
		/// The pink label is the tappable view_policy link and button_agree accepts. Japanese text
		/// puts parts 1 and 2 on one line above part 3; other languages stack part 4, part 3 and
		/// then the link.
		/// </summary>
		private void policy_agree_show()
		{
			float zoom = 0.75f;
			int y = 0;

			sprites[0] = SpriteGroup.AddWindow( "common/popupwindow_02",   360, 254).Move( 0, y).SetLayer(zoom);
			
			if (Engine.Environment.IsJapanese())
			{
				sprites[1] = Engine.TextLabel.Create(GameState.TextProvider.GetText("POLICY_AGREE_PART1"), 0, 0);
				((Engine.TextLabel)sprites[1]).SetColor(Microsoft.Xna.Framework.Color.Pink);
				
				SpriteGroup.Add(sprites[1]).SetScale(0.8f).SetLayer(zoom + 0.002f).Move(-52,y -(35)).SetName("view_policy").SetButton(true);
				sprites[2] = SpriteGroup.AddText(GameState.TextProvider.GetText("POLICY_AGREE_PART2"), 0 ,0).Move(36,y - 35).SetScale(0.8f).SetLayer(zoom + 0.001f);
				sprites[3] = SpriteGroup.AddText(GameState.TextProvider.GetText("POLICY_AGREE_PART3"), 0 ,0).Move(-2,y - 10).SetScale(0.8f).SetLayer(zoom + 0.001f);
			}
			else
			{
				sprites[1] = Engine.TextLabel.Create(GameState.TextProvider.GetText("POLICY_AGREE_PART5"), 0 ,0);
				((Engine.TextLabel)sprites[1]).SetColor(Microsoft.Xna.Framework.Color.Pink);
				SpriteGroup.Add(sprites[1]).SetScale(0.8f).SetLayer(zoom + 0.002f).Move(0, y - 35 + 55).SetName("view_policy").SetButton(true);
				sprites[2] = SpriteGroup.AddText(GameState.TextProvider.GetText("POLICY_AGREE_PART4"), 0 ,0).Move(0,y - 50).SetScale(0.8f).SetLayer(zoom + 0.001f);
				sprites[3] = SpriteGroup.AddText(GameState.TextProvider.GetText("POLICY_AGREE_PART3"), 0 ,0).Move(0,y - 20).SetScale(0.8f).SetLayer(zoom + 0.001f);
			}
			sprites[4] = SpriteGroup.AddSprite( "common/button_agree", 0, 0).SetName("button_agree").Move( 0,  y + 90).SetLayer(zoom + 0.002f).SetButton(true);
		}
		
		
		/// <summary>
		/// Unlike top_dlg_remove, this also nulls each slot.
		/// </summary>
		private void previous_remove()
		{
			for (int i = 0; i < sprites.Length; ++i)
			{
				SpriteGroup.Remove(sprites[i]);
				sprites[i] = null;
			}
		}
		
		private void policy_view_start()
		{
			ApiRequestBase.ConfigureServer(false);
			
			if ((Engine.Environment.os == Engine.Environment.OS.IPHONE))
			{
				// osType is 2 on iPhone and 1 elsewhere, the same mapping hikitsugi_start sends as
				// its type.
				WebViewBridge.OpenWebView(0, WebViewBridge.WebViewPosition.FULL, CONST.TermsUrl + "?osType=" + 2, null, true );
			}
			else
			{
				WebViewBridge.OpenWebView(0, WebViewBridge.WebViewPosition.FULL, CONST.TermsUrl + "?osType=" + 1, null, true );
			}
			
			// The window is 80% of the screen in each direction and the cross is offset by half
			// that size. Example: width 960 and height 640 give a 768 by 512 window with the cross
			// at (384, -256).
			policyWindow = SpriteGroup.AddSprite("common/popupwindow_05", 0, 0).SetSize((int)(ScreenInfo.GetAdjustedWidth() * 0.8f), (int)(ScreenInfo.BaseHeight * 0.8f));
			policyCloseButton = SpriteGroup.AddSprite("common/button_cross", 0, 0).Move((int)(ScreenInfo.GetAdjustedWidth() / 2 * 0.8), (int)(-ScreenInfo.BaseHeight / 2 * 0.8));
		}
		
		private void policy_view_delete()
		{
			
			WebViewBridge.HideWebView(0);
			
			SpriteGroup.Remove(sprites[19]);
			SpriteGroup.Remove(policyWindow);
			SpriteGroup.Remove(policyCloseButton);
		}
		
		
		/** ログイン情報を取得<br>
		 *  重複チェック
		 *  */
		private void login_start () {
			
			// login_update polls this while the state is LoggingIn.
			this.connection = new LoadingScreen( new StartupLoadTask(false), null, false );
			
			Manager.AddScreen( this.connection );
			
			this.set_stat(STAT.LoggingIn);
		}
		
		private void login_update () {
			
			if ( this.connection.GetState() == ApiRequestBase.状態.通信終了 ) {
				
				String _code = this.connection.GetResultCode();
				String _msg = this.connection.GetErrorMessage();
				
				this.connection.ExitScreen();
				this.connection     = null;
				
				// OK
				if (_code.Equals("0")) {
					
					// Success opens name entry; a failure shows the message and retries
					// login_start from OK.
					this.name_input_start();
					
				}
				// NG

				else {
					dlg_result(_msg, this.login_start);
				}
			}
		}

		/** 名前を入力 */
		private void name_input_start () {
			
			this.name_input_show();
			this.set_stat(STAT.NameInput);
		}

		/** 名前を決める */
		private void namereg_start () {
			
			this.name_input_end();
			
			// Example: an empty name has width 0, and a name of width 17 exceeds the limit; both
			// show INPUT_NAME3 and return to name entry from the OK callback.
			if  (Utility.GetDisplayWidth(this.sName ) < 1 || Utility.GetDisplayWidth(this.sName ) > 16 ) { //半角16文字なのがわからんアホはおらんやろ
				
				this.dialogRequested = true;
				this.dialogMessage = GameState.TextProvider.GetText("INPUT_NAME3");
				this.dialogCallback = this.name_input_start;
				this.set_stat(STAT.Dialog);
				
			} else {
				
				
				// A valid name is sent with UserNameChange, and namereg_con_update waits for the
				// result.
				this.connection = new LoadingScreen( new UserNameChange( this.sName ), null, false );
				
				Manager.AddScreen( this.connection );
				
				this.set_stat(STAT.NameRegistering);
			}
		}
		
		private void namereg_con_update () {

			if ( this.connection.GetState() == ApiRequestBase.状態.通信終了 ) {
				
				String _code = this.connection.GetResultCode();
				String _msg = this.connection.GetErrorMessage();
				
				this.connection.ExitScreen();
				this.connection     = null;
				
				// OK
				if (_code.Equals("0")) {
				
					// Result 0 moves on to OpeningScreen2. Result 2 shows the INVALID_WORD text
					// instead of the server message, and every failure returns to name entry.
					Screens.LoadingScreen.Load( Manager, true, null, new Screens.GameScreen[]{
					     new OpeningScreen2()
					});
				}
				else if (_code.Equals("2"))
				{
					dlg_result(GameState.TextProvider.GetText("INVALID_WORD"), this.name_input_start);
				}
				// NG
				else {
					dlg_result(_msg, this.name_input_start);
				}

			}
		}

		private void top_start()
		{
			this.top_dlg_show();
			this.set_stat(STAT.NONE);
		}
		
		/** 引継ぎ用のダイアログを出現させます */
		private void hikitsugi_dlg_start () {

			this.hikitsugi_dlg_show();
			this.set_stat(STAT.InheritIdInput);
		}
		
		/** 引継ぎ開始 */
		private void hikitsugi_start () {
			
			int type;
			// The platform type is 2 for iPhone and 1 otherwise.
			if ( Engine.Environment.os == Engine.Environment.OS.IPHONE ) {	type = 2; }
			else {												type = 1; }
			
			// The password is passed before the ID.
			this.connection = new LoadingScreen( new InheritResultTask(this.str_pass, this.str_id, type), null, false );
			
			Manager.AddScreen( this.connection );
			
			this.set_stat(STAT.Inheriting);
		}
		
		/** 引継ぎ返答 */
		private void hikitsugi_update () {
			
			if ( this.connection.GetState() == ApiRequestBase.状態.通信終了 ) {
				
				String _code = this.connection.GetResultCode();
				String _msg = this.connection.GetErrorMessage();
				
				this.connection.ExitScreen();
				this.connection     = null;

				if (_code.Equals("0")) {
					
					// The transfer result is applied before the dialog, whose OK restarts from
					// SplashScreen.
					InheritResultTask.ApplyResult();
					
					dlg_result("認証に成功しました。本来ならば再起動します\nCode="+_code, this.start_reboot);
					
				} else {
					// On failure the ID entry dialog opens again after the message.
					dlg_result(_msg, this.hikitsugi_dlg_start);
				}
			}
		}
		
		/** 招待開始 */
		private void invite_start () {
			
			this.connection = new LoadingScreen( new InvitationRegistrationTask(), null, false );
			
			Manager.AddScreen( this.connection );
			
			this.set_stat(STAT.Inviting);
		}
		
		/** 招待返答 */
		private void invite_update () {
			
			if ( this.connection.GetState() == ApiRequestBase.状態.通信終了 ) {
				
				String _code = this.connection.GetResultCode();
				String _msg = this.connection.GetErrorMessage();
				
				this.connection.ExitScreen();
				this.connection     = null;

				if (_code.Equals("0")) {
					
					// A successful invitation also applies InheritResultTask's result and
					// restarts; a failure returns to the top menu.
					InheritResultTask.ApplyResult();
					
					dlg_result("認証に成功しました。作成中\nCode="+_code, this.start_reboot);
					
				} else {
					dlg_result(_msg, this.top_start);
				}
			}
		}



		/** 状態を設定する */
		private void set_stat(STAT _stat)
		{
			
			// Deferred: Update applies nextStat at the start of its next call. Two calls before
			// then keep only the later state.
			this.nextStat = _stat;
			this.statChanged    = true;
			
		}

		/** ダイアログ結果
		 * @param msg 表示する文章
		 * @param method OKの時にすること
		 */
		private void dlg_result(string msg, Callback method = null)
		{

			this.dialogMessage      = msg;
			this.dlg         = new PopupDialog( PopupDialog.DialogType.OK, "common/popupwindow_02" );
			this.dlg.SetLayer(10f);
			
			this.dialogRequested      = true;
			// Without a method the callback is set to null, so an earlier dialog's callback cannot
			// run from this OK.
			if (method != null) {
				this.dialogCallback    = new Callback(method);
			} else {
				this.dialogCallback    = null;
			}
			
			this.set_stat(STAT.Dialog);
		}

		
		
		//トップ画面
		private void top_dlg_show()
		{
			float zoom = 0.75f;
			int y = -40;
			
			// The start button sits in slot 2 and inh_id_input in slot 4, both found by Touch in
			// the NONE state. The transfer dialog's OK button reuses the name inh_id_input, so
			// Touch tells the two apart by state.
			sprites[0] = SpriteGroup.AddWindow( "common/popupwindow_3",   360, 254).Move( 0, y).SetLayer(zoom);
			sprites[1] = SpriteGroup.AddText(GameState.TextProvider.GetText("PLAY_START_MESSAGE"), 0, 0).Move(0,  y - 80).SetScale(0.7f).SetLayer(zoom + 0.001f);
			sprites[2] = SpriteGroup.AddSprite( "common/button_start", 0, 0).SetName("start").Move( 0,  y - 40).SetLayer(zoom + 0.002f);
			sprites[3] = SpriteGroup.AddText(GameState.TextProvider.GetText("INHERITING_ID"), 0, 0).Move(0,  y + 20).SetScale(0.7f).SetLayer(zoom + 0.003f);
			sprites[4] = SpriteGroup.AddSprite( "common/button_inh", 0, 0).SetName("inh_id_input").Move( 0,  y + 60).SetLayer(zoom + 0.002f);
		}
		
		private void top_dlg_remove()
		{
			// Removes the sprites from the group but leaves them in the slots; the next show
			// method overwrites them.
			for (int i = 0; i < sprites.Length; ++i)
			{
				SpriteGroup.Remove(sprites[i]);
			}
		}
		
		//引継ぎ
		private void hikitsugi_dlg_show()
		{
			float zoom = 0.75f;
			int y = -40;
			
			sprites[0] = SpriteGroup.AddWindow( "common/popupwindow_3",   360, 254).Move( 0, y).SetLayer(zoom);
			sprites[1] = SpriteGroup.AddText(GameState.TextProvider.GetText("YOUR_ID"), 0, 0).Move(0,  y - 90).SetScale(0.8f).SetLayer(zoom + 0.001f);
			sprites[3] = SpriteGroup.AddText(GameState.TextProvider.GetText("PASSWORD"), 0, 0).Move(0,  y - 20).SetScale(0.8f).SetLayer(zoom + 0.003f);
			sprites[4] = SpriteGroup.AddSprite( "common/button_back", 0, 0).SetName("inh_id_return").Move( -80,  y + 70).SetLayer(zoom + 0.002f).SetButton(true);
			sprites[5] = SpriteGroup.AddSprite( "common/button_ok", 0, 0).SetName("inh_id_input").Move( 80,  y + 70).SetLayer(zoom + 0.002f).SetButton(true);
			
			// Native input 0 takes the ID and input 1 the password; hikitsugi_dlg_end reads both
			// back.
			NativeTextInput.Show(0, 2, 0);
			NativeTextInput.Show(1, 3, 0);
		}
		
		void  hikitsugi_dlg_end()
		{
			this.str_id = NativeTextInput.GetText(0);
			this.str_pass = NativeTextInput.GetText(1);
			NativeTextInput.Hide(0);
			NativeTextInput.Hide(1);
			
			for (int i = 0; i < sprites.Length; ++i)
			{
				SpriteGroup.Remove(sprites[i]);
			}
		}
		
		//名前入力
		private void name_input_show()
		{
			float zoom = 0.75f;
			int y = -60;
			
			sprites[0] = SpriteGroup.AddWindow( "common/popupwindow_3",   500, 254).Move( 0, y).SetLayer(zoom);
			sprites[1] = SpriteGroup.AddText(GameState.TextProvider.GetText("INPUT_NAME"), 0, 0).Move(0,  y - 90).SetScale(0.8f).SetLayer(zoom + 0.001f);
			sprites[2] = SpriteGroup.AddText(GameState.TextProvider.GetText("INPUT_NAME2"), 0, 0).Move(0,  y - 50).SetScale(0.7f).SetLayer(zoom + 0.001f);
			sprites[3] = SpriteGroup.AddText(GameState.TextProvider.GetText("INPUT_NAME3"), 0, 0).Move(0,  y - 20).SetScale(0.7f).SetLayer(zoom + 0.001f);
			sprites[4] = SpriteGroup.AddSprite( "common/button_ok", 0, 0).SetName("name_input").Move( 0,  y + 80).SetLayer(zoom + 0.002f).SetButton(true);
			
			if (Engine.Environment.os == Engine.Environment.OS.IPHONE)
			{
				// On iPhone the native field is shown with 10 as its last argument, and both hint
				// lines get an extra Move(0, 35).
				NativeTextInput.Show(0, 3, 10);
				
				sprites[2].Move(0, 35);
				sprites[3].Move(0, 35);
			}
			else
			{
				NativeTextInput.Show(0, 1, 0);
			}
			
			// Field 0 starts as "player"; name_input_end reads whatever it holds when OK is
			// pressed.
			NativeTextInput.SetTextInput(0, "player");
		}

		void name_input_end()
		{
			this.sName = NativeTextInput.GetText(0);
			NativeTextInput.Hide(0);
			for (int i = 0; i < sprites.Length; ++i)
			{
				SpriteGroup.Remove(sprites[i]);
			}
		}
		
		/** finalize */
		public override void ExitScreen () {
			
			base.ExitScreen();
			
			// Character statuses are cached on exit only when master data has been loaded.
			if (MasterDataCache.HasData()) {
				GameState.CacheAllCharacterStatuses();
			}
		}
		#region IDisposable Members
		
		private bool disposed = false;
		
		public void Dispose () {
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// Only the LoadingScreen is released, and only when called from Dispose; the finalizer
		/// passes false so it is left alone during finalization. The disposed flag makes repeated
		/// calls do nothing.
		/// </summary>
		protected virtual void Dispose (bool disposing) {
			
			if(!this.disposed) {
				
				if(disposing) {
					
					if ( this.connection != null ) { this.connection.Dispose(); }
					
				}
				
				this.disposed = true;
			}
		}
		
		~StartScreen () {
			
			this.Dispose(false);
		}
		
		#endregion
		
	}




	/// <summary>
	/// Plain container of public player fields with no behaviour.
	/// </summary>
	class PlayerData
	{

		public string	name;
		public int		rank;
		public int		level;
		public int		atk;
		public int		def;
		public int		id;
		public int		job_id;
		public int		elem;
		public int		screw;
		public bool		fav;
		public DateTime lastlogin;

	}

}
