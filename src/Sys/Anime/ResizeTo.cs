/*
 * Resizes the sprite toward a target size. The first update takes per-frame steps from the current
 * size, sizes accumulate as floats and are truncated only when written, and Finish sets the exact
 * target. Example: width 100 to 150 over 4 frames gives 112, 125, 137, 150.
 */
namespace Engine.Anime
{
	public class ResizeTo : AnimeEffect
	{
		protected float TargetWidth;
		protected float WidthStep;
		protected float CurrentWidth;
		protected float TargetHeight;
		protected float HeightStep;
		protected float CurrentHeight;
		public ResizeTo(int frame, float w, float h)
			: base(frame)
		{
			TargetWidth = w;
			TargetHeight = h;
		}
		public override void Update()
		{
			if (Frame == 0)
			{
				WidthStep = (TargetWidth - sp.W)/FrameCount;
				HeightStep = (TargetHeight - sp.H) / FrameCount; 

				 CurrentWidth= sp.W;
				 CurrentHeight = sp.H;
				 
			}
			CurrentWidth += WidthStep;
			CurrentHeight += HeightStep;
			sp.SetSize((int)CurrentWidth, (int)CurrentHeight);
			base.Update();
		}
		public override void Finish()
		{
			sp.SetSize((int)TargetWidth, (int)TargetHeight);
			base.Finish();
		}

	}
}
