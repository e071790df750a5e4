using System;
using Engine;
using Net.Area;
using Net.Master;
namespace App
{
	/// <summary>
	/// An enemy of the course. It walks at the party once on screen, may jump, hurts the leading
	/// kitty in reach, and reports its defeat to the scene, which credits experience and drops.
	/// </summary>
	public class MonsterObject : GameObject
	{
		/// <summary>
		/// This monster's own copy of its master data. The scene raises its stats in endless mode;
		/// hitPoint is the monster's remaining HP.
		/// </summary>
		public MasterMonsterResponseDto mon;
		protected readonly MasterStageMonsterResponseDto master;
		protected readonly StageMonsterResponseDto dropinfo;
		protected int vy;
		protected int attackCount;
		private int jumpCount;
		private int dying;

		public MonsterObject(MasterStageMonsterResponseDto master, StageMonsterResponseDto dropinfo)
		{
			this.master = master;
			this.dropinfo = dropinfo;
			MasterMonsterResponseDto m = MasterDataCache.Monster(master.monsterId);
			mon = new MasterMonsterResponseDto();
			mon.id = m.id;
			mon.name = m.name;
			mon.attributeId = m.attributeId;
			mon.activeType = m.activeType;
			mon.hitPoint = m.hitPoint;
			mon.attack = m.attack;
			mon.defense = m.defense;
			mon.speed = m.speed;
			mon.height = m.height;
			mon.attackSpeed = m.attackSpeed;
			mon.flying_distance = m.flying_distance;
			mon.jump = m.jump;
			mon.jumpTime = m.jumpTime;
			mon.distance = m.distance;
			mon.attackTime = m.attackTime;
			mon.scale = m.scale;
			mon.imageName = m.imageName;
			mon.monsterPartsXPosition = m.monsterPartsXPosition;
			mon.monsterPartsYPosition = m.monsterPartsYPosition;
			mon.monsterPartsRotate = m.monsterPartsRotate;
			mon.monsterPartsScale = m.monsterPartsScale;
			LoadTexture(mon.imageName);
		}

		/// <summary>
		/// pierce ignores the monster's defense (otherwise each hit does at least 1). knockBack
		/// pushes it back by its radius times critical (2 strong, 1 normal, 0 weak). At 0 HP the
		/// defeat is recorded once and the monster flies off.
		/// </summary>
		public void Damage(bool pierce, int damage, int critical, bool knockBack)
		{
			if (dying > 0)
			{
				return;
			}
			mon.hitPoint -= pierce ? damage : Math.Max(1, damage - mon.defense);
			if (knockBack)
			{
				x += CONST.RUN.ENEMY.EnemyRadius * critical;
			}
			if (mon.hitPoint < 1)
			{
				Hittable = false;
				dying = Utility.FPS(0.5);
				vy = -CONST.RUN.KITTY.JUMP;
				AdventureScene.Instance.RecordMonsterDefeat(master, dropinfo);
			}
		}

		public override void Update()
		{
			if (dying > 0)
			{
				// Thrown up and forward, then gone.
				x += CONST.RUN.ENEMY.EnemyRadius / 2;
				y += vy++;
				if (--dying == 0)
				{
					Delete = true;
				}
				return;
			}
			Fall();
			AdventureScene scene = AdventureScene.Instance;
			if (Math.Abs(x - scene.Travelled) > CONST.RUN.ScreenBounds.ScreenWidth)
			{
				return;
			}
			x -= mon.speed;
			// Jump and attack intervals are in seconds; 0 means never.
			if (mon.jump == 1 && mon.jumpTime > 0 && ++jumpCount >= Utility.FPS(mon.jumpTime))
			{
				jumpCount = 0;
				if (vy == 0)
				{
					vy = -CONST.RUN.KITTY.JUMP;
				}
			}
			if (Hittable && mon.attackSpeed > 0 && scene.kitties.Count > 0 && ++attackCount >= Utility.FPS(mon.attackSpeed))
			{
				KittyUnit kitty = scene.kitties[0];
				if (kitty.Touches(x, y, CONST.RUN.ENEMY.EnemyRadius + mon.distance))
				{
					attackCount = 0;
					kitty.Hurt(this, mon.attack, mon.attributeId);
				}
			}
		}

		/// <summary>
		/// Walking monsters fall onto the ground; floating ones (activeType 2) stay where they were
		/// put. One that falls below the course (y 400, as kitties) is gone, with no defeat.
		/// </summary>
		protected void Fall()
		{
			if (mon.activeType == 2)
			{
				return;
			}
			float feet = GetBottom();
			y += ++vy;
			GroundObject g = LandingGround(x, feet, GetBottom());
			if (g != null)
			{
				y = g.GetTop() - H / 2;
				vy = 0;
			}
			else if (y > 400f)
			{
				Delete = true;
			}
		}
	}
}
