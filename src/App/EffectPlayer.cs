/*
 * Spawns short hit and star effects on AdventureScene.Instance.backLayer and hands their
 * animations to AdventureScene.Instance.Anime. PlayHitEffect remembers the last attacker and
 * target in two static fields, so an identical consecutive pair draws no second effect. Clean
 * clears that memory.
 */
using Engine;
namespace App
{
	internal static class EffectPlayer
	{
		private static Sprite lastAttackSprite;
		private static Sprite lastDamageSprite;
		/// <summary>
		/// Adds a horizontal MoveAnime whose duration is Engine.Utility.FPS(30.0) and whose x
		/// distance is WalkSpeed times that same value, with no vertical movement.
		/// </summary>
		public static void AddEffectAnime(Sprite spe)
		{
			AdventureScene.Instance.Anime.Add(spe, new Engine.Anime.AnimeEffect[]
			{
				new Engine.Anime.MoveAnime(Engine.Utility.FPS(30.0), AdventureScene.Instance.WalkSpeed * Engine.Utility.FPS(30.0), 0f)
			});
		}
		public static void PlayHitEffect(Sprite AttackSprite, Sprite DamageSprite, int critical)
		{
			// GetType() is an exact type match, so a sprite of a subclass of ShieldedSprite is
			// never checked for IsShielded and still gets an effect.
			if (!(DamageSprite.GetType() == typeof(ShieldedSprite) && ((ShieldedSprite)DamageSprite).IsShielded))
			{
				// Only the immediately previous pair is compared, so hits that alternate between
				// two targets each play an effect.
				if (!(EffectPlayer.lastAttackSprite == AttackSprite && EffectPlayer.lastDamageSprite == DamageSprite))
				{
					EffectPlayer.lastAttackSprite = AttackSprite;
					EffectPlayer.lastDamageSprite = DamageSprite;
					// The effect is placed at the midpoint of the two sprites: an attacker at
					// (100, 40) and a target at (140, 60) give (120, 50).
					float num = (AttackSprite.x + DamageSprite.x) / 2f;
					float num2 = (AttackSprite.y + DamageSprite.y) / 2f;
					Sprite effect = null;
					// The tests above 1, below 1 and equal to 1 cover every int, so one branch
					// always sets effect and the SetLayer call at the end is never reached with
					// null. Above 1 uses 02b and scales to 1.2; below 1 uses 02s and scales to 0.7
					// over 7 steps.
					if (critical > 1)
					{
						effect = AdventureScene.Instance.backLayer.AddTexture("effect/effect", "efrun_000_02b").SetPosition(num, num2).SetScale(0.4f).SetLayer(1.1f).SetVisible(false);
						effect.SetVisible(true);
						AdventureScene.Instance.Anime.Add(effect, new Engine.Anime.AnimeEffect[]
						{
							new Engine.Anime.ScaleAnimeEffect(6, 1.2f, 1.2f),
							new Engine.Anime.削除()
						});
						Engine.Sound.QueueSe(23);
						EffectPlayer.AddEffectAnime(effect);
					}
					else
					{
						if (critical < 1)
						{
							effect = AdventureScene.Instance.backLayer.AddTexture("effect/effect", "efrun_000_02s").SetPosition(num, num2).SetScale(0.4f).SetLayer(1.1f).SetVisible(false);
							effect.SetVisible(true);
							AdventureScene.Instance.Anime.Add(effect, new Engine.Anime.AnimeEffect[]
							{
								new Engine.Anime.ScaleAnimeEffect(7, 0.7f, 0.7f),
								new Engine.Anime.削除()
							});
							Engine.Sound.QueueSe(22);
							EffectPlayer.AddEffectAnime(effect);
						}
						else
						{
							if (critical == 1)
							{
								effect = AdventureScene.Instance.backLayer.AddTexture("effect/effect", "efrun_000_02").SetPosition(num, num2).SetScale(0.4f).SetLayer(1.1f).SetVisible(false);
								effect.SetVisible(true);
								AdventureScene.Instance.Anime.Add(effect, new Engine.Anime.AnimeEffect[]
								{
									new Engine.Anime.ScaleAnimeEffect(6, 1f, 1f),
									new Engine.Anime.削除()
								});
								Engine.Sound.QueueSe(23);
								EffectPlayer.AddEffectAnime(effect);
							}
						}
					}
					// Overrides the 1.1f layer set when the texture was added, so the final layer
					// is 1f.
					effect.SetLayer(1f);
				}
			}
		}
		public static void PlayStarAEffect(Sprite kitty)
		{
			AnimatedSprite animatedSprite = AdventureScene.Instance.backLayer.AddTexture("effect/effect", "");
			animatedSprite.SetAnimation("STAR_A").Move(kitty).Move(0f, 30f);
			EffectPlayer.AddEffectAnime(animatedSprite);
		}
		public static void PlayStarBEffect(Sprite kitty)
		{
			AnimatedSprite animatedSprite = AdventureScene.Instance.backLayer.AddTexture("effect/effect", "");
			// There is no AddEffectAnime call and the offset is zero, so unlike PlayStarAEffect
			// this sprite gets no move animation and stays on the kitty's position.
			animatedSprite.SetAnimation("STAR_B").Move(kitty).Move(0f, 0f);
		}
		public static void Clean()
		{
			EffectPlayer.lastAttackSprite = null;
			EffectPlayer.lastDamageSprite = null;
		}
	}
}
