using Engine;
namespace App
{
	/// <summary>
	/// A kitty's shield. Hits on a kitty are played against it, so EffectPlayer shows no hit while
	/// it is up.
	/// </summary>
	public class ShieldedSprite : Sprite
	{
		public bool IsShielded;
	}
}
