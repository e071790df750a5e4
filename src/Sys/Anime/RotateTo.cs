/*
 * Turns the sprite to an absolute angle. The first update splits the plain difference from the
 * current angle into equal steps, each write is truncated to int, and Finish sets the target
 * exactly. The difference isn't wrapped, so going from 350 to 10 turns through -340 degrees.
 */
namespace Engine.Anime
{
    public class RotateTo : AnimeEffect
    {
        protected float TargetAngle;
        protected float AngleStep;
        protected float CurrentAngle;
        public RotateTo(int frame, float d)
            : base(frame)
        {
            TargetAngle = d;
        }

        public override void Update()
        {
            if (Frame == 0)
            {
                AngleStep = (TargetAngle - sp.GetAngleDegrees()) / FrameCount;
                CurrentAngle = sp.GetAngleDegrees();
            
            }
            CurrentAngle += AngleStep;
            sp.SetRotationDegrees((int) CurrentAngle);
            base.Update();
        }
        public override void Finish()
        {
            sp.SetRotationDegrees((int)TargetAngle);
            base.Finish();
        }

        

    }
}
