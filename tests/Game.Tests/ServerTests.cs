using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using App;
using Xunit;

/// <summary>
/// Drives the client's start-up load, its maintenance and version checks and its content update through the game
/// server stand-in (stubs/server, copied beside the tests), started here on a free loopback port with the given start
/// options, with a fresh data folder.
/// </summary>
[Collection("Game")]
public class ServerTests : IDisposable
{
	Process server;

	void Start(string options = "")
	{
		Dispose();
		int port = TestHost.FreePort();
		server = Process.Start(new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Server.dll") + "\" --port " + port + " " + options) { RedirectStandardOutput = true, UseShellExecute = false });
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
		server?.Kill();
		server?.Dispose();
	}

	[Fact]
	public void StartupLoadOfANewPlayerAcceptsEveryReply()
	{
		Start();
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
		// As the client reads them: a 10-character search ID, helpers who are no friends yet (4), no bought friend slots.
		Assert.Equal(10, GameState.user.user.searchUserId.Length);
		Assert.All(GameState.helper.helpList, h => Assert.Equal(4, h.status));
		Assert.Equal(0, GameState.user.userRank.friendCapacity);
		// The first day's login bonus waits in the present box (status 1, not received).
		Assert.Equal(1, Assert.Single(GameState.mail.mailList).status);
		Assert.Equal(GameState.user.userCharacterList.Count(c => c.status > 0), GameState.DecosealLoad.roomCharacterList.Count);
		Assert.NotEmpty(MasterDataCache.SpecialStages.specialAreaList);
	}

	[Fact]
	public void MaintenanceAnswersWithItsTextAndAnOlderBuildIsToldToUpdate()
	{
		Start("--maintenance \"Back at six\"");
		var maintenance = new MaintenanceTask();
		maintenance.Request();
		Assert.Equal("300", maintenance.GetResultCode());
		Assert.Equal("Back at six", maintenance.GetResult());

		// The client sends build 2.0.1.
		Start("--build-version 2.0.2");
		var version = new VersionCheck();
		version.Request();
		Assert.Equal("8", version.GetResultCode());
	}

	[Fact]
	public void UpdateDownloadsTheListedFilesOnceAndNoneOnTheNextStart() => TestHost.OnGame(() =>
	{
		Start();
		Screens.ScreenManager manager = Screens.ScreenManager.GetInstance();
		string wallpaper = Path.Combine(System.Environment.GetEnvironmentVariable("GAME_DATA_DIR"), "cache", "Content", "wallpaper", "0000.x");
		foreach (int downloads in new[] { 2, 0 }) {
			// A second start in the same process, as after maintenance: no screen but the update.
			manager.GetScreens().Clear();
			var scene = new UpdateScene();
			manager.AddScreen(scene);
			// The update ends by loading the first scene.
			Assert.True(SpinWait.SpinUntil(() => { scene.Update(new GameTime(), false, false); Thread.Sleep(16); return manager.GetScreens().Any(s => s is Screens.LoadingScreen); }, 30000));
			Assert.Equal(downloads, ImageDownloader.SuccessCount);
			Assert.True(File.Exists(wallpaper));
		}
		manager.GetScreens().Clear();
	});

	[Fact]
	public void StageStartIsRefusedWithoutStaminaForTheStage()
	{
		Start();
		new StartupLoadTask(true).Connect();
		AreaStageStart start = null;
		int starts;
		for (starts = 0; starts < 10; starts++)
		{
			start = new AreaStageStart(new Net.Area.SpecialAreaResponseDto { areaTypeId = 1 }, new Net.Master.MasterStageResponseDto { id = 1 }, 0);
			start.Connect();
			if (start.IsError()) break;
		}
		// 30 points of stamina pay six starts of 5; the seventh is refused.
		Assert.Equal(6, starts);
		Assert.Equal("11", start.GetResultCode());
	}

	[Fact]
	public void PartyResultTakesTheFavouritesAsTheWholeSet()
	{
		Start();
		new StartupLoadTask(true).Connect();
		int kitty = GameState.user.userCharacterList[0].id;
		GameState.SetKittyFavorite(kitty, true);
		new PartyResultTask().Connect();
		GameState.SetKittyFavorite(kitty, false);
		new PartyResultTask().Connect();
		// The next login answers what the server kept.
		new StartupLoadTask(true).Connect();
		Assert.False(GameState.user.userCharacterList.First(c => c.id == kitty).favoriteFlag);
	}

	[Fact]
	public void StageResultCreditsTheCoinsTheClientCountedUpToTheStagesCoins()
	{
		Start();
		new StartupLoadTask(true).Connect();
		int money = GameState.user.user.gameMoney;
		// First Steps 1 places 500 coins of 100: 27 of them, then more than the stage holds.
		foreach (int counted in new[] { 2700, 999999 }) {
			new AreaStageStart(new Net.Area.SpecialAreaResponseDto { areaTypeId = 1 }, new Net.Master.MasterStageResponseDto { id = 1 }, 0).Connect();
			new Net.Area.StageResult().ApiRequest(1, 0, counted, new System.Collections.Generic.List<Net.Area.StageMonsterRequestDto>());
		}
		new StartupLoadTask(false).Connect();
		Assert.Equal(money + 2700 + 50000, GameState.user.user.gameMoney);
	}

	[Fact]
	public void VisitBonusIsTheLikesPointsSinceTheLastLoginOnce()
	{
		Start();
		new StartupLoadTask(true).Connect();
		string liked = SaveCache.GetInstance().uuid;
		int likedId = GameState.user.user.id;
		// A second player, on another device, likes the first.
		SaveCache.GetInstance().uuid = new Net.User.CreateUniqueKey().ApiRequest(1, "second device", "US", "en").uuId;
		new StartupLoadTask(false).Connect();
		new FriendTouchRequest(likedId).Connect();
		SaveCache.GetInstance().uuid = liked;
		foreach (int bonus in new[] { 10, 0 }) {
			new StartupLoadTask(false).Connect();
			Assert.Equal(bonus, GameState.user.visitBonus);
		}
	}
}
