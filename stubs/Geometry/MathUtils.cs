// Stand-in for the maker's geometry library (Dorlevel.Geometry): rounding and angle helpers.
using System;

namespace Dorlevel.Geometry
{
    /// <summary>
    /// 数値の丸めと角度の変換
    /// </summary>
    public static class MathUtils
    {
        /// <summary>
        /// 四捨五入（書かれた十進の値について、0から遠い方へ）。NaN と無限大はそのまま返す。
        /// </summary>
        public static double RoundOff(double value, int digits)
        {
            if (!IsDecimal(value))
            {
                return value;
            }
            return (double)Math.Round((decimal)value, digits, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// step の倍数へ切り捨て
        /// </summary>
        public static double Floor(double value, double step)
        {
            if (!IsDecimal(value))
            {
                return value;
            }
            return (double)(Math.Floor((decimal)value / (decimal)step) * (decimal)step);
        }

        /// <summary>
        /// step の倍数へ切り上げ
        /// </summary>
        public static double Ceiling(double value, double step)
        {
            if (!IsDecimal(value))
            {
                return value;
            }
            return (double)(Math.Ceiling((decimal)value / (decimal)step) * (decimal)step);
        }

        public static double ToRadians(double degrees)
        {
            return degrees * Math.PI / 180.0;
        }

        public static double ToDegrees(double radians)
        {
            return radians * 180.0 / Math.PI;
        }

        /// <summary>
        /// decimal で表せる値か（NaN、無限大、範囲外を除く）
        /// </summary>
        private static bool IsDecimal(double value)
        {
            return Math.Abs(value) < 7.9e28;
        }
    }
}
