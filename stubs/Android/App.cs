// Stand-in for Android (Android.App): the activity base class, its attributes and lifecycle, as far as src/ calls them.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
	public enum Result { Canceled = 0, Ok = -1 }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label, Icon, Theme;
		public bool MainLauncher, AlwaysRetainTaskState;
		public LaunchMode LaunchMode;
		public ScreenOrientation ScreenOrientation;
		public ConfigChanges ConfigurationChanges;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions) { Actions = actions; }
		public string[] Actions;
		public string[] Categories;
		public string DataScheme;
	}

	public class Activity : Context
	{
		public Activity()
		{
			Intent = new Intent(Intent.ActionMain, null);
			Title = AppDomain.CurrentDomain.FriendlyName;
			WindowManager = new WindowManagerImpl(this);
		}

		public Intent Intent { get; set; }
		public string Title { get; set; }
		public ScreenOrientation RequestedOrientation { get; set; }
		public IWindowManager WindowManager { get; }
		public View CurrentFocus { get; internal set; }
		internal View ContentView;
		internal bool ProgressBarIndeterminateVisible;
		// The game window once a layout of this activity holds it (see ViewGroup.AddView).
		internal Microsoft.Xna.Framework.GameWindow GameWindow;

		// What Android's system does to an activity: the launcher calls these in the lifecycle's order.
		internal void PerformCreate(Bundle bundle) => OnCreate(bundle);
		internal void PerformPause() => OnPause();
		internal void PerformStop() => OnStop();
		internal void PerformDestroy() => OnDestroy();

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnStart() { }
		protected virtual void OnResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnStop() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnSaveInstanceState(Bundle outState) { }
		protected virtual void OnRestoreInstanceState(Bundle savedInstanceState) { }
		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
		public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }
		public virtual void OnWindowFocusChanged(bool hasFocus) { }
		public virtual bool OnCreateOptionsMenu(IMenu menu) { return true; }
		// Nothing below the activity handles a key here.
		public virtual bool DispatchKeyEvent(KeyEvent e) { return false; }

		public void SetContentView(View view) { ContentView = view; }
		public void SetProgressBarIndeterminateVisibility(bool visible) { ProgressBarIndeterminateVisible = visible; }
		// The game loop is the only UI thread here; the action runs at once, as Android does when called on it.
		public void RunOnUiThread(Action action) { action(); }

		// No activity on this machine answers an intent for a result, so the request ends cancelled.
		public void StartActivityForResult(Intent intent, int requestCode)
		{
			OnActivityResult(requestCode, Result.Canceled, null);
		}

		// The window shown in this activity: the mouse acts as its touch screen (MonoGame allows setting this only
		// once the game window exists), and the desktop's Back key (Escape) reaches the activity as Android's Back key does.
		internal void AttachGameWindow(Microsoft.Xna.Framework.GameWindow window)
		{
			GameWindow = window;
			Microsoft.Xna.Framework.Input.Touch.TouchPanel.EnableMouseTouchPoint = true;
			MouseTouchScreen.Attach(this);
			window.KeyDown += (s, e) => { if (e.Key == Microsoft.Xna.Framework.Input.Keys.Escape) DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, Keycode.Back)); };
			window.KeyUp += (s, e) => { if (e.Key == Microsoft.Xna.Framework.Input.Keys.Escape) DispatchKeyEvent(new KeyEvent(KeyEventActions.Up, Keycode.Back)); };
		}

		// DesktopGL feeds no mouse into the touch panel (EnableMouseTouchPoint only lets a fed mouse point through),
		// so this plays the touch screen as MonoGame's Android view does with its touch events: once a frame the left
		// button becomes touch point 0 (pressed, moved while held, released), through the panel's own internal AddEvent.
		// A touch pressed on a clickable view of the layout is that view's, as on Android: its release there raises the
		// view's Click, before the screens update (as Android's UI thread does between frames), and the game gets none of it.
		sealed class MouseTouchScreen : Microsoft.Xna.Framework.GameComponent
		{
			static readonly System.Reflection.MethodInfo addEvent = typeof(Microsoft.Xna.Framework.Input.Touch.TouchPanel).GetMethod("AddEvent",
				System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic, null,
				new[] { typeof(int), typeof(Microsoft.Xna.Framework.Input.Touch.TouchLocationState), typeof(Microsoft.Xna.Framework.Vector2), typeof(bool) }, null);
			readonly Activity activity;
			bool down;
			View view;

			MouseTouchScreen(Microsoft.Xna.Framework.Game game, Activity activity) : base(game) { this.activity = activity; UpdateOrder = -1; }

			internal static void Attach(Activity activity)
			{
				var game = (Microsoft.Xna.Framework.Game)typeof(Microsoft.Xna.Framework.Game).GetProperty("Instance",
					System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
				game.Components.Add(new MouseTouchScreen(game, activity));
			}

			public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
			{
				var mouse = Microsoft.Xna.Framework.Input.Mouse.GetState();
				bool pressed = mouse.LeftButton == Microsoft.Xna.Framework.Input.ButtonState.Pressed;
				if (pressed && !down)
					view = (activity.ContentView as ViewGroup)?.ClickableAt(mouse.X, mouse.Y);
				if (view != null && down && !pressed && view == (activity.ContentView as ViewGroup).ClickableAt(mouse.X, mouse.Y))
					view.PerformClick();
				else if (view == null && (pressed || down))
					addEvent.Invoke(null, new object[] { 0, pressed ? (down ? Microsoft.Xna.Framework.Input.Touch.TouchLocationState.Moved : Microsoft.Xna.Framework.Input.Touch.TouchLocationState.Pressed) : Microsoft.Xna.Framework.Input.Touch.TouchLocationState.Released, new Microsoft.Xna.Framework.Vector2(mouse.X, mouse.Y), true });
				down = pressed;
			}
		}

		class WindowManagerImpl : IWindowManager
		{
			public WindowManagerImpl(Activity activity) { DefaultDisplay = new Display(activity); }
			public Display DefaultDisplay { get; }
		}
	}
}
