using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using App;
using Xunit;

/// <summary>
/// Drives the client's start-up load through the game server stand-in (stubs/server, copied beside the tests), started
/// here on a free loopback port, with a fresh data folder.
/// </summary>
[Collection("Game")]
public class ServerTests : IDisposable
{
	readonly Process server;

	public ServerTests()
	{
		int port = TestHost.FreePort();
		server = Process.Start(new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Server.dll") + "\" --port " + port) { RedirectStandardOutput = true, UseShellExecute = false });
		Assert.Contains("listening", server.StandardOutput.ReadLine());

		System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port);
		// The launcher runs the game in en-US where the machine's locale names no country (C, POSIX).
		CultureInfo.CurrentCulture = new CultureInfo("en-US");
		// The save and cache files go to the activity's folders; the start-up load begins from no master data.
		TestHost.NewDataDir();
		MasterDataCache.data = null;
		ApiRequestBase.ConfigureServer(true);
	}

	public void Dispose()
	{
		server.Kill();
		server.Dispose();
	}

	[Fact]
	public void StartupLoadOfANewPlayerAcceptsEveryReply()
	{
		new StartupLoadTask(true).Connect();

		Assert.False(string.IsNullOrEmpty(SaveCache.GetInstance().uuid));
		Assert.True(GameState.user.user.id > 0);
		// Every later call is made as the logged-in player.
		Assert.Equal(GameState.user.user.id.ToString(), NetUtil.GetAuthRequestorId());
		Assert.False(string.IsNullOrEmpty(NetUtil.GetSessionKey()));
		Assert.NotEmpty(GameState.user.userCharacterList);
		// The tutorial's mix takes a kitty from outside the party, and the mix result divides by the level's experience.
		Assert.Contains(GameState.user.userCharacterList, c => c.status == 0);
		Assert.All(new Net.Master.MasterDataList().ApiRequest("MasterDataHashIsNULL").masterCharacterLevelList, l => Assert.True(l.experience > 0));
		Assert.NotNull(GameState.friend.userFriendList);
		Assert.NotNull(GameState.pending.pendingFriendList);
		Assert.NotEmpty(GameState.helper.helpList);
		// The first day's login bonus waits in the present box.
		Assert.Single(GameState.mail.mailList);
		Assert.Equal(GameState.user.userCharacterList.Count(c => c.status > 0), GameState.DecosealLoad.roomCharacterList.Count);
		Assert.NotEmpty(MasterDataCache.SpecialStages.specialAreaList);
	}
}
