/*
 * Moves the sprite by an offset from where it was at the first update, easing in with progress
 * (Frame + 1)² / FrameCount². With 4 frames and offset 100 the steps are 6.25, 25, 56.25 and 100.
 */
namespace Engine.Anime
{
	public class EaseMoveTo : AnimeEffect
	{
		protected float OffsetX;
		protected float OffsetY;
		protected float SX;
		protected float SY;

		public EaseMoveTo(int frame, float x, float y)
			: base(frame)
		{
			OffsetX = x;
			OffsetY = y;
		}
		public override void Update()
		{
			if (Frame == 0)
			{
				SX = sp.x; SY = sp.y;
			}

			float AA = ((Frame + 1) * (Frame + 1));
			float BB = (FrameCount * FrameCount);
			var HH = AA / BB;
			float A = OffsetX * HH + SX;
			float B = OffsetY * HH + SY;
			sp.SetPosition(A, B);

			base.Update();
		}



	}
}
