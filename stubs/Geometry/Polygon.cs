// Stand-in for the maker's geometry library (Dorlevel.Geometry): a list of vertices.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Dorlevel.Geometry
{
    /// <summary>
    /// 多角形（頂点の並び）
    /// </summary>
    [Serializable]
    public class Polygon : IEnumerable<Vector>
    {
        public List<Vector> Points { get; set; } = new List<Vector>();

        public int Count
        {
            get { return Points.Count; }
        }

        public Vector this[int index]
        {
            get { return Points[index]; }
            set { Points[index] = value; }
        }

        public void Add(Vector point)
        {
            Points.Add(point);
        }

        /// <summary>
        /// 面積（靴紐公式の絶対値）
        /// </summary>
        public double GetArea()
        {
            double sum = 0;
            for (int i = 0; i < Points.Count; i++)
            {
                Vector a = Points[i];
                Vector b = Points[(i + 1) % Points.Count];
                sum += a.X * b.Y - b.X * a.Y;
            }
            return Math.Abs(sum) / 2.0;
        }

        public IEnumerator<Vector> GetEnumerator()
        {
            return Points.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
