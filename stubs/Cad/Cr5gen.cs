// Stand-in for the maker's CAD generator (Dorlevel.Cad): records the shapes it is given and
// saves them as an ASCII DXF of LINE and TEXT entities.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Dorlevel.Cad
{
    /// <summary>
    /// 図形の種類
    /// </summary>
    public enum Cr5ShapeKind
    {
        Line,
        Text,
        Arrow,
    }

    /// <summary>
    /// 記録された図形
    /// </summary>
    public class Cr5Shape
    {
        public Cr5ShapeKind Kind;
        public int Layer;
        public short LineType;
        public List<PosD> Points = new List<PosD>();
        public string Text;
        /// <summary>文字の幅と高さ（用紙上のmm）</summary>
        public double Width;
        public double Height;
        public TextOffset Offset;
        /// <summary>文字の角度（ラジアン）</summary>
        public double Angle;
    }

    /// <summary>
    /// CAD図形の生成
    /// </summary>
    public class Cr5gen
    {
        /// <summary>寸法文字の大きさ（用紙上のmm）</summary>
        public const double DimensionTextSize = 3.0;

        private int _layer;
        private short _lineType;
        private Cr5Shape _current;

        /// <param name="scale">縮尺の分母（文字の高さ = 大きさ × scale / 1000 m）</param>
        public Cr5gen(double scale)
        {
            Scale = scale;
        }

        public double Scale { get; }

        public List<Cr5Shape> Shapes { get; } = new List<Cr5Shape>();

        public void SetPropLayer(int layer)
        {
            _layer = layer;
        }

        public void SetPropLineType(short lineType)
        {
            _lineType = lineType;
        }

        public void CreateLine()
        {
            _current = NewShape(Cr5ShapeKind.Line);
        }

        public void CreateText(string text, double x, double y, double width, double height, TextOffset offset, double angle, int style)
        {
            _current = NewShape(Cr5ShapeKind.Text);
            _current.Text = text;
            _current.Width = width;
            _current.Height = height;
            _current.Offset = offset;
            _current.Angle = angle;
            _current.Points.Add(new PosD(x, y));
        }

        /// <summary>
        /// 引出線：最初の点が矢印の先、文字は最後の点に置く
        /// </summary>
        public void CreateArrow(string text, double width, double height, double angle)
        {
            _current = NewShape(Cr5ShapeKind.Arrow);
            _current.Text = text;
            _current.Width = width;
            _current.Height = height;
            _current.Angle = angle;
        }

        public void AddPoint(PosD point)
        {
            _current.Points.Add(new PosD(point));
        }

        public void AddPoint(double x, double y)
        {
            _current.Points.Add(new PosD(x, y));
        }

        public void EntryShape()
        {
            Shapes.Add(_current);
            _current = null;
        }

        public void DrawRectangle(double x, double y, double width, double height)
        {
            CreateLine();
            AddPoint(x, y);
            AddPoint(x + width, y);
            AddPoint(x + width, y + height);
            AddPoint(x, y + height);
            AddPoint(x, y);
            EntryShape();
        }

        /// <summary>
        /// 水平寸法：高さ y での x1～x2、寸法線は y + offset
        /// </summary>
        public void DrawSizeLineH(double y, double x1, double x2, double offset, DimensionTextUnit unit, int digits)
        {
            DrawSizeLineHspecY(y, x1, x2, unit, digits, y + offset);
        }

        /// <summary>
        /// 水平寸法：寸法線を lineY に置く
        /// </summary>
        public void DrawSizeLineHspecY(double y, double x1, double x2, DimensionTextUnit unit, int digits, double lineY)
        {
            AddDimension(new PosD(x1, lineY), new PosD(x2, lineY), new PosD(x1, y), new PosD(x2, y), 0, Math.Abs(x2 - x1), digits);
        }

        /// <summary>
        /// 鉛直寸法：x での y1～y2、寸法線は x - offset
        /// </summary>
        public void DrawSizeLineV(double x, double y1, double y2, double offset, DimensionTextUnit unit, int digits)
        {
            double lineX = x - offset;
            AddDimension(new PosD(lineX, y1), new PosD(lineX, y2), new PosD(x, y1), new PosD(x, y2), Math.PI / 2, Math.Abs(y2 - y1), digits);
        }

        /// <summary>
        /// 寸法線、補助線2本、寸法値（mm）
        /// </summary>
        private void AddDimension(PosD line1, PosD line2, PosD from1, PosD from2, double angle, double length, int digits)
        {
            CreateLine();
            AddPoint(line1);
            AddPoint(line2);
            EntryShape();
            CreateLine();
            AddPoint(from1);
            AddPoint(line1);
            EntryShape();
            CreateLine();
            AddPoint(from2);
            AddPoint(line2);
            EntryShape();
            PosD middle = (line1 + line2) / 2.0;
            string text = (length * 1000).ToString("F" + digits, CultureInfo.InvariantCulture);
            CreateText(text, middle.X, middle.Y, DimensionTextSize, DimensionTextSize, TextOffset.MiddleCenter, angle, 0);
            EntryShape();
        }

        private Cr5Shape NewShape(Cr5ShapeKind kind)
        {
            return new Cr5Shape { Kind = kind, Layer = _layer, LineType = _lineType };
        }

        /// <summary>
        /// ASCII DXF（LINE と TEXT、画層名は画層番号）で保存する
        /// </summary>
        public void Save(string path)
        {
            StringBuilder dxf = new StringBuilder();
            Append(dxf, 0, "SECTION", 2, "ENTITIES");
            foreach (Cr5Shape shape in Shapes)
            {
                for (int i = 1; i < shape.Points.Count; i++)
                {
                    Append(dxf, 0, "LINE", 8, shape.Layer, 10, shape.Points[i - 1].X, 20, shape.Points[i - 1].Y, 11, shape.Points[i].X, 21, shape.Points[i].Y);
                }
                if (shape.Text != null && shape.Points.Count > 0)
                {
                    PosD at = shape.Points[shape.Points.Count - 1];
                    int align = shape.Kind == Cr5ShapeKind.Text && shape.Offset == TextOffset.MiddleCenter ? 1 : 0;
                    Append(dxf, 0, "TEXT", 8, shape.Layer, 10, at.X, 20, at.Y, 40, shape.Height * Scale / 1000, 1, shape.Text,
                        50, shape.Angle * 180 / Math.PI, 72, align, 11, at.X, 21, at.Y, 73, 2);
                }
            }
            Append(dxf, 0, "ENDSEC", 0, "EOF");
            File.WriteAllText(path, dxf.ToString(), new UTF8Encoding(false));
        }

        /// <summary>
        /// グループコードと値の組を書く
        /// </summary>
        private static void Append(StringBuilder dxf, params object[] pairs)
        {
            for (int i = 0; i < pairs.Length; i += 2)
            {
                dxf.Append(pairs[i]).Append("\r\n");
                dxf.Append(Convert.ToString(pairs[i + 1], CultureInfo.InvariantCulture)).Append("\r\n");
            }
        }
    }
}
