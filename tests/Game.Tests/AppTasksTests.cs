using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using App;
using Xunit;

public class AppTasksTests
{
	// Runs the task's request against a local listener that answers with the given JSON reply
	// (plain, as no game config turns encryption on).
	static void RunWithReply(ApiRequestBase task, string json)
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		using (var listener = new HttpListener())
		{
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			GameState.gameConfigResponseDto = null;
			NetUtil.SetApiRequestUrl("http://127.0.0.1:" + port + "/api/v1");
			Task answer = Task.Run(() =>
			{
				HttpListenerContext context = listener.GetContext();
				byte[] body = Encoding.UTF8.GetBytes(json);
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			});
			task.Request();
			answer.Wait();
		}
	}

	static void NewUser()
	{
		GameState.user = new Net.User.LoginResponseDto
		{
			user = new Net.User.UserResponseDto(),
			userFriendPoint = new Net.User.UserFriendPointResponseDto(),
			userCharacterList = new List<Net.User.UserCharacterResponseDto>(),
			userItemList = new List<Net.User.UserItemResponseDto>(),
		};
	}

	[Fact]
	public void NormalGachaDrawListsComeFromTheReply()
	{
		NewUser();
		var task = new NormalGachaTask(1);
		RunWithReply(task, "{\"resultCode\":\"0\",\"userFriendPoint\":120,"
			+ "\"givingCharacterList\":[null,{\"id\":7,\"characterId\":31,\"newFlag\":true}],"
			+ "\"givingItemList\":[{\"id\":8,\"itemId\":2001}]}");

		Assert.Equal(31, Assert.Single(task.GetCharacters()).characterId);
		Assert.True(task.GetCharacters()[0].newFlag);
		Assert.Equal(2001, Assert.Single(task.GetItems()).itemId);
		Assert.Same(task.GetCharacters()[0], Assert.Single(GameState.user.userCharacterList));
		Assert.Equal(120, GameState.user.userFriendPoint.friendPoint);
	}

	[Fact]
	public void RareGachaDrawListsComeFromTheReply()
	{
		NewUser();
		var task = new RareGachaTask();
		RunWithReply(task, "{\"resultCode\":\"0\",\"chargeMoney\":45,"
			+ "\"givingCharacterList\":[],\"givingItemList\":[{\"id\":9,\"itemId\":3005}]}");

		Assert.Empty(task.GetCharacters());
		Assert.Equal(3005, Assert.Single(task.GetItems()).itemId);
		Assert.Equal(3005, Assert.Single(GameState.user.userItemList).itemId);
		Assert.Equal(45, GameState.user.user.chargeMoney);
	}

	[Fact]
	public void GachaErrorReplyLeavesNoDrawList()
	{
		NewUser();
		var task = new RareGachaTask();
		RunWithReply(task, "{\"resultCode\":\"1\",\"chargeMoney\":0}");

		Assert.Null(task.GetCharacters());
		Assert.Empty(GameState.user.userCharacterList);
	}

	[Fact]
	public void FetchedPendingListBecomesTheCachedOne()
	{
		GameState.pending = new Net.Friend.PendingFriendListResponseDto();
		RunWithReply(new PendingFriendListTask(), "{\"resultCode\":\"0\","
			+ "\"pendingFriendList\":[{\"userId\":5,\"friendUserName\":\"kit\"}]}");

		PendingFriendListTask.Apply();

		Assert.Equal("kit", Assert.Single(GameState.pending.pendingFriendList).friendUserName);
	}

	[Fact]
	public void TransferredAccountIsKeptAcrossTheRestart()
	{
		// The save lives in the activity's files folder, here a folder of the test's own.
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "apptasks-" + Guid.NewGuid().ToString("N")));
		typeof(Engine.EntryPointAndroid).GetField("act", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Engine.EntryPointAndroid());
		SaveCache.Init();
		SaveCache.GetInstance().uuid = "old-device";
		App.MainGame.CacheChecked = true;

		RunWithReply(new InheritResultTask("pass", "ABC123", 1), "{\"resultCode\":\"0\",\"uuId\":\"carried-over\"}");
		InheritResultTask.ApplyResult();

		// The restart starts from an empty save cache and reads the file back.
		SaveCache.Init();
		SaveCache.Load();
		Assert.Equal("carried-over", SaveCache.GetInstance().uuid);
		Assert.False(App.MainGame.CacheChecked);
	}
}
