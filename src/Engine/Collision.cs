/*
 * Overlap tests for circles and axis-aligned rectangles, in int and double versions that follow
 * the same rules.
 */
namespace Engine
{
	public class Collision
    {
        public static bool CirclesCollide(int O1X, int O1Y, int O1R, int O2X, int O2Y, int O2R)
        {
            // A cheap rejection on the horizontal gap comes before the squared-distance check.
            if (System.Math.Abs(O1X - O2X) <= O1R + O2R)
            {
                // Casting to long keeps the squares from overflowing int. Circles that just touch
                // count as colliding because the test uses <=.
                if ((long)(O1X - O2X) * (O1X - O2X) + (long)(O1Y - O2Y) * (O1Y - O2Y) <= (long)(O1R + O2R) * (O1R + O2R))
                {
                    return true;
                }
            }
            return false;
        }
        public static bool RectanglesCollide(int O1X, int O1Y, int O1W, int O1H, int O2X, int O2Y, int O2W, int O2H)
        {
            try
            {
                // The strict comparisons mean rectangles that only share an edge do not collide: x
                // 0 with width 10 against x 10 returns false.
                if (O1X < O2X + O2W && O1X + O1W > O2X && O1Y < O2Y + O2H && O1Y + O1H > O2Y)
                {
                    return true;
                }
                return false;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        public static bool CirclesCollide(double O1X, double O1Y, double O1R, double O2X, double O2Y, double O2R)
        {
            if (System.Math.Abs(O1X - O2X) <= O1R + O2R)
            {
                if ((O1X - O2X) * (O1X - O2X) + (O1Y - O2Y) * (O1Y - O2Y) <= (O1R + O2R) * (O1R + O2R))
                {
                    return true;
                }
            }
            return false;
        }
        public static bool RectanglesCollide(double O1X, double O1Y, double O1W, double O1H, double O2X, double O2Y, double O2W, double O2H)
        {
            if (O1X < O2X + O2W && O1X + O1W > O2X && O1Y < O2Y + O2H && O1Y + O1H > O2Y)
            {
                return true;
            }
            return false;
        }
    }
}
