// Stand-in for the maker's geometry library (Dorlevel.Geometry): a plain 2D vector.
using System;

namespace Dorlevel.Geometry
{
    /// <summary>
    /// 2次元ベクトル（単位：m）
    /// </summary>
    [Serializable]
    public class Vector
    {
        public Vector()
        {
        }

        public Vector(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }

        /// <summary>X軸からの角度（ラジアン）</summary>
        public double Angle
        {
            get { return Math.Atan2(Y, X); }
        }

        public double Magnitude
        {
            get { return Math.Sqrt(X * X + Y * Y); }
        }

        public static Vector Middle(Vector a, Vector b)
        {
            return (a + b) / 2.0;
        }

        public static Vector Normalize(Vector v)
        {
            return v / v.Magnitude;
        }

        public static Vector operator +(Vector a, Vector b)
        {
            return new Vector(a.X + b.X, a.Y + b.Y);
        }

        public static Vector operator -(Vector a, Vector b)
        {
            return new Vector(a.X - b.X, a.Y - b.Y);
        }

        public static Vector operator *(Vector v, double d)
        {
            return new Vector(v.X * d, v.Y * d);
        }

        public static Vector operator /(Vector v, double d)
        {
            return new Vector(v.X / d, v.Y / d);
        }
    }
}
