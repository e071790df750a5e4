using Engine;
using Microsoft.Xna.Framework.Graphics;
namespace App
{
	/// <summary>
	/// An object of a stage run. GameObjects keeps them, updates them once a frame and draws them in
	/// world pixels (x grows with the distance run, 100 px to the metre).
	/// </summary>
	public class GameObject : Sprite
	{
		/// <summary>
		/// Takes part in hits: attacks, contact damage. The scene clears it on monsters and kitties
		/// at the goal.
		/// </summary>
		public bool Hittable = true;

		public virtual void Update()
		{
		}

		/// <summary>Draws the object's effects in the additive pass (GameObjects.DrawEffects).</summary>
		public virtual void DrawEffect(SpriteBatch spriteBatch)
		{
		}

		/// <summary>
		/// The ground whose top an object's feet crossed while falling from feetBefore to feetAfter,
		/// or null.
		/// </summary>
		protected static GroundObject LandingGround(float x, float feetBefore, float feetAfter)
		{
			foreach (GameObject o in GameObjects.List)
			{
				GroundObject g = o as GroundObject;
				if (g != null && x >= g.GetLeft() && x <= g.GetRight() && feetBefore <= g.GetTop() && feetAfter >= g.GetTop())
				{
					return g;
				}
			}
			return null;
		}
	}
}
