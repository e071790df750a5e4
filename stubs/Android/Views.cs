// Stand-in for Android (Android.Views, .Views.InputMethods, .Widget, .Gms.Common and the generated Resource ids): views are
// kept with their layout and state, nothing is drawn; an EditText takes the text typed into the game window.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Content;

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
	public enum Keycode { Back = 4, Menu = 82 }
	public enum KeyEventActions { Down = 0, Up = 1 }
	public enum FocusSearchDirection { Down = 130 }
	public enum ScrollbarStyles { OutsideOverlay = 0x02000000 }

	public interface IMenu
	{
	}

	public class KeyEvent
	{
		public KeyEvent(KeyEventActions action, Keycode code)
		{
			Action = action;
			KeyCode = code;
		}

		public KeyEventActions Action { get; }
		public Keycode KeyCode { get; }
	}

	public interface IWindowManager
	{
		Display DefaultDisplay { get; }
	}

	public class Display
	{
		readonly Android.App.Activity activity;
		internal Display(Android.App.Activity activity) { this.activity = activity; }

		// The game window's size once it is shown in the activity; before that, the screen's.
		public void GetMetrics(Android.Util.DisplayMetrics outMetrics)
		{
			if (activity.GameWindow != null)
			{
				outMetrics.WidthPixels = activity.GameWindow.ClientBounds.Width;
				outMetrics.HeightPixels = activity.GameWindow.ClientBounds.Height;
			}
			else
			{
				var mode = Microsoft.Xna.Framework.Graphics.GraphicsAdapter.DefaultAdapter.CurrentDisplayMode;
				outMetrics.WidthPixels = mode.Width;
				outMetrics.HeightPixels = mode.Height;
			}
		}
	}

	public class View : IDisposable
	{
		public View(Context context) { Context = context; }

		public Context Context { get; }
		public ViewStates Visibility { get; set; }
		public ViewGroup.LayoutParams LayoutParameters { get; set; }
		/// <summary>
		/// Android gives the laid-out size, 0 before layout; this stub gives the layout parameters'
		/// width and height, or 0 when there are none.
		/// </summary>
		public int Width => LayoutParameters?.Width ?? 0;
		public int Height => LayoutParameters?.Height ?? 0;
		public bool Clickable { get; set; }
		public object WindowToken => (Context as Android.App.Activity)?.ContentView;
		internal Android.Graphics.Color BackgroundColor;
		internal int BackgroundResource;
		internal int PaddingLeft, PaddingTop, PaddingRight, PaddingBottom;

		public event EventHandler Click;
		internal void PerformClick() { Click?.Invoke(this, EventArgs.Empty); }

		/// <summary>
		/// Empty in this stub, as nothing is laid out; on Android it marks the view to be laid out
		/// again.
		/// </summary>
		public void ForceLayout() { }
		public void SetBackgroundColor(Android.Graphics.Color color) { BackgroundColor = color; }
		public void SetBackgroundResource(int resid) { BackgroundResource = resid; }
		public void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }

		/// <summary>
		/// Android refuses focus to a view that is hidden or not focusable and searches in the
		/// given direction; this stub gives focus to any view of an activity and ignores the
		/// direction.
		/// </summary>
		public bool RequestFocus(FocusSearchDirection direction)
		{
			if (!(Context is Android.App.Activity activity))
				return false;
			activity.CurrentFocus = this;
			return true;
		}

		public virtual void Dispose()
		{
			if (Context is Android.App.Activity activity && activity.CurrentFocus == this)
				activity.CurrentFocus = null;
		}
	}

	public class ViewGroup : View
	{
		public class LayoutParams
		{
			public LayoutParams(int width, int height) { Width = width; Height = height; }
			public int Width;
			public int Height;
		}

		static readonly ConditionalWeakTable<object, ViewGroup> parents = new ConditionalWeakTable<object, ViewGroup>();
		readonly List<object> children = new List<object>();

		public ViewGroup(Context context) : base(context) { }

		internal static ViewGroup ParentOf(object child) { return parents.TryGetValue(child, out var p) ? p : null; }

		// The topmost child shown and clickable whose AbsoluteLayout bounds hold the point: on Android it takes a touch there.
		internal View ClickableAt(int x, int y)
		{
			for (int i = children.Count - 1; i >= 0; i--)
				if (children[i] is View v && v.Visibility == ViewStates.Visible && v.Clickable && v.LayoutParameters is Android.Widget.AbsoluteLayout.LayoutParams p
					&& x >= p.X && x < p.X + p.Width && y >= p.Y && y < p.Y + p.Height)
					return v;
			return null;
		}

		// Takes views and, as MonoGame's Android window is a view, the game window.
		public void AddView(object child)
		{
			if (parents.TryGetValue(child, out _))
				throw new InvalidOperationException("The specified child already has a parent.");
			parents.Add(child, this);
			children.Add(child);
			if (child is Microsoft.Xna.Framework.GameWindow window && Context is Android.App.Activity activity)
				activity.AttachGameWindow(window);
		}

		public void RemoveView(object child)
		{
			if (children.Remove(child))
				parents.Remove(child);
		}
	}
}

namespace Android.Views.InputMethods
{
	public enum HideSoftInputFlags { None = 0 }

	// This machine types on a hardware keyboard: there is no soft keyboard to hide.
	public class InputMethodManager : IDisposable
	{
		public bool HideSoftInputFromWindow(object windowToken, HideSoftInputFlags flags) { return false; }
		public void Dispose() { }
	}
}

namespace Android.Widget
{
	using Android.Views;

	public class AbsoluteLayout : ViewGroup
	{
		public new class LayoutParams : ViewGroup.LayoutParams
		{
			public LayoutParams(int width, int height, int x, int y) : base(width, height) { X = x; Y = y; }
			public int X;
			public int Y;
		}

		public AbsoluteLayout(Context context) : base(context) { }
	}

	public class ImageView : View
	{
		public enum ScaleType { FitCenter }

		public ImageView(Context context) : base(context) { }

		internal int ImageResource;
		internal bool AdjustViewBounds;
		internal ScaleType Scale;
		public void SetImageResource(int resId) { ImageResource = resId; }
		public void SetAdjustViewBounds(bool adjustViewBounds) { AdjustViewBounds = adjustViewBounds; }
		public void SetScaleType(ScaleType scaleType) { Scale = scaleType; }
	}

	public class ImageButton : ImageView
	{
		public ImageButton(Context context) : base(context) { Clickable = true; }
	}

	// A one-line text box: while shown and focused it takes the text typed into the game window
	// (Tab moves on to the next box shown).
	public class EditText : View
	{
		static readonly List<EditText> shown = new List<EditText>();
		readonly Microsoft.Xna.Framework.GameWindow window;

		public EditText(Context context) : base(context)
		{
			Text = string.Empty;
			window = (context as Android.App.Activity)?.GameWindow;
			if (window != null)
				window.TextInput += OnTextInput;
			lock (shown)
				shown.Add(this);
			if ((context as Android.App.Activity)?.CurrentFocus == null)
				RequestFocus(FocusSearchDirection.Down);
		}

		public string Text { get; set; }
		internal bool SingleLine;
		public void SetSingleLine() { SingleLine = true; }

		void OnTextInput(object sender, Microsoft.Xna.Framework.TextInputEventArgs e)
		{
			var activity = Context as Android.App.Activity;
			if (activity.CurrentFocus != this || Visibility != ViewStates.Visible)
				return;
			if (e.Key == Microsoft.Xna.Framework.Input.Keys.Back)
			{
				if (Text.Length > 0)
					Text = Text.Substring(0, Text.Length - 1);
			}
			else if (e.Key == Microsoft.Xna.Framework.Input.Keys.Tab)
			{
				lock (shown)
				{
					var next = shown.Find(t => shown.IndexOf(t) > shown.IndexOf(this) && t.Visibility == ViewStates.Visible) ?? shown.Find(t => t.Visibility == ViewStates.Visible);
					next.RequestFocus(FocusSearchDirection.Down);
				}
			}
			else if (!char.IsControl(e.Character))
			{
				Text += e.Character;
			}
		}

		public override void Dispose()
		{
			if (window != null)
				window.TextInput -= OnTextInput;
			lock (shown)
				shown.Remove(this);
			base.Dispose();
		}
	}

	public enum ToastLength { Short = 0, Long = 1 }

	// A toast is shown on the console.
	public class Toast
	{
		readonly string text;
		Toast(string text) { this.text = text; }
		public static Toast MakeText(Context context, string text, ToastLength duration) { return new Toast(text); }
		public void Show() { Console.WriteLine("[toast] " + text); }
	}
}

namespace Android.Gms.Common
{
	public class SignInButton : Android.Views.View
	{
		public SignInButton(Android.Content.Context context) : base(context) { Clickable = true; }
	}
}

// The ids Android generates for the app's drawables.
public static class Resource
{
	public static class Drawable
	{
		public const int ButtonClose = 0x7f020000;
		public const int CloseButtonBack = 0x7f020001;
	}
}
