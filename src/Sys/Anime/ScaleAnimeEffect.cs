/*
 * Works like ResizeTo, but w and h are factors of the texture size. They become pixel targets on
 * the first update, before the base reads them. Example: factor 2 on a 64-pixel texture targets
 * 128.
 */
namespace Engine.Anime
{
	public class ScaleAnimeEffect : ResizeTo
	{
		public ScaleAnimeEffect(int frame, float w, float h)
			: base(frame, w, h)
		{
		}
		public override void Update()
		{
			if (Frame == 0)
			{
				TargetWidth = sp.GetTexWidth() * TargetWidth;
				TargetHeight = sp.GetTexHeight() * TargetHeight;
			}
			
			base.Update();
		}

	}
}
