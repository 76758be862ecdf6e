/*
 * Tests the cross-section drawing. Each test builds wall data from a FutonKagoCalculatorTests
 * helper, draws it with CadDrawCrossSection at scale 50 into a new Cr5gen, and then picks the
 * shapes collected in Shapes by layer, kind and text. The first test runs the calculator before
 * drawing. The second draws the data unchanged, as loaded.
 */
using System.Linq;
using Dorlevel.Applications.FutonKago.CadExport;
using Dorlevel.Applications.FutonKago.Calc;
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Cad;
using Xunit;

namespace FutonKago.Tests
{
    public class CadDrawCrossSectionTests
    {
        [Fact]
        public void Draw_RoadGravityWall_DrawsOutlineAndHeightDimension()
        {
            FutonKagoApplicationData data = FutonKagoCalculatorTests.Quadrangle(RetainingWallType.Gravity, ReferencesBookType.Dourodokou);
            new FutonKagoCalculator().Calc(data);
            Cr5gen gcr5 = new Cr5gen(50);

            new CadDrawCrossSection { m_scale = 50 }.Draw(data, gcr5, 0, 0, new short[7], 50);

            // The first line shape on layer 0 is taken as the outline. The expected points run
            // (0,0), (1,2), (2,2), (3,0) and back to (0,0), so the first point repeats at the end
            // to close the shape: a top 1 wide and a base 3 wide at height 2.
            Cr5Shape outline = gcr5.Shapes.First(s => s.Layer == 0 && s.Kind == Cr5ShapeKind.Line);
            Assert.Equal(new[] { 0.0, 1.0, 2.0, 3.0, 0.0 }, outline.Points.Select(p => p.X));
            Assert.Equal(new[] { 0.0, 2.0, 2.0, 0.0, 0.0 }, outline.Points.Select(p => p.Y));
            // The text "2000" is the outline's height of 2 multiplied by 1000.
            Assert.Contains(gcr5.Shapes, s => s.Layer == 3 && s.Text == "2000");
        }

        [Fact]
        public void Draw_BlockGravityWallAsLoaded_PutsLeaderInBottomRowOfTopNPlusNMinusOneBlocks()
        {
            // As a data file holds it, before the calculation fills RowN
            FutonKagoApplicationData data = FutonKagoCalculatorTests.FutonGravity();
            Cr5gen gcr5 = new Cr5gen(50);

            new CadDrawCrossSection { m_scale = 50 }.Draw(data, gcr5, 0, 0, new short[7], 50);

            // Single fails unless exactly one arrow shape was drawn. The leader's first point is
            // then compared to (2.75, 0.125) to six decimal places.
            Cr5Shape leader = gcr5.Shapes.Single(s => s.Kind == Cr5ShapeKind.Arrow);
            Assert.Equal(2.75, leader.Points[0].X, 6);
            Assert.Equal(0.125, leader.Points[0].Y, 6);
        }
    }
}
