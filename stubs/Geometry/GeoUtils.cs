// Stand-in for the maker's geometry library (Dorlevel.Geometry): line intersection.
namespace Dorlevel.Geometry
{
    /// <summary>
    /// 幾何計算
    /// </summary>
    public static class GeoUtils
    {
        /// <summary>
        /// 直線 a1-a2 と直線 b1-b2 の交点
        /// </summary>
        public static Vector GetIntersection(Vector a1, Vector a2, Vector b1, Vector b2)
        {
            Vector da = a2 - a1;
            Vector db = b2 - b1;
            double t = ((b1.X - a1.X) * db.Y - (b1.Y - a1.Y) * db.X) / (da.X * db.Y - da.Y * db.X);
            return a1 + da * t;
        }
    }
}
