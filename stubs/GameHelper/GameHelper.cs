// Stand-in for Google Play Games sign-in (GameHelper and its games client): the player is never signed in;
// a sign-in attempt reports failure to the listener.
using Android.App;
using Android.Content;

public class GameHelper
{
	public interface GameHelperListener
	{
		void onSignInFailed();
		void onSignInSucceeded();
	}

	GameHelperListener listener;
	readonly GamesClient gamesClient = new GamesClient();

	public GameHelper(Activity activity)
	{
	}

	public void setup(GameHelperListener listener) { this.listener = listener; }
	public bool isSignedIn() { return false; }
	public void beginUserInitiatedSignIn() { listener.onSignInFailed(); }
	public GamesClient getGamesClient() { return gamesClient; }
	public void onStart(Activity activity) { }
	public void onStop() { }
	public void onActivityResult(int requestCode, int responseCode, Intent intent) { }

	// Every call needs a signed-in player, which there never is.
	public class GamesClient
	{
		public Intent AchievementsIntent => throw new System.InvalidOperationException("GoogleApiClient is not connected yet.");
		public void UnlockAchievement(string id) { throw new System.InvalidOperationException("GoogleApiClient is not connected yet."); }
	}
}
