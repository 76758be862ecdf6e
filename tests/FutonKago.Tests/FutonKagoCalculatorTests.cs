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

        [Fact]
        public void Calc_FutonGravityWithEarthPressure_GivesSectionWeightsAndWedge()
        {
            FutonKagoApplicationData data = FutonGravity();

            FutonKagoApplicationResultData result = new FutonKagoCalculator().Calc(data);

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
    }
}
