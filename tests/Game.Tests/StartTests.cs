using Xunit;

/// <summary>
/// The program's start (launcher activity, OnCreate, Engine.MainGame.Run) runs the game's own screen stack
/// under Xvfb until the title state shows (see TestHost.Started).
/// </summary>
[Collection("Game")]
public class StartTests
{
	[Fact]
	public void GameStartsIntoTheTitleState()
	{
		Assert.Null(TestHost.Started());
		Assert.True(TestHost.TitleSeen);
	}
}
