using System;
using Engine;
using Net.Area;
using Net.Master;
namespace App
{
	/// <summary>
	/// The stage's boss. It keeps pace 1 m ahead of the camera, lunges at the leading kitty every
	/// attack interval, and flees and comes back when the scene tells it to.
	/// </summary>
	public class BossEnemy : MonsterObject
	{
		private const int Home = 100;
		private bool escaping;
		private int lunge;

		public BossEnemy(MasterStageMonsterResponseDto master, StageMonsterResponseDto dropinfo) : base(master, dropinfo)
		{
		}

		public int HP
		{
			get
			{
				return mon.hitPoint;
			}
		}

		/// <summary>Starts a motion; "通常" is the fight. Returns the boss to be placed.</summary>
		public Sprite StartMotion(string motion)
		{
			escaping = false;
			lunge = 0;
			vy = 0;
			return this;
		}

		/// <summary>Flees ahead off the screen and cannot be hit until ComeBack.</summary>
		public void Escape()
		{
			escaping = true;
			Hittable = false;
		}

		/// <summary>Comes back into the fight.</summary>
		public void ComeBack()
		{
			escaping = false;
			Hittable = true;
		}

		public override void Update()
		{
			AdventureScene scene = AdventureScene.Instance;
			if (HP < 1)
			{
				base.Update();
				return;
			}
			x += scene.WalkSpeed;
			if (escaping)
			{
				x += CONST.RUN.BOSS.BossSpeedB;
				y -= CONST.RUN.BOSS.BossSpeedA;
				if (x - scene.Travelled > CONST.RUN.ScreenBounds.ScreenWidth)
				{
					visible = false;
				}
				return;
			}
			Fall();
			float rel = x - scene.Travelled;
			if (lunge == 1)
			{
				x -= CONST.RUN.BOSS.BossSpeedB;
				if (scene.kitties.Count > 0 && scene.kitties[0].Touches(x, y, CONST.RUN.BOSS.BossRange))
				{
					scene.kitties[0].Hurt(this, mon.attack, mon.attributeId);
					lunge = 0;
				}
				else if (rel < -Home)
				{
					lunge = 0;
				}
			}
			else if (rel != Home)
			{
				// Back to its place after a lunge or a knock-back.
				x += Math.Sign(Home - rel) * Math.Min((float)CONST.RUN.BOSS.BossSpeedA, Math.Abs(Home - rel));
			}
			else if (mon.attackSpeed > 0 && ++attackCount >= Utility.FPS(mon.attackSpeed))
			{
				attackCount = 0;
				lunge = 1;
			}
		}
	}
}
