/*
 * Moves the sprite by DeltaX / FrameCount and DeltaY / FrameCount on each update, adding up to the
 * full delta after FrameCount updates.
 */
namespace Engine.Anime
{
	public class MoveAnime : AnimeEffect
	{
		protected float DeltaX;
		protected float DeltaY;
		public MoveAnime(int frame , float x,float y)
			: base(frame)
		{
			DeltaX = x;
			DeltaY = y;
		}
		public override void Update()
		{
			sp.Move(DeltaX / FrameCount, DeltaY / FrameCount);

			base.Update();
		}



	}
}
