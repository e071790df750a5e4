using System.Collections.Generic;
using Engine;
using Microsoft.Xna.Framework.Graphics;
namespace App
{
	/// <summary>
	/// Keeps every object of a stage run: updates, draws and probes them, and drops those marked
	/// Delete.
	/// </summary>
	public static class GameObjects
	{
		public static List<GameObject> List = new List<GameObject>();

		public static void Init()
		{
			List = new List<GameObject>();
		}

		/// <summary>Returns the object so the caller can place it in the same line.</summary>
		public static GameObject Add(GameObject o)
		{
			List.Add(o);
			return o;
		}

		public static void Remove(GameObject o)
		{
			List.Remove(o);
		}

		/// <summary>The ground at a world point, or null over a gap.</summary>
		public static GameObject Collision(int x, int y)
		{
			foreach (GameObject o in List)
			{
				if (o is GroundObject && x >= o.GetLeft() && x <= o.GetRight() && y >= o.GetTop() && y <= o.GetBottom())
				{
					return o;
				}
			}
			return null;
		}

		/// <summary>
		/// Objects added during the pass are updated in the same frame. Deleted objects are dropped
		/// after it.
		/// </summary>
		public static void Update()
		{
			for (int i = 0; i < List.Count; i++)
			{
				List[i].Update();
			}
			List.RemoveAll((GameObject o) => o.Delete);
		}

		/// <summary>
		/// No object of the run takes touches: jump and attack come from the scene's buttons.
		/// </summary>
		public static void Touch(TouchPoint tl)
		{
		}

		/// <summary>Draws the objects in layer order, shifted by the camera offset.</summary>
		public static void Draw(SpriteBatch spriteBatch, int offX, int offY)
		{
			List.Sort(Sprite.CompareLayer);
			DrawShifted(offX, offY, o => o.Draw(spriteBatch));
		}

		/// <summary>The second pass, inside the scene's additive batch: the objects' effects.</summary>
		public static void DrawEffects(SpriteBatch spriteBatch, int offX, int offY)
		{
			DrawShifted(offX, offY, o => o.DrawEffect(spriteBatch));
		}

		private static void DrawShifted(int offX, int offY, System.Action<GameObject> draw)
		{
			foreach (GameObject o in List)
			{
				o.drawgapx += offX;
				o.drawgapy += offY;
				draw(o);
				o.drawgapx -= offX;
				o.drawgapy -= offY;
			}
		}

		public static void Release()
		{
			List.Clear();
		}
	}
}
