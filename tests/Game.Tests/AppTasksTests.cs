/*
 * Tests that the gacha, stage prize, pending friend list and account transfer tasks apply server
 * replies to the shared static GameState and SaveCache. Each test feeds a fixed JSON reply through
 * TestHost.Reply. It then checks both the task's own result lists and the global state the reply
 * changed. The state is static, so each test resets what it reads first. The "Game" collection
 * keeps xUnit from running these tests in parallel with NetTests.
 */
using System.Collections.Generic;
using App;
using Xunit;

[Collection("Game")]
public class AppTasksTests
{
	/// <summary>
	/// Swaps in a user whose lists are empty, so that Assert.Single on userCharacterList or
	/// userItemList counts only what the current test added.
	/// </summary>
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
		// The null entry in givingCharacterList must be skipped, so exactly one character is left
		// (characterId 31, newFlag true).
		TestHost.Reply(task, "{\"resultCode\":\"0\",\"userFriendPoint\":120,"
			+ "\"givingCharacterList\":[null,{\"id\":7,\"characterId\":31,\"newFlag\":true}],"
			+ "\"givingItemList\":[{\"id\":8,\"itemId\":2001}]}");

		Assert.Equal(31, Assert.Single(task.GetCharacters()).characterId);
		Assert.True(task.GetCharacters()[0].newFlag);
		Assert.Equal(2001, Assert.Single(task.GetItems()).itemId);
		// Assert.Same checks that the drawn object itself is appended to the user's list, not an
		// equal one.
		Assert.Same(task.GetCharacters()[0], Assert.Single(GameState.user.userCharacterList));
		// The reply's userFriendPoint of 120 becomes the user's friendPoint.
		Assert.Equal(120, GameState.user.userFriendPoint.friendPoint);
	}

	[Fact]
	public void RareGachaDrawListsComeFromTheReplyAndAnErrorLeavesNone()
	{
		NewUser();
		var task = new RareGachaTask();
		TestHost.Reply(task, "{\"resultCode\":\"0\",\"chargeMoney\":45,"
			+ "\"givingCharacterList\":[],\"givingItemList\":[{\"id\":9,\"itemId\":3005}]}");

		Assert.Empty(task.GetCharacters());
		Assert.Equal(3005, Assert.Single(task.GetItems()).itemId);
		Assert.Equal(3005, Assert.Single(GameState.user.userItemList).itemId);
		Assert.Equal(45, GameState.user.user.chargeMoney);

		// A second draw answered with resultCode "1" must leave GetCharacters null. It must also
		// keep chargeMoney at 45 even though the reply carries 0.
		task = new RareGachaTask();
		TestHost.Reply(task, "{\"resultCode\":\"1\",\"chargeMoney\":0}");
		Assert.Null(task.GetCharacters());
		Assert.Equal(45, GameState.user.user.chargeMoney);
	}

	[Fact]
	public void StagePrizeIsOnlyTakenFromAServerThatAnswers()
	{
		NewUser();
		GameState.user.user.chargeMoney = 50;
		// No server answers: the prize's fetch fails instead of passing as an empty prize, and its opening changes nothing.
		NetUtil.SetApiRequestUrl("http://127.0.0.1:" + TestHost.FreePort() + "/api/v1");
		// Nothing listens on the free port, so the fetch throws WebException.
		Assert.Throws<System.Net.WebException>(() => new StageGachaDataRequest().Request());
		// A character is planted in ResponseDtoJustBefore after the failed fetch. The asserts
		// below show the result request grants nothing and charges nothing: 50 stays 50.
		StageGachaDataRequest.ResponseDtoJustBefore.givingCharacterList.Add(new Net.Gacha.NormalGachaCharacterResponseDto { characterId = 3 });
		new StageGachaResultRequest(1).Request();

		Assert.Equal(50, GameState.user.user.chargeMoney);
		Assert.Empty(GameState.user.userCharacterList);
	}

	[Fact]
	public void FetchedPendingListBecomesTheCachedOne()
	{
		GameState.pending = new Net.Friend.PendingFriendListResponseDto();
		TestHost.Reply(new PendingFriendListTask(), "{\"resultCode\":\"0\","
			+ "\"pendingFriendList\":[{\"userId\":5,\"friendUserName\":\"kit\"}]}");

		// Before Apply, GameState.pending is still the empty list set above; only Apply moves the
		// fetched list into it.
		PendingFriendListTask.Apply();

		Assert.Equal("kit", Assert.Single(GameState.pending.pendingFriendList).friendUserName);
	}

	[Fact]
	public void TransferredAccountIsKeptAcrossTheRestart()
	{
		// The save lives in the activity's files folder, here a folder of the test's own.
		TestHost.NewDataDir();
		SaveCache.Init();
		SaveCache.GetInstance().uuid = "old-device";
		// Set to true beforehand so the final assert shows that ApplyResult clears it.
		App.MainGame.CacheChecked = true;

		TestHost.Reply(new InheritResultTask("pass", "ABC123", 1), "{\"resultCode\":\"0\",\"uuId\":\"carried-over\"}");
		// ApplyResult must write the new uuid to the save file, since the check below reads it
		// back from disk after a fresh Init.
		InheritResultTask.ApplyResult();

		// The restart starts from an empty save cache and reads the file back.
		SaveCache.Init();
		SaveCache.Load();
		Assert.Equal("carried-over", SaveCache.GetInstance().uuid);
		Assert.False(App.MainGame.CacheChecked);
	}
}
