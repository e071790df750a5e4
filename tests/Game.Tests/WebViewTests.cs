using Android.Views;
using Android.Widget;
using Engine;
using Xunit;

/// <summary>
/// A full web view's native close button, touched as a mouse release on it would be (see the activity stand-in).
/// </summary>
[Collection("Game")]
public class WebViewTests
{
	[Fact]
	public void CloseButtonOverAFullWebViewTakesTheTouchAndMarksTheViewClosed() => TestHost.OnGame(() =>
	{
		EntryPointAndroid activity = EntryPointAndroid.GetActivity();
		activity.ShowWebView(0, WebViewBridge.WebViewPosition.FULL, "about:blank");
		WebViewBridge.IsOpen = false;
		var p = (AbsoluteLayout.LayoutParams)activity.CloseButton.LayoutParameters;
		View view = activity.layout.ClickableAt(p.X + p.Width / 2, p.Y + p.Height / 2);
		Assert.Same(activity.CloseButton, view);
		view.PerformClick();
		Assert.True(WebViewBridge.IsOpen);
		activity.HidewWebview(0);
		WebViewBridge.IsOpen = false;
	});
}
