/*
 * Generates one- and two-dimensional value noise by summing octaves of a hashed integer lattice
 * smoothed with cosine interpolation, and also uses the one-dimensional form as a source of
 * integers. At each octave Function and Function2D double the frequency and scale the amplitude by
 * Persistence. Random samples Function at the integer Seed and then advances Seed. The static
 * RandomInRange routes through one shared instance, so every caller of it advances the same Seed.
 */
using System;

namespace Engine {
    public class PerlinNoise {
        public static PerlinNoise GetInstance() {
            return Instance;
        }

        public static int RandomInRange(int min, int max) {
            return Instance.Random(min, max);
        }

        public double Frequency { get => baseFrequency; set => baseFrequency = value; } // frequency factor, default 0.0625
        public double Amplitude { get => baseAmplitude; set => baseAmplitude = value; } // amplitude factor, default 1
        public double Persistence { get => persistance; set => persistance = value; } // persistance factor, default 0.65
        /// <summary>
        /// Only this setter clamps to at least 1; the four-argument constructor stores octaves as
        /// given, and 0 or less makes Function and Function2D return 0.
        /// </summary>
        public int Octaves { get => octaves; set => octaves = Math.Max(1, value); } // octaves for the output, default 4

        private double baseFrequency = 0.0625; // frequency factor, default 0.0625
        private double baseAmplitude = 1; // amplitude factor, default 1
        private double persistance = 0.65; // persistance factor, default 0.65
        private int octaves = 4; // octaves for the output, default 4
        public int Seed = int.MinValue; // noise x-axis offset, default int.MinValue

        private static PerlinNoise Instance = new PerlinNoise();

        public PerlinNoise() {
        }

        public PerlinNoise(double frequency, double amplitude, double persistance, int octaves) {
            this.baseFrequency = frequency;
            this.baseAmplitude = amplitude;
            this.persistance = persistance;
            this.octaves = octaves;
        }

        public int Random(int min, int max) {
            // With default settings the octave amplitudes are 1, 0.65, 0.4225 and about 0.2746, so
            // Function can reach about ±2.35 and this value can fall outside 0..1; the clamps
            // below handle that.
            var coherentNoise = (Function(Seed) + 1) / 2;
            Seed++;
            // Seed stops at int.MaxValue and restarts at int.MinValue, so the increment never
            // overflows.
            if (Seed >= int.MaxValue) {
                Seed = int.MinValue;
            }

            // Example: min 1, max 6, coherentNoise 0.5 gives 1 + (int)3.0 = 4; coherentNoise -0.4
            // gives 1 + (int)(-2.4) = -1, which is clamped to 1.
            var value = min + (int)(coherentNoise / 1.0 * (max - min + 1));
            if (value < min) {
                value = min;
            }
            if (value > max) {
                value = max;
            }

            return value;
        }

        public double Function(double x) {
            var frequency = baseFrequency;
            var amplitude = baseAmplitude;
            double result = 0;

            for (var i = 0; i < octaves; i++) {
                result += SmoothNoise(x * frequency) * amplitude;
                frequency *= 2;
                amplitude *= persistance;
            }

            return result;
        }

        public double Function2D(double x, double y) {
            var frequency = baseFrequency;
            var amplitude = baseAmplitude;
            double result = 0;

            for (var i = 0; i < octaves; i++) {
                result += SmoothNoise(x * frequency, y * frequency) * amplitude;
                frequency *= 2;
                amplitude *= persistance;
            }

            return result;
        }

        private double Noise(int x) {
            var nn = (x << 13) ^ x;
            // Integer arithmetic wraps; the mask keeps 0..2^31-1 and dividing by 2^30 gives 0 up
            // to just under 2, so the result lies in (-1, 1]. Each x always maps to the same
            // value.
            var nresult = 1.0 - ((nn * ((nn * nn * 15731) + 789221) + 1376312589) & 0x7fffffff) / 1073741824.0;
            return nresult;
        }

        private double Noise(int x, int y) {
            // Folds both coordinates into one integer, then applies the same hash as the
            // one-argument Noise.
            var n = x + y * 57;
            n = (n << 13) ^ n;
            var result =
              1.0 - ((n * ((n * n * 15731) + 789221) + 1376312589) & 0x7fffffff) / 1073741824.0;
            return result;
        }

        private double SmoothNoise(double x) {
            // Rounds toward negative infinity, so -1.5 gives -2 with a fraction of 0.5.
            var roundedX = (int)Math.Floor(x);
            var fractX = x - roundedX;

            return CosineInterpolate(Noise(roundedX), Noise(roundedX + 1), fractX);
        }

        private double SmoothNoise(double x, double y) {
            var roundedX = (int)Math.Floor(x);
            var roundedY = (int)Math.Floor(y);
            var fractX = x - roundedX;
            var fractY = y - roundedY;

            var v1 = Noise(roundedX, roundedY);
            var v2 = Noise(roundedX + 1, roundedY);
            var v3 = Noise(roundedX, roundedY + 1);
            var v4 = Noise(roundedX + 1, roundedY + 1);

            // Blends the four surrounding lattice values: first along x on rows roundedY and
            // roundedY + 1, then between those two results along y.
            var i1 = CosineInterpolate(v1, v2, fractX);
            var i2 = CosineInterpolate(v3, v4, fractX);

            return CosineInterpolate(i1, i2, fractY);
        }

        private double CosineInterpolate(double x1, double x2, double a) {
            // a = 0 returns x1, a = 1 returns x2 and a = 0.5 the midpoint; the cosine flattens the
            // slope at both ends.
            var value = (1 - System.Math.Cos(a * System.Math.PI)) * .5;
            return x1 * (1 - value) + x2 * value;
        }
    }
};
