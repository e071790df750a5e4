using Engine;

namespace App
{
	/// <summary>
	/// A kitty that wanders about My Page and a friend's room. The scene creates the sprite, places
	/// it and keeps its parts; this walks it left and right, lets the player drag it about (one
	/// kitty at a time) and plays a motion with a star effect when it is tapped.
	/// </summary>
	public class MyPageKitty
	{
		// ﾄﾞﾗｯｸﾞ中のﾈｺがいる(全ﾈｺ共通)
		public static bool isDragAnotherkitty = false;
		public Engine.AnimatedSprite Spritekitty;

		private const int LeftLimit = -300;
		private const int RightLimit = 300;
		private const float WalkSpeed = 1.0f;

		private float speed;
		private int walkCount;
		private int motionCount;
		private bool isDrag;
		private float groundY;
		private int dragGapX;
		private int dragGapY;
		private readonly SpriteList effects = new SpriteList();

		/// <summary>
		/// Starts walking in a random direction for a random time.
		/// </summary>
		public void Walk()
		{
			if (Spritekitty == null) return;
			groundY = Spritekitty.y;
			speed = (Utility.Random(2) == 0) ? -WalkSpeed : WalkSpeed;
			walkCount = Utility.FPS(2) + Utility.Random(Utility.FPS(4));
			Spritekitty.SetFlipHorizontal(speed < 0);
			Spritekitty.SetSpeed(0.5f).PlayMotion("走る");
		}

		public void Update()
		{
			if (Spritekitty == null) return;
			TouchPoint tl = TouchManager.GetFirstTouch();

			// ﾄﾞﾗｯｸﾞ
			if (isDrag)
			{
				if (tl.GetState() == TouchPoint.KIND.TOUCH)
				{
					Spritekitty.SetPosition(tl.GetX() + dragGapX, tl.GetY() + dragGapY);
					return;
				}
				// Dropped: the kitty lands back on its row where it was let go.
				isDrag = false;
				isDragAnotherkitty = false;
				Spritekitty.SetPosition(Spritekitty.x, groundY);
				if (motionCount == 0) Walk();
				return;
			}
			if (!isDragAnotherkitty && tl.IsTapped() && Spritekitty.Hit(tl, false))
			{
				isDrag = true;
				isDragAnotherkitty = true;
				dragGapX = (int)Spritekitty.x - tl.GetX();
				dragGapY = (int)Spritekitty.y - tl.GetY();
				return;
			}

			// ﾓｰｼｮﾝ中は止まる
			if (motionCount > 0)
			{
				if (--motionCount == 0)
				{
					effects.Clear();
					Walk();
				}
				return;
			}

			Spritekitty.Move(speed, 0);
			// Turns at either end of the room, or when the walk time runs out.
			if (Spritekitty.x < LeftLimit || Spritekitty.x > RightLimit || --walkCount <= 0)
			{
				speed = (Spritekitty.x < LeftLimit) ? WalkSpeed : (Spritekitty.x > RightLimit) ? -WalkSpeed : -speed;
				walkCount = Utility.FPS(2) + Utility.Random(Utility.FPS(4));
				Spritekitty.SetFlipHorizontal(speed < 0);
			}
		}

		/// <summary>
		/// Draws the effect of the last motion; called after the scene's sprite batch has closed.
		/// </summary>
		public void DrawAnimation()
		{
			if (effects.Sprites.Count == 0) return;
			using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
			{
				effects.Draw();
			}
		}

		/// <summary>
		/// Plays a motion, e.g. "攻撃", and stops walking until it has played.
		/// </summary>
		public void Anime(string motion)
		{
			if (Spritekitty == null) return;
			Spritekitty.SetSpeed(1.0f).PlayMotion(motion);
			effects.Clear();
			effects.AddTexture("effect/effect", "").SetAnimation("STAR_B").Move(Spritekitty);
			motionCount = Utility.FPS(1);
		}
	}
}
