// Stand-in for the maker's geometry library (Dorlevel.Geometry): an angle.
namespace Dorlevel.Geometry
{
    /// <summary>
    /// 角度
    /// </summary>
    public struct Angle
    {
        public double Degrees { get; private set; }

        public static Angle FromDegrees(double degrees)
        {
            return new Angle { Degrees = degrees };
        }
    }
}
