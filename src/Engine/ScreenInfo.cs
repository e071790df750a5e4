/*
 * Holds one global set of real and base screen sizes and the ratios derived from them. Set must be
 * called first; until then the sizes are 0 and the ratios 1.
 */
namespace Engine {
    public static class ScreenInfo {
        private static int realWidth = 0;
        private static int realHeight = 0;
        private static int BaseW = 0;
        private static int BaselH = 0;

        private static double scaleX = 1;
        private static double scaleY = 1;
        private static double realAspect = 1;
        private static double baseAspect = 1;

        public static int RealWidth => realWidth;

        public static int RealHeight => realHeight;

        public static int BaseWidth => BaseW;

        public static int BaseHeight => BaselH;

        public static double ScaleX => scaleX;

        public static double ScaleY => scaleY;

        public static double RealAspect => realAspect;

        public static double BaseAspect => baseAspect;

        public static void Set(int real_w, int real_h, int base_w, int base_h) {
            realWidth = real_w;
            realHeight = real_h;
            BaseW = base_w;
            BaselH = base_h;
            // Division is in double, so a zero size gives infinity or NaN rather than an
            // exception. Example: real 1920x1080 over base 1280x720 gives scales of 1.5 and equal
            // aspects.
            scaleX = (double)RealWidth / BaseWidth;
            scaleY = (double)RealHeight / BaseHeight;
            realAspect = (double)RealWidth / RealHeight;
            baseAspect = (double)BaseWidth / BaseHeight;
        }

        public static double GetScaleY() {
            return scaleY;
        }

        public static int GetAdjustedWidth() {
            // Widens the base width by how much wider the real screen is: real 2400x1080 with base
            // 1280x720 gives (int)(1280 * 1.25) = 1600.
            return (int)(BaseWidth * (RealAspect / BaseAspect));
        }

        public static int GetCenteredX(int Count, int w, int i) {
            // Integer division throughout; adjusted width 1600, Count 4, w 100 and i 1 give 400 -
            // 800 + 50 = -350.
            return GetAdjustedWidth() / Count * i - GetAdjustedWidth() / 2 + w / 2;
        }

        public static bool HitTest(int divx, int divy, int posx, int posy, int touchx, int touchy) {
            // Splits the real screen into a divx by divy grid; at 1920 wide with divx 3, cell posx
            // 1 starts at x 640. A divx or divy of 0 throws DivideByZeroException.
            var divw = RealWidth / divx;
            var divh = RealHeight / divy;
            return Collision.RectanglesCollide(divw * posx, divh * posy, divw, divh, touchx, touchy, 5, 5);
        }
    }
};
