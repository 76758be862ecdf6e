// Stand-in for the maker's drawing library (Dorlevel.Drawing.Entities): an angle shown as an arc
// between two arms with its text.
using System;
using System.Drawing;
using Dorlevel.Geometry;

namespace Dorlevel.Drawing.Entities
{
    /// <summary>
    /// 角度の寸法
    /// </summary>
    public class EnAngleMeasure : EnEntity
    {
        public EnAngleMeasure(Vector vertex, Vector pointOnArm1, Vector pointOnArm2, double radius, string text, int fontSize, Font font, Pen pen, Brush brush)
        {
            Vertex = vertex;
            PointOnArm1 = pointOnArm1;
            PointOnArm2 = pointOnArm2;
            Radius = radius;
            Text = text;
            Font = new Font(font.FontFamily, fontSize, font.Style, font.Unit);
            Pen = pen;
            Brush = brush;
        }

        public Vector Vertex { get; }
        public Vector PointOnArm1 { get; }
        public Vector PointOnArm2 { get; }
        /// <summary>円弧の半径（画面）</summary>
        public double Radius { get; }
        public string Text { get; }
        public Font Font { get; }
        public Pen Pen { get; }
        public Brush Brush { get; }
        /// <summary>円弧上の文字の位置（0 は腕1、1 は腕2）</summary>
        public double TextPosition { get; set; }
        public StringAlignment TextAlignment { get; set; }
        public StringAlignment TextLineAlignment { get; set; }
        /// <summary>半径の向きからの文字の回転</summary>
        public Angle TextRotationAngle { get; set; }
        /// <summary>円弧から文字までの離れ（画面）</summary>
        public double DistanceOfText { get; set; }

        public override void Draw(Graphics g, EnLayer layer)
        {
            double start = (PointOnArm1 - Vertex).Angle;
            double sweep = (PointOnArm2 - Vertex).Angle - start;
            while (sweep <= 0)
            {
                sweep += 2 * Math.PI;
            }
            PointF center = layer.ToScreen(Vertex);
            float r = (float)Radius;
            g.DrawArc(Pen, center.X - r, center.Y - r, 2 * r, 2 * r, (float)-MathUtils.ToDegrees(start), (float)-MathUtils.ToDegrees(sweep));

            double at = start + sweep * TextPosition;
            double distance = Radius + DistanceOfText;
            PointF position = new PointF(center.X + (float)(distance * Math.Cos(at)), center.Y - (float)(distance * Math.Sin(at)));
            DrawText(g, Text, Font, Brush, position, (float)-(MathUtils.ToDegrees(at) + TextRotationAngle.Degrees), TextAlignment, TextLineAlignment, 1);
        }
    }
}
