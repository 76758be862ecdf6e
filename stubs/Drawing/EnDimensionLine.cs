// Stand-in for the maker's drawing library (Dorlevel.Drawing.Entities): dimension lines with
// arrows, extension lines and their text.
using System;
using System.Drawing;
using Dorlevel.Geometry;

namespace Dorlevel.Drawing.Entities
{
    /// <summary>
    /// 寸法線の共通部分
    /// </summary>
    public abstract class EnDimensionLine : EnEntity
    {
        protected EnDimensionLine(Vector p1, Vector p2, string text, Font font, Brush textBrush, Pen arrowPen, Pen linePen)
        {
            P1 = p1;
            P2 = p2;
            Text = text;
            Font = font;
            TextBrush = textBrush;
            ArrowPen = arrowPen;
            LinePen = linePen;
        }

        public Vector P1 { get; }
        public Vector P2 { get; }
        public string Text { get; }
        public Font Font { get; }
        public Brush TextBrush { get; }
        public Pen ArrowPen { get; }
        public Pen LinePen { get; }
        /// <summary>測る点から補助線までの離れ（m）</summary>
        public double DistanceOfAssistLine { get; set; }
        /// <summary>補助線が寸法線を越える長さ（m）</summary>
        public double ExtensionLength { get; set; }
        /// <summary>寸法線から文字までの離れ（画面）</summary>
        public double DistanceOfTextOnScreen { get; set; } = 2;
        /// <summary>Near は寸法線の上（左）、Far は下（右）に文字を置く</summary>
        public StringAlignment TextLineAlignment { get; set; }

        /// <summary>
        /// on1～on2 の寸法線、from から on への補助線、文字（near は Near 側への画面上の向き）
        /// </summary>
        protected void DrawDimension(Graphics g, EnLayer layer, Vector on1, Vector on2, float textAngle, PointF near, float textScale)
        {
            DrawAssistLine(g, layer, P1, on1);
            DrawAssistLine(g, layer, P2, on2);
            PointF a = layer.ToScreen(on1);
            PointF b = layer.ToScreen(on2);
            g.DrawLine(LinePen, a, b);
            DrawArrowHead(g, ArrowPen, a, b);
            DrawArrowHead(g, ArrowPen, b, a);

            float side = TextLineAlignment == StringAlignment.Far ? -1 : 1;
            float distance = (float)DistanceOfTextOnScreen * side;
            PointF at = new PointF((a.X + b.X) / 2 + near.X * distance, (a.Y + b.Y) / 2 + near.Y * distance);
            DrawText(g, Text, Font, TextBrush, at, textAngle, StringAlignment.Center,
                side > 0 ? StringAlignment.Far : StringAlignment.Near, textScale);
        }

        private void DrawAssistLine(Graphics g, EnLayer layer, Vector from, Vector on)
        {
            Vector direction = on - from;
            if (direction.Magnitude == 0)
            {
                return;
            }
            direction = Vector.Normalize(direction);
            g.DrawLine(LinePen, layer.ToScreen(from + direction * DistanceOfAssistLine), layer.ToScreen(on + direction * ExtensionLength));
        }
    }

    /// <summary>
    /// 鉛直の寸法線（x の位置で p1.Y～p2.Y）
    /// </summary>
    public class EnVerticalDimensionLine : EnDimensionLine
    {
        public EnVerticalDimensionLine(Vector p1, Vector p2, double x, string text, Font font, Brush textBrush, Pen arrowPen, Pen linePen)
            : base(p1, p2, text, font, textBrush, arrowPen, linePen)
        {
            X = x;
        }

        public double X { get; }

        public override void Draw(Graphics g, EnLayer layer)
        {
            DrawDimension(g, layer, new Vector(X, P1.Y), new Vector(X, P2.Y), -90, new PointF(-1, 0), 1);
        }
    }

    /// <summary>
    /// 水平の寸法線（y の位置で p1.X～p2.X）
    /// </summary>
    public class EnHorizontalDimensionLine : EnDimensionLine
    {
        public EnHorizontalDimensionLine(Vector p1, Vector p2, double y, string text, Font font, Brush textBrush, Pen arrowPen, Pen linePen)
            : base(p1, p2, text, font, textBrush, arrowPen, linePen)
        {
            Y = y;
        }

        public double Y { get; }
        /// <summary>文字が寸法線より長いとき縮める</summary>
        public bool AutoFontSize { get; set; } = true;

        public override void Draw(Graphics g, EnLayer layer)
        {
            float scale = AutoFontSize ? FitScale(g, Text, Font, Math.Abs(P2.X - P1.X) * layer.ScreenScale) : 1;
            DrawDimension(g, layer, new Vector(P1.X, Y), new Vector(P2.X, Y), 0, new PointF(0, -1), scale);
        }
    }
}
