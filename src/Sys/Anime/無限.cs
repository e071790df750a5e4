/*
 * Loops through its effects without end. Finish clears its own Frame and Exit so the controller
 * never removes it, then moves to the next effect, wrapping back to the first. It resets that
 * effect so its first-update setup runs again, and takes its frame count.
 */
namespace Engine.Anime
{
	public class 無限 : AnimeEffect
	{
		readonly AnimeEffect[] Anime;
		int index;
		public 無限(params AnimeEffect[] anime)
			:base(0)
		{
			Anime = anime;
			index = 0;
			FrameCount = Anime[index].GetFrameCount();
		}
		public override void Update()
		{
				Anime[index].sp = sp;
				Anime[index].Update();
			
			base.Update();
		}
		public override void Finish()
		{
			Frame = 0;
			Exit = false;
			++index;

			if (index >= Anime.Length)
			{
				index = 0;
			}
			Anime[index].Reset();
			FrameCount = Anime[index].GetFrameCount();
		}
	}
}
