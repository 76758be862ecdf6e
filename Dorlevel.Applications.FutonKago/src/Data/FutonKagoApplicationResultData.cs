/*
 * Holds the calculation output: one RowCalculationData per row, the kago section polygons, and the
 * whole-wall compressive, bearing and tractive checks. Each row carries its self-weight split
 * below and above water, the back points of the wall, the trial wedges of earth pressure, water
 * and fluid forces, summed loads and the overturning and sliding checks. The form prints the whole
 * object as XML, and the drawing code reads the polygons, EachRow[0] and each row's Doatsu. Nested
 * objects exist from the start only where an initializer is shown; the rest stay null until set.
 */
using System;
using System.Collections.Generic;
using Dorlevel.Geometry;

namespace Dorlevel.Applications.FutonKago.Data
{
    /// <summary>
    /// 計算結果
    /// </summary>
    [Serializable]
    public class FutonKagoApplicationResultData
    {
        /// <summary>段ごとの結果（0 が最下段）</summary>
        public List<RowCalculationData> EachRow { get; set; } = new List<RowCalculationData>();
        /// <summary>布かごの断面（Quadrangle のとき）</summary>
        public List<Polygon> KagoPolygons { get; set; }
        /// <summary>布団かごの配置（Futon のとき）</summary>
        public List<Polygon> KagoPlacementPolygons { get; set; }
        /// <summary>
        /// These three are created with the object. A result that never fills a check still
        /// serializes it, with zero and false values, instead of leaving it out.
        /// </summary>
        public CompressiveType Compressive { get; set; } = new CompressiveType();
        public BearingType Bearing { get; set; } = new BearingType();
        public TractiveType Tractive { get; set; } = new TractiveType();
    }

    /// <summary>
    /// 一段の計算結果
    /// </summary>
    [Serializable]
    public class RowCalculationData
    {
        /// <summary>
        /// Created empty for every row, whereas KagoWeight below stays null until set.
        /// </summary>
        public SubTotalKagoWeight SubTotalKagoWeight { get; set; } = new SubTotalKagoWeight();
        /// <summary>この段より上の全てを含む自重</summary>
        public KagoWeight KagoWeight { get; set; }
        /// <summary>
        /// The drawing code reads BottomRetainingWallBackPoints of row 0 as the back foot where
        /// earth pressure acts.
        /// </summary>
        public Vector TopRetainingWallBackPoints { get; set; }
        public Vector BottomRetainingWallBackPoints { get; set; }
        /// <summary>背面の傾き（度）</summary>
        public double Alpha { get; set; }
        public double D { get; set; }
        public double E { get; set; }
        public double B { get; set; }
        /// <summary>
        /// Doatsu, WaterPressure, Fluid and Total have no initializer and stay null until set. When
        /// earth pressure is on, the form reads Doatsu of every row above the bottom one.
        /// </summary>
        public TotalKusabiDoatsu Doatsu { get; set; }
        public WaterPressureType WaterPressure { get; set; }
        public FluidType Fluid { get; set; }
        public TotalLoadData Total { get; set; }
        /// <summary>
        /// Overturning and Sliding are created with each row, as SubTotalKagoWeight is.
        /// </summary>
        public OverturningType Overturning { get; set; } = new OverturningType();
        public SlidingType Sliding { get; set; } = new SlidingType();
    }

    /// <summary>
    /// 自重（水中と水上）
    /// </summary>
    [Serializable]
    public class KagoWeight
    {
        public double InWaterArea { get; set; }
        public double InWaterForce { get; set; }
        public double InWaterArm { get; set; }
        public double InWaterMoment { get; set; }
        public double OnWaterArea { get; set; }
        public double OnWaterForce { get; set; }
        public double OnWaterArm { get; set; }
        public double OnWaterMoment { get; set; }
    }

    /// <summary>
    /// 一段の自重の内訳
    /// </summary>
    [Serializable]
    public class SubTotalKagoWeight : List<KagoWeight>
    {
    }

    /// <summary>
    /// 試行くさびの土圧の一覧
    /// </summary>
    [Serializable]
    public class TotalKusabiDoatsu
    {
        /// <summary>
        /// The lowercase name is also the XML element name. MaxDoatsu iterates this list, so a null
        /// list makes it throw NullReferenceException.
        /// </summary>
        public List<KusabiDoatsu> list { get; set; }
        public double XArm { get; set; }
        public double YArm { get; set; }
        /// <summary>最大土圧の前後の試行</summary>
        public List<KusabiDoatsu> AroundMaxList { get; set; }

        /// <summary>
        /// P が最大の試行（等しいときは最初のもの）
        /// </summary>
        public KusabiDoatsu MaxDoatsu()
        {
            // A linear scan with strict greater-than, so ties keep the earlier item. For P values
            // 3, 5, 5 it picks the second item, at index 1. An empty list returns null.
            KusabiDoatsu max = null;
            foreach (KusabiDoatsu item in list)
            {
                if (max == null || item.P > max.P)
                {
                    max = item;
                }
            }
            return max;
        }
    }

    /// <summary>
    /// 一つの試行くさび
    /// </summary>
    [Serializable]
    public class KusabiDoatsu
    {
        public double W { get; set; }
        public double P { get; set; }
        public double Ph { get; set; }
        public double Pv { get; set; }
        public double Bq { get; set; }
        public double Omega { get; set; }
        public Polygon InWaterPolygon { get; set; }
        public Polygon OnWaterPolygon { get; set; }
    }

    /// <summary>
    /// 静水圧
    /// </summary>
    [Serializable]
    public class WaterPressureType
    {
        public Polygon FrontVerticalPolygon { get; set; }
        public Polygon BackVerticalPolygon { get; set; }
        public Polygon FrontHorizontalPolygon { get; set; }
        public Polygon BackHorizontalPolygon { get; set; }
        /// <summary>
        /// Forces and moments are nullable, so a value that was never set stays null and can be
        /// told apart from 0.
        /// </summary>
        public double? FrontVerticalForce { get; set; }
        public double? FrontXArm { get; set; }
        public double? FrontResistingMoment { get; set; }
        public double? BackVerticalForce { get; set; }
        public double? BackXArm { get; set; }
        public double? BackResistingMoment { get; set; }
        public double? TotalVerticalForce { get; set; }
        public double? TotalResistingMoment { get; set; }
        public double? FrontHorizontalForce { get; set; }
        public double? FrontYArm { get; set; }
        public double? FrontOverturningMoment { get; set; }
        public double? BackHorizontalForce { get; set; }
        public double? BackYArm { get; set; }
        public double? BackOverturningMoment { get; set; }
        public double? TotalHorizontalForce { get; set; }
        public double? TotalOverturningMoment { get; set; }
    }

    /// <summary>
    /// 流体力
    /// </summary>
    [Serializable]
    public class FluidType
    {
        /// <summary>
        /// Uses the same nullable convention as WaterPressureType.
        /// </summary>
        public double? FrontForce { get; set; }
        public double? FrontYArm { get; set; }
        public double? FrontOverturningMoment { get; set; }
        public double? BackForce { get; set; }
        public double? BackYArm { get; set; }
        public double? BackOverturningMoment { get; set; }
        public double? TotalForce { get; set; }
        public double? TotalOverturningMoment { get; set; }
    }

    /// <summary>
    /// 作用荷重の集計
    /// </summary>
    [Serializable]
    public class TotalLoadData
    {
        /// <summary>
        /// Kago and soil totals are plain doubles, while the water and fluid parts are nullable and
        /// stay null unless set.
        /// </summary>
        public double KagoVerticalForce { get; set; }
        public double KagoResistingMoment { get; set; }
        public double KagoXArm { get; set; }
        public double SoilVerticalForce { get; set; }
        public double SoilHorizontalForce { get; set; }
        public double SoilXArm { get; set; }
        public double SoilYArm { get; set; }
        public double SoilResistingMoment { get; set; }
        public double SoilOverturningMoment { get; set; }
        public double TotalVerticalForce { get; set; }
        public double TotalResistingMoment { get; set; }
        public double TotalHorizontalForce { get; set; }
        public double TotalOverturningMoment { get; set; }
        public double? WaterVerticalForce { get; set; }
        public double? WaterResistingMoment { get; set; }
        public double? WaterHorizontalForce { get; set; }
        public double? WaterOverturningMoment { get; set; }
        public double? FluidHorizontalForce { get; set; }
        public double? FluidOverturningMoment { get; set; }
    }

    /// <summary>
    /// 転倒照査
    /// </summary>
    [Serializable]
    public class OverturningType
    {
        /// <summary>
        /// The three flags are stored independently; Safe is a value of its own, not computed here
        /// from the other two.
        /// </summary>
        public double DorE { get; set; }
        public double ToleranceDorE { get; set; }
        public double Fs { get; set; }
        public bool SafeDorE { get; set; }
        public bool SafeFs { get; set; }
        public bool Safe { get; set; }
    }

    /// <summary>
    /// 滑動照査
    /// </summary>
    [Serializable]
    public class SlidingType
    {
        public double My { get; set; }
        public double C { get; set; }
        public double L1 { get; set; }
        public double L2 { get; set; }
        public double MyEp { get; set; }
        public double Fs { get; set; }
        public bool Safe { get; set; }
    }

    /// <summary>
    /// 圧縮応力度照査
    /// </summary>
    [Serializable]
    public class CompressiveType
    {
        public double Pm { get; set; }
        public double Fs { get; set; }
        public bool Safe { get; set; }
    }

    /// <summary>
    /// 支持力照査
    /// </summary>
    [Serializable]
    public class BearingType
    {
        public double q1 { get; set; }
        public double q2 { get; set; }
        public double QMax { get; set; }
        public double Qt { get; set; }
        public double L { get; set; }
        public double Qv { get; set; }
        public double Qv1 { get; set; }
        public double Qv2 { get; set; }
        public double Fs { get; set; }
        public bool Safe { get; set; }
    }

    /// <summary>
    /// 掃流力照査
    /// </summary>
    [Serializable]
    public class TractiveType
    {
        public double Dm1 { get; set; }
        /// <summary>
        /// Dm2 is nullable while Dm1 is not, so only the second value can be absent.
        /// </summary>
        public double? Dm2 { get; set; }
        public bool Safe { get; set; }
    }
}
