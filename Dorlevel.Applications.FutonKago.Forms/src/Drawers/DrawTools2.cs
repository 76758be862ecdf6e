/*
 * Holds one shared table of GDI+ pens, brushes and fonts, plus a few plain numbers, all keyed by
 * Japanese names. It hands each one out by key, cast to the type the caller asks for. The objects
 * are created once, when the class is first used, and every caller gets the same instance. So a
 * caller that disposes or changes a pen, brush or font affects every later drawing.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Dorlevel.Applications.FutonKago.Forms.Drawers
{
    /// <summary>
    /// 図で使うペン、ブラシ、フォント、離れ（名前で引く）
    /// </summary>
    public static class DrawTools2
    {
        /// <summary>
        /// Values are stored as object so that one table can mix Pen, SolidBrush, Font, double and
        /// int entries. The stored type therefore matters on read. "角度寸法線フォントサイズ" holds an int, so
        /// Get&lt;double&gt; on it throws InvalidCastException while Get&lt;int&gt; works. The 寸法線
        /// spacing entries hold doubles, so Get&lt;int&gt; on them throws.
        /// </summary>
        private static readonly Dictionary<string, object> Table = new Dictionary<string, object>
        {
            { "透明ペン", new Pen(Color.Transparent) },
            { "かごペン", new Pen(Color.Black) },
            { "寸法線ペン", new Pen(Color.DimGray) },
            { "寸法線矢印ペン", new Pen(Color.DimGray) },
            { "勾配線ペン", new Pen(Color.Gray) },
            { "背面土ペン", new Pen(Color.SaddleBrown, 2) },
            { "上載荷重ペン", new Pen(Color.Black) },
            { "上載荷重矢印ペン", new Pen(Color.Black) },
            { "水位ペン", new Pen(Color.Blue, 2) },
            { "遮水シート線ペン", new Pen(Color.DarkGreen, 2) },
            { "水圧ポリゴン線", new Pen(Color.Blue) },
            { "水圧矢印", new Pen(Color.Blue) },
            { "流体力線", new Pen(Color.DarkCyan) },
            { "流体力矢印", new Pen(Color.DarkCyan) },
            { "土圧赤ペン", new Pen(Color.Red) },
            { "仮想擁壁", new Pen(Color.Red) },
            { "角度寸法線ペン", new Pen(Color.Black) },
            { "pvラインペン", new Pen(Color.Red) },
            { "作用位置線ペン", new Pen(Color.Black) },

            { "地面ブラシ", new SolidBrush(Color.FromArgb(205, 190, 150)) },
            { "かごブラシ", new SolidBrush(Color.LightGray) },
            { "寸法線ブラシ", new SolidBrush(Color.Black) },
            { "背面土ブラシ", new SolidBrush(Color.FromArgb(230, 210, 170)) },
            { "上載荷重ブラシ", new SolidBrush(Color.Black) },
            { "水位ブラシ", new SolidBrush(Color.FromArgb(90, 100, 160, 255)) },
            { "透明ブラシ", new SolidBrush(Color.Transparent) },
            { "pvブラシ", new SolidBrush(Color.Red) },

            { "寸法線フォント", new Font(FontFamily.GenericSansSerif, 8) },
            { "寸法線フォント2", new Font(FontFamily.GenericSansSerif, 8) },
            { "角度寸法線フォント", new Font(FontFamily.GenericSansSerif, 8) },
            { "pvフォント", new Font(FontFamily.GenericSansSerif, 9) },
            { "pvフォント2", new Font(FontFamily.GenericSansSerif, 6) },

            { "寸法線-補助線離れ", 2.0 },
            { "寸法線-補助線延長", 3.0 },
            { "寸法線-テキスト離れ", 2.0 },
            { "寸法線-下配置テキスト離れ", 2.0 },
            { "角度寸法線フォントサイズ", 7 },
        };

        public static T Get<T>(string name)
        {
            // An unknown name throws KeyNotFoundException from the dictionary indexer, and a wrong
            // T throws InvalidCastException. There is no fallback value.
            return (T)Table[name];
        }

        public static Pen GetPen(string name)
        {
            return Get<Pen>(name);
        }

        public static Brush GetBrush(string name)
        {
            // Works for every brush entry because SolidBrush derives from Brush. The cast is a
            // reference conversion, so the caller receives the shared instance itself.
            return Get<Brush>(name);
        }

        public static Font GetFont(string name)
        {
            return Get<Font>(name);
        }
    }
}
