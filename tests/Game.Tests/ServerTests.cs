using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using App;
using Xunit;

/// <summary>
/// Drives the client's start-up load through the game server stand-in (stubs/server), started here on a free
/// loopback port, with a fresh data folder.
/// </summary>
public class ServerTests : IDisposable
{
	readonly Process server;
	readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-server-test-" + Guid.NewGuid().ToString("N"));

	public ServerTests()
	{
		string root = AppContext.BaseDirectory;
		while (root != null && !File.Exists(Path.Combine(root, "stubs", "server", "Server.csproj"))) {
			root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
		}
		Assert.NotNull(root);
		string dll = new DirectoryInfo(Path.Combine(root, "stubs", "server", "bin")).GetFiles("Server.dll", SearchOption.AllDirectories)
			.OrderByDescending(f => f.LastWriteTimeUtc).First().FullName;
		var free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		server = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" --port " + port) { RedirectStandardOutput = true, UseShellExecute = false });
		Assert.Contains("listening", server.StandardOutput.ReadLine());

		System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port);
		System.Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		CultureInfo.CurrentCulture = new CultureInfo("en-US");
		// The system has created the launcher activity (its folders serve the save and cache files); the game
		// itself is not run.
		typeof(Engine.EntryPointAndroid).GetField("act", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Engine.EntryPointAndroid());
		ApiRequestBase.ConfigureServer(true);
	}

	public void Dispose()
	{
		server.Kill();
		server.Dispose();
		if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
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
		Assert.NotNull(GameState.friend.userFriendList);
		Assert.NotNull(GameState.pending.pendingFriendList);
		Assert.NotEmpty(GameState.helper.helpList);
		// The first day's login bonus waits in the present box.
		Assert.Single(GameState.mail.mailList);
		Assert.Equal(GameState.user.userCharacterList.Count(c => c.status > 0), GameState.DecosealLoad.roomCharacterList.Count);
		Assert.NotEmpty(MasterDataCache.SpecialStages.specialAreaList);
	}
}
