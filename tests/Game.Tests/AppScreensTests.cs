using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using App;
using Microsoft.Xna.Framework;
using Net.Master;
using Net.User;
using Xunit;

/// <summary>
/// The stage select, the evolution screen, the stamina clock, the Other menu's character book and
/// how-to, the seal gacha, the seal box's save, the boxes, the party and its send, through the steps
/// their screens take on a tap.
/// Screens join the started game's screen manager, on the game's thread (see TestHost; run under
/// xvfb-run).
/// </summary>
[Collection("Game")]
public class AppScreensTests
{
	[Fact]
	public void StageSelectOpensTheChosenUnlockedStageOnly() => TestHost.OnGame(() =>
	{
		SaveCache.Init();
		GameState.IntSlotB = 0;
		GameState.user = new LoginResponseDto
		{
			userTutorialId = 2,
			userStage = new UserStageResponseDto { areaId = 2, stageId = 4, status = 4 },
		};
		MasterDataCache.data = new MasterDataListResponseDto
		{
			masterAreaList = new List<MasterAreaResponseDto>
			{
				new MasterAreaResponseDto { id = 1, areaTypeId = 1, name = "meadow", imageName = "area/area_01" },
				new MasterAreaResponseDto { id = 2, areaTypeId = 1, name = "forest", imageName = "area/area_02" },
			},
			masterStageList = new List<MasterStageResponseDto>
			{
				new MasterStageResponseDto { id = 1, areaId = 1 }, new MasterStageResponseDto { id = 2, areaId = 1 },
				new MasterStageResponseDto { id = 3, areaId = 2 }, new MasterStageResponseDto { id = 4, areaId = 2 }, new MasterStageResponseDto { id = 5, areaId = 2 },
			},
			masterTimeBonusList = new List<MasterTimeBonusResponseDto>
			{
				new MasterTimeBonusResponseDto { areaId = 2, bonusTypeId = 2, startTime = "2000-01-01 00:00:00", endTime = "2999-12-31 23:59:59" },
			},
		};
		Screens.ScreenManager manager = Screens.ScreenManager.GetInstance();

		// Opened on the player's area (forest): stages 3 and 4 are open, 5 is not yet.
		var scene = new StageSelectScene(0, 2, 0);
		manager.AddScreen(scene);
		Assert.Null(scene.SelectStage(2));
		Assert.Contains(scene, manager.GetScreens());

		StageStartScreen start = scene.SelectStage(1);
		Assert.NotNull(start);
		Assert.Equal(0, Field(start, "areaIndex"));
		Assert.Equal(1, Field(start, "stageIndex"));
		// The helper list is fetched before the stage start shows; the stage select has gone.
		var loading = (LoadingScreen)Assert.Single(manager.GetScreens(), s => s is LoadingScreen && ((LoadingScreen)s).Api is HelpListTask);
		Assert.DoesNotContain(scene, manager.GetScreens());
		// The forest's time bonus doubles the money of the run.
		Assert.Equal(2, GameState.IntSlotE);
		// Its worker (started as the screen loads) ends before the next test changes the shared state.
		Assert.True(SpinWait.SpinUntil(() => loading.GetState() == ApiRequestBase.状態.通信終了, 30000));
		manager.GetScreens().Remove(loading);
	});

	[Fact]
	public void StageSelectTabOpensThatModesAreas() => TestHost.OnGame(() =>
	{
		Screens.ScreenManager manager = Screens.ScreenManager.GetInstance();
		var before = new List<Screens.GameScreen>(manager.GetScreens());
		StageSelectScene scene = OpenStoryAreas(manager);

		// A tap on the event tab (top centre), which the footer takes first.
		var tap = new Engine.TouchPoint { State = Engine.TouchPoint.KIND.RELEASE, PreviousState = Engine.TouchPoint.KIND.TOUCH, Position = new Vector2(0, -195), PressPosition = new Vector2(0, -195), FramesSinceTouch = 5 };
		FooterScreen.GetInstance().Touch(tap, 1);
		scene.Touch(tap, 1);

		Assert.DoesNotContain(scene, manager.GetScreens());
		Assert.Contains(manager.GetScreens(), s => s is StageSelectScene && Field(s, "eventMode") == 1);
		manager.GetScreens().RemoveAll(s => !before.Contains(s));
	});

	[Fact]
	public void BackOnStageSelectsAreasGoesToMyPage() => TestHost.OnGame(() =>
	{
		Screens.ScreenManager manager = Screens.ScreenManager.GetInstance();
		var before = new List<Screens.GameScreen>(manager.GetScreens());
		StageSelectScene scene = OpenStoryAreas(manager);
		scene.FrameCount = 6;
		Set(FooterScreen.GetInstance(), "touchWait", 0);

		// Android's Back shows as ResumePending for one frame.
		Engine.MainGame.GetInstance().ResumePending = true;
		scene.Touch(new Engine.TouchPoint(), 1);
		Engine.MainGame.GetInstance().ResumePending = false;

		Assert.True(scene.IsExiting);
		Assert.Contains(manager.GetScreens(), s => s is MyPageScene);
		manager.GetScreens().RemoveAll(s => !before.Contains(s));
	});

	[Fact]
	public void FriendsTabKeepsTheFooterOnItsMenuAndItsList() => TestHost.OnGame(() =>
	{
		SaveCache.Init();
		GameState.friend = new Net.Friend.FriendListResponseDto { userFriendList = new List<Net.Friend.UserFriendListResponseDto>() };
		Screens.ScreenManager manager = Screens.ScreenManager.GetInstance();
		var before = new List<Screens.GameScreen>(manager.GetScreens());
		// A fresh footer under the Other menu; its Friends tab is tapped where Draw lays it out.
		if (manager.GetScreens().Contains(FooterScreen.GetInstance())) manager.RemoveScreen(FooterScreen.GetInstance());
		FooterScreen footer = FooterScreen.CreateInstance(new OtherScreen());
		manager.AddScreen(footer);
		footer.Draw(new GameTime());
		Vector2 at = new Vector2(footer.Buttons[5].x, footer.Buttons[5].y);
		var tap = new Engine.TouchPoint { State = Engine.TouchPoint.KIND.RELEASE, PreviousState = Engine.TouchPoint.KIND.TOUCH, Position = at, PressPosition = at, FramesSinceTouch = 5 };
		for (int i = 0; i <= 15; i++) footer.Touch(tap, 1); // a new footer lets 15 touches pass first
		var friends = Assert.Single(manager.GetScreens().OfType<FriendListScreen>());
		friends.Update(new GameTime(), false, false);
		Assert.Same(footer, manager.GetScreens()[^1]);

		// The friend list opens over the menu and keeps the footer too.
		Set(friends, "scMode", 1);
		Call(friends, "list_start");
		var list = Assert.Single(manager.GetScreens().OfType<KittyBoxScene>());
		list.Update(new GameTime(), false, false);
		Assert.Same(footer, manager.GetScreens()[^1]);
		var loading = Assert.Single(manager.GetScreens().OfType<LoadingScreen>());
		Assert.True(SpinWait.SpinUntil(() => loading.GetState() == ApiRequestBase.状態.通信終了, 30000));
		manager.GetScreens().RemoveAll(s => !before.Contains(s));
	});

	[Fact]
	public void EvolutionRequestIsSentAndItsKittyReplacesTheUsedOnes()
	{
		SaveCache.Init();
		MasterDataCache.data = new MasterDataListResponseDto
		{
			masterCharacterList = new List<MasterCharacterResponseDto>
			{
				new MasterCharacterResponseDto { id = 1, name = "red", characterEvolveGroupId = 1 },
				new MasterCharacterResponseDto { id = 2, name = "blue", maxEvolveFlag = 1 },
				new MasterCharacterResponseDto { id = 6, name = "royal red", maxEvolveFlag = 1 },
			},
			masterCharacterEvolveGroupList = new List<MasterCharacterEvolveGroupResponseDto>
			{
				new MasterCharacterEvolveGroupResponseDto { id = 1, nextCharacterId = 6, characterLevelNum = 5, gameMoney = 500, evolveMaterialGroupId = 1, characterEvolveItemGroupId = 1 },
			},
			masterCharacterEvolveList = new List<MasterCharacterEvolveResponseDto>
			{
				new MasterCharacterEvolveResponseDto { id = 1, evolveMaterialGroupId = 1, characterEvolveGroupId = 1, characterId = 2 },
			},
			masterCharacterEvolveItemList = new List<MasterCharacterEvolveItemResponseDto>
			{
				new MasterCharacterEvolveItemResponseDto { id = 1, characterEvolveItemGroupId = 1, itemId = 201 },
			},
			masterItemList = new List<MasterItemResponseDto> { new MasterItemResponseDto { id = 201, itemCategoryId = 10 } },
		};
		var red = new UserCharacterResponseDto { id = 10, characterId = 1, characterLevelNum = 5, orderNum = 1 };
		var blue = new UserCharacterResponseDto { id = 11, characterId = 2, characterLevelNum = 1 };
		GameState.user = new LoginResponseDto
		{
			user = new UserResponseDto { gameMoney = 1000, characterBox = 30 },
			userCharacterList = new List<UserCharacterResponseDto> { red, blue },
			userItemList = new List<UserItemResponseDto> { new UserItemResponseDto { id = 20, itemId = 201 } },
		};

		var screen = new EvoMixScreen();
		// A kitty of no evolution group is no base.
		Assert.False(screen.SelectBase(blue));
		Assert.True(screen.SelectBase(red));
		Assert.False(screen.IsReady());
		Assert.True(screen.AddMaterial(blue));
		Assert.True(screen.IsReady());

		EvolutionRequest request = screen.CreateRequest();
		string path = TestHost.Reply(request, "{\"resultCode\":\"0\",\"userCharacterId\":10,\"characterId\":6,\"characterLevelNum\":1,"
			+ "\"characterLevelExperience\":0,\"characterPartsId\":0,\"status\":1,\"gameMoney\":500,\"userItemId\":0}");
		screen.ApplyResult(request);

		Assert.EndsWith("/character/evolutionResult", path);
		UserCharacterResponseDto evolved = Assert.Single(GameState.user.userCharacterList);
		Assert.Equal(6, evolved.characterId);
		Assert.Equal(10, evolved.id);
		Assert.Equal(1, evolved.orderNum);
		Assert.Empty(GameState.user.userItemList);
		Assert.Equal(500, GameState.user.user.gameMoney);
	}

	[Fact]
	public void StaminaClockRestoresAPointAndStopsAtTheMaximum()
	{
		MasterDataCache.data = new MasterDataListResponseDto
		{
			masterRankList = new List<MasterRankResponseDto> { new MasterRankResponseDto { id = 1, rankNum = 1, maxAction = 30 } },
		};
		GameState.user = new LoginResponseDto { userRank = new UserRankResponseDto { rankId = 1 } };
		AppLifecycle.Update();

		// Just short of a point: a moment later the point is there and the next one is a full
		// interval away.
		GameState.LastSyncSeconds = 28.9999f;
		Thread.Sleep(100);
		AppLifecycle.Update();
		Assert.Equal(29, (int)GameState.LastSyncSeconds);
		Assert.InRange(GameState.GetPlayTimeSeconds(), 290, 300);

		// The last point fills the rank's maximum and the clock stops there, paused time included.
		GameState.LastSyncSeconds = 29.9999f;
		AppLifecycle.OnPause();
		Thread.Sleep(100);
		AppLifecycle.OnResume();
		AppLifecycle.Update();
		Assert.Equal(30f, GameState.LastSyncSeconds);
		Assert.Equal(0, GameState.GetPlayTimeSeconds());
	}

	[Fact]
	public void LeavingTheCharacterBookGoesBackToTheOtherMenuAndItsFooter() => TestHost.OnGame(() =>
	{
		SaveCache.Init();
		Screens.ScreenManager manager = Screens.ScreenManager.GetInstance();
		var before = new List<Screens.GameScreen>(manager.GetScreens());
		var other = new OtherScreen();
		manager.AddScreen(other);
		other.Update(new GameTime(), false, false);

		// The book is left with Back: its unload takes the shared footer away.
		var book = new PictureBookScreen { Manager = manager, IsPictureBookActive = false };
		Set(other, "pictureBook", book);
		Set(other, "stat", 14);
		manager.RemoveScreen(book);
		other.Update(new GameTime(), false, false);
		other.Update(new GameTime(), false, false);

		Assert.Equal(0, Field(other, "stat"));
		Assert.Contains(FooterScreen.GetInstance(), manager.GetScreens());
		manager.GetScreens().RemoveAll(s => !before.Contains(s));
	});

	[Fact]
	public void TurnedPagerShowsOnlyTheNewPageAndDotsForNoPagesPlaceNothing() => TestHost.OnGame(() =>
	{
		Screens.ScreenManager manager = Screens.ScreenManager.GetInstance();
		var before = new List<Screens.GameScreen>(manager.GetScreens());
		// The Other menu's three pages, turned to the second.
		var pager = new PageIndicatorScreen(0, 130, 3, 0, true);
		manager.AddScreen(pager);
		pager.LayoutPager(1);
		Assert.Equal("2 / 3", Assert.Single(pager.SpriteGroup.Sprites.OfType<Engine.TextLabel>()).Text);
		var dots = new PageIndicatorScreen(0, 130, 0, 0, false);
		manager.AddScreen(dots);
		dots.LayoutPager(0);
		manager.GetScreens().RemoveAll(s => !before.Contains(s));
	});

	[Fact]
	public void HowToOpensWithTheShippedHowToFile() => TestHost.OnGame(() =>
	{
		var other = new OtherScreen();
		Call(other, "howto_start");

		Assert.All((List<CHowTo>[])Get(other, "howto"), Assert.NotEmpty);
	});

	[Fact]
	public void ClosingAHowToTipLeavesItsListWithBack() => TestHost.OnGame(() =>
	{
		Screens.ScreenManager manager = Screens.ScreenManager.GetInstance();
		var before = new List<Screens.GameScreen>(manager.GetScreens());
		var other = new OtherScreen();
		manager.AddScreen(other);
		other.Update(new GameTime(), false, false);
		// How-to, its first category, the category's entry; the tip is closed with its OK.
		Call(other, "howto_start");
		Call(other, "howto_kihon_start");
		other.Update(new GameTime(), false, false);
		Call(other, "howto_tips_start", 0, 0);
		Call(Get(other, "tipsPopup"), "ClosePopup");
		other.Update(new GameTime(), false, false);
		other.Update(new GameTime(), false, false);

		Assert.Equal(6, Field(other, "stat"));
		Assert.True(FooterScreen.GetInstance().IsBackButtonVisible());
		manager.GetScreens().RemoveAll(s => !before.Contains(s));
	});

	[Fact]
	public void SealGachaWindowChecksTheSealGachasCost() => TestHost.OnGame(() =>
	{
		GameState.user = new LoginResponseDto { userFriendPoint = new UserFriendPointResponseDto { friendPoint = 100 } };
		MasterDataCache.data = new MasterDataListResponseDto
		{
			masterGachaList = new List<MasterGachaResponseDto>
			{
				new MasterGachaResponseDto { id = 1, amount = 200 }, new MasterGachaResponseDto { id = 4, amount = 100 },
			},
		};
		// Window 1 (the seal gacha, gacha 4) is chosen and its friend-point button tapped.
		var screen = new GachaScreen { Manager = Screens.ScreenManager.GetInstance() };
		Set(screen, "selectedWindow", 1);
		Call(screen, "StartFriendGacha");

		Assert.Null(Get(screen, "msgbox"));
		var loading = (LoadingScreen)Get(screen, "loadingScreen");
		Assert.True(SpinWait.SpinUntil(() => loading.GetState() == ApiRequestBase.状態.通信終了, 30000));
		Screens.ScreenManager.GetInstance().GetScreens().Remove(loading);
	});

	[Fact]
	public void SavedSealsReloadMyPageOnce() => TestHost.OnGame(() =>
	{
		GameState.user = new LoginResponseDto { user = new UserResponseDto { id = 7 } };
		Screens.ScreenManager manager = Screens.ScreenManager.GetInstance();
		var state = (Engine.State)System.Activator.CreateInstance(typeof(SealBoxScene).GetNestedType("SaveSealsState", BindingFlags.NonPublic), true);
		Set(state, "Scene", new SealBoxScene { Manager = manager });
		// The save's request has succeeded; the state's next frames follow.
		var saved = new LoadingScreen(null);
		Set(saved, "loadState", LoadingScreen.LoadState.END);
		Set(state, "ws", saved);
		state.StackIndex = 4;
		state.Update();
		state.Update();

		var reload = (LoadingScreen)Assert.Single(manager.GetScreens(), s => s is LoadingScreen && ((LoadingScreen)s).Api is DecosealLoadRequest);
		Assert.True(SpinWait.SpinUntil(() => reload.GetState() == ApiRequestBase.状態.通信終了, 30000));
		manager.GetScreens().Remove(reload);
	});

	[Fact]
	public void BoxesListEverySealAndMaterialBeyondTheBoxSize() => TestHost.OnGame(() =>
	{
		SaveCache.Init();
		MasterDataCache.data = new MasterDataListResponseDto
		{
			masterItemList = new List<MasterItemResponseDto>
			{
				new MasterItemResponseDto { id = 8, itemCategoryId = 8 }, new MasterItemResponseDto { id = 10, itemCategoryId = 10 }, new MasterItemResponseDto { id = 11, itemCategoryId = 11 },
			},
		};
		// Room for two: three seals, and three materials of which two are of category 8.
		GameState.user = new LoginResponseDto
		{
			user = new UserResponseDto { characterBox = 2 },
			userCharacterList = new List<UserCharacterResponseDto>(),
			userItemList = new[] { 11, 11, 11, 8, 8, 10 }.Select(id => new UserItemResponseDto { itemId = id }).ToList(),
		};
		Screens.ScreenManager manager = Screens.ScreenManager.GetInstance();
		var before = new List<Screens.GameScreen>(manager.GetScreens());

		var possession = new PossessionScreen { Manager = manager };
		possession.LoadContent();
		Assert.Equal(3, possession.panel_box_data_sal.Count(s => s.panel == PossessionScreen.PanelKind.Sal));
		var mix = new KittyMixScreen { Manager = manager };
		mix.LoadContent();
		Assert.Equal(3, mix.itemSlots.Count(s => s.panel == PossessionScreen.PanelKind.Item));
		manager.GetScreens().RemoveAll(s => !before.Contains(s));
	});

	[Fact]
	public void HelperMovedOntoAKittysSlotTakesThatKittyOutOfTheParty()
	{
		SaveCache.Init();
		// Party A, X, C and the helper; D waits in the box.
		SaveCache.GetInstance().helper_character_position = 3;
		GameState.user = new LoginResponseDto
		{
			userCharacterList = new[] { 1, 0, 3, 2 }.Select(order => new UserCharacterResponseDto { orderNum = order }).ToList(),
		};
		// The party screen commits its four slots: the helper onto X's slot and D onto the helper's; then D and the helper swap back.
		foreach (int[] party in new[] { new[] { 0, -2, 2, 1 }, new[] { 0, 1, 2, -2 } })
		{
			for (int i = 0; i < 4; i++) GameState.SetDeckSlot(i, party[i]);
			Assert.Equal(party, GameState.GetDeckSlots());
		}
	}

	[Fact]
	public void PartySendThatFailsIsRetriedBeforeTheFavourites() => TestHost.OnGame(() =>
	{
		SaveCache.Init();
		GameState.user = new LoginResponseDto { userCharacterList = new List<UserCharacterResponseDto>() };
		NetUtil.SetApiRequestUrl("http://127.0.0.1:" + TestHost.FreePort() + "/api/v1");
		Screens.ScreenManager manager = Screens.ScreenManager.GetInstance();
		var before = new List<Screens.GameScreen>(manager.GetScreens());
		SaveCache.GetInstance().sendKitty = SaveCache.GetInstance().sendFriend = true;

		// No server answers the party's send; its error shows, and the frames after it start nothing else.
		ServerRequestHandler.Update();
		var loading = (LoadingScreen)Assert.Single(manager.GetScreens(), s => s is LoadingScreen && !before.Contains(s));
		Assert.True(SpinWait.SpinUntil(() => loading.GetState() == ApiRequestBase.状態.通信終了, 30000));
		ServerRequestHandler.Update();
		ServerRequestHandler.Update();

		Assert.True(SaveCache.GetInstance().sendFriend);
		FieldInfo mode = typeof(ServerRequestHandler).GetField("mode", BindingFlags.NonPublic | BindingFlags.Static);
		Assert.Equal(2, mode.GetValue(null));
		ServerRequestHandler.CloseMessageBox();
		mode.SetValue(null, 0);
		typeof(ServerRequestHandler).GetField("conerr", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		manager.GetScreens().RemoveAll(s => !before.Contains(s));
	});

	/// <summary>A player past Meadow 1 opens stage select on the story's area list.</summary>
	static StageSelectScene OpenStoryAreas(Screens.ScreenManager manager)
	{
		GameState.user = new LoginResponseDto { userTutorialId = 2, userStage = new UserStageResponseDto { areaId = 2, stageId = 4, status = 4 } };
		MasterDataCache.data = new MasterDataListResponseDto { masterAreaList = new List<MasterAreaResponseDto>(), masterStageList = new List<MasterStageResponseDto>() };
		var scene = new StageSelectScene(0, 0, 0);
		manager.AddScreen(scene);
		return scene;
	}

	static int Field(object screen, string name)
	{
		return (int)Get(screen, name);
	}

	static object Get(object o, string name)
	{
		return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	}

	static void Call(object o, string name, params object[] args)
	{
		o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
	}

	static void Set(object o, string name, object value)
	{
		o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
	}
}
