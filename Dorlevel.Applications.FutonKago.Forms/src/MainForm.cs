/*
 * Builds the main window. It loads an input file, runs the calculation, shows input and result as
 * XML text on the right and draws the cross-section on the left. Loading goes through open, which
 * replaces _data and _result and then invalidates the picture box. Every paint rebuilds the figure
 * from those two objects at the current client size, so resizing or toggling the report item only
 * has to invalidate. The static LoadData, CreateFigure and ExportCad take their inputs as
 * arguments and do not read the form's fields. DXF export works from the input data alone.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Dorlevel.Applications.FutonKago.CadExport;
using Dorlevel.Applications.FutonKago.Calc;
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Applications.FutonKago.Files;
using Dorlevel.Applications.FutonKago.Forms.Drawers;
using Dorlevel.Cad;
using Dorlevel.Drawing;
using Dorlevel.Geometry;

namespace Dorlevel.Applications.FutonKago.Forms
{
    /// <summary>
    /// メイン画面：左に断面図、右に計算結果
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>図の左右の余白（画面）</summary>
        private const int FigureMargin = 20;
        /// <summary>図の上の寸法線の余白（画面）</summary>
        private const int FigureTopMargin = 110;
        /// <summary>図の下の地面と寸法線の余白（画面）</summary>
        private const int FigureBottomMargin = 90;

        /// <summary>CAD の縮尺（1/50）</summary>
        private const double CadScale = 50;
        /// <summary>CAD の線種：壁、地盤、水位、寸法、(未使用)、(未使用)、表題</summary>
        private static readonly short[] CadLineTypes = { 0, 0, 1, 0, 0, 0, 0 };

        private readonly SplitContainer _split = new SplitContainer { Dock = DockStyle.Fill };
        private readonly PictureBox _figure = new PictureBox { Dock = DockStyle.Fill, BackColor = Color.White };
        private readonly TextBox _results = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
        /// <summary>
        /// CheckOnClick makes this item a toggle for report mode. Its state is read again on each
        /// paint.
        /// </summary>
        private readonly ToolStripMenuItem _reportMenuItem = new ToolStripMenuItem("帳票") { CheckOnClick = true };

        /// <summary>
        /// Both fields are null until a file loads. The paint and export handlers test only _data.
        /// </summary>
        private FutonKagoApplicationData _data;
        private FutonKagoApplicationResultData _result;

        public MainForm(string path)
        {
            Text = "FutonKago";
            ClientSize = new Size(1200, 700);

            ToolStripMenuItem fileMenu = new ToolStripMenuItem("ファイル");
            fileMenu.DropDownItems.Add("開く…", null, (sender, e) => openFile());
            fileMenu.DropDownItems.Add("CAD出力…", null, (sender, e) => exportCad());
            fileMenu.DropDownItems.Add("終了", null, (sender, e) => Close());
            ToolStripMenuItem viewMenu = new ToolStripMenuItem("表示");
            viewMenu.DropDownItems.Add(_reportMenuItem);
            _reportMenuItem.CheckedChanged += (sender, e) => _figure.Invalidate();
            MenuStrip menu = new MenuStrip();
            menu.Items.AddRange(new ToolStripItem[] { fileMenu, viewMenu });

            _figure.Paint += figure_Paint;
            _figure.Resize += (sender, e) => _figure.Invalidate();
            _split.Panel1.Controls.Add(_figure);
            _split.Panel2.Controls.Add(_results);
            Controls.Add(_split);
            // The menu is added after the split container because WinForms docks the last-added
            // control first. That way the menu takes the top strip and the Fill container gets the
            // rest.
            Controls.Add(menu);
            MainMenuStrip = menu;

            if (path != null)
            {
                // A file given at startup is loaded before the form is shown. If reading it or
                // calculating fails, the exception leaves the constructor.
                open(path);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Set on load, once the docked container has taken the form's width. The figure gets
            // 3/5 of it, e.g. 720 of 1200 pixels.
            _split.SplitterDistance = _split.Width * 3 / 5;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Puts the caret at the start of the text with nothing selected.
            _results.Select(0, 0);
        }

        /// <summary>
        /// データファイル（XmlSerializer で書いた FutonKagoApplicationData）を読む
        /// </summary>
        public static FutonKagoApplicationData LoadData(string path)
        {
            using (StreamReader reader = new StreamReader(path))
            {
                // XML that does not fit the type makes Deserialize throw
                // InvalidOperationException. The using block closes the reader either way.
                return (FutonKagoApplicationData)new XmlSerializer(typeof(FutonKagoApplicationData)).Deserialize(reader);
            }
        }

        /// <summary>
        /// 計算結果の図のレイヤーを size の画面に収めて作る
        /// </summary>
        public static EnLayer CreateFigure(FutonKagoApplicationData data, FutonKagoApplicationResultData result, bool isForReport, Size size)
        {
            // The generator needs a file-state object, so a fresh one set to the Earth step is
            // built for each figure.
            ApplicationFileData fileData = new ApplicationFileData { CurrentInputFlowStep = InputFlowType.Earth };
            FigureGenerator generator = new FigureGenerator(
                new SharedObject<FutonKagoApplicationData>(data),
                new SharedObject<FutonKagoApplicationResultData>(result),
                new SharedObject<ApplicationFileData>(fileData),
                getInputFlowOrder, isForReport);
            generator.SetDimensionLineTextPosition(isForReport);

            // 図の範囲（m）と左右の寸法線の幅（画面）から縮尺を決める
            SizeD area = generator.GetDrawingLocalAreaSize();
            // left is zero or negative. When water pressure is drawn, its leftmost x can lie left
            // of the section origin, which widens the span to area.Width - left.
            double left = data.ConsidersWaterPressure ? Math.Min(0, generator.GetWaterPressureDrawingLeft()) : 0;
            double leftWidth = generator.GetLeftDimensionLineWidth() + FigureMargin;
            double rightWidth = generator.GetRightDimensionLineWidth() + FigureMargin;
            // The scale, in pixels per metre, is the smaller of the horizontal and vertical fits,
            // so the whole section fits without distortion. Example: a 700 × 600 client, 40 px of
            // dimension lines on each side plus the 20 px margins, an area of 5 m × 4 m and left =
            // 0. Horizontal gives (700 - 60 - 60) / 5 = 116, vertical gives (600 - 110 - 90) / 4 =
            // 100, so the scale is 100.
            double scale = Math.Min(
                (size.Width - leftWidth - rightWidth) / (area.Width - left),
                (size.Height - FigureTopMargin - FigureBottomMargin) / area.Height);
            generator.ScreenScale = scale;
            generator.PaperScreen = 1;
            // The origin is where the section's (0, 0) falls on screen. It is shifted right by the
            // left dimension width and by any negative left, and sits the bottom margin above the
            // lower edge.
            EnLayer layer = new EnLayer
            {
                ScreenScale = scale,
                Origin = new PointF((float)(leftWidth - left * scale), size.Height - FigureBottomMargin),
            };

            if (isForReport)
            {
                generator.AddGroundForReport(layer, true);
            }
            else
            {
                generator.AddGroundLayer(layer);
            }
            generator.AddBackSoilLayer(layer);
            generator.AddWaterLayer(layer);
            // Only Futon draws the stacked kago placement. Every other method value takes the
            // single-quadrangle branch.
            if (data.KagoMethod == KagoMethodType.Futon)
            {
                generator.AddKagoLayoutLayer(layer);
                generator.AddKagoLayoutDimensionLineLayer(layer, isForReport);
            }
            else
            {
                generator.AddWallQuadrangleLayer(layer);
                generator.AddWallQuadrangleDimensionLineLayer(layer, isForReport);
            }
            generator.AddWaterDimensionLayer(layer, isForReport);
            if (data.ConsidersEarthPressure)
            {
                generator.AddQLayer(layer);
                generator.AddBackSoilDimensionLineLayer(layer, isForReport);
                generator.AddEarthPressure(layer);
                generator.AddEarthPressureDimensionLineLayer(layer);
                // Row 0 is skipped. For each upper row, the trial wedge with the largest P is
                // marked by its index in the list. An empty list makes MaxDoatsu return null, and
                // IndexOf then gives -1.
                for (int row = 1; row < result.EachRow.Count; row++)
                {
                    TotalKusabiDoatsu doatsu = result.EachRow[row].Doatsu;
                    generator.AddEarthPressureAtRow(layer, row, doatsu.list.IndexOf(doatsu.MaxDoatsu()));
                }
            }
            if (data.ConsidersWaterPressure)
            {
                generator.AddWaterPressureLayer(layer);
                generator.AddWaterPressureDimensionLineLayer(layer);
            }
            if (data.ConsidersFruid)
            {
                generator.AddFluidLayer(layer);
                generator.AddFluidDimensionLineLayer(layer);
            }
            return layer;
        }

        /// <summary>
        /// CAD の断面図を DXF に書き出す
        /// </summary>
        public static void ExportCad(FutonKagoApplicationData data, string path)
        {
            Cr5gen gcr5 = new Cr5gen(CadScale);
            // The section is placed with its origin at (0, 0), at the 1/50 scale, using the line
            // types in CadLineTypes.
            new CadDrawCrossSection { m_scale = CadScale }.Draw(data, gcr5, 0, 0, CadLineTypes, CadScale);
            gcr5.Save(path);
        }

        /// <summary>
        /// 入力の手順の順番（InputFlowType の並び）
        /// </summary>
        private static Dictionary<InputFlowType, int> getInputFlowOrder()
        {
            // Maps each InputFlowType value to its position in the order Enum.GetValues returns,
            // which is sorted by value. With the single member Earth, the map is Earth → 0.
            return Enum.GetValues(typeof(InputFlowType)).Cast<InputFlowType>()
                .Select((step, order) => new { step, order })
                .ToDictionary(item => item.step, item => item.order);
        }

        private static string toXml(object value)
        {
            using (StringWriter writer = new StringWriter())
            {
                // Serializing by the runtime type lets one helper print both the input and the
                // result objects.
                new XmlSerializer(value.GetType()).Serialize(writer, value);
                return writer.ToString();
            }
        }

        private void open(string path)
        {
            _data = LoadData(path);
            // The result is recalculated from the input on every open rather than read from the
            // file.
            _result = new FutonKagoCalculator().Calc(_data);
            // The two XML texts are separated by a blank line.
            _results.Text = toXml(_data) + Environment.NewLine + Environment.NewLine + toXml(_result);
            Text = "FutonKago - " + Path.GetFileName(path);
            _figure.Invalidate();
        }

        private void openFile()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "データファイル (*.xml)|*.xml" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    open(dialog.FileName);
                }
            }
        }

        private void exportCad()
        {
            // Does nothing until a file has been loaded.
            if (_data == null)
            {
                return;
            }
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "DXF (*.dxf)|*.dxf", DefaultExt = "dxf" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    ExportCad(_data, dialog.FileName);
                }
            }
        }

        private void figure_Paint(object sender, PaintEventArgs e)
        {
            if (_data == null)
            {
                return;
            }
            // Antialiasing is set on the control's Graphics before the layer draws into it.
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            // The figure is rebuilt on every paint, so its scale always follows the current client
            // size and report setting.
            CreateFigure(_data, _result, _reportMenuItem.Checked, _figure.ClientSize).Draw(e.Graphics);
        }
    }
}
