using System.Collections.Generic;
using App;
using Net.Area;
using Net.Master;
using Net.User;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The objects of a stage run, driven the way AdventureScene drives them: placed into GameObjects
	/// and stepped with GameObjects.Update(). They load their pictures, so they run on the started
	/// game's thread (see TestHost; run under xvfb-run).
	/// </summary>
	[Collection("Game")]
	public class RunTests
	{
		private AdventureScene scene;
		private GroundObject ground;
		private KittyUnit kitty;

		public RunTests() => TestHost.OnGame(() =>
		{
			MasterDataCache.data = new MasterDataListResponseDto
			{
				masterDataHash = "hash",
				masterCharacterList = new List<MasterCharacterResponseDto> { new MasterCharacterResponseDto { id = 1, attributeId = 1, hitPoint = 100, attack = 30, defense = 5, magic = 10, characterAttackId = 1, characterSkillId = 1, characterSupportSkillId = 1, imageName = "kitty/k0001" } },
				masterCharacterAttackList = new List<MasterCharacterAttackResponseDto> { new MasterCharacterAttackResponseDto { id = 1, attributeId = 1, distance = 200, wait = 3, imageName = "effect/attack" } },
				masterCharacterSkillList = new List<MasterCharacterSkillResponseDto> { new MasterCharacterSkillResponseDto { id = 1, imageName = "effect/skill" } },
				masterCharacterSupportSkillList = new List<MasterCharacterSupportSkillResponseDto>(),
				masterCharacterPartsList = new List<MasterCharacterPartsResponseDto>(),
				masterMonsterList = new List<MasterMonsterResponseDto>
				{
					new MasterMonsterResponseDto { id = 1, attributeId = 1, hitPoint = 40, defense = 5, imageName = "monster/m0001" },
					new MasterMonsterResponseDto { id = 2, attributeId = 1, hitPoint = 200, defense = 5, imageName = "monster/m0002" }
				}
			};
			GameState.user = new LoginResponseDto { userCharacterList = new List<Net.User.UserCharacterResponseDto> { new Net.User.UserCharacterResponseDto { id = 10, characterId = 1, orderNum = 1 } } };
			// The constructor starts a fresh GameObjects; EffectPlayer draws hits into backLayer.
			scene = new AdventureScene(new SpecialAreaResponseDto(), new MasterStageResponseDto { distance = 100, giveGameMoney = 10 }, 0, 0, 0, false);
			scene.backLayer = new Engine.SpriteList();
			ground = new GroundObject("bg/ground", 400);
			ground.Move(0f, 300f).SetLayer(0.05f);
			GameObjects.Add(ground);
			kitty = new KittyUnit(0, GameState.user.userCharacterList[0]);
			kitty.x = -100f;
			kitty.y = -200f;
			kitty.Main = true;
			scene.kitties.Add(kitty);
			GameObjects.Add(kitty);
			Step(60);
		});

		private static void Step(int frames)
		{
			for (int i = 0; i < frames; i++)
			{
				GameObjects.Update();
			}
		}

		[Fact]
		public void KittyLandsOnGroundAndFallsInGap() => TestHost.OnGame(() =>
		{
			Assert.Equal(ground.GetTop() + CONST.RUN.KITTY.LandingOffsetY, kitty.y);
			Assert.Same(ground, scene.FindGround((int)kitty.x, 0));
			kitty.Walk = scene.WalkSpeed;
			Step(60);
			Assert.Null(scene.FindGround((int)kitty.x, 0));
			// The scene drops a leader that falls below y 400.
			Assert.True(kitty.y > 400f);
		});

		[Fact]
		public void AttackDefeatsMonsterAndRecordsItsDrop() => TestHost.OnGame(() =>
		{
			MasterStageMonsterResponseDto master = new MasterStageMonsterResponseDto { id = 5, monsterId = 1, dropType = 1 };
			MonsterObject monster = new MonsterObject(master, new StageMonsterResponseDto { key = 7, id = 5, dropFlag = true, experience = 3 });
			monster.SetPosition(kitty.x + 100f, ground.GetTop() - monster.H);
			GameObjects.Add(monster);
			Step(10);
			// 30 attack less 5 defense leaves the monster 15 of its 40 HP; the second hit defeats it.
			kitty.Attack();
			Assert.Equal(15, monster.mon.hitPoint);
			Assert.Empty(scene.DefeatedMonsters);
			Step(5);
			kitty.Attack();
			// A defeated monster is out of the fight: another attack records nothing more.
			Step(5);
			kitty.Attack();
			Assert.Single(scene.DefeatedMonsters);
			Assert.Equal(7, scene.DefeatedMonsters[0].key);
			Assert.Equal(1, scene.dropTally.Nomal);
			Step(30);
			Assert.DoesNotContain(monster, GameObjects.List);
		});

		[Fact]
		public void ItemIsCollectedIntoMoneyOnce() => TestHost.OnGame(() =>
		{
			ItemObject item = new ItemObject("ditem", CONST.RUN.ITEM.りんご);
			GameObjects.Add(item).Move(kitty.x, kitty.y);
			Step(2);
			Assert.True(item.Get);
			Assert.False(item.visible);
			Assert.Equal(10, scene.EarnedMoney);
		});

		[Fact]
		public void BossHpFallsUnderAttacksUntilBeaten() => TestHost.OnGame(() =>
		{
			MasterStageMonsterResponseDto master = new MasterStageMonsterResponseDto { id = 6, monsterId = 2, stageMonsterTypeId = 2 };
			BossEnemy boss = new BossEnemy(master, new StageMonsterResponseDto { key = 8, id = 6 });
			// The run stands still here (travelled stays 0), so the boss keeps its place too.
			scene.WalkSpeed = 0;
			boss.StartMotion("通常").SetPosition(scene.Travelled + 100, -240f);
			GameObjects.Add(boss);
			Step(40);
			int last = boss.HP;
			boss.Escape();
			kitty.Attack();
			Assert.Equal(last, boss.HP);
			// Back as the scene brings it: shown, placed ahead, then ComeBack.
			boss.SetVisible(true);
			boss.StartMotion("通常").SetPosition(scene.Travelled + 100, -240f);
			boss.ComeBack();
			Step(40);
			for (int i = 0; i < 20 && boss.HP > 0; i++)
			{
				kitty.Attack();
				Assert.True(boss.HP < last);
				last = boss.HP;
				Step(10);
			}
			Assert.True(boss.HP < 1);
			Assert.Equal(8, scene.DefeatedMonsters[0].key);
		});
	}
}
