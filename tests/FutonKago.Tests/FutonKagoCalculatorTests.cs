/*
 * Runs FutonKagoCalculator on small walls whose figures can be checked by hand, and compares the
 * results with worked numbers. The areas covered are section weights, the trial earth-pressure
 * wedge, self weight split at the water line, water pressure and fluid force, overturning,
 * sliding, bearing, compressive and tractive checks, and the material table. Each call to one of
 * the three fixture builders returns a new data object, so a test may change its copy freely;
 * FigureGeneratorTests reuses them. Calc writes derived input such as RowN, B2 and Delta back onto
 * the data object, so tests read those from data after the call.
 */
using System.Linq;
using Dorlevel.Applications.FutonKago.Calc;
using Dorlevel.Applications.FutonKago.Data;
using Xunit;

namespace FutonKago.Tests
{
    public class FutonKagoCalculatorTests
    {
        /// <summary>
        /// 三段の重力式布団かご（H 0.5、B 1.0、天端1個）、背面土あり、水なし
        /// </summary>
        internal static FutonKagoApplicationData FutonGravity()
        {
            // RowN is left unset; Calc derives 3, 2, 1 from N 3 and TopN 1. One book is set for
            // all three checks, so a test can switch a single check, as the Rubblenet test does
            // for overturning.
            return new FutonKagoApplicationData
            {
                KagoMethod = KagoMethodType.Futon,
                RetainingWall = RetainingWallType.Gravity,
                DeltaMethod = DeltaType.TwoThirdsPhi,
                BuoyancyMethod = BuoyancyType.Minus9,
                ReferenceBook = ReferencesBookType.Donou,
                CompressiveEvaluateMethod = ReferencesBookType.Donou,
                OverturningEvaluateMethod = ReferencesBookType.Donou,
                BearingCapacityEvaluateMethod = ReferencesBookType.Donou,
                N = 3,
                TopN = 1,
                H = 0.5,
                B = 1.0,
                L = 2.0,
                ConsidersEarthPressure = true,
                Phi = 30,
                KusabiPitch = 1,
                GammaC = 18,
                GammaS = 18,
                GammaW = 9.8,
                Po = 100,
                LargeQa = 300,
                My1 = 0.7,
                My2 = 0.6,
                My3 = 0.6,
            };
        }

        /// <summary>
        /// 高さ 2.0、勾配 1:0.5、天端幅 1.0 の布かご、水と背面土なし
        /// </summary>
        internal static FutonKagoApplicationData Quadrangle(RetainingWallType wall, ReferencesBookType book)
        {
            // No backfill and no water, so only self weight acts. The book argument goes to all
            // three evaluation methods, while DeltaMethod and BuoyancyMethod keep their defaults
            // unless a test sets them.
            return new FutonKagoApplicationData
            {
                KagoMethod = KagoMethodType.Quadrangle,
                RetainingWall = wall,
                CompressiveEvaluateMethod = book,
                OverturningEvaluateMethod = book,
                BearingCapacityEvaluateMethod = book,
                H1 = 2.0,
                N1 = 0.5,
                B1 = 1.0,
                GammaC = 18,
                KapaD = 0.6,
                KapaL = 0.6,
            };
        }

        /// <summary>
        /// もたれ式の布団かご（H 0.5、B 1.0、勾配 1:0.5）、水と背面土なし
        /// </summary>
        internal static FutonKagoApplicationData FutonLeaning(params int[] rowN)
        {
            // Builds on FutonGravity, so the Donou books, unit weights and friction values are
            // kept. rowN replaces the derived tier counts, bottom tier first.
            FutonKagoApplicationData data = FutonGravity();
            data.RetainingWall = RetainingWallType.Leaning;
            data.RowN = rowN;
            data.N1 = 0.5;
            data.ConsidersEarthPressure = false;
            return data;
        }

        [Fact]
        public void Calc_FutonGravityWithEarthPressure_GivesSectionWeightsAndWedge()
        {
            FutonKagoApplicationData data = FutonGravity();

            FutonKagoApplicationResultData result = new FutonKagoCalculator().Calc(data);

            // Blocks per tier count from the bottom, stepping down by one from N 3 to TopN 1. With
            // B 1.0, the base B2 is three blocks wide.
            Assert.Equal(new[] { 3, 2, 1 }, data.RowN);
            Assert.Equal(1.0, data.N1);
            Assert.Equal(1.0, data.B1);
            Assert.Equal(3.0, data.B2);
            // 1.5、1.0、0.5 m² × 18 kN/m³ を上から積み上げる
            Assert.Equal(54.0, result.EachRow[0].KagoWeight.OnWaterForce);
            Assert.Equal(27.0, result.EachRow[1].KagoWeight.OnWaterForce);
            Assert.Equal(9.0, result.EachRow[2].KagoWeight.OnWaterForce);
            // α = 33.690°、δ = 20°：ω = 66° で W = 22.518、P = 13.893
            KusabiDoatsu max = result.EachRow[0].Doatsu.MaxDoatsu();
            Assert.Equal(66.0, max.Omega);
            Assert.Equal(13.893, max.P);
        }

        [Fact]
        public void SetInputValue_DerivesQuadrangleBaseDeltaAndSubmergedWeights()
        {
            FutonKagoCalculator calculator = new FutonKagoCalculator();
            FutonKagoApplicationData gravity = Quadrangle(RetainingWallType.Gravity, ReferencesBookType.Dourodokou);
            gravity.DeltaMethod = DeltaType.TwoThirdsPhi;
            gravity.Phi = 35;
            gravity.BuoyancyMethod = BuoyancyType.Minus9;
            gravity.GammaS = 8;
            FutonKagoApplicationData leaning = Quadrangle(RetainingWallType.Leaning, ReferencesBookType.Dourodokou);

            // SetInputValue derives the input fields without running the checks, so a gravity and
            // a leaning section can be compared side by side.
            calculator.SetInputValue(gravity);
            calculator.SetInputValue(leaning);

            // A gravity base of 3.0 matches B1 widened by the 1:0.5 batter on both faces over H1
            // 2.0 (1.0 + 2 × 0.5 × 2.0). The leaning base keeps the top width 1.0.
            Assert.Equal(3.0, gravity.B2);
            Assert.Equal(1.0, leaning.B2);
            // 2/3 × 35 = 23.33…, expected as 23.3. Minus9 gives γc 18 − 9 = 9.0; γs 8 − 9 would be
            // negative but is expected as 0.0.
            Assert.Equal(23.3, gravity.Delta);
            Assert.Equal(9.0, gravity.GammaCW);
            Assert.Equal(0.0, gravity.GammaSW);
        }

        [Fact]
        public void Calc_LeaningFutonTopTier_BackFootLiesOnTheLowerTiersBackFace()
        {
            // Two tiers of two blocks, leaning at 1:0.5, so α −26.565° equals −atan(0.5).
            FutonKagoApplicationData data = FutonLeaning(2, 2);

            FutonKagoApplicationResultData result = new FutonKagoCalculator().Calc(data);

            // The upper tier's back foot is expected at the same x, 2.0, as the lower tier's.
            Assert.Equal(2.0, result.EachRow[0].BottomRetainingWallBackPoints.X);
            Assert.Equal(-26.565, result.EachRow[1].Alpha);
            Assert.Equal(2.0, result.EachRow[1].BottomRetainingWallBackPoints.X);
        }

        [Fact]
        public void Calc_SelfWeight_IsSplitAtTheFrontWaterLine()
        {
            FutonKagoApplicationData futon = FutonGravity();
            // Backfill is off, so only self weight and buoyancy shape the split.
            futon.ConsidersEarthPressure = false;
            futon.ConsidersFrontWater = true;
            futon.Df = 0.2;
            futon.Hd = 0.5;
            FutonKagoApplicationData quadrangle = Quadrangle(RetainingWallType.Gravity, ReferencesBookType.Dourodokou);
            quadrangle.ConsidersFrontWater = true;
            quadrangle.Df = 0.4;
            quadrangle.Hd = 0.6;
            quadrangle.BuoyancyMethod = BuoyancyType.Minus9;

            FutonKagoApplicationResultData futonResult = new FutonKagoCalculator().Calc(futon);
            FutonKagoApplicationResultData quadrangleResult = new FutonKagoCalculator().Calc(quadrangle);

            // 水位 0.7：一段目は水中 1.5 m²、二段目は水中 0.2 × 2 と水上 0.3 × 2
            KagoWeight bottom = futonResult.EachRow[0].SubTotalKagoWeight[0];
            KagoWeight middle = futonResult.EachRow[1].SubTotalKagoWeight[0];
            // Below water the unit weight is 18 − 9 = 9 (Minus9), above it 18. That gives 1.5 × 9
            // = 13.5, 0.4 × 9 = 3.6 and 0.6 × 18 = 10.8.
            Assert.Equal(13.5, bottom.InWaterForce);
            Assert.Equal(0.0, bottom.OnWaterForce);
            Assert.Equal(3.6, middle.InWaterForce);
            Assert.Equal(10.8, middle.OnWaterForce);
            // 水位 1.0 の台形：水中 (3 + 2) / 2 = 2.5 m²、水上 (2 + 1) / 2 = 1.5 m²
            Assert.Equal(22.5, quadrangleResult.EachRow[0].KagoWeight.InWaterForce);
            Assert.Equal(27.0, quadrangleResult.EachRow[0].KagoWeight.OnWaterForce);
        }

        [Theory]
        [InlineData(0.5, false, 0, 2.0)]
        [InlineData(0.5, true, 1.0, 0.5)]
        [InlineData(2.5, false, 0, 0.0)]
        public void Calc_WedgeSurchargeWidth_IsCutBySlipLineAndL2(double l1, bool considersL2, double l2, double bq)
        {
            FutonKagoApplicationData data = FutonGravity();
            // Q 10 is a surcharge; each case checks the loaded width Bq on the 45° trial wedge.
            data.Q = 10;
            data.L1 = l1;
            data.ConsidersL2 = considersL2;
            data.L2 = l2;

            FutonKagoApplicationResultData result = new FutonKagoCalculator().Calc(data);

            // ω = 45°：すべり線は背面の足 (3, 0) から天端 1.5 の高さで x = 4.5 に届く。荷重は x = 2 + L1 から
            KusabiDoatsu trial = result.EachRow[0].Doatsu.list.Single(d => d.Omega == 45);
            // L1 0.5 starts the load at 2.5, giving 4.5 − 2.5 = 2.0. With L2 1.0, the expected 0.5
            // equals (2 + L2) − (2 + L1). L1 2.5 starts the load at 4.5, on the slip line, which
            // leaves 0.
            Assert.Equal(bq, trial.Bq);
        }

        [Fact]
        public void Calc_WaterPressureAndFluidForce_FrontActsForwardAndBackActsBackward()
        {
            FutonKagoApplicationData futon = FutonGravity();
            futon.ConsidersEarthPressure = false;
            futon.ConsidersFrontWater = true;
            futon.ConsidersWaterPressure = true;
            futon.ConsidersFruid = true;
            futon.Hd = 1.0;
            futon.GammaW = 10;
            futon.Rho = 1;
            futon.Cd = 1;
            futon.Vd1 = 2;
            futon.Vd2 = 2;
            FutonKagoApplicationData leaning = Quadrangle(RetainingWallType.Leaning, ReferencesBookType.Dourodokou);
            leaning.ConsidersFrontWater = true;
            leaning.ConsidersWaterPressure = true;
            leaning.ConsidersWaterPressureVerticalForce = true;
            leaning.Hd = 1.0;
            leaning.GammaW = 10;

            FutonKagoApplicationResultData futonResult = new FutonKagoCalculator().Calc(futon);
            FutonKagoApplicationResultData leaningResult = new FutonKagoCalculator().Calc(leaning);

            // 水深 1.0：1.0² / 2 × 10 = 5、流体力 0.5 × 1.0 × 2² = 2
            WaterPressureType water = futonResult.EachRow[0].WaterPressure;
            // Front forces are negative and back forces positive, so equal water on both faces
            // cancels horizontally. The fluid force 0.5 × ρ 1 × Cd 1 × Vd² follows the same sign
            // rule.
            Assert.Equal(-5.0, water.FrontHorizontalForce);
            Assert.Equal(5.0, water.BackHorizontalForce);
            Assert.Equal(-2.0, futonResult.EachRow[0].Fluid.FrontForce);
            Assert.Equal(2.0, futonResult.EachRow[0].Fluid.BackForce);
            // もたれ式の背面の鉛直水圧は上向き：0.5 × tan(-26.565°) × 1.0² × 10
            Assert.Equal(2.5, leaningResult.EachRow[0].WaterPressure.FrontVerticalForce);
            Assert.Equal(-2.5, leaningResult.EachRow[0].WaterPressure.BackVerticalForce);
        }

        [Fact]
        public void Calc_OverturningDourodokou_MiddleThirdForGravityAndDBeyondHalfForLeaning()
        {
            FutonKagoApplicationResultData gravity = new FutonKagoCalculator().Calc(Quadrangle(RetainingWallType.Gravity, ReferencesBookType.Dourodokou));
            FutonKagoApplicationResultData leaning = new FutonKagoCalculator().Calc(Quadrangle(RetainingWallType.Leaning, ReferencesBookType.Dourodokou));

            // 重力式：B 3.0、合力は中央（E = 0）、許容は B / 6
            Assert.Equal(0.0, gravity.EachRow[0].Overturning.DorE);
            Assert.Equal(0.5, gravity.EachRow[0].Overturning.ToleranceDorE);
            Assert.True(gravity.EachRow[0].Overturning.Safe);
            // もたれ式：B 1.0、重心は 0.5 + 2.0 / 2 × 0.5 = 1.0 で D = 1.0 > B / 2
            Assert.Equal(1.0, leaning.EachRow[0].Overturning.DorE);
            Assert.Equal(0.5, leaning.EachRow[0].Overturning.ToleranceDorE);
            Assert.True(leaning.EachRow[0].Overturning.Safe);
        }

        [Fact]
        public void Calc_OverturningRubblenet_ComparesSignedEWithOneThirdOfTheTier()
        {
            FutonKagoApplicationData data = FutonLeaning(2, 2);
            data.OverturningEvaluateMethod = ReferencesBookType.Rubblenet;

            FutonKagoApplicationResultData result = new FutonKagoCalculator().Calc(data);

            // 各段 18 kN、腕 1.125 と 1.375：D = 45 / 36 = 1.25、E = 1.0 - 1.25
            Assert.Equal(-0.25, result.EachRow[0].Overturning.DorE);
            Assert.Equal(2.0 / 3.0, result.EachRow[0].Overturning.ToleranceDorE);
            Assert.True(result.EachRow[0].Overturning.Safe);
        }

        [Fact]
        public void Calc_SlidingFriction_DependsOnTheTierBelow()
        {
            FutonKagoApplicationData data = FutonLeaning(3, 2, 2);
            // Ct 5 is expected at the bottom tier and C 2 at the tiers above it.
            data.Ct = 5;
            data.C = 2;

            FutonKagoApplicationResultData result = new FutonKagoCalculator().Calc(data);

            // The bottom tier is expected to use μ 0.6; the middle tier, over the wider
            // three-block tier, uses 0.7.
            Assert.Equal(0.6, result.EachRow[0].Sliding.My);
            Assert.Equal(5.0, result.EachRow[0].Sliding.C);
            Assert.Equal(0.7, result.EachRow[1].Sliding.My);
            // 下の段と同じ幅：(1.75 × 0.7 + 0.25 × 0.6) / 2.0
            Assert.Equal(1.75, result.EachRow[2].Sliding.L1);
            Assert.Equal(0.25, result.EachRow[2].Sliding.L2);
            Assert.Equal(0.688, result.EachRow[2].Sliding.My);
            Assert.Equal(2.0, result.EachRow[2].Sliding.C);
        }

        [Fact]
        public void Calc_Bearing_TrapezoidInsideMiddleThirdAndOtherwiseByBook()
        {
            FutonKagoApplicationResultData jakagoGravity = new FutonKagoCalculator().Calc(Quadrangle(RetainingWallType.Gravity, ReferencesBookType.Jakago));
            FutonKagoApplicationResultData jakagoLeaning = new FutonKagoCalculator().Calc(Quadrangle(RetainingWallType.Leaning, ReferencesBookType.Jakago));
            FutonKagoApplicationResultData roadLeaning = new FutonKagoCalculator().Calc(Quadrangle(RetainingWallType.Leaning, ReferencesBookType.Dourodokou));

            // 重力式：V 72、B 3.0、E 0
            Assert.Equal(24.0, jakagoGravity.Bearing.QMax);
            // もたれ式：V 36、B 1.0、E = -0.5 は中央三分の一の外で 2V / B
            Assert.Equal(72.0, jakagoLeaning.Bearing.QMax);
            // D 1.0 > κD × B：L = 2 / cos 26.565°、Qt = 14.4 / 1.968、Qv = 36 - Qt sin 26.565°
            Assert.Equal(7.318, roadLeaning.Bearing.Qt);
            Assert.Equal(32.727, roadLeaning.Bearing.Qv);
            Assert.Equal(52.364, roadLeaning.Bearing.QMax);
        }

        [Fact]
        public void Calc_CompressiveOfOneTierDonouWall_IsInfinite()
        {
            FutonKagoApplicationData data = FutonGravity();
            // With a single tier, nothing rests on the bottom tier.
            data.N = 1;

            FutonKagoApplicationResultData result = new FutonKagoCalculator().Calc(data);

            // With Pm 0, Fs is expected as positive infinity, and the check still passes.
            Assert.Equal(0.0, result.Compressive.Pm);
            Assert.Equal(double.PositiveInfinity, result.Compressive.Fs);
            Assert.True(result.Compressive.Safe);
        }

        [Fact]
        public void Calc_Tractive_LeavesDm2EmptyWithBackfillAndBackWater()
        {
            FutonKagoApplicationData withEarth = FutonGravity();
            FutonKagoApplicationData withoutEarth = FutonGravity();
            withoutEarth.ConsidersEarthPressure = false;
            foreach (FutonKagoApplicationData data in new[] { withEarth, withoutEarth })
            {
                // Both data sets get the same tractive input, so only the backfill differs between
                // the two results.
                data.CalculatesTractive = true;
                data.Hd = 1.0;
                data.Dm = 0.4;
                data.Vd1 = 3;
                data.Vd2 = 2;
                data.TauD = 0.05;
                data.s = 1.65;
                data.g = 9.8;
            }

            FutonKagoApplicationResultData earth = new FutonKagoCalculator().Calc(withEarth);
            FutonKagoApplicationResultData noEarth = new FutonKagoCalculator().Calc(withoutEarth);

            // h / 2.5Dm = 1 なので L = 6：Dm1 = 3² / (36 × 0.05 × 1.65 × 9.8)、Dm2 は 2² で
            Assert.Equal(0.31, earth.Tractive.Dm1);
            Assert.Null(earth.Tractive.Dm2);
            Assert.True(earth.Tractive.Safe);
            Assert.Equal(0.138, noEarth.Tractive.Dm2);
        }

        [Fact]
        public void Calc_MaterialTable_NamesTheBasketAndCountsPerTenMetres()
        {
            FutonKagoApplicationData data = FutonGravity();

            new FutonKagoCalculator().Calc(data);

            // H, B and L in metres are named in millimetres: 0.5, 1.0 and 2.0 become 500, 1000 and
            // 2000.
            Assert.Equal("H500×B1000×L2000", data.kagoStandardName);
            // 6 個 × 10 m / L 2.0
            Assert.Equal("30", data.kagoNumber);
            Assert.Equal("30", data.kagoContentsNumber);
        }
    }
}
