// Stand-in for the maker's drawing library (Dorlevel.Drawing.Entities): a surcharge load drawn
// as a band of downward arrows.
using System.Drawing;
using Dorlevel.Geometry;

namespace Dorlevel.Drawing.Entities
{
    /// <summary>
    /// 上載荷重
    /// </summary>
    public class EnSurchargeLoad : EnEntity
    {
        private EnSurchargeLoad()
        {
        }

        public Vector Start { get; private set; }
        public Vector End { get; private set; }
        public string Text { get; private set; }
        /// <summary>帯の高さと矢印の長さ（m）</summary>
        public double Height { get; private set; }
        public double ArrowLength { get; private set; }
        /// <summary>矢印の間隔（画面）</summary>
        public double Spacing { get; private set; }
        public Pen Pen { get; private set; }
        public Pen ArrowPen { get; private set; }
        public Font Font { get; private set; }
        public Brush Brush { get; private set; }
        /// <summary>右端にも矢印を置いて閉じる</summary>
        public bool CloseRightArrow { get; set; }

        /// <summary>
        /// start～end に等間隔の矢印を並べた荷重
        /// </summary>
        public static EnSurchargeLoad CreateInEvenIntervlalsMode2(Vector start, Vector end, string text, double height, double arrowLength, double spacing, Pen pen, Pen arrowPen, Font font, Brush brush)
        {
            return new EnSurchargeLoad
            {
                Start = start,
                End = end,
                Text = text,
                Height = height,
                ArrowLength = arrowLength,
                Spacing = spacing,
                Pen = pen,
                ArrowPen = arrowPen,
                Font = font,
                Brush = brush,
            };
        }

        public override void Draw(Graphics g, EnLayer layer)
        {
            Vector up = new Vector(0, Height);
            g.DrawLine(Pen, layer.ToScreen(Start + up), layer.ToScreen(End + up));
            for (double x = Start.X; x < End.X; x += Spacing / layer.ScreenScale)
            {
                DrawArrow(g, layer, x);
            }
            if (CloseRightArrow)
            {
                DrawArrow(g, layer, End.X);
            }
            DrawText(g, Text, Font, Brush, layer.ToScreen(Vector.Middle(Start, End) + up), 0, StringAlignment.Center, StringAlignment.Far, 1);
        }

        private void DrawArrow(Graphics g, EnLayer layer, double x)
        {
            Vector top = new Vector(x, Start.Y + Height);
            PointF from = layer.ToScreen(top);
            PointF tip = layer.ToScreen(top - new Vector(0, ArrowLength));
            g.DrawLine(ArrowPen, from, tip);
            DrawArrowHead(g, ArrowPen, tip, from);
        }
    }
}
