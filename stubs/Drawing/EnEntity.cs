// Stand-in for the maker's drawing library (Dorlevel.Drawing.Entities): the plain entities that
// keep what they are given and draw themselves on a layer.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Dorlevel.Geometry;

namespace Dorlevel.Drawing.Entities
{
    /// <summary>
    /// 図形の基底
    /// </summary>
    public abstract class EnEntity
    {
        private const float ArrowHeadLength = 6;
        private const double ArrowHeadAngle = Math.PI / 9;

        public abstract void Draw(Graphics g, EnLayer layer);

        /// <summary>
        /// 文字を at に置いて描く（angle は画面上の時計回りの度）
        /// </summary>
        protected static void DrawText(Graphics g, string text, Font font, Brush brush, PointF at, float angle, StringAlignment alignment, StringAlignment lineAlignment, float scale)
        {
            GraphicsState state = g.Save();
            g.TranslateTransform(at.X, at.Y);
            g.RotateTransform(angle);
            g.ScaleTransform(scale, scale);
            using (StringFormat format = new StringFormat { Alignment = alignment, LineAlignment = lineAlignment })
            {
                g.DrawString(text, font, brush, 0, 0, format);
            }
            g.Restore(state);
        }

        /// <summary>
        /// from から tip へ向かう矢印の先
        /// </summary>
        protected static void DrawArrowHead(Graphics g, Pen pen, PointF tip, PointF from)
        {
            double angle = Math.Atan2(from.Y - tip.Y, from.X - tip.X);
            for (int side = -1; side <= 1; side += 2)
            {
                double a = angle + side * ArrowHeadAngle;
                g.DrawLine(pen, tip, new PointF(tip.X + ArrowHeadLength * (float)Math.Cos(a), tip.Y + ArrowHeadLength * (float)Math.Sin(a)));
            }
        }

        /// <summary>
        /// 文字を画面上の幅 maxWidth に収める縮尺（0 以下は制限なし）
        /// </summary>
        protected static float FitScale(Graphics g, string text, Font font, double maxWidth)
        {
            float width = g.MeasureString(text, font).Width;
            return maxWidth > 0 && width > maxWidth ? (float)(maxWidth / width) : 1;
        }

        protected static PointF[] ToScreen(EnLayer layer, IList<Vector> points)
        {
            PointF[] screen = new PointF[points.Count];
            for (int i = 0; i < points.Count; i++)
            {
                screen[i] = layer.ToScreen(points[i]);
            }
            return screen;
        }
    }

    /// <summary>
    /// 塗りつぶした多角形
    /// </summary>
    public class EnPolygon : EnEntity
    {
        public EnPolygon(List<Vector> points, Pen pen, Brush brush)
        {
            Points = points;
            Pen = pen;
            Brush = brush;
        }

        public List<Vector> Points { get; }
        public Pen Pen { get; }
        public Brush Brush { get; }

        public override void Draw(Graphics g, EnLayer layer)
        {
            PointF[] screen = ToScreen(layer, Points);
            if (screen.Length >= 3)
            {
                g.FillPolygon(Brush, screen);
            }
            g.DrawLines(Pen, screen);
        }
    }

    /// <summary>
    /// 線分
    /// </summary>
    public class EnLine : EnEntity
    {
        public EnLine(Vector p1, Vector p2, Pen pen)
        {
            P1 = p1;
            P2 = p2;
            Pen = pen;
        }

        public Vector P1 { get; }
        public Vector P2 { get; }
        public Pen Pen { get; }

        public override void Draw(Graphics g, EnLayer layer)
        {
            g.DrawLine(Pen, layer.ToScreen(P1), layer.ToScreen(P2));
        }
    }

    /// <summary>
    /// 折れ線
    /// </summary>
    public class EnPolyline : EnEntity
    {
        public List<Vector> Points { get; } = new List<Vector>();
        public SharedObject<Pen> Pen { get; set; }

        public override void Draw(Graphics g, EnLayer layer)
        {
            g.DrawLines(Pen.Value, ToScreen(layer, Points));
        }
    }

    /// <summary>
    /// 画面上で大きさの変わらない文字
    /// </summary>
    public class EnFixedFontSizeText : EnEntity
    {
        public EnFixedFontSizeText(string text, Vector location, Font font, Brush brush)
        {
            Text = text;
            Location = location;
            Font = font;
            Brush = brush;
        }

        public string Text { get; }
        public Vector Location { get; }
        public Font Font { get; }
        public Brush Brush { get; }
        public StringAlignment Alignment { get; set; }
        public StringAlignment LineAlignment { get; set; }
        /// <summary>画面上の回転（時計回りの度）</summary>
        public double Angle { get; set; }
        /// <summary>この画面上の幅に収まるよう縮める（0 は制限なし）</summary>
        public double MaxTextWidthOnPaper { get; set; }

        public override void Draw(Graphics g, EnLayer layer)
        {
            DrawText(g, Text, Font, Brush, layer.ToScreen(Location), (float)Angle, Alignment, LineAlignment, FitScale(g, Text, Font, MaxTextWidthOnPaper));
        }
    }
}
