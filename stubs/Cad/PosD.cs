// Stand-in for the maker's CAD generator (Dorlevel.Cad): a point in drawing metres.
using System;

namespace Dorlevel.Cad
{
    /// <summary>
    /// 座標（単位：m）
    /// </summary>
    public class PosD
    {
        public double X;
        public double Y;

        public PosD()
        {
        }

        public PosD(double x, double y)
        {
            X = x;
            Y = y;
        }

        public PosD(PosD other)
        {
            X = other.X;
            Y = other.Y;
        }

        /// <summary>
        /// 原点まわりに回転した点（ラジアン）
        /// </summary>
        public PosD Rotate(double radians)
        {
            return new PosD(X * Math.Cos(radians) - Y * Math.Sin(radians), X * Math.Sin(radians) + Y * Math.Cos(radians));
        }

        public static PosD operator +(PosD a, PosD b)
        {
            return new PosD(a.X + b.X, a.Y + b.Y);
        }

        public static PosD operator /(PosD p, double d)
        {
            return new PosD(p.X / d, p.Y / d);
        }
    }

    /// <summary>
    /// 文字の基準位置
    /// </summary>
    public enum TextOffset
    {
        MiddleLeft,
        MiddleCenter,
    }

    /// <summary>
    /// 寸法の座標単位（文字はmmで書く）
    /// </summary>
    public enum DimensionTextUnit
    {
        Meter,
    }
}
