using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

/// <summary>
/// The tests share the game's static state, so they form one collection, run one at a time. Before its first test
/// the game is started (TestHost.Started), so that the start sees the state of a fresh process.
/// </summary>
[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<TestHost>
{
}

/// <summary>
/// The tests' shared setup: the program's start (once, on the game thread), a fresh data folder, a local HTTP peer.
/// </summary>
public class TestHost
{
	static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
	static readonly Lazy<Exception> start = new Lazy<Exception>(Start);
	static readonly string dataRoot = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Environment.ProcessId);
	static bool stuck;
	public static bool TitleSeen;

	public TestHost()
	{
		Started();
	}

	static TestHost()
	{
		new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); }) { IsBackground = true, Name = "game" }.Start();
		AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { Directory.Delete(dataRoot, true); } catch (Exception) { } };
	}

	/// <summary>
	/// Runs the code on the game thread, once the game has been started: MonoGame takes GL calls only on the thread
	/// that made its graphics device. A hang fails the test after 60 s.
	/// </summary>
	public static void OnGame(Action code)
	{
		Started();
		Run(code, 60);
	}

	/// <summary>
	/// The program's start as the system makes it, done once: the launcher activity's OnCreate creates the game and runs
	/// it. The run is ended (Game.Exit; the activity's OnDestroy would end the process) once the title state shows, or
	/// after 60 s. Gives what the start threw, if anything.
	/// </summary>
	public static Exception Started()
	{
		return start.Value;
	}

	static Exception Start()
	{
		NewDataDir();
		// No server but a test's own is reached (server.settings names the one a developer may be running).
		System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + FreePort());
		Exception error = null;
		Run(() =>
		{
			int ticks = 0;
			using (new Timer(_ => { if (Title() || ++ticks > 240) Screens.ScreenManager.GetInstance()?.Game.Exit(); }, null, 250, 250))
			{
				try { new Engine.EntryPointAndroid().PerformCreate(null); } catch (Exception e) { error = e; }
			}
			TitleSeen = Title();
		}, 90);
		return error;
	}

	static bool Title()
	{
		try {
			return Screens.ScreenManager.GetInstance().GetScreenArray().OfType<App.MainGame>().Any(m => m.CurrentScreen() is App.MainGame.タイトル);
		} catch (Exception) {
			return false;
		}
	}

	static void Run(Action code, int seconds)
	{
		if (stuck) {
			throw new TimeoutException("The game thread is still held by an earlier test.");
		}
		var done = new TaskCompletionSource();
		work.Add(() => { try { code(); done.SetResult(); } catch (Exception e) { done.SetException(e); } });
		if (Task.WhenAny(done.Task, Task.Delay(TimeSpan.FromSeconds(seconds))).Result != done.Task) {
			stuck = true;
			throw new TimeoutException("The game thread did not finish within " + seconds + " s.");
		}
		done.Task.GetAwaiter().GetResult();
	}

	/// <summary>
	/// Points the activity's files and cache folders (GAME_DATA_DIR) at a new empty folder.
	/// </summary>
	public static string NewDataDir()
	{
		string dir = Path.Combine(dataRoot, Guid.NewGuid().ToString("N"));
		System.Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		return dir;
	}

	public static int FreePort()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	/// <summary>
	/// A listener on a free loopback port, made the client's API base; the loaded game config is dropped, so replies are
	/// taken plain unless the test loads one.
	/// </summary>
	public static HttpListener Listen()
	{
		int port = FreePort();
		var listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		App.GameState.gameConfigResponseDto = null;
		NetUtil.SetApiRequestUrl("http://127.0.0.1:" + port + "/api/v1");
		return listener;
	}

	/// <summary>
	/// Runs the task's request against a peer that answers with the given JSON; gives the path the request went to.
	/// </summary>
	public static string Reply(App.ApiRequestBase task, string json)
	{
		using (HttpListener listener = Listen())
		{
			Task<string> answer = Task.Run(() =>
			{
				HttpListenerContext context = listener.GetContext();
				byte[] body = Encoding.UTF8.GetBytes(json);
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
				return context.Request.Url.AbsolutePath;
			});
			task.Request();
			return answer.Result;
		}
	}
}
