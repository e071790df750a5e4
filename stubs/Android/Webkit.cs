// Stand-in for Android (Android.Webkit): a web view here loads nothing; it keeps the URL it was given and its settings.
using System.Collections.Generic;
using Android.Content;

namespace Android.Webkit
{
	public enum CacheModes { Default = -1 }

	public class WebSettings
	{
		public enum LayoutAlgorithm { Normal = 0 }
		public enum RenderPriority { Normal = 0, High = 1 }

		public bool JavaScriptEnabled { get; set; }
		public bool BuiltInZoomControls { get; set; }
		public bool LoadWithOverviewMode { get; set; }
		public CacheModes CacheMode { get; set; }
		public bool DomStorageEnabled { get; set; }
		public bool DatabaseEnabled { get; set; }
		public string DefaultTextEncodingName { get; set; }
		public bool LoadsImagesAutomatically { get; set; }
		public bool PluginsEnabled { get; set; }
		/// <summary>
		/// A fixed string in this stub, where Android reports the device's own WebView agent.
		/// </summary>
		public string UserAgentString { get; set; } = "Mozilla/5.0 (X11; Linux) AppleWebKit/537.36 (KHTML, like Gecko)";

		internal bool SupportZoom, AppCacheEnabled, GeolocationEnabled, SupportMultipleWindows;
		internal long AppCacheMaxSize;
		internal LayoutAlgorithm Layout;
		internal RenderPriority Priority;
		public void SetSupportZoom(bool support) { SupportZoom = support; }
		public void SetAppCacheEnabled(bool flag) { AppCacheEnabled = flag; }
		public void SetAppCacheMaxSize(long appCacheMaxSize) { AppCacheMaxSize = appCacheMaxSize; }
		public void SetGeolocationEnabled(bool flag) { GeolocationEnabled = flag; }
		public void SetLayoutAlgorithm(LayoutAlgorithm l) { Layout = l; }
		public void SetRenderPriority(RenderPriority priority) { Priority = priority; }
		public void SetSupportMultipleWindows(bool support) { SupportMultipleWindows = support; }
	}

	public class WebView : Android.Views.View
	{
		public WebView(Context context) : base(context) { }

		public WebSettings Settings { get; } = new WebSettings();
		public Android.Views.ScrollbarStyles ScrollBarStyle { get; set; }
		public bool ScrollbarFadingEnabled { get; set; }
		public bool VerticalScrollBarEnabled { get; set; }
		public bool HorizontalScrollBarEnabled { get; set; }
		public string Url { get; private set; }
		internal WebViewClient Client;
		internal WebChromeClient ChromeClient;

		public void SetWebViewClient(WebViewClient client) { Client = client; }
		public void SetWebChromeClient(WebChromeClient client) { ChromeClient = client; }
		/// <summary>
		/// Android loads the page and calls the WebViewClient's OnPageStarted and OnPageFinished;
		/// this stub only sets Url and never calls a client method.
		/// </summary>
		public void LoadUrl(string url) { Url = url; }
		public void LoadUrl(string url, IDictionary<string, string> additionalHttpHeaders) { Url = url; }
		public void Reload() { }
		public void StopLoading() { }
		public void ClearCache(bool includeDiskFiles) { }
		// No HTTP credentials are stored here.
		public string[] GetHttpAuthUsernamePassword(string host, string realm) { return null; }
	}

	public class WebViewClient
	{
		public virtual void OnReceivedHttpAuthRequest(WebView view, HttpAuthHandler handler, string host, string realm) { }
		public virtual void OnReceivedSslError(WebView view, SslErrorHandler handler, Android.Net.Http.SslError error) { }
		public virtual bool ShouldOverrideUrlLoading(WebView view, string url) { return false; }
		public virtual void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon) { }
		public virtual void OnPageFinished(WebView view, string url) { }
	}

	public class WebChromeClient
	{
	}

	public class HttpAuthHandler
	{
		public void Proceed(string username, string password) { }
	}

	public class SslErrorHandler
	{
		public void Cancel() { }
	}

	public class CookieSyncManager
	{
		public static CookieSyncManager Instance { get; private set; }
		public static CookieSyncManager CreateInstance(Context context) { return Instance ??= new CookieSyncManager(); }
		internal bool Syncing;
		public void StartSync() { Syncing = true; }
		public void StopSync() { Syncing = false; }
		public void Sync() { }
	}

	public class CookieManager
	{
		public static CookieManager Instance { get; } = new CookieManager();
		internal bool AcceptCookie;
		public void SetAcceptCookie(bool accept) { AcceptCookie = accept; }
	}
}
