// Stand-in for Android's part of the start: the program's Main plays the system that starts the launcher activity.
static class Launcher
{
	static void Main(string[] args)
	{
	}
}
