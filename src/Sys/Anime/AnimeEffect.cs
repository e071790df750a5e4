/*
 * Base class for frame-counted effects. Each Update increments Frame and calls Finish once Frame
 * reaches FrameCount, and Finish sets Exit for the controller to see. With FrameCount 3, Finish
 * runs on the third Update.
 */
using Engine;

namespace Engine.Anime
{
	public class AnimeEffect
	{
		public Sprite sp;
		public bool Exit = false;
		public AnimeEffect Next;
		protected int FrameCount;
		protected int Frame = 0;
		public AnimeEffect(int frame)
		{
			FrameCount = frame;
		}
		public virtual void Update()
		{
			++Frame;
			if (Frame >= FrameCount)
			{
				Finish();
			}
		}
		public virtual void Finish()
		{
			Exit = true;
		}
		public virtual int GetFrameCount()
		{
			return FrameCount;
		}
		/// <summary>
		/// Clears only Frame. Exit keeps whatever value it has.
		/// </summary>
		public virtual void Reset()
		{
			Frame = 0;
		}

	}
}
