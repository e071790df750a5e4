/*
 * MainGame is the root screen stack, and its constructor pushes タイトル as the first state. The
 * nested Engine.State classes sit on a parent stack and provide the title screen, an exit prompt,
 * an ID-restore prompt, device registration and a Facebook login. タイトル builds its sprites once in
 * Initialize and routes taps through ProcessSprite. ProcessSprite either starts loading
 * UpdateScene or pushes a popup state with Parent.Add. The Yes/No popups pause achievements on
 * entry and resume them when dismissed. DeviceRegistrationState sets the shared GameState.FlagB,
 * which LoadInitialScene reads to choose its first scene.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Engine;

namespace App
{
	public class MainGame: ScreenStack
	{
		/// <summary>
		/// Read by LoadInitialScene: while this is false and a save file exists, startup goes to
		/// RestorePurchaseScene.
		/// </summary>
		public static bool CacheChecked = false;
		
		public MainGame()
		{
			Add(new タイトル());
		}
		
		/// <summary>
		/// Achievements are stopped only after the base class has unloaded its content.
		/// </summary>
		public override void UnloadContent()
		{
			base.UnloadContent();
			Achievements.OnStop();
		}
		
		/// <summary>
		/// Hands exactly one scene to LoadingScreen, and the early returns keep a second Load from
		/// being queued. It picks StartScreen when FlagB is set, RestorePurchaseScene when the
		/// cache is unchecked and a save exists, and StartScreen otherwise.
		/// </summary>
		public static void LoadInitialScene()
		{
			if(GameState.FlagB){
				Screens.LoadingScreen.Load(new Screens.GameScreen[]{ new StartScreen() });
				return;
			}
			if(!CacheChecked && SaveCache.SaveFileExists()){
				CacheChecked = false;
				Screens.LoadingScreen.Load(new Screens.GameScreen[]{ new RestorePurchaseScene() });
				return;
			}
			Screens.LoadingScreen.Load(new Screens.GameScreen[]{ new StartScreen() });
		}
		
		public override void Draw(GameTime gameTime)
		{
			if(Environment.os == Environment.OS.WINDOWS && System.Environment.UserName.Equals("devuser")){
				base.Draw(gameTime);
				return;
			}
			base.Draw(gameTime);
		}
		
		/// <summary>
		/// Rewrites the version values in place only for major "2.0" with Android sub "1", turning
		/// them into 1.0 with both subs 0. DrawVersion's 2.0/1/1 therefore shows as Version 1.0.0
		/// on non-Japanese devices, while Japanese Android shows Version 2.0.1.
		/// </summary>
		private static void JapaneseVersionToEnglishVersion(ref string MajorVersion, ref string AndroidSubversion, ref string iPhoneSubversion)
		{
			if(MajorVersion.Equals("2.0") && AndroidSubversion.Equals("1")){
				MajorVersion = "1.0";
				iPhoneSubversion = "0";
				AndroidSubversion = "0";
			}
		}
		
		/// <summary>
		/// Yes/No popup pushed by タイトル.Back; Initialize pauses achievements while the dialog is
		/// shown.
		/// </summary>
		public class ExitConfirmState : Engine.State
		{
			private PopupDialog msgbox;
			
			public override void Initialize()
			{
				Achievements.OnStop ();
				
				// 「終了しますか？」 ダイアログ
				msgbox = new PopupDialog( PopupDialog.DialogType.YesNo, "common/popupwindow_02" );
				msgbox.SetLocalizedText("APP_END_CONFIRMATION");
			}

			public override void Update ()
			{
				if( msgbox.IsButtonPressed(PopupDialog.Button.YES) ){
					// Yes ends the process at once with exit code 0.
					System.Environment.Exit(0);
				}else if( msgbox.IsButtonPressed (PopupDialog.Button.NO) ){
					// No resumes achievements before leaving the stack, which undoes the OnStop in
					// Initialize.
					Achievements.OnStart();
					Exit();
				}
			}
			
			public override void Draw ()
			{
				using(new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT)){
					msgbox.Draw( Screens.ScreenManager.GetInstance().SpriteBatch );
				}
			}
		}
		
		
		/// <summary>
		/// OK-only popup drawn at text scale 0.7. It never touches achievements, and OK simply
		/// exits the state.
		/// </summary>
		public class 説明 : Engine.State
		{
			private PopupDialog msgbox;
			
			public override void Initialize()
			{
				string msg = "実績システムのテスト版です。実績の内容及びボタンの位置は仮です。ただしログインボタンはグーグルからこのボタンを使うように指定されています（位置は調整可能です）。";
				
				msgbox = new PopupDialog( PopupDialog.DialogType.OK, "common/popupwindow_02" );
				msgbox.SetLocalizedText(msg);
				msgbox.SetTextScale(0.7f);
			}

			public override void Update ()
			{
				if( msgbox.IsButtonPressed(PopupDialog.Button.OK) ){
					Exit();
				}
			}
			
			public override void Draw ()
			{
				using(new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT)){
					msgbox.Draw( Screens.ScreenManager.GetInstance().SpriteBatch );
				}
			}
		}
		
		
		/// <summary>
		/// Yes/No prompt whose Yes answer chains into DeviceRegistrationState. Both answers resume
		/// the achievements paused in Initialize.
		/// </summary>
		public class JalriviaIdRestoreState : Engine.State
		{
			private PopupDialog msgbox;
			
			public override void Initialize()
			{
				Achievements.OnStop ();
				
				// 「変更して宜しいですか」 ダイアログ
				msgbox = new PopupDialog( PopupDialog.DialogType.YesNo, "common/popupwindow_02" );
				msgbox.Resize( 0.9f, 0 );
				msgbox.LineWidth = 22;
				msgbox.SetLocalizedText("JALRIVIA_ID_RESTORE");
			}

			public override void Update ()
			{
				if( msgbox.IsButtonPressed(PopupDialog.Button.YES) ){
					Achievements.OnStart();
					Exit();
					// Exit runs first, then the registration state is pushed onto the same Parent.
					Parent.Add( new DeviceRegistrationState() );
				}else if( msgbox.IsButtonPressed (PopupDialog.Button.NO) ){
					Achievements.OnStart();
					Exit();
				}
			}
			
			public override void Draw ()
			{
				using(new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT)){
					msgbox.Draw( Screens.ScreenManager.GetInstance().SpriteBatch );
				}
			}
		}
		
		/// <summary>
		/// Shows FooterScreen's communication indicator with the header and footer hidden. It then
		/// requests CONST.BnidRedirectUrl with the OS type, country, language and device ID.
		/// </summary>
		public class DeviceRegistrationState : Engine.State
		{
			public override void Initialize()
			{
				ApiRequestBase.ConfigureServer(false);
				
				// 通信中のアイコンを出す
				Parent.Manager.AddScreen( FooterScreen.CreateInstance( Parent ) );
				FooterScreen.GetInstance().SetFooterVisible(false);
				FooterScreen.GetInstance().SetHeaderVisible(false);
				
				// HTTPリクエストを出す
				Dictionary<string,string> p = new Dictionary<string,string>();
				// os_type defaults to "1" and is "2" only on iPhone, so Windows also sends "1".
				p["os_type"] = (1).ToString();
				if(Environment.os == Environment.OS.IPHONE) p["os_type"] = (2).ToString();
				p["country"] = Environment.Country;
				p["language"] = Environment.Language;
				p["device_id"] = Environment.DeviceID.deviceid;
				FooterScreen.GetInstance().StartServerRequest( CONST.BnidRedirectUrl, p, true );
			}
			
			public override void Update ()
			{
				// The state ends only when FooterScreen reports the touch as blocked. It then
				// stops the request, marks itself exiting and sets GameState.FlagB so
				// LoadInitialScene goes straight to StartScreen.
				if(FooterScreen.GetInstance().IsTouchBlocked(TouchManager.GetFirstTouch().Clone())){
					FooterScreen.GetInstance().StopServerRequest();
					IsExiting = true;
					GameState.FlagB = true;
				}
			}
		}
		
		/// <summary>
		/// Opens the Facebook login page through FooterScreen with no parameters. Unlike
		/// DeviceRegistrationState, it adds the footer through the ScreenManager singleton.
		/// </summary>
		public class フェイスブック認証 : Engine.State
		{
			public override void Initialize()
			{
				ApiRequestBase.ConfigureServer(false);
				
				// 通信中のアイコンを出す
				Screens.ScreenManager.GetInstance().AddScreen( FooterScreen.CreateInstance( Parent ) );
				FooterScreen.GetInstance().SetFooterVisible(false);
				FooterScreen.GetInstance().SetHeaderVisible(false);
				
				// アクセストークンがまだ存在しない。
				// このアクセストークンを取って保存し、ログインに使う。
				string url = FacebookRapper.GetLoginPageURL();
				FooterScreen.GetInstance().StartServerRequest(url, null, false );
			}
			
			public override void Update ()
			{
				// Polls the URL of web view 0 each frame. An OAuth URL is stored and ends the
				// state, while a blocked touch ends it without storing anything.
				string url = WebViewBridge.GetURL(0);
				if( FacebookRapper.isOauthURL(url) ){
					// アクセストークンを取った。
					FacebookRapper.SetOauthURL(url);
					FooterScreen.GetInstance().StopServerRequest();
					IsExiting = true;
				}else if( FooterScreen.GetInstance().IsTouchBlocked(TouchManager.GetFirstTouch().Clone()) ){
					FooterScreen.GetInstance().StopServerRequest();
					IsExiting = true;
				}
			}
		}
		
		public class タイトル : Engine.State
		{
			private Sprite spt;
			private Sprite start_btn;
			private Sprite transfer_btn;
			private Sprite ButtonFacebook;
			private Sprite bt;
			/// <summary>
			/// Static, so the tap count survives new title instances.
			/// </summary>
			public static int bttcount;
			/// <summary>
			/// Static: keeps the first non-product Share.ProductType seen, so later visits show it
			/// beside the current server.
			/// </summary>
			private static string firstServer;
			
			public override void Initialize()
			{
				// Facebookのログ
				if(Environment.os == Environment.OS.WINDOWS){
					// On Windows, a Rand(100) result below 3 clears connect_log. Any exception is
					// swallowed so title setup continues.
					if(Random.G.Rand(100) < 3){
						try{ Utility2.ClearDirectory (System.Environment.CurrentDirectory + "/connect_log"); }catch(System.Exception){}
					}
				}
				
				Screens.ScreenManager.GetInstance().LoadFont();
				
				Sound.BGMLoopPlay(1);
				
				// 言語設定
				GameState.TextProvider = new TextManager( Environment.Language, "string" );
				
				// 背景
				spt = Parent.SpriteGroup.AddSprite("title",0,0);
				// Scales the background to a height of 480; for example, an image 960 high gets
				// scale 0.5.
				spt.SetScale(480f/spt.H);
				
				// ボタン
				start_btn = Parent.SpriteGroup.AddSprite("common/button_title_start").Move(0,160).SetLayer(0.51f).SetButton();
				
				transfer_btn = Parent.SpriteGroup.AddSprite("common/button_title_transfer").SetScale(0.5f).SetButton().MoveToScreenRight().MoveToBottom().Move(-20,-40).SetLayer(0.52f);
				
				// コピーライト
				Parent.SpriteGroup.AddSprite("common/txt_copyright").Move(0,225).SetLayer(0.51f);
				
				// バージョンチェック
				DrawVersion();

				DrawUserId();
				
				Net.Master.MasterDataListResponseDto m = MasterDataCache.data;
				if(m != null)
				{
					string ss = m.masterDataHash;
				}
				
				Sound.Init();
				
				// The blank sprite, scaled by 10, acts as a large button, and ProcessSprite counts
				// taps on it for one device model.
				bt = Parent.SpriteGroup.AddSprite("anywhay/blank",0,0).SetScale(10).SetButton();
				Achievements.OnStart();
				Achievements.RequestSignIn();
				
				// Without DebugFlagZ, ButtonFacebook stays null and its ProcessSprite branch never
				// matches.
				if( DEBUG.DebugFlagZ ){
					ButtonFacebook = Parent.SpriteGroup.Add(Engine.Button.CreateSmall("Facebook")).MoveToLeft();
				}
			}
			
			public override void Update ()
			{
				base.Update();
				// Hides the background on every frame once a Facebook access token exists.
				if( FacebookRapper.isAccessToken() ){
					spt.SetVisible(false);
				}
			}
			
			public override void Back ()
			{
				// Back is ignored until the parent's FrameCount exceeds 5.
				if( Parent.FrameCount > 5 ){
					Parent.Add( new ExitConfirmState() );
				}
			}
			
			public override void ProcessSprite (Sprite sprite)
			{
				if( sprite == start_btn ){
					Sound.QueueSe(1);
					// Start queues UpdateScene, removes the background from ScriptBridge and
					// releases the current touch.
					Screens.LoadingScreen.Load(new Screens.GameScreen[]{ new UpdateScene() });
					object o = spt;
					ScriptBridge.Remove(ref o);
					TouchManager.ReleaseTouch();
					return;
				}
				if( sprite == transfer_btn ){
					// Taps on this button do nothing while StackIndex is below 15.
					if( StackIndex < 15 ) return;
					Sound.QueueSe(1);
					Parent.Add( new JalriviaIdRestoreState() );
					return;
				}
				if( sprite == ButtonFacebook ){
					if( StackIndex < 15 ) return;
					Sound.QueueSe(1);
					if( !FacebookRapper.isAccessToken() ){
						Parent.Add( new フェイスブック認証() );
						return;
					}
					// When a token is already held, the button posts a fixed message instead of
					// logging in.
					FacebookRapper.Post("我思う故に我あり５", null, null);
					return;
				}
				if( sprite == bt && Android.OS.Build.Device.Trim().Equals("GT-N7000") ){
					bttcount++;
					Sound.QueueSe(1);
				}
			}
			
			/// <summary>
			/// Shows "ID : " plus the saved search ID when a save holds a non-empty ID, and "new
			/// player" otherwise. x shifts right by 3 per character, so "new player" (10 chars) is
			/// drawn at -250.
			/// </summary>
			private void DrawUserId()
			{
				string text = "new player";
				if( SaveCache.SaveFileExists() && SaveCache.GetInstance().searchUserId != null && SaveCache.GetInstance().searchUserId.Length > 0 ){
					text = "ID : " + SaveCache.GetInstance().searchUserId;
				}
				int x = -280 + text.Length * 3;
				int y = -220;
				DrawShadowString(x, y, text);
			}
			
			/// <summary>
			/// On non-product servers the label moves to (100, -200) and gains a second line with
			/// the first and current server names.
			/// </summary>
			private void DrawVersion()
			{
				int vx = 230;
				int vy = -220;
				string sver;
				string major = "2.0";
				string androidSub = "1";
				string iphoneSub = "1";
				if( !Environment.IsJapanese() ){
					JapaneseVersionToEnglishVersion(ref major, ref androidSub, ref iphoneSub);
				}
				string sub = (Environment.os == Environment.OS.IPHONE) ? iphoneSub : androidSub;
				if( Share.ProductType.IndexOf("product") >= 0 ){
					sver = "Version " + major + "." + sub;
				}else{
					if( firstServer == null ) firstServer = Share.ProductType;
					vy = -200;
					vx = 100;
					sver = "Version " + major + "." + sub + System.Environment.NewLine + "ﾌｷｱ " + firstServer + "    NowServer " + Share.ProductType;
				}
				sver = TextManager.removeDoubleByte(sver).Trim();
				// The version and device ID are drawn on every OS except Windows. On Windows, only
				// a log warning is written, and only when the server equals "product".
				if( Environment.os != Environment.OS.WINDOWS ){
					DrawShadowString(vx, vy, sver);
					string device = "DeviceID " + Environment.DeviceID.deviceid;
					// The device ID is drawn black, one unit offset, then white on top to give a
					// single drop shadow.
					Parent.SpriteGroup.AddText(device,0,0).Move(vx+1, vy-24).SetScale(0.6f).SetColor(Color.Black);
					Parent.SpriteGroup.AddText(device,0,0).Move(vx, vy-25).SetScale(0.6f).SetColor(Color.White);
				}
				if( Environment.os == Environment.OS.WINDOWS && Share.ProductType.Equals("product") ){
					Utility2.Log("警告：本番サーバーに接続しようとしています");
				}
			}
			
			/// <summary>
			/// Draws four black copies offset diagonally by one unit, then the text on top at scale
			/// 0.6, giving an outline.
			/// </summary>
			private void DrawShadowString(int vx, int vy, string sver)
			{
				int[,] offsets = { {1,1}, {-1,1}, {1,-1}, {-1,-1} };
				for(int i = 0; i < 4; i++){
					Parent.SpriteGroup.AddText(sver,0,0).Move(vx+offsets[i,0], vy+offsets[i,1]).SetScale(0.6f).SetColor(Color.Black);
				}
				Parent.SpriteGroup.AddText(sver,0,0).Move(vx, vy).SetScale(0.6f);
			}
		}
	}
}
