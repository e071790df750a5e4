/*
 * Builds an immutable 2x2 rotation matrix from an angle in degrees, readable by flat index 0 to 3.
 */
using System;

namespace Actions {
    public class RotationMatrix {
        private float[] _values;
        public RotationMatrix(float angle) {
            Angle = angle;
            var rad = (float)(Angle * Math.PI / 180);
            // Index order is cos, -sin, sin, cos; 90 degrees gives about 0, -1, 1, 0, where the
            // zeros are tiny float residues rather than exact.
            _values = new[] { (float)Math.Cos(rad), -(float)Math.Sin(rad), (float)Math.Sin(rad), (float)Math.Cos(rad) };
        }

        public float Angle {
            get;
            private set;
        }

        public static int Count => 4;

        public static int RowCount => 2;

        public static int ColumnCount => 2;

        public float this[int i] => _values[i];
    }
};
