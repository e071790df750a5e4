/*
 * One-frame effect that hides the sprite when it finishes.
 */
namespace Engine.Anime
{
	public class HideSprite : AnimeEffect
	{
		public HideSprite()
			: base(1)
		{

		}
		public override void Finish()
		{
			sp.visible = false;
			base.Finish();
		}
	}
}
