/*
 * Returns the point mirrored through the origin: (3, -2) becomes (-3, 2).
 */
using System.Drawing;

namespace Actions
{
    public static class PointUtil
    {
        public static PointF Negate(PointF p)
        {
            return new PointF(-p.X, -p.Y);
        }
    }
}
