/*
 * Builds the drawing layer for calculated walls through MainForm.CreateFigure and checks what it
 * holds: basket polygons, dimension texts, the wedge outline and the report ground. Each test
 * first runs FutonKagoCalculator.Calc on fixture data from FutonKagoCalculatorTests, because the
 * figure takes both the input and the result. The third test builds a FigureGenerator directly, to
 * check that the quadrangle layer rejects futon input.
 */
using System;
using System.Drawing;
using System.Linq;
using Dorlevel.Applications.FutonKago.Calc;
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Applications.FutonKago.Files;
using Dorlevel.Applications.FutonKago.Forms;
using Dorlevel.Applications.FutonKago.Forms.Drawers;
using Dorlevel.Drawing;
using Dorlevel.Drawing.Entities;
using Xunit;

namespace FutonKago.Tests
{
    public class FigureGeneratorTests
    {
        [Fact]
        public void CreateFigure_FutonWallWithEarthAndWater_DrawsBlocksHeightAndWedge()
        {
            // Three tiers with backfill. Df 0.2 plus Hd 0.5 puts the water line at 0.7, inside the
            // middle tier.
            FutonKagoApplicationData data = FutonKagoCalculatorTests.FutonGravity();
            data.ConsidersFrontWater = true;
            data.ConsidersWaterPressure = true;
            data.ConsidersWaterPressureVerticalForce = true;
            data.ConsidersFruid = true;
            data.Df = 0.2;
            data.Hd = 0.5;
            data.Rho = 1;
            data.Cd = 1;
            data.Vd1 = 2;
            FutonKagoApplicationResultData result = new FutonKagoCalculator().Calc(data);

            // The false argument gives the screen figure; the report test below passes true.
            EnLayer layer = MainForm.CreateFigure(data, result, false, new Size(800, 600));
            using (Bitmap bitmap = new Bitmap(800, 600))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // Drawing into an 800 × 600 bitmap shows that every entity renders without
                // throwing. No pixel is asserted.
                layer.Draw(g);
            }

            Brush kagoBrush = DrawTools2.GetBrush("かごブラシ");
            // Rows 3, 2 and 1 give 3 + 2 + 1 = 6 basket polygons. Brushes are compared by
            // reference, so GetBrush has to return the same instance for a name each time.
            Assert.Equal(6, layer.Entities.OfType<EnPolygon>().Count(p => p.Brush == kagoBrush));
            // Three 0.5 m tiers total 1.5 m, which is labelled in millimetres as 1500.
            Assert.Contains(layer.Entities.OfType<EnVerticalDimensionLine>(), d => d.Text == "1500");
            // くさびは最下段の背面の足 (3, 0) から背面の頂 (2, 1.5) へ
            Assert.Contains(layer.Entities.OfType<EnPolygon>(), p => p.Pen == DrawTools2.GetPen("仮想擁壁")
                && p.Points[0].X == 3.0 && p.Points[0].Y == 0.0 && p.Points[1].X == 2.0 && p.Points[1].Y == 1.5);
        }

        [Fact]
        public void CreateFigure_QuadrangleWallForReport_LabelsDimensionsAndDrawsReportGround()
        {
            FutonKagoApplicationData data = FutonKagoCalculatorTests.Quadrangle(RetainingWallType.Leaning, ReferencesBookType.Dourodokou);
            data.ConsidersEarthPressure = true;
            data.Phi = 30;
            data.KusabiPitch = 1;
            data.GammaS = 18;
            data.Bt = 1.0;
            FutonKagoApplicationResultData result = new FutonKagoCalculator().Calc(data);

            EnLayer layer = MainForm.CreateFigure(data, result, true, new Size(800, 600));

            // H1 2.0 m and Bt 1.0 m are labelled in millimetres, with their names as prefixes.
            Assert.Contains(layer.Entities.OfType<EnVerticalDimensionLine>(), d => d.Text == "H1=2000");
            Assert.Contains(layer.Entities.OfType<EnHorizontalDimensionLine>(), d => d.Text == "Bt=1000");
            // 帳票の地面は画面で 100 の深さ
            EnPolygon ground = layer.Entities.OfType<EnPolygon>().First(p => p.Brush == DrawTools2.GetBrush("地面ブラシ"));
            // Dividing 100 screen units by ScreenScale gives the depth in drawing units. The third
            // ground point is expected at minus that depth, compared to 9 decimals.
            Assert.Equal(-100 / layer.ScreenScale, ground.Points[2].Y, 9);
        }

        [Fact]
        public void AddWallQuadrangleLayer_OnFutonWall_Throws()
        {
            FutonKagoApplicationData data = FutonKagoCalculatorTests.FutonGravity();
            FutonKagoApplicationResultData result = new FutonKagoCalculator().Calc(data);
            // Built directly rather than through MainForm, so that the layer method can be called
            // on its own. The last two arguments are passed as null and false.
            FigureGenerator generator = new FigureGenerator(
                new SharedObject<FutonKagoApplicationData>(data),
                new SharedObject<FutonKagoApplicationResultData>(result),
                new SharedObject<ApplicationFileData>(new ApplicationFileData()),
                null, false);

            // The quadrangle layer is expected to reject a futon data set with ArgumentException
            // instead of drawing.
            Assert.Throws<ArgumentException>(() => generator.AddWallQuadrangleLayer(new EnLayer()));
        }
    }
}
