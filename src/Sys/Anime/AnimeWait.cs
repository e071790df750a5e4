/*
 * On the first update, each channel's per-frame step toward 255 is taken from the current colour
 * and the sprite is made visible. Every update then writes the stepped colour, and Finish sets it
 * to exactly White.
 */
namespace Engine.Anime
{
	/// <summary>
	/// Not a wait: fades the sprite in, each channel rising to 255 over the frames.
	/// </summary>
	public class AnimeWait : AnimeEffect
	{
		float Add;
		float A ;
		float Rdd;
		float R ;
		float Gdd;
		float G ;
		float Bdd;
		float B ;
		public AnimeWait(int frame)
			: base(frame)
		{
			
		}
		public override void Update()
		{
			if (Frame == 0)
			{
				A = sp.GetColor().A;
				Add = (255 - sp.GetColor().A) / (float)FrameCount;

				R = sp.GetColor().R;
				Rdd = (255 - sp.GetColor().R) / (float)FrameCount;

				G = sp.GetColor().G;
				Gdd = (255 - sp.GetColor().G) / (float)FrameCount;

				B = sp.GetColor().B;
				Bdd = (255 - sp.GetColor().B) / (float)FrameCount;
				
				sp.visible = true;
				// This alpha is overwritten by the SetColor call later in the same Update. The
				// alpha step was already computed from the earlier value.
				sp.SetAlpha(0);
			}
			var oc = sp.GetColor();
			A += Add;
			R += Rdd;
			G += Gdd;
			B += Bdd;
			// Example: alpha 0 over 5 frames writes 51, 102, 153, 204, 255.
			sp.SetColor(new Microsoft.Xna.Framework.Color((int)R,(int)G,(int)B,(int)A));
			base.Update();
		}
		public override void Finish()
		{
			var oc = sp.GetColor();
				sp.SetColor( Microsoft.Xna.Framework.Color.White);
			base.Finish();
		}



	}
}
