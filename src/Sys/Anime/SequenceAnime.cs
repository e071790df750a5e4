/*
 * Runs all its effects side by side on the same sprite. Each one is updated only while Frame is
 * below its own count, and the whole runs as long as the longest child.
 */
namespace Engine.Anime
{
	public class SequenceAnime : AnimeEffect
	{
		readonly AnimeEffect[] effects;
		public SequenceAnime(params AnimeEffect[] Anime) : base(0)
		{
			for (int a = 0; a < Anime.Length; ++a)
			{
				if (Anime[a].GetFrameCount() > FrameCount)
				{
					FrameCount = Anime[a].GetFrameCount();
				}
			}
			effects = Anime;
		}
		public override void Update()
		{
			foreach (AnimeEffect a in effects)
			{
				if (a.GetFrameCount() > Frame)
				{
					a.sp = sp;
					a.Update();
				}
			}
			base.Update();
		}

	}
}
