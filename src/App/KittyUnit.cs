using System;
using Engine;
using Microsoft.Xna.Framework.Graphics;
using Net.Master;
using Net.User;
namespace App
{
	/// <summary>
	/// A kitty of the party. The leader (Main) runs at Walk, falls under Gravity onto the ground,
	/// jumps, attacks with its character's attack, collects items and takes the monsters' hits;
	/// the scene places the followers on the leader's path. Its stats are those of
	/// GameState.FindCharacterStatusByGid.
	/// </summary>
	public class KittyUnit : GameObject
	{
		public UserCharacterResponseDto kitty;
		public int Walk;
		public bool Main;
		/// <summary>Vertical speed in px per frame, down positive; grows by 1 each frame.</summary>
		public int Gravity;
		private int hp;
		private readonly int maxHp;
		private readonly int attack;
		private readonly int defense;
		private readonly int magic;
		private readonly int attribute;
		private readonly MasterCharacterAttackResponseDto attackData;
		private readonly MasterCharacterSkillResponseDto skillData;
		private readonly Sprite slash;
		private readonly ShieldedSprite shield = new ShieldedSprite();
		private bool onGround;
		private int attackWait;
		private int slashFrames;
		private int slashAhead;
		private int shieldFrames;
		private int invincible;
		private int special;

		/// <summary>index is the kitty's place in the party; the scene keeps the order.</summary>
		public KittyUnit(int index, UserCharacterResponseDto sk)
		{
			kitty = sk;
			MasterCharacterResponseDto character = MasterDataCache.FindCharacter(sk.characterId);
			LoadTexture(character.imageName);
			GameState.CharacterStatus status = GameState.FindCharacterStatusByGid(sk.id);
			hp = maxHp = status.HitPoints;
			attack = status.attack;
			defense = status.defense;
			magic = status.magic;
			attackData = MasterDataCache.FindCharacterAttack(sk.characterId);
			skillData = MasterDataCache.FindCharacterSkill(sk.characterId);
			attribute = character.attributeId;
			slash = Sprite.CreateFromPath(attackData.imageName, 0, 0);
			slash.visible = false;
			shield.LoadTexture(skillData.imageName);
			shield.visible = false;
		}

		public override void Update()
		{
			if (attackWait > 0)
			{
				attackWait--;
			}
			if (invincible > 0)
			{
				invincible--;
			}
			if (slashFrames > 0 && --slashFrames == 0)
			{
				slash.visible = false;
			}
			if (shieldFrames > 0 && --shieldFrames == 0)
			{
				shield.IsShielded = false;
				shield.visible = false;
			}
			if (!Main)
			{
				return;
			}
			x += Walk;
			float feet = y - CONST.RUN.KITTY.LandingOffsetY;
			y += Gravity++;
			onGround = false;
			if (Gravity > 0)
			{
				GroundObject g = LandingGround(x, feet, y - CONST.RUN.KITTY.LandingOffsetY);
				if (g != null)
				{
					y = g.GetTop() + CONST.RUN.KITTY.LandingOffsetY;
					Gravity = 0;
					onGround = true;
				}
			}
			foreach (GameObject o in GameObjects.List)
			{
				ItemObject item = o as ItemObject;
				if (item != null && !item.Get && Touches(item.x, item.y, Math.Max(item.W, item.H) / 2))
				{
					item.Get = true;
					item.visible = false;
					if (item.kind == CONST.RUN.ITEM.りんご)
					{
						AdventureScene.Instance.AddMoney(1);
					}
					Sound.QueueSe(CONST.SE.APPLE);
				}
			}
		}

		public override void DrawEffect(SpriteBatch spriteBatch)
		{
			slash.drawgapx = shield.drawgapx = drawgapx;
			slash.drawgapy = shield.drawgapy = drawgapy;
			slash.Move(this).Move((float)slashAhead, CONST.RUN.KITTY.HitboxOffsetY);
			slash.Draw(spriteBatch);
			shield.Move(this).Move(0f, CONST.RUN.KITTY.HitboxOffsetY);
			shield.Draw(spriteBatch);
		}

		public void Jump()
		{
			if (Main && onGround)
			{
				Gravity = -CONST.RUN.KITTY.JUMP;
				onGround = false;
				Sound.QueueSe(CONST.SE.JUMP);
			}
		}

		/// <summary>
		/// Hits every monster and the boss within the attack's reach ahead, once per wait. A full
		/// special gauge fires the character's skill instead.
		/// </summary>
		public void Attack()
		{
			if (!Main || !Hittable || attackWait > 0)
			{
				return;
			}
			if (special >= CONST.RUN.SkillType.SkillCostA)
			{
				Skill();
				return;
			}
			attackWait = attackData.wait > 0 ? attackData.wait : CONST.RUN.ATTACK.ComboA;
			int range = attackData.distance > 0 ? attackData.distance : CONST.RUN.ATTACK.RangeA * CONST.RUN.METRE;
			slashAhead = range / 2;
			slash.visible = true;
			slashFrames = CONST.RUN.ATTACK.ComboA;
			// The followers' support skills add their power to the leader's attack.
			int power = attack;
			MasterCharacterSupportSkillResponseDto[] supports = AdventureScene.Instance.GetSupportSkills();
			if (supports != null)
			{
				foreach (MasterCharacterSupportSkillResponseDto s in supports)
				{
					if (s != null)
					{
						power += (int)(s.skillEffectiveFlag == 1 ? s.power * CONST.RUN.ATTACK.DamageBonusRate : s.power);
					}
				}
			}
			EffectPlayer.Clean();
			foreach (GameObject o in GameObjects.List.ToArray())
			{
				MonsterObject m = o as MonsterObject;
				if (m != null && m.Hittable && InReach(range, m.x, m.y, CONST.RUN.ENEMY.EnemyRadius))
				{
					Hit(m, power, attackData.attributeId, false);
					if (special < CONST.RUN.SkillType.SkillCostA)
					{
						special++;
					}
				}
			}
		}

		/// <summary>Fills the special gauge, so the next attack fires the skill.</summary>
		public void SpecialEnergyMax()
		{
			special = CONST.RUN.SkillType.SkillCostA;
		}

		/// <summary>Stops and cheers (the gacha stage's launch).</summary>
		public void Cheer()
		{
			Walk = 0;
			EffectPlayer.PlayStarBEffect(this);
		}

		/// <summary>
		/// The character's skill: 回復 heals fully, Shield guards for DurationFactor seconds, any
		/// other hits every monster on the screen ahead with magic plus the skill's power, through
		/// defense.
		/// </summary>
		private void Skill()
		{
			special = 0;
			attackWait = CONST.RUN.ATTACK.ComboA;
			EffectPlayer.PlayStarAEffect(this);
			if (skillData.attackType == CONST.RUN.SkillType.回復)
			{
				hp = maxHp;
				return;
			}
			if (skillData.attackType == CONST.RUN.SkillType.Shield)
			{
				shield.IsShielded = true;
				shield.visible = true;
				shieldFrames = Utility.FPS(CONST.RUN.SkillType.DurationFactor);
				return;
			}
			EffectPlayer.Clean();
			foreach (GameObject o in GameObjects.List.ToArray())
			{
				MonsterObject m = o as MonsterObject;
				if (m != null && m.Hittable && m.x >= x - CONST.RUN.KITTY.HitboxWidth && m.x <= x + CONST.RUN.ScreenBounds.ScreenWidth)
				{
					Hit(m, magic + skillData.power, skillData.attributeId, true);
				}
			}
		}

		/// <summary>
		/// The attribute matchup gives the critical level handed to the monster and the hit effect:
		/// 2 strong, 1 even, 0 weak.
		/// </summary>
		private void Hit(MonsterObject m, int power, int attr, bool pierce)
		{
			float rate = CONST.RUN.Element.GetDamageMultiplier(attr, m.mon.attributeId);
			int critical = rate > 1f ? 2 : (rate < 1f ? 0 : 1);
			EffectPlayer.PlayHitEffect(this, m, critical);
			m.Damage(pierce, (int)(power * rate), critical, true);
		}

		/// <summary>
		/// Whether the kitty's body (HitboxWidth to each side, from HitboxOffsetY above y to the
		/// feet) meets the box of radius r around (cx, cy).
		/// </summary>
		internal bool Touches(float cx, float cy, int r)
		{
			return InReach(CONST.RUN.KITTY.HitboxWidth, cx, cy, r);
		}

		/// <summary>The same, with the body stretched ahead to x + ahead.</summary>
		private bool InReach(int ahead, float cx, float cy, int r)
		{
			int w = CONST.RUN.KITTY.HitboxWidth;
			return Collision.RectanglesCollide((double)(x - w), (double)(y + CONST.RUN.KITTY.HitboxOffsetY), (double)(w + ahead), (double)(-CONST.RUN.KITTY.LandingOffsetY - CONST.RUN.KITTY.HitboxOffsetY), (double)(cx - r), (double)(cy - r), (double)(r * 2), (double)(r * 2));
		}

		/// <summary>
		/// A monster's hit, played against the shield: while it is up nothing happens. Otherwise
		/// the kitty loses the attack (times the matchup) less its defense, at least 1, and cannot
		/// be hit again for a second. At 0 HP it is deleted; the scene then plays the death sound
		/// and promotes the next kitty.
		/// </summary>
		internal void Hurt(Sprite attacker, int power, int attr)
		{
			if (!Hittable || invincible > 0)
			{
				return;
			}
			float rate = CONST.RUN.Element.GetDamageMultiplier(attr, attribute);
			shield.Move(this).Move(0f, CONST.RUN.KITTY.HitboxOffsetY);
			EffectPlayer.PlayHitEffect(attacker, shield, rate > 1f ? 2 : (rate < 1f ? 0 : 1));
			if (shield.IsShielded)
			{
				return;
			}
			hp -= Math.Max(1, (int)(power * rate) - defense);
			invincible = Utility.FPS(1.0);
			if (hp < 1)
			{
				Delete = true;
			}
		}
	}
}
