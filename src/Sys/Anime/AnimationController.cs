/*
 * Runs chains of per-frame sprite effects. Add links the given effects through Next, gives each
 * one the sprite and registers only the first. Each Update call advances every registered effect
 * once, then replaces each exited effect with its Next, which first runs on the following call.
 */
using System.Collections.Generic;
using Engine;

namespace Engine.Anime
{
	public class AnimationController
	{

		readonly List<AnimeEffect> effects = new List<AnimeEffect>();

		/// <summary>
		/// Needs at least one effect, because Anime[0] is registered without a check.
		/// </summary>
		public void Add(Sprite sp, params AnimeEffect[] Anime)
		{
			for (int a = 0; a < Anime.Length; ++a)
			{
				Anime[a].sp = sp;
				if(a<Anime.Length-1)
				{
					Anime[a].Next = Anime[a + 1];
				}
			}
			effects.Add(Anime[0]);
		}
		public void Update()
		{
			foreach (AnimeEffect a in effects)
			{
				a.Update();
			}
			// Walking backwards means removals don't shift entries not yet visited, and a Next
			// appended at the end is not processed in this pass.
			for (int a = effects.Count - 1; a >= 0; --a)
			{
				if (effects[a].Exit)
				{
					if (effects[a].Next != null)
					{
						effects.Add(effects[a].Next);
					}
					if (effects[a].sp != null)
					{
						effects[a].sp = null;
					}
					effects.Remove(effects[a]);
				}
			}
		}
		/// <summary>
		/// Only effects that are registered right now are removed. The Next of a removed effect is
		/// never queued.
		/// </summary>
		public void Remove(Sprite sp)
		{
			for (int a = effects.Count - 1; a >= 0; --a)
			{
				if (effects[a].sp == sp)
				{
					effects.Remove(effects[a]);

				}
			}
		}
		public void Clear()
		{
			if (effects != null) effects.Clear();
		}
	}
}
