// Stand-in for Android's part of the start: the program's Main plays the system that starts the launcher activity.
static class Launcher
{
	static void Main(string[] args)
	{
		// Android runs an app in the device's locale, which always names a country; a machine whose locale names none
		// (C, POSIX) runs it in Android's default locale, en-US.
		if (System.Globalization.CultureInfo.CurrentCulture.Name.Length < 3)
			System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");
		var activity = new Engine.EntryPointAndroid();
		// OnCreate runs the game; on DesktopGL Run() returns when the window closes, and the activity then goes down.
		// (The mouse is made the touch screen by the activity stand-in, once the game window exists: see AttachGameWindow.)
		activity.PerformCreate(null);
		activity.PerformPause();
		activity.PerformStop();
		activity.PerformDestroy();
	}
}
