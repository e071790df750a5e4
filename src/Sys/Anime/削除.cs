/*
 * One-frame effect that sets the sprite's Delete flag when it finishes.
 */
namespace Engine.Anime
{
	public class 削除 : AnimeEffect
	{
		public 削除()
			: base(1)
		{

		}
		public override void Finish()
		{
			sp.Delete = true;
			base.Finish();
		}
	}
}
