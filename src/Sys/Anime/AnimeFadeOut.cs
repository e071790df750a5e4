/*
 * Fades the sprite's colour channels from their current values toward zero over FrameCount
 * updates. Finish then sets the colour to Transparent and hides the sprite.
 */
namespace Engine.Anime
{
	public class AnimeFadeOut : AnimeEffect
	{
		float Add;
		float A;
		float Rdd;
		float R;
		float Gdd;
		float G;
		float Bdd;
		float B;
		public AnimeFadeOut(int frame)
			: base(frame)
		{

		}
		public override void Update()
		{
			// Frame is 0 only on the first call, before base.Update increments it, so the start
			// colour and per-frame steps are captured once. Example: alpha 255 over 5 frames steps
			// by -51, giving 204, 153, 102, 51, 0.
			if (Frame == 0)
			{
				A = sp.GetColor().A;
				Add = (-sp.GetColor().A) / (float)FrameCount;

				R = sp.GetColor().R;
				Rdd = (-sp.GetColor().R) / (float)FrameCount;

				G = sp.GetColor().G;
				Gdd = (-sp.GetColor().G) / (float)FrameCount;

				B = sp.GetColor().B;
				Bdd = (-sp.GetColor().B) / (float)FrameCount;
			}
			var oc = sp.GetColor();
			A += Add;
			R += Rdd;
			G += Gdd;
			B += Bdd;
			sp.SetColor(new Microsoft.Xna.Framework.Color((int)R, (int)G, (int)B, (int)A));
			base.Update();
		}
		public override void Finish()
		{
			var oc = sp.GetColor();
			sp.SetColor(Microsoft.Xna.Framework.Color.Transparent);
			sp.visible = false;
			base.Finish();
		}



	}
}
