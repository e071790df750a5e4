/*
 * Hosts the game window inside an AbsoluteLayout and keeps the single live activity in a static
 * field so helper classes can reach it. Besides forwarding lifecycle events to the sound, screen
 * and app layers, it shows a hidden achievement sign-in button, up to three embedded web views
 * placed by preset positions, and runs in-app purchase and consume flows. Those flows run on a
 * background thread that polls static completion flags, which are set by billing continuations
 * marshalled back to the UI thread. SampleHandler keeps re-laying out open web views, and
 * CWebClient decides which URLs leave the app.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Android.Util;


using Microsoft.Xna.Framework;

using Android.Media;

using JsonFx.Json;
using Android.Net;



namespace Engine
{
	/// <summary>
	/// Runs as a single-task landscape launcher activity; the listed configuration changes are
	/// delivered to OnConfigurationChanged instead of recreating the activity, and the intent
	/// filter lets browsable VIEW links with the declared scheme open it.
	/// </summary>
	[Activity(Label = "@string/app_name"
		, MainLauncher        = true
		, Icon                = "@drawable/icon"
		, Theme = "@style/Theme.Splash"
		, AlwaysRetainTaskState = true
		, LaunchMode = Android.Content.PM.LaunchMode.SingleTask
		, ScreenOrientation = Android.Content.PM.ScreenOrientation.Landscape
		, ConfigurationChanges = Android.Content.PM.ConfigChanges.KeyboardHidden |
Android.Content.PM.ConfigChanges.Keyboard |
Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize
		)]

	[IntentFilter(new[] { Intent.ActionView, },
		Categories = new[] 	{ Intent.CategoryDefault, Intent.CategoryBrowsable, },
		DataScheme = "kittyrun")]
	public class EntryPointAndroid : Microsoft.Xna.Framework.AndroidGameActivity, 	 play.billing.v3.IPlayListener, GameHelper.GameHelperListener
	{
		
		// Because orientation and screen-size changes are handled here rather than by recreation,
		// landscape is reasserted after each one.
		public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
		{
			base.OnConfigurationChanged(newConfig);
			//強制横固定
			RequestedOrientation = Android.Content.PM.ScreenOrientation.Landscape;
		}
		// The request code must be unique to the app.  It can be any number 0~65535,
		// but it must be unique to the app.
		private const int RC_RESOLVE = 5000//gameHelperに依存
			,RC_UNUSED = 5001//gameHelperに依存
		;
		// Stays null until the first OnCreate; SampleHandler and CWebClient reach the activity
		// only through GetActivity.
		private static EntryPointAndroid act = null;
		public AbsoluteLayout layout;
		public ImageButton CloseButton;
		// Three slots addressed by the index argument of ShowWebView, HidewWebview and
		// GetURLWebview; a null slot means nothing is shown there, and an index outside 0 to 2
		// throws.
		public WebView[] webView = new WebView[3];
		// Replaced on every ShowWebView call; SampleHandler re-arms its message through this
		// field.
		public SampleHandler KeepAliveHandler = null;
		private play.billing.v3.BillingService m_service;

		// Incremented after each billing request, so every GetPurchases, Buy and ConsumePurchase
		// carries a distinct id starting at 1.
		private int m_requestId = 1;
		// Created lazily by ShowLoginButton; OnStart, OnStop and OnActivityResult check it for
		// null, so they forward nothing until then.
		protected GameHelper AchievementService;
		private   Android.Gms.Common.SignInButton AchievementLoginButton;

		public GameHelper GetAchievementService
		{
			get
			{
				return AchievementService;
			}
		}

		public static EntryPointAndroid GetActivity()
		{
			return act;
		}

		private bool Sleep;
		public  bool BackPressed;
		// Returns the characters of s in reverse order, so "abc" becomes "cba"; a null s throws.
		public static string FileNewString( string s )
		{
			char[] array = s.ToCharArray();
			System.Array.Reverse( array );
			return new string( array );
		}

		protected override void OnCreate( Bundle bundle ) 
		{
			base.OnCreate( bundle );

			// Setup runs only while this instance has no layout; it registers the instance both as
			// the static activity and as the game's activity before the game window is attached.
			if ( layout == null ) {
				EntryPointAndroid.act = this;
				Microsoft.Xna.Framework.Game.Activity = this;
				MainGame Game = MainGame.GetInstance();
				try {
					this.layout = new AbsoluteLayout(this);
					this.layout.AddView(MainGame.GetInstance().Window);
				}
				catch (Exception ex)
				{
					// Adding the window throws when it is still attached to an earlier parent, so
					// it is detached from that parent and added again; a second failure is
					// ignored.
					try {
						((ViewGroup)MainGame.GetInstance().Window.Parent).RemoveView(MainGame.GetInstance().Window);
						this.layout.AddView(MainGame.GetInstance().Window);
					}	catch (Exception ex2) {
					}
				}
				
				SetContentView(this.layout);
			}
			// Created hidden on every OnCreate; clicking it starts a user-initiated sign-in, which
			// needs AchievementService to have been created by ShowLoginButton.
			AchievementLoginButton = new Android.Gms.Common.SignInButton( this );
			AchievementLoginButton.Visibility = ViewStates.Invisible;
			layout.AddView ( AchievementLoginButton );
			AchievementLoginButton.Click += ( sender, e ) => 
			{
				AchievementService.beginUserInitiatedSignIn();              
			};
			// The game loop starts only once the layout and sign-in button exist.
			MainGame.GetInstance().Run();
		}


		// Places the button at 5% of screen width and 70% of screen height, reusing its current
		// measured size; on a 1920x1080 display it lands at (96, 756).
		void AchievementLoginButtonSet()
		{
			DisplayMetrics display = new DisplayMetrics();
			this.WindowManager.DefaultDisplay.GetMetrics(display);

			int w = AchievementLoginButton.Width;
			int h = AchievementLoginButton.Height;

			int ダミーw = (int)( display.WidthPixels * 0.05f );
			int ダミーH= (int)( (float)display.HeightPixels * 0.7f );

			AchievementLoginButton.LayoutParameters = new	AbsoluteLayout.LayoutParams(
				AchievementLoginButton.Width
				, AchievementLoginButton.Height
				, ダミーw
				, ダミーH
			);
			layout.ForceLayout();
		}
		//http://developer.android.com/reference/android/app/Activity.html
		//http://stackoverflow.com/questions/1016896/get-screen-dimensions-in-pixels
		public override void OnWindowFocusChanged(bool hasFocus)
		{
			base.OnWindowFocusChanged (hasFocus);

			if ( null != AchievementLoginButton ){
				// Width stays 0 until the button has been measured, and positioning would reuse
				// that zero size, so it is skipped until a later focus change.
				if ( AchievementLoginButton.Width == 0 ) {
					return;
				}
				AchievementLoginButtonSet();
			}
		}
		public void ShowAchievement()
		{
			// Needs AchievementService, so ShowLoginButton must run first; the result comes back
			// through OnActivityResult with RC_UNUSED.
			StartActivityForResult( AchievementService.getGamesClient().AchievementsIntent, RC_UNUSED );
		}
		public void ShowLoginButton()
		{
			// The GameHelper is created once, with this activity as its listener, and reused on
			// later calls.
			AchievementLoginButtonSet();
			if ( AchievementService == null ){
				AchievementService = new GameHelper( this );
				AchievementService.setup (this);
			}
			AchievementLoginButton.Visibility = ViewStates.Visible;
			layout.ForceLayout();
		}
		public void HideLoginButton()
		{
			// Allows hiding before OnCreate has created the button.
			if ( AchievementLoginButton == null ){
				return;
			}
			AchievementLoginButton.Visibility = ViewStates.Invisible;
			layout.ForceLayout();
		}

		public bool isAchievementLoginButton()
		{
			return AchievementLoginButton.Visibility == ViewStates.Visible;
		}
		
		// Besides the toast, clears AndroidFlag in the save cache, so a failed sign-in is
		// remembered.
		public void onSignInFailed()
		{
			Toast.MakeText( this, "Login Failed", ToastLength.Long ).Show();
			App.SaveCache.GetInstance().AndroidFlag = false;
		}
		
		public void onSignInSucceeded()
		{
			Toast.MakeText( this, "Login Succeeded", ToastLength.Long ).Show();
		}

		//WebaView用
		public void ShowWebView(int index, WebViewBridge.WebViewPosition pos, string url, Dictionary<string, string> header = null)
		{
			// A view is built only when the slot is empty; when one already exists, pos no longer
			// changes its layout and only the URL is reloaded.
			if (this.webView[index] == null) {
				CookieSyncManager.CreateInstance(this);
				// Cookie syncing starts with the first view and is stopped by HidewWebview once
				// all three slots are empty.
				CookieSyncManager.Instance.StartSync();
				CookieManager.Instance.SetAcceptCookie(true);
				this.webView[index] = new WebView(this);
				this.webView[index].Settings.JavaScriptEnabled = true;
				this.webView[index].Settings.SetSupportZoom(true);

				this.webView[index].Settings.BuiltInZoomControls = false;
				this.webView[index].Settings.LoadWithOverviewMode = true;

				this.webView[index].ScrollBarStyle = ScrollbarStyles.OutsideOverlay;
				this.webView[index].ScrollbarFadingEnabled = true;
				this.webView[index].VerticalScrollBarEnabled = true;
				this.webView[index].HorizontalScrollBarEnabled = true;
				this.webView[index].SetBackgroundColor(new Android.Graphics.Color(235, 72, 139));

				this.webView[index].Settings.SetAppCacheEnabled(true); 
				// 5242880 bytes is 5 MiB.
				this.webView[index].Settings.SetAppCacheMaxSize(5242880); 
				this.webView[index].Settings.CacheMode = CacheModes.Default;

				this.webView[index].ScrollbarFadingEnabled = false;
				this.webView[index].Settings.DomStorageEnabled = true;
				this.webView[index].Settings.DatabaseEnabled   = true;
				this.webView[index].Settings.DefaultTextEncodingName = "utf-8";
				this.webView[index].Settings.LoadsImagesAutomatically = true;
				this.webView[index].Settings.PluginsEnabled = false;
				this.webView[index].Settings.SetGeolocationEnabled(false);

				this.webView[index].Settings.SetLayoutAlgorithm(WebSettings.LayoutAlgorithm.Normal);
				this.webView[index].Settings.SetRenderPriority(WebSettings.RenderPriority.High); 
				this.webView[index].Settings.SetSupportMultipleWindows(false);
				this.webView[index].Settings.UserAgentString += " webView ";

				DisplayMetrics display = new DisplayMetrics();
				this.WindowManager.DefaultDisplay.GetMetrics(display);


				// Seventy percent of each dimension, centered; on 1920x1080 that is 1344x756 at
				// (288, 162).
				if (pos == WebViewBridge.WebViewPosition.CENTER) 
				{
					double scale = 0.7f;
					this.webView[index].LayoutParameters = new AbsoluteLayout.LayoutParams(
						 (int)(display.WidthPixels * scale)
						,(int)(display.HeightPixels * scale)
						,(int)(display.WidthPixels * ((1.0 - scale) / 2.0))
						,(int)(display.HeightPixels * ((1.0 - scale) / 2.0)));

				} else 	if (pos == WebViewBridge.WebViewPosition.LEFT) 
				{
					int W =  (int)(display.WidthPixels * 0.3f);
					int H =  (int)(display.HeightPixels * 0.5f);
					// Centers the view on the point a quarter of the way across: X equals width/4
					// minus W/2, so on 1920x1080 a 576x540 view sits at (192, 270).
					int X =  -display.WidthPixels/4  +  display.WidthPixels/2 - W/2;
					int Y =  display.HeightPixels/2  - H/2;
					this.webView[index].LayoutParameters = new AbsoluteLayout.LayoutParams(W, H, X, Y);

				} else 	if ( (pos == WebViewBridge.WebViewPosition.T1) 
				          || (pos == WebViewBridge.WebViewPosition.T2) 
				          || (pos == WebViewBridge.WebViewPosition.T3) ) 
				{
					// Three tiles side by side; W1 and the Y offset come from the height before it
					// shrinks to 80%. On 1920x1080, H1 486 gives W1 388, Y 249, height 388 and X
					// 288, 761 and 1234 for T1 to T3.
					int H1 =  (int)(display.HeightPixels * 0.45f);
					int W1 =  (int)(H1 * 0.8f);

					int dummyY =  display.HeightPixels/2  - H1/2 - H1/10;
					int dummyX =  (int)((display.WidthPixels/2 - W1/2) - W1 * 1.23);


					H1 = (int)(H1 * 0.8);
					if (pos == WebViewBridge.WebViewPosition.T2) {
						dummyX += (int)(W1 * 1.22*1);
					}

					if (pos == WebViewBridge.WebViewPosition.T3) {
						dummyX += (int)(W1 * 1.22*2);
					}
					// Outside Japanese locales T2 and T3 are pulled left, to 464 and 1086 in the
					// 1920x1080 example.
					if ( false == Engine.Environment.IsJapanese() )
					{
						if (pos == WebViewBridge.WebViewPosition.T2) {
							dummyX -= (int)((W1*1.15)/3*2);
						}
						if (pos == WebViewBridge.WebViewPosition.T3) {
							dummyX -= (int)((W1*1.15)/3*1);
						}
					}
					this.webView[index].LayoutParameters = new AbsoluteLayout.LayoutParams (W1, H1, dummyX, dummyY);
				} else 
				    if (pos == WebViewBridge.WebViewPosition.FULL) 
				{
					// H1 is passed as the width (1.5 times screen height) and W1 as the height
					// (full screen height), centered horizontally; on 1920x1080 that is 1620x1080
					// at x 150.
					int H1 =  (int)(display.HeightPixels * 1.5f);
					int W1 =  display.HeightPixels;

					int dummyY = 0;
					int dummyX =  (display.WidthPixels - H1)/2;

					this.webView[index].LayoutParameters = new AbsoluteLayout.LayoutParams (H1, W1, dummyX, dummyY);
				}

				// New clients are attached only when the view is created, so the URL rules in
				// CWebClient apply to every slot.
				this.webView[index].SetWebViewClient(new CWebClient());
				this.webView[index].SetWebChromeClient(new CWebChromeClient(this));


				this.layout.AddView(this.webView[index]);
				// FULL also gets a square close button of 16% of screen height whose right edge
				// meets the view's right edge; on 1920x1080 it is 172 pixels wide at x 1598.
				if (pos == WebViewBridge.WebViewPosition.FULL) {
					int H1 =  (int)(display.HeightPixels * 1.5f);
					int W1 =  display.HeightPixels;

					int dummyX =  (display.WidthPixels - H1)/2;
					int SIZE = (int)(display.HeightPixels * 0.16);

					this.CloseButton = new ImageButton(this);
					this.CloseButton.SetImageResource(Resource.Drawable.ButtonClose);
					this.CloseButton.SetBackgroundResource(Resource.Drawable.CloseButtonBack);
					this.CloseButton.Clickable = true;
					this.CloseButton.SetAdjustViewBounds(true);
					this.CloseButton.SetScaleType(ImageView.ScaleType.FitCenter); 
					this.CloseButton.SetPadding(0, 0, 0, 0);
					this.CloseButton.LayoutParameters = new AbsoluteLayout.LayoutParams (
						SIZE, SIZE, display.WidthPixels - SIZE - dummyX, 0);


					// The handler only sets WebViewBridge.IsOpen; it removes no view, and
					// HidewWebview does the removal.
					this.CloseButton.Click += (sender, e) =>
                    	WebViewBridge.IsOpen = true;
					this.layout.AddView(this.CloseButton);
				}
			}


			// The close button is shared by all slots, so a non-FULL show hides an existing one
			// rather than removing it.
			if (pos != WebViewBridge.WebViewPosition.FULL && this.CloseButton != null) {
				this.CloseButton.Visibility = ViewStates.Invisible;//100%しか
			}
			this.webView[index].Visibility = ViewStates.Visible;
			if (header != null) {
				this.webView[index].LoadUrl(url, header);
			}	else	{
				this.webView[index].LoadUrl(url);
			}
			this.webView[index].ForceLayout();
			this.layout.ForceLayout();
			// The first keep-alive message fires after 250 ms; SampleHandler then reschedules
			// every 125 ms for as long as any slot holds a view.
			KeepAliveHandler = new SampleHandler();
			KeepAliveHandler.Sleep(250);

			// The cache is cleared after loading starts, for URLs that contain this marker.
			if (url.IndexOf("bnidRedirect") >= 0) {
				this.webView[index].ClearCache(true);
			}
		}

		public void HidewWebview(int index)
		{
			// Removes and disposes only the given slot's view, but the shared close button is
			// removed whichever slot is hidden.
			if (this.webView[index] != null) {
				this.layout.RemoveView(this.webView[index]);
				this.webView[index].Dispose();
				this.webView[index] = null;
			}
			if (this.CloseButton != null) {
				this.layout.RemoveView(this.CloseButton);
				this.CloseButton.Dispose();
				this.CloseButton = null;
			}
			if (( this.webView[0] == null ) && ( this.webView[1] == null ) && (this.webView[2] == null) ) {
				CookieSyncManager.Instance.StopSync();
			}
		}

		// An empty slot gives an empty string rather than null.
		public string GetURLWebview(int index)
		{
			if (this.webView[index] != null) {
				return this.webView[index].Url;
			}
			return string.Empty;
		}
		protected override void OnStart()
		{
			base.OnStart();
			if ( AchievementService != null )
			{
				AchievementService.onStart ( this );
			}
		}

		protected override void OnStop()
		{
			base.OnStop ();
			if ( AchievementService != null )
			{
				AchievementService.onStop ();
			}
		}
		// After the base call the whole process is ended, first by killing its own pid and then by
		// Exit(0); errors from either are ignored, so no static state survives into a later
		// instance.
		protected override void OnDestroy()
		{
			base.OnDestroy ();
			try {
				Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
			}catch(Exception){
			}
			try {
				System.Environment.Exit(0);
			}catch(Exception){
			}
		}
		public new bool OnCreateOptionsMenu(IMenu menu)
		{
			base.OnCreateOptionsMenu(menu);
			return(false);
		}
		
		protected override void OnPause()
		{
			base.OnPause();

			// Each pause call is guarded separately, so one failure does not skip the rest;
			// AppLifecycle.OnPause is not guarded.
			try {
				Sound.OnPause();
			}catch(Exception){
			}
			try {
				Screens.ScreenManager.GetInstance().OnPause();
			}catch(Exception){
			}

			// Marks the pause so that OnResume tells the game it is resuming.
			Sleep = true;

			App.AppLifecycle.OnPause();

		}
		protected override void OnResume()
		{
			base.OnResume ();

			// The first OnResume after OnCreate follows no pause, so MainGame.OnResume is set only
			// when returning from a pause.
			if ( Sleep == true ) {
				MainGame.GetInstance().OnResume = true;
			}
			try {
				Screens.ScreenManager.GetInstance().OnResume();
			}catch(Exception){
			}
			Sleep = false;

			App.AppLifecycle.OnResume();
		}

		public override bool DispatchKeyEvent(KeyEvent e)
		{
			bool result;
			// Back is consumed on both key down and key up, and only key up sets BackPressed; this
			// class never resets it.
			if (e.KeyCode == Keycode.Back) {
				if (e.Action == KeyEventActions.Up) {
					this.BackPressed = true;
				}
				result = true;
			} else {
				// The menu key is consumed and otherwise ignored; all other keys go to the base
				// dispatcher.
				if (e.KeyCode == Keycode.Menu) {
					KeyEventActions action = e.Action;
					result = true;
				} else {
					result = base.DispatchKeyEvent(e);

				}
			}
			return result;
		}

		protected override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
		}

		protected override void OnRestoreInstanceState(Bundle savedInstanceState)
		{
			base.OnRestoreInstanceState(savedInstanceState);
		}
		private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			// Registered by InitInAppBlling; the exception object is read but not acted on.
			object ex = e.ExceptionObject;
		}

		private void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
		{
			// Registered by InitInAppBlling; marks unobserved task exceptions, such as a faulted
			// billing continuation, as observed.
			e.SetObserved();
		}
		//http://developer.android.com/reference/android/app/Activity.html#onActivityResult(int, int, android.content.Intent)
		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			// Billing gets the first look, and the base handler runs only when a billing service
			// exists and declines the result; the achievement helper still receives every result.
			if ( m_service != null && !m_service.HandleActivityResult( requestCode, (int)resultCode, data ) )
			{
				base.OnActivityResult( requestCode, resultCode, data );
			}

			if (AchievementService != null )
			{
				AchievementService.onActivityResult( requestCode, (int)resultCode, data );
			}
		}

		// IPlayListener callbacks; nothing is done on connect or disconnect.
		public void Connected()
		{
		}
		
		public void Disconnected()
		{
		}

		public void InitInAppBlling()
		{
			// Runs once, since later calls find m_service set; the event handlers are registered
			// at the same time.
			if ( m_service == null ) {
				//イベントハンドラを登録しておく
				TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
				AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

				play.billing.v3.Security.ExpectSignature = false;

				m_service = new play.billing.v3.BillingService( this, this, "null");
				Task<bool> s = m_service.Connect();
				
				s.ContinueWith(t =>
				               {
					// Current in-app purchases are requested only after the connection succeeds.
					if (t.Result )
					{
						m_service.SendRequest<play.billing.v3.GetPurchasesResponse>( new play.billing.v3.GetPurchases( "inapp", m_requestId++) );
					}
				});
			}
		}
		
		private void SendBuyRequest(string sku)
		{
			// SendBuyRequestEnd is cleared before sending; the continuation sets stats to SUCCESS
			// or FILED and only then the flag, so BuyThread reads a final state.
			Utility.GC();
			SendBuyRequestEnd = false;
			m_service.SendRequest<play.billing.v3.Response>(new play.billing.v3.Buy(sku, m_requestId++, "inapp", ""))
				.ContinueWith(t => {
					RunOnUiThread( () =>
					{
						if (t.Result.Success)
						{
							stats = App.ChargeManager.STATS.SUCCESS;
							SendBuyRequestEnd = true;
							return;
						}
						stats = App.ChargeManager.STATS.FILED;
						SendBuyRequestEnd = true;
					} );
				} );
		}
		
		// Static flags are shared between the worker thread and the UI-thread continuations, and
		// the static thread and BuyItemid track one purchase or consume flow at a time.
		private static bool SendBuyRequestEnd;
		static Thread thread = null;
		static string BuyItemid;

		App.ChargeManager.STATS stats;
		public App.ChargeManager.STATS BillingState()
		{
			// The equality test matches only a running background thread that is not in Sleep;
			// while the worker sleeps, stats already holds the CONNECT it set.
			if ( (thread != null) && (thread.ThreadState == ThreadState.Background) ) {
				return App.ChargeManager.STATS.CONNECT;
			}
			return stats;
		}

		public void BillingExit()
		{
			// Clears a finished result so the next request starts from NULL.
			stats = App.ChargeManager.STATS.NULL;
		}


		public void BillingBuyConsumeItem( string itemid )
		{
			{
				// A new request is refused while a flow reports CONNECT; the item id is trimmed
				// before use.
				if ( stats == App.ChargeManager.STATS.CONNECT ) {
					return;
				}

				BuyItemid = itemid.Trim();
				
				thread = new Thread( new ThreadStart(BuyThread) );
				thread.IsBackground = true;
				thread.Start();

			}
		}
		//ここからははスレッド
		public void  BuyThread() {
			
			// Refreshes purchases, then buys, waiting on each flag in 250 ms steps; the flags are
			// set on the UI thread, so this must run on the worker thread.
			stats = App.ChargeManager.STATS.CONNECT;

			BillingUpdateEnd = false;
			BillingUpdate();
			while( BillingUpdateEnd == false ) {
				Thread.Sleep(250);
			}

			SendBuyRequestEnd = false;
			SendBuyRequest( BuyItemid );
			while( SendBuyRequestEnd == false ) {
				Thread.Sleep(250);
			}
			// Clearing the thread makes BillingState report stats alone.
			thread = null;
		}

		public void BillingConsumeConsumeItem( string itemid, bool Force = false )
		{
			{
				// Force skips the CONNECT check, so a consume can start while another flow is
				// reported as running.
				if ( Force == false ){
					if ( stats == App.ChargeManager.STATS.CONNECT ) {
						return;
					}
				}

				BuyItemid = itemid.Trim();
				
				thread = new Thread( new ThreadStart(ConsumeThread) );
				thread.IsBackground = true;
				thread.Start();

			}
		}
		//ここからははスレッド
		public void  ConsumeThread() {
			
			// Same sequence as BuyThread, ending with a consume of BuyItemid instead of a
			// purchase.
			stats = App.ChargeManager.STATS.CONNECT;

			BillingUpdateEnd = false;
			BillingUpdate();
			while( BillingUpdateEnd == false ) {
				Thread.Sleep(250);
			}

			BillingConsumeEnd = false;
			BillingConsume(BuyItemid);
			do{
			}while( BillingConsumeEnd == false );
			
			thread = null;
		}
		
		private static bool BillingConsumeEnd;
		public  void BillingConsume(string itemid)
		{
			play.billing.v3.Purchase purchase;

			try{
				BillingConsumeEnd = false;
				// Takes the first purchase in the current inventory whose Sku equals itemid
				// exactly; with none, stats becomes CANCEL and the flag is set at once.
				purchase = m_service.CurrentInventory.Purchases
					.Where(x => x.Sku.Equals(itemid) )
                    .FirstOrDefault();
                if ( purchase == null ){
					BillingConsumeEnd = true;
					stats = App.ChargeManager.STATS.CANCEL;

					return;
				}
                m_service.SendRequest<play.billing.v3.Response>(new play.billing.v3.ConsumePurchase(purchase, m_requestId++))
                    .ContinueWith(t =>
                                  {
                        RunOnUiThread(() =>
                                      {
                            // On success, stats becomes Dummy and the purchase is erased from the
                            // local inventory, so a repeated consume finds nothing; on failure it
                            // becomes CANCEL.
                            if (t.Result.Success)
                            {
                                stats = App.ChargeManager.STATS.Dummy;

                                m_service.CurrentInventory.ErasePurchase(purchase.Sku);
                                BillingConsumeEnd = true;
                                return;
                            }

                            stats = App.ChargeManager.STATS.CANCEL;
                            BillingConsumeEnd = true;
						});
					});
			}catch(Exception){
			}
		}


		private static bool BillingUpdateEnd;
		//購入状態Get
		public void BillingUpdate() {

			try {
				// The flag is set whether or not the request succeeded, so the waiting worker
				// always moves on.
				BillingUpdateEnd = false;
				m_service.SendRequest<play.billing.v3.GetPurchasesResponse>( new play.billing.v3.GetPurchases( "inapp", m_requestId++ ) ).ContinueWith( t =>
				                                                                                                                                       {
					RunOnUiThread(() =>
					              {
						if (t.Result.Success)
						{
							var sb = new StringBuilder();
							sb.Append("Purchases: ");
							t.Result.Items.Select(x => x.Sku).ToList().ForEach(x => sb.AppendFormat("{0},", x));
							// Drops the trailing comma; with no items it drops the space after the
							// colon instead.
							sb.Remove(sb.Length - 1, 1);
							BillingUpdateEnd = true;
							return;
						}
						
						BillingUpdateEnd = true;
					});
				});
			}catch(Exception){		
			}
		}

		private static string BillingByuList;
		// Both getters read straight from the billing service and throw if InitInAppBlling has not
		// run.
		public string BillingGetPurchaseData()
		{
			return m_service.PurchaseData;
		}
		public string BillingGetDataSignature()
		{
			return m_service.DataSignature;
		}

		static System.EventHandler ni;
	}

	/// <summary>
	/// Each message re-assigns every open web view's own layout parameters, which asks for a fresh
	/// layout pass, and reschedules itself while any view exists.
	/// </summary>
	public class SampleHandler : Android.OS.Handler
	{
		public override void HandleMessage(Android.OS.Message msg)
		{
			try
			{
				// Any failure, including no activity yet, is caught, so the loop just stops.
				WebView[] webView = EntryPointAndroid.GetActivity().webView;
				for (int i = 0; i < webView.Length; i++) {
					
					if (webView [i] != null) {
						ViewGroup.LayoutParams webView_layoutParams = webView[i].LayoutParameters;
						webView[i].LayoutParameters = webView_layoutParams;

						if ( null != EntryPointAndroid.GetActivity().KeepAliveHandler ){
							EntryPointAndroid.GetActivity().KeepAliveHandler.Sleep (125);
						}
					}
				}
			}
			catch (Exception ex)
			{
			}
		}
		
		public void Sleep(long delayMills)
		{	
			try	{
			    // Pending message 0 is removed first, so at most one keep-alive message is queued.
			    base.RemoveMessages(0);
			    base.SendMessageDelayed(base.ObtainMessage(0), delayMills);
			}catch(Exception){		
			}
		}
		
	}

	class CWebClient : WebViewClient
	{
		public override void OnReceivedHttpAuthRequest(WebView view, HttpAuthHandler handler, string host, string realm)
		{
			// Uses credentials the WebView has stored for this host and realm; if none are stored,
			// the request is neither answered nor cancelled.
			string[] array = view.GetHttpAuthUsernamePassword(host, realm);
			if (array != null && array.Length == 2) {
				handler.Proceed(array[0], array[1]);
			}
		}
		
		public override void OnReceivedSslError(WebView view, SslErrorHandler handler, Android.Net.Http.SslError error)
		{
			// Every SSL error cancels the load.
			handler.Cancel();
		}
		
		public override bool ShouldOverrideUrlLoading(WebView view, string url)
		{		
			// mailto links open a send intent, and URLs starting with this prefix (after trimming,
			// case-sensitive) open outside the app; both reload the current page and keep the
			// WebView from navigating.
			if ( url.StartsWith( "mailto:", StringComparison.Ordinal ) ) {
	            var intent = new Intent (Intent.ActionSendto, Android.Net.Uri.Parse(url));
	            EntryPointAndroid.GetActivity().StartActivity(intent);
	            view.Reload();
	            return true;
			} else if ( url.Trim().StartsWith( "http://www.idsportal.example", StringComparison.Ordinal ) ) {
				var intent = new Intent (Intent.ActionView, Android.Net.Uri.Parse(url));
				EntryPointAndroid.GetActivity().StartActivity(intent);
				view.Reload();
				return true;
			}
			return false;
		}
		
		public override void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon)
		{
			// Sign-up pages are stopped and passed to Utility.OpenUrl; the progress indicator and
			// cookie sync are skipped for them.
			if (url.IndexOf("oauth2/signup") >= 0) {
				view.StopLoading();
				Utility.OpenUrl( url );
				return;
			}
			
			base.OnPageStarted(view, url, favicon);
			EntryPointAndroid.GetActivity().SetProgressBarIndeterminateVisibility(true);
			CookieSyncManager.Instance.Sync();
		}
		
		public override void OnPageFinished(WebView view, string url)
		{
			try {
				// The progress indicator is turned off before the null and empty checks, so it
				// clears even when they return early.
				EntryPointAndroid.GetActivity().SetProgressBarIndeterminateVisibility(false);
				if (view == null) {
					return;
				}
				if (url == null) {
					return;
				}
				if (url.Length < 1) {
					return;
				}
				
				
				base.OnPageFinished(view, url);
				view.RequestFocus (Android.Views.FocusSearchDirection.Down);
				
				CookieSyncManager.Instance.Sync();
			}catch(Exception){		
			}
		}
	}


	/// <summary>
	/// Overrides no callbacks, so default chrome behaviour applies; if reading the title throws,
	/// the fields are left as they are.
	/// </summary>
	class CWebChromeClient : WebChromeClient
	{
		public CWebChromeClient(Activity parentActivity)
		{		
			try {
				this.mParentActivity = parentActivity;
				this.mTitle = parentActivity.Title;
			}	catch(Exception){		
			}
		}
		
		
		private Activity mParentActivity;
		private string mTitle;
	}
}
