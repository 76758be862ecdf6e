// Stand-in for the maker's geometry library (Dorlevel.Geometry): a size in model units.
namespace Dorlevel.Geometry
{
    /// <summary>
    /// 幅と高さ
    /// </summary>
    public struct SizeD
    {
        public SizeD(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; }
        public double Height { get; }
    }
}
