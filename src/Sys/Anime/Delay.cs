/*
 * Turns the sprite by Degrees relative to its angle at the first update, adding Degrees /
 * FrameCount each frame. The running angle stays a float and is truncated on each write. Finish
 * sets start plus Degrees exactly.
 */
namespace Engine.Anime
{
	public class Delay : AnimeEffect
	{
		protected float Degrees;
		protected int OriginalAngle;
		protected float CurrentAngle;
		public Delay(int frame, float d)
			: base(frame)
		{
			Degrees = d;

		}
		public override void Update()
		{
			if (Frame == 0)
			{
				OriginalAngle = sp.GetAngleDegrees();
				CurrentAngle = OriginalAngle;
			}
			CurrentAngle += (Degrees / FrameCount);
			sp.SetRotationDegrees((int)CurrentAngle);
			base.Update();
		}
		public override void Finish()
		{
			sp.SetRotationDegrees(OriginalAngle+(int)Degrees);
			base.Finish();
		}



	}
}
