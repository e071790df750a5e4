/*
 * Holds a 3x3 affine transform in nine doubles for FlashMovie's keyframe entries. Elements 0, 2
 * and 4 form the first row (x scale/shear terms and x offset), elements 1, 3 and 5 the second row,
 * and 6, 7 and 8 the bottom row, which stays 0, 0, 1 for pure affine use. Multiply composes in
 * place, which is why Draw resets its reused instance with Init before each entry.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Runtime.CompilerServices;

namespace Engine
{
    public class Matrix2D
    {
        public const int Slot1 = 1;
        public const int Slot8 = 8;
        public const int Slot5 = 5;
        public const int OffsetX = 4;
        public const int OffsetY = 5;
        public const int Slot4 = 4;
        /// <summary>
        /// Index constants into Elements; M12 is index 1, the second row's first term, not the
        /// first row's second term.
        /// </summary>
        public const int M11 = 0;
        public const int M12 = 1;
        public const int M21 = 2;
        public const int M22 = 3;
        public const int Slot0 = 0;
        public const int Slot3 = 3;
        public const int Slot2 = 2;
        public const int Slot7 = 7;
        public const int Slot6 = 6;
        public readonly double[] Elements = new double[9];

        public Matrix2D()
        {
            this.Elements[0] = 1.0;
            this.Elements[3] = 1.0;
            this.Elements[8] = 1.0;
        }

        /// <summary>
        /// Clears all nine slots and then sets the diagonal, giving the identity matrix, as the
        /// parameterless constructor does.
        /// </summary>
        public void Init()
        {
            this.Elements[0] = 0.0;
            this.Elements[1] = 0.0;
            this.Elements[2] = 0.0;
            this.Elements[3] = 0.0;
            this.Elements[4] = 0.0;
            this.Elements[5] = 0.0;
            this.Elements[6] = 0.0;
            this.Elements[7] = 0.0;
            this.Elements[8] = 0.0;
            this.Elements[0] = 1.0;
            this.Elements[3] = 1.0;
            this.Elements[8] = 1.0;
        }

        /// <summary>
        /// Elements is replaced with a fresh array, so the bottom row stays 0, 0, 1 and only the
        /// six affine terms are set.
        /// </summary>
        public Matrix2D(double m11, double m12, double m21, double m22, double dx, double dy)
        {
            this.Elements = new double[9];
            this.Elements[0] = 1.0;
            this.Elements[3] = 1.0;
            this.Elements[8] = 1.0;
            this.Elements[0] = m11;
            this.Elements[1] = m12;
            this.Elements[2] = m21;
            this.Elements[3] = m22;
            this.Elements[4] = dx;
            this.Elements[5] = dy;
        }

        /// <summary>
        /// Copies all nine values into a separate array, so later Multiply calls on either matrix
        /// do not affect the other.
        /// </summary>
        public Matrix2D Clone()
        {
            Matrix2D hon = new Matrix2D();
            hon.Elements[0] = this.Elements[0];
            hon.Elements[1] = this.Elements[1];
            hon.Elements[2] = this.Elements[2];
            hon.Elements[3] = this.Elements[3];
            hon.Elements[4] = this.Elements[4];
            hon.Elements[5] = this.Elements[5];
            hon.Elements[6] = this.Elements[6];
            hon.Elements[7] = this.Elements[7];
            hon.Elements[8] = this.Elements[8];
            return hon;
        }

        public static void Log()
        {
        }

        /// <summary>
        /// Sets this to this times m with rows [E0,E2,E4], [E1,E3,E5], [E6,E7,E8], so m acts on a
        /// point first. For example, a translation by (10, 20) times a scale by 2 maps the point
        /// (1, 1) to (12, 22).
        /// </summary>
        public void Multiply(Matrix2D m)
        {
            double num = (this.Elements[0] * m.Elements[0]) + (this.Elements[2] * m.Elements[1]) + (this.Elements[4] * m.Elements[6]);
            double num2 = (this.Elements[0] * m.Elements[2]) + (this.Elements[2] * m.Elements[3]) + (this.Elements[4] * m.Elements[7]);
            double num3 = (this.Elements[0] * m.Elements[4]) + (this.Elements[2] * m.Elements[5]) + (this.Elements[4] * m.Elements[8]);
            double num4 = (this.Elements[1] * m.Elements[0]) + (this.Elements[3] * m.Elements[1]) + (this.Elements[5] * m.Elements[6]);
            double num5 = (this.Elements[1] * m.Elements[2]) + (this.Elements[3] * m.Elements[3]) + (this.Elements[5] * m.Elements[7]);
            double num6 = (this.Elements[1] * m.Elements[4]) + (this.Elements[3] * m.Elements[5]) + (this.Elements[5] * m.Elements[8]);
            double num7 = (this.Elements[6] * m.Elements[0]) + (this.Elements[7] * m.Elements[1]) + (this.Elements[8] * m.Elements[6]);
            double num8 = (this.Elements[6] * m.Elements[2]) + (this.Elements[7] * m.Elements[3]) + (this.Elements[8] * m.Elements[7]);
            double num9 = (this.Elements[6] * m.Elements[4]) + (this.Elements[7] * m.Elements[5]) + (this.Elements[8] * m.Elements[8]);
            // Every product is computed into locals before any element is written, because each
            // new value still needs the original elements of this.
            this.Elements[0] = num;
            this.Elements[2] = num2;
            this.Elements[4] = num3;
            this.Elements[1] = num4;
            this.Elements[3] = num5;
            this.Elements[5] = num6;
            this.Elements[6] = num7;
            this.Elements[7] = num8;
            this.Elements[8] = num9;
        }

        /// <summary>
        /// Prints the three rows in their logical order, not in array order.
        /// </summary>
        public string toString()
        {
            string str = "[" + this.Elements[0] + "," + this.Elements[2] + "," + this.Elements[4] + "]";
            string str2 = "[" + this.Elements[1] + "," + this.Elements[3] + "," + this.Elements[5] + "]";
            string str3 = "[" + this.Elements[6] + "," + this.Elements[7] + "," + this.Elements[8] + "]";
            return ((str + str2) + str3);
        }
    }
}
