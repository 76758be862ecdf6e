/*
 * Holds one retaining wall's inputs as a flat set of public read-write properties, which
 * XmlSerializer reads and writes. Choices are enums, and optional checks are switched on by the
 * Considers and Calculates flags. Dimensions, unit weights, safety factors and the strings for CAD
 * leaders are plain values. The drawing code reads it directly: KagoMethod selects quadrangle or
 * stacked drawing, RowN gives the kago count of each row and H the row height.
 */
using System;

namespace Dorlevel.Applications.FutonKago.Data
{
    /// <summary>
    /// 一つの擁壁の入力値（計算で求めた値も書き込まれる）
    /// </summary>
    [Serializable]
    public class FutonKagoApplicationData
    {
        /// <summary>
        /// KagoMethod decides which result polygons the drawing code reads: KagoPolygons for
        /// Quadrangle, KagoPlacementPolygons for Futon.
        /// </summary>
        public KagoMethodType KagoMethod { get; set; }
        public RetainingWallType RetainingWall { get; set; }
        public DeltaType DeltaMethod { get; set; }
        public BuoyancyType BuoyancyMethod { get; set; }
        public ReferencesBookType ReferenceBook { get; set; }
        /// <summary>
        /// The three evaluation properties reuse ReferencesBookType, so each check can name its own
        /// book, independent of ReferenceBook.
        /// </summary>
        public ReferencesBookType CompressiveEvaluateMethod { get; set; }
        public ReferencesBookType OverturningEvaluateMethod { get; set; }
        public ReferencesBookType BearingCapacityEvaluateMethod { get; set; }

        /// <summary>段数</summary>
        public int N { get; set; }
        /// <summary>天端のかご数</summary>
        public int TopN { get; set; }
        /// <summary>各段のかご数（0 が最下段）</summary>
        public int[] RowN { get; set; }

        /// <summary>
        /// The flags are independent booleans. The form draws earth-pressure, water-pressure and
        /// fluid layers only when ConsidersEarthPressure, ConsidersWaterPressure and ConsidersFruid
        /// are set.
        /// </summary>
        public bool ConsidersFrontWater { get; set; }
        public bool ConsidersBackWater { get; set; }
        public bool ConsidersWaterShield { get; set; }
        public bool ConsidersEarthPressure { get; set; }
        public bool ConsidersWaterPressure { get; set; }
        public bool ConsidersWaterPressureVerticalForce { get; set; }
        public bool ConsidersFruid { get; set; }
        public bool ConsidersL2 { get; set; }
        public bool CalculatesTractive { get; set; }

        public double B { get; set; }
        /// <summary>
        /// The drawing code treats H as the uniform height of every kago row (row = y / H) and H1
        /// as the height of the quadrangle block.
        /// </summary>
        public double H { get; set; }
        public double L { get; set; }
        public double B1 { get; set; }
        public double B2 { get; set; }
        public double H1 { get; set; }
        public double N1 { get; set; }
        public double H0 { get; set; }
        public double N2 { get; set; }
        public double Bt { get; set; }
        public double L1 { get; set; }
        public double L2 { get; set; }
        public double Q { get; set; }
        public double H2 { get; set; }
        public double Hd { get; set; }
        public double Df { get; set; }
        public double Phi { get; set; }
        public double Delta { get; set; }
        public double KusabiPitch { get; set; }
        public double GammaC { get; set; }
        public double GammaS { get; set; }
        public double GammaCW { get; set; }
        public double GammaSW { get; set; }
        public double GammaW { get; set; }
        public double Rho { get; set; }
        public double Cd { get; set; }
        public double Vd1 { get; set; }
        public double Vd2 { get; set; }
        public double Po { get; set; }
        public double CompressiveSafetyFactor { get; set; }
        public double OverturningSafetyFactor { get; set; }
        public double SlidingSafetyFactor { get; set; }
        public double BearingSafetyFactor { get; set; }
        public double My1 { get; set; }
        public double My2 { get; set; }
        public double My3 { get; set; }
        public double C { get; set; }
        public double Ct { get; set; }
        public double KapaD { get; set; }
        public double KapaL { get; set; }
        public double SmallQa { get; set; }
        public double LargeQa { get; set; }
        /// <summary>
        /// XmlSerializer uses these property names, including the lowercase ones here and the
        /// strings below, as element names. Renaming a property therefore leaves its value at the
        /// default when an existing file is read.
        /// </summary>
        public double s { get; set; }
        public double g { get; set; }
        public double TauD { get; set; }
        public double Dm { get; set; }
        public double m3PerKago { get; set; }
        public double SheetExtendedLength { get; set; }

        /// <summary>かごの種類（CAD の引出線の文字）</summary>
        public string kagoTypeName { get; set; }
        /// <summary>
        /// Strings default to null, and XmlSerializer leaves null strings out of its output.
        /// </summary>
        public string kagoStandardName { get; set; }
        public string kagoNumber { get; set; }
        public string kagoContentsNumber { get; set; }
        public string kagoContentsNotes { get; set; }
        public string sheetNumber { get; set; }
        public string sheetNotes { get; set; }
    }
}
