/*
 * Blends the sprite's colour toward the given colour in equal steps per frame, starting from its
 * value at the first update. Finish sets the given colour exactly.
 */
namespace Engine.Anime
{
	public class ColorFlash : AnimeEffect
	{
		float Add;
		float A;
		float Rdd;
		float R;
		float Gdd;
		float G;
		float Bdd;
		float B;
		Microsoft.Xna.Framework.Color oc = Microsoft.Xna.Framework.Color.Transparent;
		public ColorFlash(int frame, Microsoft.Xna.Framework.Color c)
			: base(frame)
		{
			oc = c;
		}
		public override void Update()
		{
			if (Frame == 0)
			{
				A = sp.GetColor().A;
				// Steps may be negative. Example: red 255 toward 0 over 4 frames steps by -63.75,
				// giving 191, 127 and 63 after truncation, then 0 on the last update.
				Add = (oc.A - sp.GetColor().A)/(float)FrameCount;

				R = sp.GetColor().R;
				Rdd = (oc.R - sp.GetColor().R) / (float)FrameCount;

				G = sp.GetColor().G;
				Gdd = (oc.G - sp.GetColor().G) / (float)FrameCount;

				B = sp.GetColor().B;
				Bdd = (oc.B - sp.GetColor().B) / (float)FrameCount;
			}
			var ocd = sp.GetColor();
			A += Add;
			R += Rdd;
			G += Gdd;
			B += Bdd;
			sp.SetColor(new Microsoft.Xna.Framework.Color((int)R, (int)G, (int)B, (int)A));
			base.Update();
		}
		public override void Finish()
		{
			sp.SetColor(oc);
			base.Finish();
		}



	}
}
