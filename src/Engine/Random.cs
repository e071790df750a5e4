/*
 * Xorshift-style pseudo-random generator with four state words, of which only x comes from the
 * seed; G is a shared instance seeded from the tick count.
 */
using System;

namespace Engine {
    public class Random {
        public static readonly Random G = new Random();

        private long x;
        private long w = 88675123L;
        private long y = 362436069L;
        private long z = 521288629L;

        public Random() {
            SetSeed(System.Environment.TickCount);
        }

        public Random(long Seed) {
            SetSeed(Seed);
        }

        public long GetSeed() {
            return x;
        }

        /// <summary>
        /// Rand(6) goes through Rand(0, 5); max 0 returns 0 without advancing the state.
        /// </summary>
        public int Rand(long max) {
            if (max == 0)
                return 0;

            return (int)Rand(0, max - 1);
        }

        public long Rand(long min, long max) {
            long t = x ^ (x << 11);
            x = y;
            y = z;
            z = w;
            long ret = w = (w ^ (w >> 19)) ^ (t ^ (t >> 8));

            // The span is 0 when it wraps around, as with min long.MinValue and max long.MaxValue;
            // returning min avoids a division by zero.
            if (max - min + 1 == 0)
                return min;
            return (ret % (max - min + 1)) + min;
        }

        /// <summary>
        /// Replaces only x; y, z and w keep their current state, so reseeding a used instance does
        /// not replay what a fresh instance with that seed produces.
        /// </summary>
        public void SetSeed(long Seed) {
            x = Seed;
        }
    }
}
