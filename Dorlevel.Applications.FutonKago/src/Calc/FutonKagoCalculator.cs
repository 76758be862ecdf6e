/*
 * Runs a stability check for a wall built from stacked baskets, in two layouts: Quadrangle, a
 * single trapezoid or parallelogram treated as one row, and Futon, N stacked rows of RowN[i] boxes
 * with row 0 at the bottom. Calc is the entry point. It first rewrites derived fields on the input
 * object (SetInputValue, then SetCadMaterialTable). It then builds a fresh result whose EachRow
 * list, one entry per row, is the state every later step reads and writes. Geometry and loads are
 * computed in a fixed order: back face, self-weight, earth wedge, water, fluid, then totals. The
 * compression, sliding, overturning, bearing and tractive checks come last, so each step depends
 * on fields set by the steps before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dorlevel.Geometry;
using Dorlevel.Applications.FutonKago.Data;
using System.IO;

namespace Dorlevel.Applications.FutonKago.Calc
{
    /// <summary>
    /// Holds no state besides the rounding constant. Every method works on the input and result
    /// objects passed in, so one instance can run Calc on successive inputs.
    /// </summary>
    public class FutonKagoCalculator
    {
        /// <summary>
        /// Digits kept by almost every stored value; DECIMAL_DIGITS - 2 (one digit) is used for
        /// Delta and for the basket count in SetCadMaterialTable. Because intermediate values are
        /// rounded before being reused, totals can differ in the last digit from an unrounded
        /// calculation.
        /// </summary>
        private const int DECIMAL_DIGITS = 3;

        /// <summary>
        /// 入力値の初期設定
        /// </summary>
        /// <param name="values"></param>
        public void SetInputValue(FutonKagoApplicationData values)
        {
            // Mutates values in place: it fills B2, N, RowN, H1, B1, TopN or N1 depending on
            // layout, then Delta and the submerged unit weights. Every later step reads these
            // fields, which is why Calc runs this first.
            switch (values.KagoMethod)
            {   // 段積み方法が布かご
                case KagoMethodType.Quadrangle:

                    // The two wall types produce different section shapes, so B2 is derived
                    // differently; a RetainingWall value outside these two cases leaves B2 as
                    // given.
                    switch (values.RetainingWall)
                    {   // 重力式か、もたれ式で、段積み時の寸法計算が変わる
                        case RetainingWallType.Gravity:
                            // Gravity widens symmetrically on both faces, so the bottom width is
                            // the top width plus twice the horizontal run H1*N1; for example
                            // B1=1.0, H1=2.0, N1=0.5 gives B2=3.0.
                            values.B2 = MathUtils.RoundOff(values.B1 + values.H1 * values.N1 * 2, DECIMAL_DIGITS);
                            break;
                        case RetainingWallType.Leaning:
                            // Leaning keeps one width top to bottom; SetPoints then shifts the top
                            // by H1*N1, giving a parallelogram rather than a trapezoid.
                            values.B2 = values.B1;
                            break;
                    }

                    // Forcing N to 1 makes Calc create exactly one EachRow entry, and every
                    // Quadrangle calculation below writes only EachRow[0].
                    values.N = 1;

                    break;
                // 段積み方法が布団かご
                case KagoMethodType.Futon:
                    // 盛り方が重力式の場合
                    switch (values.RetainingWall)
                    {
                        
                        case RetainingWallType.Gravity:
                            // For Gravity, RowN is rebuilt from N and TopN, so any RowN already on
                            // the input is discarded; N must therefore be at least 1 here.
                            values.RowN = new int[values.N];
                            for (int i = values.N - 1; i >= 0; i--)
                            {
                                // Counts grow by one per row going down: TopN=2, N=3 gives
                                // RowN=[4,3,2], so the top row RowN[N-1] equals TopN and the
                                // bottom row holds TopN+N-1.
                                values.RowN[i] = values.TopN + (values.N - 1 - i);
                            }

                            // N1 is forced so that N1*H is about half a box width (B=1.0, H=0.5
                            // gives 1.0, so each row shifts 0.5). That half-box shift keeps each
                            // narrower row centred on the one below, which the Gravity arm
                            // formulas in CalcWallLoad rely on.
                            values.N1 = MathUtils.RoundOff(values.B / values.H / 2, 2);
                            break;
                        case RetainingWallType.Leaning:
                            // 入力が入った場合値を修正する
                            values.TopN = values.RowN[values.RowN.Length - 1];
                            break;
                    }
                    // From here N, H1, B1 and B2 follow from RowN for both wall types:
                    // RowN=[4,3,2], B=1.0, H=0.5 gives N=3, H1=1.5, B1=2.0 (top row) and B2=4.0
                    // (bottom row).
                    values.N = values.RowN.Length;
                    values.H1 = values.H * values.N;
                    values.B1 = values.RowN[values.N - 1] * values.B;
                    values.B2 = values.RowN[0] * values.B;

                    break;
            }


            // Delta is set from Phi: either equal to it, or two thirds of it rounded to one digit
            // (Phi=35 gives 23.333, stored as 23.3). CalcKusabi uses Delta in the wedge force and
            // its split into horizontal and vertical parts.
            switch (values.DeltaMethod)
            {
                case DeltaType.Phi:
                    values.Delta = values.Phi;
                    break;
                case DeltaType.TwoThirdsPhi:
                    values.Delta = MathUtils.RoundOff(2.0 * values.Phi / 3.0, DECIMAL_DIGITS - 2);
                    break;
            }


            // GammaCW and GammaSW are the weights applied to submerged basket fill and submerged
            // wedge soil. With Minus9, 9.0 is subtracted and the result clamped at zero, so
            // GammaC=18 gives 9.0 and a GammaC under 9 gives 0 rather than a negative weight.
            switch (values.BuoyancyMethod)
            {
                case BuoyancyType.None:
                    values.GammaCW = values.GammaC;
                    values.GammaSW = values.GammaS;
                    break;
                case BuoyancyType.Minus9:
                    values.GammaCW = Math.Max(MathUtils.RoundOff(values.GammaC - 9.0, DECIMAL_DIGITS), 0);
                    values.GammaSW = Math.Max(MathUtils.RoundOff(values.GammaS - 9.0, DECIMAL_DIGITS), 0);
                    break;
            }
        }

        /// <summary>
        /// 必要なPointを取得する。
        /// </summary>
        /// <param name="Values"></param>
        /// <param name="result"></param>
        public void SetPoints(FutonKagoApplicationData Values, FutonKagoApplicationResultData result)
        {
            // Builds the drawing polygons that CalcWallLoad later reads by position, so the order
            // in which polygons are added matters.
            switch (Values.KagoMethod)
            {
                case KagoMethodType.Futon:
                    result.KagoPlacementPolygons = new List<Polygon>();
                    // Each box becomes one rectangle. Row n is shifted right by N1*H*n and box r
                    // starts at r*B; with N1=1, H=0.5, B=1, box 0 of row 1 spans x 0.5..1.5 and y
                    // 0.5..1.0.
                    for (int n = 0; n < Values.N; n++)
                    {
                        for (int r = 0; r < Values.RowN[n]; r++)
                        {
                            Polygon kagokago = new Polygon();
                            kagokago.Add(new Vector(Values.N1 * Values.H * n + r * Values.B, n * Values.H));
                            kagokago.Add(new Vector(Values.N1 * Values.H * n + r * Values.B, (n + 1) * Values.H));
                            kagokago.Add(new Vector(Values.N1 * Values.H * n + (r + 1) * Values.B, (n + 1) * Values.H));
                            kagokago.Add(new Vector(Values.N1 * Values.H * n + (r + 1) * Values.B, n * Values.H));
                            result.KagoPlacementPolygons.Add(kagokago);
                        }
                    }
                    break;
                case KagoMethodType.Quadrangle:
                    // KagoPolygons[0] is always the part above the front water level, or the whole
                    // section when front water is off, because the level is then 0.
                    // KagoPolygons[1] exists only when ConsidersFrontWater is set, and
                    // CalcWallLoad indexes it only under that same flag.
                    result.KagoPolygons = new List<Polygon>();

                    // Although named a width, the value is used as a height: the y of the front
                    // water level, with x taken as that height times N1 along the sloped front
                    // face.
                    double frontWaterWidth = (Values.ConsidersFrontWater) ? Values.Hd + Values.Df : 0;

                    Polygon kagoPolygon = new Polygon();
                    // The first three vertices are the front face at the water level, the top
                    // front corner (H1*N1, H1) and the top back corner H1*N1+B1.
                    kagoPolygon.Add(new Vector(frontWaterWidth * Values.N1, frontWaterWidth));
                    kagoPolygon.Add(new Vector(Values.H1 * Values.N1, Values.H1));
                    kagoPolygon.Add(new Vector(Values.H1 * Values.N1 + Values.B1, Values.H1));

                    switch (Values.RetainingWall)
                    {
                        case RetainingWallType.Gravity:
                            // The Gravity back face slopes inward from (B2,0), so at the water
                            // level it sits at B2 minus the same run as the front face, keeping
                            // the section symmetric about B2/2.
                            kagoPolygon.Add(new Vector(Values.B2 - frontWaterWidth * Values.N1, frontWaterWidth));
                            break;
                        case RetainingWallType.Leaning:
                            // The Leaning back face runs parallel to the front, so at the water
                            // level it sits at the front-face x plus the full width B2.
                            kagoPolygon.Add(new Vector(frontWaterWidth * Values.N1 + Values.B2, frontWaterWidth));
                            break;
                    }

                    result.KagoPolygons.Add(kagoPolygon);

                    if (Values.ConsidersFrontWater)
                    {
                        // The submerged part runs from the base (0,0) up the front face to the
                        // water level, across to the back face and down to (B2,0). It shares its
                        // upper edge with KagoPolygons[0], so the two areas add up to the whole
                        // section.
                        Polygon kagoPolygon2 = new Polygon();
                        kagoPolygon2.Add(new Vector(0, 0));
                        kagoPolygon2.Add(new Vector(frontWaterWidth * Values.N1, frontWaterWidth));
                        switch (Values.RetainingWall)
                        {
                            case RetainingWallType.Gravity:
                                kagoPolygon2.Add(new Vector(Values.B2 - frontWaterWidth * Values.N1, frontWaterWidth));
                                break;
                            case RetainingWallType.Leaning:
                                kagoPolygon2.Add(new Vector(frontWaterWidth * Values.N1 + Values.B2, frontWaterWidth));
                                break;
                        }
                        kagoPolygon2.Add(new Vector(Values.B2, 0));

                        result.KagoPolygons.Add(kagoPolygon2);
                    }
                    break;
            }
        }


        /// <summary>
        /// カゴ加計算
        /// </summary>
        /// <param name="inputValue"></param>
        public FutonKagoApplicationResultData Calc(FutonKagoApplicationData inputValue)
        {
            
            // Order is required: SetCadMaterialTable reads RowN, B1, B2 and N1 that SetInputValue
            // has just derived, and every step below reads the rewritten input.
            SetInputValue(inputValue);
            SetCadMaterialTable(inputValue);

            FutonKagoApplicationResultData result = new FutonKagoApplicationResultData();

            // 必要なPointを取得する
            SetPoints(inputValue, result);

            
            // EachRow gains N entries, index 0 being the bottom row; every later method indexes
            // EachRow up to N-1 and expects these entries to exist.
            for (int i = 0; i < inputValue.N; i++)
            {
                result.EachRow.Add(new RowCalculationData());
            }


            // 竪裏法の算出
            CalcRetainingWallBack(inputValue, result);

            // 壁体重量
            CalcWallLoad(inputValue, result);

            // When earth pressure is off, Doatsu is never filled; TotalLoad and OutputText read
            // Doatsu only under the same flag.
            if (inputValue.ConsidersEarthPressure)
            {   // くさび法
                // 土圧
                CalcKusabi(inputValue, result);
            }

            // 水圧
            if (inputValue.ConsidersWaterPressure)
            {
                // Water pressure is optional; TotalLoad checks the same flag and, for Quadrangle,
                // whether the vertical and horizontal totals have values before adding them.
                CalcWaterPressure(inputValue, result);
            }

            // 流体力
            if (inputValue.ConsidersFruid)
            {
                // Fluid force is optional; TotalLoad reads Fluid only when the same flag is set.
                CalcFluidForce(inputValue, result);
            }

            // 作用荷重の集計
            TotalLoad(inputValue, result);

            // 圧縮応力度
            if(inputValue.CompressiveEvaluateMethod == ReferencesBookType.Donou || inputValue.CompressiveEvaluateMethod == ReferencesBookType.Rubblenet)
            {
                // The compression check runs only for these two reference types, because
                // CalcCompressive has a case for just these two.
                CalcCompressive(inputValue, result);
            }

            // 滑動
            CalcSliding(inputValue, result);

            // 転倒
            CalcOverturning(inputValue, result);

            // 支圧
            CalcBearing(inputValue, result);

            // 底面摩擦力
            if (inputValue.CalculatesTractive)
            {
                // Sliding, overturning and bearing all read Total, D and E from TotalLoad, so they
                // must follow it; the tractive check reads only inputs and could run anywhere
                // after SetInputValue.
                CalcTractive(inputValue, result);
            }

            return result;
        }


        /// <summary>
        /// 壁体荷重算出
        /// </summary>
        /// <param name="values"></param>
        /// <param name="result"></param>
        private void CalcWallLoad(FutonKagoApplicationData values, FutonKagoApplicationResultData result)
        {
            

            // Splits the wall's self-weight into a submerged part (weighted by GammaCW) and a dry
            // part (weighted by GammaC). Each part gets an area, force, arm and moment about x=0,
            // and the parts are stored per row in SubTotalKagoWeight. The second switch at the end
            // turns those parts into each row's KagoWeight.
            switch (values.KagoMethod)
            {
                case KagoMethodType.Quadrangle:
                    SubTotalKagoWeight subs = new SubTotalKagoWeight();

                    KagoWeight tate = new KagoWeight();

                    if (values.ConsidersFrontWater)
                    {
                        // The submerged height is capped at the wall height; it is used only for
                        // the Leaning arm, where the centroid shifts with height.
                        double posh = Math.Min(values.Df + values.Hd, values.H1);

                        tate.InWaterArea = MathUtils.RoundOff(result.KagoPolygons[1].GetArea(), DECIMAL_DIGITS);
                        tate.InWaterForce = MathUtils.RoundOff((tate.InWaterArea) * values.GammaCW, DECIMAL_DIGITS);

                        switch (values.RetainingWall)
                        {
                            case RetainingWallType.Gravity:
                                // The Gravity section is symmetric about B2/2 at every height, so
                                // both the submerged and the dry centroid lie at B2/2.
                                tate.InWaterArm = MathUtils.RoundOff(values.B2 / 2.0, DECIMAL_DIGITS);
                                break;
                            case RetainingWallType.Leaning:
                                // For Leaning, a slice of height posh is a parallelogram whose
                                // centroid is at mid-base plus half its height times N1: B2=2,
                                // posh=1, N1=0.5 gives 1.25.
                                tate.InWaterArm = MathUtils.RoundOff(values.B2 / 2.0 + (posh / 2) * values.N1, DECIMAL_DIGITS);
                                break;
                        }

                        tate.InWaterMoment = MathUtils.RoundOff(tate.InWaterForce * tate.InWaterArm, DECIMAL_DIGITS);
                    }

                    tate.OnWaterArea = MathUtils.RoundOff(result.KagoPolygons[0].GetArea(), DECIMAL_DIGITS);
                    tate.OnWaterForce = MathUtils.RoundOff((tate.OnWaterArea) * values.GammaC, DECIMAL_DIGITS);

                    switch (values.RetainingWall)
                    {
                        case RetainingWallType.Gravity:
                            tate.OnWaterArm = MathUtils.RoundOff(values.B2 / 2.0, DECIMAL_DIGITS);
                            break;
                        case RetainingWallType.Leaning:
                            // Reads the dry polygon's vertices (0 lower front, 3 lower back, 1
                            // upper front) to get its centroid. With water at 1, H1=3, N1=0.5,
                            // B2=2 the vertices are (0.5,1),(1.5,3),(3.5,3),(2.5,1), and 0.5 + 1.0
                            // + 1.0*0.5 = 2.0, the mean of the four x values.
                            tate.OnWaterArm = MathUtils.RoundOff(result.KagoPolygons[0][0].X + (result.KagoPolygons[0][3].X - result.KagoPolygons[0][0].X) / 2 + (result.KagoPolygons[0][1].Y - result.KagoPolygons[0][0].Y) / 2 * values.N1, DECIMAL_DIGITS);
                            break;
                    }

                    tate.OnWaterMoment = MathUtils.RoundOff(tate.OnWaterForce * tate.OnWaterArm, DECIMAL_DIGITS);

                    subs.Add(tate);

                    // Quadrangle produces exactly one part for row 0; the second switch copies it
                    // unchanged as that row's KagoWeight.
                    result.EachRow[0].SubTotalKagoWeight.Add((KagoWeight)DeepCopyUtils.DeepCopy(tate));
                    break;
                case KagoMethodType.Futon:
                    // Water height for the Futon layout: 0 without front water, otherwise Df+Hd
                    // capped at the stack height H1.
                    double posh2;
                    if (!values.ConsidersFrontWater)
                    {
                        posh2 = 0;
                    }
                    else
                    {
                        posh2 = Math.Min(values.Df + values.Hd, values.H1);
                    }
                    // Without the water shield, each row is one block of RowN[i] boxes cut by a
                    // single water level. With the shield, the front box and the remaining boxes
                    // of each row are cut by different levels.
                    if(!values.ConsidersWaterShield)
                    {
                        SubTotalKagoWeight sub = new SubTotalKagoWeight();

                        KagoWeight kago = new KagoWeight();
                        // floor counts the rows wholly below water: water 1.2, H=0.5 gives
                        // floor=2, so rows 0 and 1 are fully submerged and row 2 is split 0.2 wet
                        // and 0.3 dry. The Math.Min keeps floor within N when water covers every
                        // row.
                        int floor = Math.Min((int)Math.Floor(posh2 / values.H), values.N);
                        for (int i = 0; i < floor; i++)
                        {
                            kago = new KagoWeight();
                            kago.InWaterArea = MathUtils.RoundOff(values.H * values.B * values.RowN[i], DECIMAL_DIGITS);
                            kago.InWaterForce = MathUtils.RoundOff(kago.InWaterArea * values.GammaCW, DECIMAL_DIGITS);
                            // Arms are measured from the bottom row's front toe. For Gravity, row
                            // i starts at i*N1*H, about i*B/2, and holds RowN[0]-i boxes, so its
                            // centre is RowN[0]*B/2 for every row (RowN=[4,3,2], B=1: row 1 starts
                            // 0.5, width 3, centre 2.0). For Leaning, the row offset and half the
                            // slice height times N1 are added.
                            kago.InWaterArm = values.RetainingWall == RetainingWallType.Leaning ? MathUtils.RoundOff((values.N1 * values.H * i + values.RowN[i] * values.B / 2.0 + (values.H / 2) * values.N1), DECIMAL_DIGITS) : MathUtils.RoundOff((values.RowN[0] * values.B / 2.0), DECIMAL_DIGITS);
                            kago.InWaterMoment = MathUtils.RoundOff(kago.InWaterForce * kago.InWaterArm, DECIMAL_DIGITS);

                            sub.Add((KagoWeight)DeepCopyUtils.DeepCopy(kago));
                            result.EachRow[i].SubTotalKagoWeight.Add((KagoWeight)DeepCopyUtils.DeepCopy(kago));
                        }

                        // The row the water line crosses gets both a wet and a dry slice. When the
                        // level falls exactly on a row boundary, the wet area is 0 and the dry
                        // slice is the full row.
                        if (floor < values.N)
                        {
                            kago = new KagoWeight();
                            double partialHeight = posh2 - values.H * floor;

                            kago.InWaterArea = MathUtils.RoundOff(((posh2 - values.H * floor) * values.B * values.RowN[floor]), DECIMAL_DIGITS);
                            kago.InWaterForce = MathUtils.RoundOff(kago.InWaterArea * values.GammaCW, DECIMAL_DIGITS);
                            kago.InWaterArm = values.RetainingWall == RetainingWallType.Leaning ? MathUtils.RoundOff((values.N1 * values.H * floor + values.RowN[floor] * values.B / 2.0 + (partialHeight / 2) * values.N1), DECIMAL_DIGITS) : MathUtils.RoundOff((values.RowN[0] * values.B / 2.0), DECIMAL_DIGITS);
                            kago.InWaterMoment = MathUtils.RoundOff(kago.InWaterForce * kago.InWaterArm, DECIMAL_DIGITS);

                            kago.OnWaterArea = MathUtils.RoundOff(((values.H * (floor + 1) - posh2) * values.B * values.RowN[floor]), DECIMAL_DIGITS);
                            kago.OnWaterForce = MathUtils.RoundOff(kago.OnWaterArea * values.GammaC, DECIMAL_DIGITS);
                            // The dry slice's centroid for Leaning sits above the wet slice, so
                            // its arm adds the run N1*partialHeight plus half of the remaining
                            // height times N1.
                            kago.OnWaterArm = values.RetainingWall == RetainingWallType.Leaning ? MathUtils.RoundOff((values.N1 * values.H * floor + values.N1 * partialHeight + values.RowN[floor] * values.B / 2.0 + ((values.H - partialHeight) / 2) * values.N1), DECIMAL_DIGITS) : MathUtils.RoundOff((values.RowN[0] * values.B / 2.0), DECIMAL_DIGITS);
                            kago.OnWaterMoment = MathUtils.RoundOff(kago.OnWaterForce * kago.OnWaterArm, DECIMAL_DIGITS);

                            sub.Add((KagoWeight)DeepCopyUtils.DeepCopy(kago));
                            result.EachRow[floor].SubTotalKagoWeight.Add((KagoWeight)DeepCopyUtils.DeepCopy(kago));
                        }

                        // Rows above the water line are wholly dry; rows at or below floor are
                        // handled above, so each row receives exactly one part in this branch.
                        for (int i = floor + 1; i < values.N; i++)
                        {
                            kago = new KagoWeight();

                            kago.OnWaterArea = MathUtils.RoundOff(values.H * values.B * values.RowN[i], DECIMAL_DIGITS);
                            kago.OnWaterForce = MathUtils.RoundOff(kago.OnWaterArea * values.GammaC, DECIMAL_DIGITS);
                            kago.OnWaterArm = values.RetainingWall == RetainingWallType.Leaning ? MathUtils.RoundOff((values.N1 * values.H * i + values.RowN[i] * values.B / 2.0 + (values.H / 2 * values.N1)), DECIMAL_DIGITS) : MathUtils.RoundOff((values.RowN[0] * values.B / 2.0), DECIMAL_DIGITS);
                            kago.OnWaterMoment = MathUtils.RoundOff(kago.OnWaterForce * kago.OnWaterArm, DECIMAL_DIGITS);

                            sub.Add((KagoWeight)DeepCopyUtils.DeepCopy(kago));
                            result.EachRow[i].SubTotalKagoWeight.Add((KagoWeight)DeepCopyUtils.DeepCopy(kago));
                        }
                    }
                    else
                    {
                        // With the water shield, each row is split into its front box (width B,
                        // cut at the front water level posh2) and its remaining RowN[i]-1 boxes
                        // (cut at H2). Each row therefore receives exactly two parts, one from
                        // each half of this branch.
                        SubTotalKagoWeight sub = new SubTotalKagoWeight();

                        KagoWeight kago = new KagoWeight();

                        int floor = Math.Min((int)Math.Floor(posh2 / values.H), values.N);
                        // Same count as floor but against H2, giving the rows wholly below the
                        // level that applies to the rear boxes.
                        int floorhinosei = Math.Min((int)Math.Floor(values.H2 / values.H), values.N);

                        List<KagoWeight> upperList;

                        for (int i = 0; i < floor; i++)
                        {
                            kago = new KagoWeight();
                            kago.InWaterArea = MathUtils.RoundOff(values.H * values.B, DECIMAL_DIGITS);
                            kago.InWaterForce = MathUtils.RoundOff(kago.InWaterArea * values.GammaCW, DECIMAL_DIGITS);
                            // The front box of row i starts at N1*H*i, so its centre is that
                            // offset plus B/2, with half the slice height times N1 added for
                            // Leaning.
                            kago.InWaterArm = values.RetainingWall == RetainingWallType.Leaning ? MathUtils.RoundOff((values.N1 * values.H * i + values.B / 2.0 + (values.H / 2) * values.N1), DECIMAL_DIGITS) : MathUtils.RoundOff((values.N1 * values.H * i + values.B / 2.0), DECIMAL_DIGITS);
                            kago.InWaterMoment = MathUtils.RoundOff(kago.InWaterForce * kago.InWaterArm, DECIMAL_DIGITS);

                            sub.Add((KagoWeight)DeepCopyUtils.DeepCopy(kago));
                            result.EachRow[i].SubTotalKagoWeight.Add((KagoWeight)DeepCopyUtils.DeepCopy(kago));
                        }

                        if (floor < values.N)
                        {
                            double partialHeight = posh2 - values.H * floor;

                            kago = new KagoWeight();
                            // Partial front box: wet height posh2 minus the row base, dry height
                            // the rest of H, as in the unshielded branch but one box wide.
                            kago.InWaterArea = MathUtils.RoundOff(((posh2 - values.H * floor) * values.B), DECIMAL_DIGITS);
                            kago.InWaterForce = MathUtils.RoundOff(kago.InWaterArea * values.GammaCW, DECIMAL_DIGITS);
                            kago.InWaterArm = values.RetainingWall == RetainingWallType.Leaning ? MathUtils.RoundOff((values.N1 * values.H * floor + values.B / 2.0 + (partialHeight / 2) * values.N1), DECIMAL_DIGITS) : MathUtils.RoundOff((values.N1 * values.H * floor + values.B / 2.0), DECIMAL_DIGITS);
                            kago.InWaterMoment = MathUtils.RoundOff(kago.InWaterForce * kago.InWaterArm, DECIMAL_DIGITS);

                            kago.OnWaterArea = MathUtils.RoundOff(((values.H * (floor + 1) - posh2) * values.B), DECIMAL_DIGITS);
                            kago.OnWaterForce = MathUtils.RoundOff(kago.OnWaterArea * values.GammaC, DECIMAL_DIGITS);
                            kago.OnWaterArm = values.RetainingWall == RetainingWallType.Leaning ? MathUtils.RoundOff((values.N1 * values.H * floor + values.N1 * partialHeight + values.B / 2.0 + ((values.H - partialHeight) / 2) * values.N1), DECIMAL_DIGITS) : MathUtils.RoundOff((values.N1 * values.H * floor + values.B / 2.0), DECIMAL_DIGITS);
                            kago.OnWaterMoment = MathUtils.RoundOff(kago.OnWaterForce * kago.OnWaterArm, DECIMAL_DIGITS);

                            sub.Add((KagoWeight)DeepCopyUtils.DeepCopy(kago));
                            result.EachRow[floor].SubTotalKagoWeight.Add((KagoWeight)DeepCopyUtils.DeepCopy(kago));
                        }

                        for (int i = floor + 1; i < values.N; i++)
                        {
                            kago = new KagoWeight();
                            kago.OnWaterArea = MathUtils.RoundOff(values.H * values.B, DECIMAL_DIGITS);
                            kago.OnWaterForce = MathUtils.RoundOff(kago.OnWaterArea * values.GammaC, DECIMAL_DIGITS);
                            kago.OnWaterArm = values.RetainingWall == RetainingWallType.Leaning ? MathUtils.RoundOff(values.N1 * values.H * i + values.B / 2.0 + (values.H / 2) * values.N1, DECIMAL_DIGITS) : MathUtils.RoundOff((values.N1 * values.H * i + values.B / 2.0), DECIMAL_DIGITS);
                            kago.OnWaterMoment = MathUtils.RoundOff(kago.OnWaterForce * kago.OnWaterArm, DECIMAL_DIGITS);

                            sub.Add((KagoWeight)DeepCopyUtils.DeepCopy(kago));
                            result.EachRow[i].SubTotalKagoWeight.Add((KagoWeight)DeepCopyUtils.DeepCopy(kago));
                        }

                        upperList = new SubTotalKagoWeight();

                        for (int i = 0; i < floorhinosei; i++)
                        {
                            kago = new KagoWeight();
                            kago.InWaterArea = MathUtils.RoundOff(values.H * values.B * (values.RowN[i] - 1), DECIMAL_DIGITS);
                            kago.InWaterForce = MathUtils.RoundOff(kago.InWaterArea * values.GammaCW, DECIMAL_DIGITS);
                            // The rear boxes start one box B past the front box. For Gravity their
                            // centre, i*B/2 + B + (RowN[0]-i-1)*B/2, reduces to B +
                            // (RowN[0]-1)*B/2 for every row.
                            kago.InWaterArm = values.RetainingWall == RetainingWallType.Leaning ? MathUtils.RoundOff((values.B + values.N1 * values.H * i + (values.RowN[i] - 1) * values.B / 2.0 + (values.H / 2) * values.N1), DECIMAL_DIGITS) : MathUtils.RoundOff((values.B + (values.RowN[0] - 1) * values.B / 2.0), DECIMAL_DIGITS);
                            kago.InWaterMoment = MathUtils.RoundOff(kago.InWaterForce * kago.InWaterArm, DECIMAL_DIGITS);

                            upperList.Add((KagoWeight)DeepCopyUtils.DeepCopy(kago));
                            result.EachRow[i].SubTotalKagoWeight.Add((KagoWeight)DeepCopyUtils.DeepCopy(kago));
                        }

                        if (floorhinosei < values.N)
                        {
                            double partialHeight = values.H2 - values.H * floorhinosei;

                            kago = new KagoWeight();

                            // Partial rear slice: wet height H2 minus the row base and dry height
                            // the rest of H, across RowN[floorhinosei]-1 boxes.
                            kago.InWaterArea = MathUtils.RoundOff(((values.H2 - values.H * floorhinosei) * values.B * (values.RowN[floorhinosei] - 1)), DECIMAL_DIGITS);
                            kago.InWaterForce = MathUtils.RoundOff(kago.InWaterArea * values.GammaCW, DECIMAL_DIGITS);
                            kago.InWaterArm = values.RetainingWall == RetainingWallType.Leaning ? MathUtils.RoundOff((values.B + values.N1 * values.H * floorhinosei + (values.RowN[floorhinosei] - 1) * values.B / 2.0 + (partialHeight / 2) * values.N1), DECIMAL_DIGITS) : MathUtils.RoundOff((values.B + (values.RowN[0] - 1) * values.B / 2.0), DECIMAL_DIGITS);
                            kago.InWaterMoment = MathUtils.RoundOff(kago.InWaterForce * kago.InWaterArm, DECIMAL_DIGITS);

                            kago.OnWaterArea = MathUtils.RoundOff(((values.H * (floorhinosei + 1) - values.H2) * values.B * (values.RowN[floorhinosei] - 1)), DECIMAL_DIGITS);
                            kago.OnWaterForce = MathUtils.RoundOff(kago.OnWaterArea * values.GammaC, DECIMAL_DIGITS);
                            kago.OnWaterArm = values.RetainingWall == RetainingWallType.Leaning ? MathUtils.RoundOff((values.B + values.N1 * values.H * floorhinosei + values.N1 * partialHeight + (values.RowN[floorhinosei] - 1) * values.B / 2.0 + ((values.H - partialHeight) / 2) * values.N1), DECIMAL_DIGITS) : MathUtils.RoundOff((values.B + (values.RowN[0] - 1) * values.B / 2.0), DECIMAL_DIGITS);
                            kago.OnWaterMoment = MathUtils.RoundOff(kago.OnWaterForce * kago.OnWaterArm, DECIMAL_DIGITS);

                            upperList.Add((KagoWeight)DeepCopyUtils.DeepCopy(kago));
                            result.EachRow[floorhinosei].SubTotalKagoWeight.Add((KagoWeight)DeepCopyUtils.DeepCopy(kago));
                        }

                        for (int i = floorhinosei + 1; i < values.N; i++)
                        {
                            kago = new KagoWeight();

                            // Rear boxes of rows wholly above H2 are dry; a row with a single box
                            // gets zero area and zero force here.
                            kago.OnWaterArea = MathUtils.RoundOff(values.H * values.B * (values.RowN[i] - 1), DECIMAL_DIGITS);
                            kago.OnWaterForce = MathUtils.RoundOff(kago.OnWaterArea * values.GammaC, DECIMAL_DIGITS);
                            kago.OnWaterArm = values.RetainingWall == RetainingWallType.Leaning ? MathUtils.RoundOff((values.B + values.N1 * values.H * i + (values.RowN[i] - 1) * values.B / 2.0 + (values.H / 2 * values.N1)), DECIMAL_DIGITS) : MathUtils.RoundOff((values.B + (values.RowN[0] - 1) * values.B / 2.0), DECIMAL_DIGITS);
                            kago.OnWaterMoment = MathUtils.RoundOff(kago.OnWaterForce * kago.OnWaterArm, DECIMAL_DIGITS);

                            upperList.Add(kago);
                            result.EachRow[i].SubTotalKagoWeight.Add((KagoWeight)DeepCopyUtils.DeepCopy(kago));
                        }
                    }

                    break;
            }

            switch (values.KagoMethod)
            {
                case KagoMethodType.Quadrangle:
                    // Quadrangle has one part in row 0, so that part is the row's whole
                    // self-weight.
                    result.EachRow[0].KagoWeight = (KagoWeight)DeepCopyUtils.DeepCopy(result.EachRow[0].SubTotalKagoWeight[0]);
                    break;
                case KagoMethodType.Futon:

                    // For each row i, the loop adds the parts of row i and every row above it,
                    // giving the weight that rests on row i's base. Each moment is re-taken about
                    // row i's front toe by subtracting i*H*N1 from the part's arm: with H*N1=0.5,
                    // a part in row 2 with arm 2.0 counts with arm 1.5 for row 1.
                    for (int i = 0; i < values.N; i++)
                    {
                        KagoWeight kago = new KagoWeight();
                        for (int j = i; j < values.N; j++)
                        {
                            // The inner bound uses row i's part count while reading row j. This
                            // relies on every row holding the same number of parts: one without
                            // the shield, two with it.
                            for (int k = 0; k < result.EachRow[i].SubTotalKagoWeight.Count(); k++)
                            {
                                kago.InWaterArea += MathUtils.RoundOff(result.EachRow[j].SubTotalKagoWeight[k].InWaterArea, DECIMAL_DIGITS);
                                kago.InWaterForce += MathUtils.RoundOff(result.EachRow[j].SubTotalKagoWeight[k].InWaterForce, DECIMAL_DIGITS);
                                kago.InWaterMoment += MathUtils.RoundOff(result.EachRow[j].SubTotalKagoWeight[k].InWaterForce * (result.EachRow[j].SubTotalKagoWeight[k].InWaterArm - i * values.H * values.N1), DECIMAL_DIGITS);

                                kago.OnWaterArea += MathUtils.RoundOff(result.EachRow[j].SubTotalKagoWeight[k].OnWaterArea, DECIMAL_DIGITS);
                                kago.OnWaterForce += MathUtils.RoundOff(result.EachRow[j].SubTotalKagoWeight[k].OnWaterForce, DECIMAL_DIGITS);
                                kago.OnWaterMoment += MathUtils.RoundOff(result.EachRow[j].SubTotalKagoWeight[k].OnWaterForce * (result.EachRow[j].SubTotalKagoWeight[k].OnWaterArm - i * values.H * values.N1), DECIMAL_DIGITS);
                            }

                        }

                        kago.InWaterArea = MathUtils.RoundOff(kago.InWaterArea, DECIMAL_DIGITS);
                        kago.InWaterForce = MathUtils.RoundOff(kago.InWaterForce, DECIMAL_DIGITS);
                        kago.InWaterMoment = MathUtils.RoundOff(kago.InWaterMoment, DECIMAL_DIGITS);

                        kago.OnWaterArea = MathUtils.RoundOff(kago.OnWaterArea, DECIMAL_DIGITS);
                        kago.OnWaterForce = MathUtils.RoundOff(kago.OnWaterForce, DECIMAL_DIGITS);
                        kago.OnWaterMoment = MathUtils.RoundOff(kago.OnWaterMoment, DECIMAL_DIGITS);

                        // The resultant arm is moment over force, and a zero force yields an arm
                        // of 0 instead of a division by zero; row 0 with no water, for example,
                        // gets InWaterArm 0.
                        kago.InWaterArm = kago.InWaterForce == 0.0 ? 0 : MathUtils.RoundOff((kago.InWaterMoment / kago.InWaterForce), DECIMAL_DIGITS);
                        kago.OnWaterArm = kago.OnWaterForce == 0.0 ? 0 : MathUtils.RoundOff((kago.OnWaterMoment / kago.OnWaterForce), DECIMAL_DIGITS);

                        result.EachRow[i].KagoWeight = (KagoWeight)DeepCopyUtils.DeepCopy(kago);
                    }
                    break;
            }

        }

        /// <summary>
        /// 土圧の算出
        /// </summary>
        /// <param name="values"></param>
        /// <param name="result"></param>
        private void CalcKusabi(FutonKagoApplicationData values, FutonKagoApplicationResultData result)
        {
            // Water height on the backfill side: 0 without front water, H2 when the shield is on,
            // otherwise the front level Df+Hd.
            double posh = 0;

            if (values.ConsidersFrontWater)
            {
                if (values.ConsidersWaterShield)
                {
                    posh = values.H2;
                }
                else
                {
                    posh = values.Df + values.Hd;
                }
            }

            // Trial wedge method: for each trial slip angle from Phi upward in KusabiPitch steps,
            // the wedge between the back face and a slip line from the heel is built. Its soil
            // weight is split at the water level, with dry soil weighted by GammaS and submerged
            // soil by GammaSW, and any surcharge Q is added. Each trial's force and components are
            // stored in the row's Doatsu list.
            switch (values.KagoMethod)
            {
                case KagoMethodType.Quadrangle:

                    double omega;
                    TotalKusabiDoatsu total;

                    Vector upperPoint;
                    Vector p1;
                    Vector p2;

                    int trialCount;

                    Vector direction;

                    omega = 0;

                    total = new TotalKusabiDoatsu();
                    total.list = new List<KusabiDoatsu>();

                    // The ground behind the wall is modelled as a level stretch of length Bt from
                    // the top back point, reaching p1, and then a rise of H0 over a run of H0*N2,
                    // reaching p2.
                    upperPoint = result.EachRow[0].TopRetainingWallBackPoints;
                    p1 = new Vector(MathUtils.RoundOff(upperPoint.X + values.Bt, DECIMAL_DIGITS), values.H1);
                    p2 = new Vector(MathUtils.RoundOff(p1.X + values.H0 * values.N2, DECIMAL_DIGITS), values.H1 + values.H0);

                    trialCount = 0;

                    switch (values.RetainingWall)
                    {
                        // Gravity trials run up to 90 degrees, and the resultant is placed at a
                        // third of the wall height on the back face, whose x shrinks by N1 per
                        // unit height from B2.
                        case RetainingWallType.Gravity:
                            omega = 90;
                            total.YArm = MathUtils.RoundOff(values.H1 / 3, DECIMAL_DIGITS);
                            total.XArm = MathUtils.RoundOff(values.B2 - values.H1 / 3 * values.N1, DECIMAL_DIGITS);

                            break;
                        case RetainingWallType.Leaning:
                            // Leaning trials stop at 90+Alpha, where Alpha is negative, so the
                            // slip line never leans past the back face; the arm moves outward with
                            // the face.
                            omega = 90 + result.EachRow[0].Alpha;
                            total.YArm = MathUtils.RoundOff(values.H1 / 3, DECIMAL_DIGITS);
                            total.XArm = MathUtils.RoundOff(values.B2 + values.H1 / 3 * values.N1, DECIMAL_DIGITS);
                            break;
                    }

                    // Number of trials: Gravity with Phi=30 and pitch 1 gives floor(60)+1 = 61
                    // trials, 30..90 degrees. Leaning with Alpha=-26.565 gives floor(33.435)+1 =
                    // 34 trials, 30..63. The Math.Max keeps at least one trial when Phi exceeds
                    // the limit.
                    trialCount = (int)(Math.Floor((omega - values.Phi) / values.KusabiPitch) + 1);

                    trialCount = Math.Max(trialCount, 1);

                    for (int i = 0; i < trialCount; i++)
                    {
                        KusabiDoatsu doatu = new KusabiDoatsu();
                        double od = values.Phi + i * values.KusabiPitch; // omega
                        double radian = MathUtils.ToRadians(od); // omega

                        Polygon inwaterpoly = new Polygon();
                        Polygon onwaterpoly = new Polygon();

                        // The submerged wedge is a triangle: heel (B2,0), back face at water
                        // height, and slip line at water height, which lies posh/tan(omega) beyond
                        // the heel.
                        inwaterpoly.Add(new Vector(values.B2, 0));
                        inwaterpoly.Add(GeoUtils.GetIntersection(result.EachRow[0].TopRetainingWallBackPoints, result.EachRow[0].BottomRetainingWallBackPoints, new Vector(0, posh), new Vector(1, posh)));
                        inwaterpoly.Add(new Vector(values.B2 + posh / Math.Tan(radian), posh));

                        onwaterpoly.Add(GeoUtils.GetIntersection(result.EachRow[0].TopRetainingWallBackPoints, result.EachRow[0].BottomRetainingWallBackPoints, new Vector(0, posh), new Vector(1, posh)));
                        onwaterpoly.Add(new Vector(values.H1 * values.N1 + values.B1, values.H1));

                        // First case: the slip line reaches the wall top height before the end of
                        // the level stretch, so the dry wedge closes on the level ground without
                        // touching the slope.
                        if ((values.B2 + values.H1 / Math.Tan(radian)) <= (values.H1 * values.N1 + values.B1 + values.Bt))
                        {
                            onwaterpoly.Add(new Vector(values.B2 + values.H1 / Math.Tan(radian), values.H1));
                            onwaterpoly.Add(new Vector(values.B2 + posh / Math.Tan(radian), posh));
                        }
                        else if ((values.B2 + (values.H1 + values.H0) / Math.Tan(radian)) >= (values.H1 * values.N1 + values.B1 + values.Bt + values.H0 * values.N2))
                        {
                            onwaterpoly.Add((Vector)DeepCopyUtils.DeepCopy(p1));
                            onwaterpoly.Add((Vector)DeepCopyUtils.DeepCopy(p2));

                            direction = new Vector(values.B2 + (values.H1 + values.H0) / Math.Tan(radian), values.H1 + values.H0);
                            onwaterpoly.Add((Vector)DeepCopyUtils.DeepCopy(direction));
                            onwaterpoly.Add(new Vector(values.B2 + posh / Math.Tan(radian), posh));

                            // The surcharge acts from p2.X+L1 to p2.X+L2, or without an end when
                            // L2 is off, and Bq is its overlap with the wedge top. With p2.X=5,
                            // L1=1, L2=3: a slip line ending at x=7 gives Bq=1; one ending at 9
                            // gives Bq=2; one ending at or before 6 leaves Bq unset.
                            double x1 = p2.X + values.L1;
                            double x2 = (values.ConsidersL2) ? p2.X + values.L2 : double.MaxValue;

                            if (x1 < direction.X)
                            {
                                if (x2 <= direction.X)
                                {
                                    doatu.Bq = MathUtils.RoundOff(x2 - x1, DECIMAL_DIGITS);
                                }
                                else
                                {
                                    doatu.Bq = MathUtils.RoundOff((direction.X - x1), DECIMAL_DIGITS);
                                }
                            }
                        }
                        else
                        {
                            // Third case: the slip line meets the slope between p1 and p2, so the
                            // top vertex is the intersection of the slope line with the slip line
                            // through the heel at angle omega.
                            onwaterpoly.Add((Vector)DeepCopyUtils.DeepCopy(p1));

                            Vector a = new Vector(values.B2, 0);
                            Vector b = new Vector(values.B2 + values.B2 * Math.Cos(radian), values.B2 * Math.Sin(radian));
                            onwaterpoly.Add(GeoUtils.GetIntersection(p1, p2, a, b));
                            onwaterpoly.Add(new Vector(values.B2 + posh / Math.Tan(radian), posh));
                        }

                        // Vertices are rounded before the areas are taken, so the areas match what
                        // the stored polygons show.
                        for (int i1 = 0; i1 < onwaterpoly.Count(); ++i1)
                        {
                            onwaterpoly[i1] = new Vector(MathUtils.RoundOff(onwaterpoly[i1].X, DECIMAL_DIGITS), MathUtils.RoundOff(onwaterpoly[i1].Y, DECIMAL_DIGITS));
                        }
                        for (int i2 = 0; i2 < inwaterpoly.Count(); ++i2)
                        {
                            inwaterpoly[i2] = new Vector(MathUtils.RoundOff(inwaterpoly[i2].X, DECIMAL_DIGITS), MathUtils.RoundOff(inwaterpoly[i2].Y, DECIMAL_DIGITS));
                        }

                        double onwater = MathUtils.RoundOff(onwaterpoly.GetArea(), DECIMAL_DIGITS);
                        double inwater = MathUtils.RoundOff(inwaterpoly.GetArea(), DECIMAL_DIGITS);

                        // Wedge weight: dry area times GammaS plus wet area times GammaSW plus
                        // surcharge Q over width Bq; Bq is assigned only in the second case above.
                        doatu.W = MathUtils.RoundOff(onwater * values.GammaS + inwater * values.GammaSW + doatu.Bq * values.Q, DECIMAL_DIGITS);
                        doatu.InWaterPolygon = inwaterpoly;
                        doatu.OnWaterPolygon = onwaterpoly;
                        doatu.Omega = MathUtils.RoundOff(od, DECIMAL_DIGITS);

                        // Force on the wall for this trial, P =
                        // W*sin(omega-Phi)/cos(omega-Phi-Alpha-Delta), split by the angle
                        // Delta+Alpha. With W=100, omega=55, Phi=30, Alpha=0, Delta=20: P =
                        // 42.262/0.996 = 42.42, Ph = 39.86, Pv = 14.51.
                        doatu.P = MathUtils.RoundOff(doatu.W * Math.Sin(radian - MathUtils.ToRadians(values.Phi)) / Math.Cos(radian - MathUtils.ToRadians(values.Phi + result.EachRow[0].Alpha + values.Delta)), DECIMAL_DIGITS);
                        doatu.Ph = MathUtils.RoundOff(doatu.P * Math.Cos(MathUtils.ToRadians(values.Delta + result.EachRow[0].Alpha)), DECIMAL_DIGITS);
                        doatu.Pv = MathUtils.RoundOff(doatu.P * Math.Sin(MathUtils.ToRadians(values.Delta + result.EachRow[0].Alpha)), DECIMAL_DIGITS);

                        total.list.Add(doatu);
                    }
                    // The whole trial list is kept, not just the peak; TotalLoad and OutputText
                    // take the governing entry through MaxDoatsu.
                    result.EachRow[0].Doatsu = (TotalKusabiDoatsu)DeepCopyUtils.DeepCopy(total);

                    break;

                case KagoMethodType.Futon:

                    int floor;

                    double height;

                    double posh_bottom;

                    // Each row gets its own wedge against the stack from that row's base upward.
                    // Coordinates are local to the row, with its base at y=0 and the stack height
                    // above it equal to H*(N-floor), matching the back points set by
                    // CalcRetainingWallBack.
                    for (floor = 0; floor < values.N; floor++)
                    {
                        height = values.H * (values.N - floor);

                        total = new TotalKusabiDoatsu();
                        total.list = new List<KusabiDoatsu>();

                        // Water height above this row's base, clamped at 0: with the water at 1.2
                        // and H=0.5, row 1 sees 0.7 and row 3 sees none.
                        posh_bottom = Math.Max((posh - values.H * floor), 0);
                        total.YArm = MathUtils.RoundOff(height / 3, DECIMAL_DIGITS);

                        // The resultant is placed at a third of the stack height, at the x where
                        // the row's back line crosses that height.
                        total.XArm = MathUtils.RoundOff((GeoUtils.GetIntersection(result.EachRow[floor].TopRetainingWallBackPoints, result.EachRow[floor].BottomRetainingWallBackPoints, new Vector(0, total.YArm), new Vector(1, total.YArm))).X, DECIMAL_DIGITS);

                        // The trial limit is 90+Alpha only for negative Alpha, otherwise 90, so
                        // the slip angle stays within the back face when it leans outward.
                        trialCount = (int)(Math.Floor(((result.EachRow[floor].Alpha < 0 ? 90 + result.EachRow[floor].Alpha : 90) - values.Phi) / values.KusabiPitch) + 1);

                        trialCount = Math.Max(trialCount, 1);

                        upperPoint = result.EachRow[floor].TopRetainingWallBackPoints;
                        p1 = new Vector(upperPoint.X + values.Bt, upperPoint.Y);
                        p2 = new Vector(p1.X + values.H0 * values.N2, p1.Y + values.H0);

                        // Where the back line meets this row's water height; shared by the wet and
                        // dry polygons of every trial of this row.
                        Vector intersectionPoint = GeoUtils.GetIntersection(new Vector(0, posh_bottom), new Vector(1, posh_bottom), result.EachRow[floor].TopRetainingWallBackPoints, result.EachRow[floor].BottomRetainingWallBackPoints);

                        for (int i = 0; i < trialCount; i++)
                        {
                            KusabiDoatsu doatu = new KusabiDoatsu();
                            double od = values.Phi + i * values.KusabiPitch;
                            double radian = MathUtils.ToRadians(od);

                            Polygon inwaterpoly = new Polygon();
                            Polygon onwaterpoly = new Polygon();

                            Vector waterLinePoint = new Vector(MathUtils.RoundOff(result.EachRow[floor].BottomRetainingWallBackPoints.X + posh_bottom / Math.Tan(radian), DECIMAL_DIGITS), posh_bottom);

                            inwaterpoly.Add(new Vector(result.EachRow[floor].BottomRetainingWallBackPoints.X, 0));
                            inwaterpoly.Add((Vector)DeepCopyUtils.DeepCopy(intersectionPoint));
                            inwaterpoly.Add((Vector)DeepCopyUtils.DeepCopy(waterLinePoint));

                            onwaterpoly.Add((Vector)DeepCopyUtils.DeepCopy(intersectionPoint));
                            onwaterpoly.Add((Vector)DeepCopyUtils.DeepCopy(result.EachRow[floor].TopRetainingWallBackPoints));

                            // The same three cases as the Quadrangle branch, measured from this
                            // row's bottom back point rather than from B2.
                            if ((result.EachRow[floor].BottomRetainingWallBackPoints.X + height / Math.Tan(radian)) <= (result.EachRow[floor].TopRetainingWallBackPoints.X + values.Bt))
                            {
                                onwaterpoly.Add(new Vector(result.EachRow[floor].BottomRetainingWallBackPoints.X + height / Math.Tan(radian), height));
                                onwaterpoly.Add((Vector)DeepCopyUtils.DeepCopy(waterLinePoint));
                            }
                            else if ((result.EachRow[floor].BottomRetainingWallBackPoints.X + (height + values.H0) / Math.Tan(radian)) >= (p2.X))
                            {
                                onwaterpoly.Add((Vector)DeepCopyUtils.DeepCopy(p1));
                                onwaterpoly.Add((Vector)DeepCopyUtils.DeepCopy(p2));

                                direction = new Vector(result.EachRow[floor].BottomRetainingWallBackPoints.X + (height + values.H0) / Math.Tan(radian), height + values.H0);
                                onwaterpoly.Add((Vector)DeepCopyUtils.DeepCopy(direction));
                                onwaterpoly.Add((Vector)DeepCopyUtils.DeepCopy(waterLinePoint));

                                double x1 = p2.X + values.L1;
                                double x2 = (values.ConsidersL2) ? p2.X + values.L2 : double.MaxValue;


                                if (x1 < direction.X)
                                {
                                    if (x2 <= direction.X)
                                    {
                                        doatu.Bq = MathUtils.RoundOff(x2 - x1, DECIMAL_DIGITS);
                                    }
                                    else
                                    {
                                        doatu.Bq = MathUtils.RoundOff((direction.X - x1), DECIMAL_DIGITS);
                                    }
                                }

                            }
                            else
                            {
                                onwaterpoly.Add((Vector)DeepCopyUtils.DeepCopy(p1));

                                Vector vectorA = (Vector)DeepCopyUtils.DeepCopy(result.EachRow[floor].BottomRetainingWallBackPoints);
                                Vector vectorB = new Vector(vectorA.X + Math.Cos(radian), Math.Sin(radian));

                                onwaterpoly.Add(GeoUtils.GetIntersection(p1, p2, vectorA, vectorB));
                                onwaterpoly.Add((Vector)DeepCopyUtils.DeepCopy(waterLinePoint));
                            }

                            for (int i2 = 0; i2 < onwaterpoly.Count(); ++i2)
                            {
                                onwaterpoly[i2] = new Vector(MathUtils.RoundOff(onwaterpoly[i2].X, DECIMAL_DIGITS), MathUtils.RoundOff(onwaterpoly[i2].Y, DECIMAL_DIGITS));
                            }
                            for (int i1 = 0; i1 < inwaterpoly.Count(); ++i1)
                            {
                                inwaterpoly[i1] = new Vector(MathUtils.RoundOff(inwaterpoly[i1].X, DECIMAL_DIGITS), MathUtils.RoundOff(inwaterpoly[i1].Y, DECIMAL_DIGITS));
                            }

                            double onwater = MathUtils.RoundOff(onwaterpoly.GetArea(), DECIMAL_DIGITS);
                            double inwater = MathUtils.RoundOff(inwaterpoly.GetArea(), DECIMAL_DIGITS);

                            doatu.W = MathUtils.RoundOff(onwater * values.GammaS + inwater * values.GammaSW + doatu.Bq * values.Q, DECIMAL_DIGITS);
                            doatu.InWaterPolygon = inwaterpoly;
                            doatu.OnWaterPolygon = onwaterpoly;
                            doatu.Omega = MathUtils.RoundOff(od, DECIMAL_DIGITS);

                            // Same force formula as the Quadrangle branch, using this row's own
                            // Alpha.
                            doatu.P = MathUtils.RoundOff(doatu.W * Math.Sin(radian - MathUtils.ToRadians(values.Phi)) / Math.Cos(radian - MathUtils.ToRadians(values.Phi + result.EachRow[floor].Alpha + values.Delta)), DECIMAL_DIGITS);
                            doatu.Ph = MathUtils.RoundOff(doatu.P * Math.Cos(MathUtils.ToRadians(values.Delta + result.EachRow[floor].Alpha)), DECIMAL_DIGITS);
                            doatu.Pv = MathUtils.RoundOff(doatu.P * Math.Sin(MathUtils.ToRadians(values.Delta + result.EachRow[floor].Alpha)), DECIMAL_DIGITS);

                            total.list.Add(doatu);
                        }
                        result.EachRow[floor].Doatsu = (TotalKusabiDoatsu)DeepCopyUtils.DeepCopy(total);
                    }
                    break;
            }

            // Collects the entries around the governing trial for row 0 only. Up to five trials
            // come before it, then the governing trial, then enough after it to make eleven in
            // total. If the peak is at index 2, two come before and eight after; at index 10 of
            // 61, five come before and five after.
            List<KusabiDoatsu> aroundMaxList = new List<KusabiDoatsu>();
            int index = 0;
            double omega0 = result.EachRow[0].Doatsu.MaxDoatsu().Omega;
            int count = 0;

            foreach (KusabiDoatsu item in result.EachRow[0].Doatsu.list)
            {
                // Finds the peak's position by matching its Omega; the first equal Omega wins.
                if (item.Omega == omega0) break;
                ++index;
            }

            for (int i = 5; i > 0; i--)
            {
                if ((index - i) >= 0)
                {
                    aroundMaxList.Add(result.EachRow[0].Doatsu.list[index - i]);
                    count++;
                }
            }
            aroundMaxList.Add(result.EachRow[0].Doatsu.MaxDoatsu());
            for (int i = 1; i < 11 - count; i++)
            {
                // Stops early when the list ends, so near the last trial fewer than eleven entries
                // are kept.
                if ((index + i) >= result.EachRow[0].Doatsu.list.Count) break;
                aroundMaxList.Add(result.EachRow[0].Doatsu.list[index + i]);
            }

            result.EachRow[0].Doatsu.AroundMaxList = aroundMaxList;
        }


        private void CalcWaterPressure(FutonKagoApplicationData values, FutonKagoApplicationResultData result)
        {
            // Water pressure is computed as triangles of area times GammaW, with arms at a third
            // of the water depth. Vertical components act on the sloping faces; horizontal ones
            // push the front in negative x and the back in positive x.
            switch (values.KagoMethod)
            {
                case KagoMethodType.Quadrangle:
                    {
                        WaterPressureType totalWaterPressure = new WaterPressureType();

                        double posh;

                        // Quadrangle uses the full front water level Df+Hd on both faces.
                        posh = values.Hd + values.Df;

                        // 鉛直方向の水圧
                        if (values.ConsidersWaterPressureVerticalForce)
                        {
                            // 前面の水圧を計算する
                            totalWaterPressure.FrontVerticalPolygon = new Polygon();
                            // The front vertical load is the water wedge over the sloping front
                            // face: area 0.5*N1*posh². With posh=2, N1=0.5, GammaW=9.8 this gives
                            // force 9.8, arm 0.333 and moment 3.263.
                            totalWaterPressure.FrontVerticalPolygon.Add(new Vector(0, 0));
                            totalWaterPressure.FrontVerticalPolygon.Add(new Vector(0, posh));
                            totalWaterPressure.FrontVerticalPolygon.Add(new Vector(posh * values.N1, posh));

                            totalWaterPressure.FrontVerticalForce = MathUtils.RoundOff(totalWaterPressure.FrontVerticalPolygon.GetArea() * values.GammaW, DECIMAL_DIGITS);
                            totalWaterPressure.FrontXArm = MathUtils.RoundOff(posh / 3 * values.N1, DECIMAL_DIGITS);
                            totalWaterPressure.FrontResistingMoment = MathUtils.RoundOff(totalWaterPressure.FrontVerticalForce.Value * totalWaterPressure.FrontXArm.Value, DECIMAL_DIGITS);

                            // 背面の水圧を計算する
                            totalWaterPressure.BackVerticalPolygon = new Polygon();
                            totalWaterPressure.BackVerticalPolygon.Add(new Vector(values.B2, 0));

                            switch (values.RetainingWall)
                            {
                                case RetainingWallType.Gravity:
                                    totalWaterPressure.BackVerticalPolygon.Add(new Vector(values.B2 - posh * values.N1, posh));
                                    totalWaterPressure.BackVerticalPolygon.Add(new Vector(values.B2, posh));

                                    // Gravity back face: the same wedge size as the front, with
                                    // its arm a third of the run in from B2.
                                    totalWaterPressure.BackVerticalForce = MathUtils.RoundOff(0.5 * values.N1 * posh * posh * values.GammaW, DECIMAL_DIGITS);
                                    totalWaterPressure.BackXArm = MathUtils.RoundOff(values.B2 - posh / 3 * values.N1, DECIMAL_DIGITS);
                                    break;
                                case RetainingWallType.Leaning:
                                    totalWaterPressure.BackVerticalPolygon.Add(new Vector(values.B2 + posh * values.N1, posh));
                                    totalWaterPressure.BackVerticalPolygon.Add(new Vector(values.B2 + posh * values.N1, 0));

                                    // For Leaning, Alpha from CalcRetainingWallBack makes
                                    // tan(Alpha) equal -N1 (N1=0.5 gives Alpha -26.565 and tan
                                    // -0.5), so this force comes out negative.
                                    totalWaterPressure.BackVerticalForce = MathUtils.RoundOff(0.5 * Math.Tan(MathUtils.ToRadians(result.EachRow[0].Alpha)) * posh * posh * values.GammaW, DECIMAL_DIGITS);
                                    totalWaterPressure.BackXArm = MathUtils.RoundOff(values.B2 + posh / 3 * values.N1, DECIMAL_DIGITS);
                                    break;
                            }

                            totalWaterPressure.BackResistingMoment = MathUtils.RoundOff(totalWaterPressure.BackVerticalForce.Value * totalWaterPressure.BackXArm.Value, DECIMAL_DIGITS);

                            totalWaterPressure.TotalVerticalForce = MathUtils.RoundOff(totalWaterPressure.FrontVerticalForce.Value + totalWaterPressure.BackVerticalForce.Value, DECIMAL_DIGITS);
                            totalWaterPressure.TotalResistingMoment = MathUtils.RoundOff(totalWaterPressure.FrontResistingMoment.Value + totalWaterPressure.BackResistingMoment.Value, DECIMAL_DIGITS);

                        }


                        // 前面の水圧を計算する
                        totalWaterPressure.FrontHorizontalPolygon = new Polygon();
                        totalWaterPressure.FrontHorizontalPolygon.Add(new Vector(0, 0));
                        totalWaterPressure.FrontHorizontalPolygon.Add(new Vector(0, posh));
                        totalWaterPressure.FrontHorizontalPolygon.Add(new Vector(-1.0 * posh, 0));

                        // Both horizontal triangles have area 0.5*posh²; the front one is negated.
                        // With posh=2 and GammaW=9.8 the forces are -19.6 and +19.6, each with arm
                        // 0.667, so with equal levels they cancel in the totals.
                        totalWaterPressure.FrontHorizontalForce = MathUtils.RoundOff(-1 * totalWaterPressure.FrontHorizontalPolygon.GetArea() * values.GammaW, DECIMAL_DIGITS);
                        totalWaterPressure.FrontYArm = MathUtils.RoundOff(posh / 3, DECIMAL_DIGITS);
                        totalWaterPressure.FrontOverturningMoment = MathUtils.RoundOff(totalWaterPressure.FrontHorizontalForce.Value * totalWaterPressure.FrontYArm.Value, DECIMAL_DIGITS);

                        // 背面の水圧を計算する
                        totalWaterPressure.BackHorizontalPolygon = new Polygon();
                        // The back horizontal load is placed at the outermost x of the back face,
                        // whichever of its bottom or top point lies further back.
                        double retainingWallBackPos = Math.Max(result.EachRow[0].BottomRetainingWallBackPoints.X, result.EachRow[0].TopRetainingWallBackPoints.X);
                        totalWaterPressure.BackHorizontalPolygon.Add(new Vector(retainingWallBackPos, 0));
                        totalWaterPressure.BackHorizontalPolygon.Add(new Vector(retainingWallBackPos, posh));
                        totalWaterPressure.BackHorizontalPolygon.Add(new Vector(retainingWallBackPos + posh, 0));

                        totalWaterPressure.BackHorizontalForce = MathUtils.RoundOff(totalWaterPressure.BackHorizontalPolygon.GetArea() * values.GammaW, DECIMAL_DIGITS);
                        totalWaterPressure.BackYArm = MathUtils.RoundOff(posh / 3, DECIMAL_DIGITS);
                        totalWaterPressure.BackOverturningMoment = MathUtils.RoundOff(totalWaterPressure.BackHorizontalForce.Value * totalWaterPressure.BackYArm.Value, DECIMAL_DIGITS);

                        totalWaterPressure.TotalHorizontalForce = MathUtils.RoundOff(totalWaterPressure.FrontHorizontalForce.Value + totalWaterPressure.BackHorizontalForce.Value, DECIMAL_DIGITS);

                        totalWaterPressure.TotalOverturningMoment = MathUtils.RoundOff(totalWaterPressure.FrontOverturningMoment.Value + totalWaterPressure.BackOverturningMoment.Value, DECIMAL_DIGITS);


                        // Only row 0 is written; TotalLoad reads the water fields through
                        // EachRow[0] for Quadrangle, since N is 1.
                        result.EachRow[0].WaterPressure = (WaterPressureType)DeepCopyUtils.DeepCopy(totalWaterPressure);

                        break;
                    }
                case KagoMethodType.Futon:
                    // Each Futon row gets its own water loads, measured from that row's base with
                    // depths clamped at 0. The front uses the front level; the back uses H2 when
                    // the shield is on.
                    for (int i = 0; i < values.N; i++)
                    {
                        WaterPressureType totalWaterPressure = new WaterPressureType();
                        double posh = MathUtils.RoundOff(values.Hd + values.Df - i * values.H, DECIMAL_DIGITS);
                        if (posh < 0)
                        {
                            posh = 0;
                        }

                        double posh2;
                        if (values.ConsidersWaterShield)
                        {
                            posh2 = MathUtils.RoundOff(values.H2 - i * values.H, DECIMAL_DIGITS);
                        }
                        else
                        {
                            posh2 = posh;
                        }
                        if (posh2 < 0)
                        {
                            posh2 = 0;
                        }

                        // The front toe of a row sits at x=0 for Gravity and at -H*N1 for Leaning,
                        // and the front polygons are drawn from that x.
                        double posf = (values.RetainingWall == RetainingWallType.Gravity) ? 0 : MathUtils.RoundOff(-1.0 * values.H * values.N1, DECIMAL_DIGITS);

                        // 鉛直方向の水圧
                        if (values.ConsidersWaterPressureVerticalForce)
                        {   // 前面の水圧を計算する
                            totalWaterPressure.FrontVerticalPolygon = new Polygon();
                            totalWaterPressure.FrontVerticalPolygon.Add(new Vector(posf, 0));
                            totalWaterPressure.FrontVerticalPolygon.Add(new Vector(posf, posh));
                            totalWaterPressure.FrontVerticalPolygon.Add(new Vector(posf + posh * values.N1, posh));

                            totalWaterPressure.FrontVerticalForce = MathUtils.RoundOff(totalWaterPressure.FrontVerticalPolygon.GetArea() * values.GammaW, DECIMAL_DIGITS);
                            totalWaterPressure.FrontXArm = MathUtils.RoundOff(posh / 3 * values.N1, DECIMAL_DIGITS);
                            totalWaterPressure.FrontResistingMoment = MathUtils.RoundOff(totalWaterPressure.FrontVerticalForce.Value * totalWaterPressure.FrontXArm.Value, DECIMAL_DIGITS);

                            var alpha = result.EachRow[i].Alpha;

                            Polygon backVerticalPolygon = new Polygon();
                            backVerticalPolygon.Add(result.EachRow[i].BottomRetainingWallBackPoints);

                            switch (values.RetainingWall)
                            {
                                case RetainingWallType.Gravity:
                                    // Gravity: the back line runs from the bottom back point
                                    // inward at slope N1 over the stack height and is cut at the
                                    // back water height.
                                    backVerticalPolygon.Add(GeoUtils.GetIntersection(result.EachRow[i].BottomRetainingWallBackPoints, new Vector(result.EachRow[i].BottomRetainingWallBackPoints.X - values.H * (values.N - i) * values.N1, result.EachRow[i].TopRetainingWallBackPoints.Y), new Vector(0, posh2), new Vector(1, posh2)));
                                    break;
                                case RetainingWallType.Leaning:
                                    backVerticalPolygon.Add(GeoUtils.GetIntersection(result.EachRow[i].BottomRetainingWallBackPoints, result.EachRow[i].TopRetainingWallBackPoints, new Vector(0, posh2), new Vector(1, posh2)));
                                    break;
                            }

                            // The third vertex closes the triangle on the side the face leans
                            // toward: straight above the bottom point for Alpha>=0, or straight
                            // below the cut point for Alpha<0.
                            Vector temporaryPos = (alpha >= 0) ? new Vector(backVerticalPolygon[0].X, posh2) : new Vector(backVerticalPolygon[1].X, 0);
                            backVerticalPolygon.Add(temporaryPos);

                            if (values.RetainingWall == RetainingWallType.Leaning)
                            {
                                // Leaning rows shift the whole back triangle left by H*N1,
                                // matching the front toe offset in posf.
                                backVerticalPolygon[0] = new Vector(backVerticalPolygon[0].X - values.H * values.N1, backVerticalPolygon[0].Y);
                                backVerticalPolygon[1] = new Vector(backVerticalPolygon[1].X - values.H * values.N1, backVerticalPolygon[1].Y);
                                backVerticalPolygon[2] = new Vector(backVerticalPolygon[2].X - values.H * values.N1, backVerticalPolygon[2].Y);
                            }

                            totalWaterPressure.BackVerticalPolygon = backVerticalPolygon;


                            switch (values.RetainingWall)
                            {
                                case RetainingWallType.Gravity:
                                    totalWaterPressure.BackVerticalForce = MathUtils.RoundOff(0.5 * values.N1 * posh2 * posh2 * values.GammaW, DECIMAL_DIGITS);
                                    break;
                                case RetainingWallType.Leaning:
                                    totalWaterPressure.BackVerticalForce = MathUtils.RoundOff(0.5 * Math.Tan(MathUtils.ToRadians(result.EachRow[i].Alpha)) * posh2 * posh2 * values.GammaW, DECIMAL_DIGITS);
                                    break;
                            }

                            if (result.EachRow[i].Alpha >= 0)
                            {
                                if (values.KagoMethod == KagoMethodType.Quadrangle)
                                {
                                    totalWaterPressure.BackXArm = MathUtils.RoundOff(result.EachRow[i].BottomRetainingWallBackPoints.X - (result.EachRow[i].BottomRetainingWallBackPoints.X - backVerticalPolygon[1].X) / 3, DECIMAL_DIGITS);
                                }
                                else
                                {
                                    // For a face leaning inward, the arm is a third of the
                                    // triangle's top width in from the bottom back point, the
                                    // position of a triangle's centroid.
                                    totalWaterPressure.BackXArm = MathUtils.RoundOff(result.EachRow[i].BottomRetainingWallBackPoints.X - (backVerticalPolygon[0].X - backVerticalPolygon[1].X) / 3, DECIMAL_DIGITS);
                                }
                            }
                            else
                            {
                                // For a face leaning outward, the arm is a third of the triangle's
                                // width beyond the bottom back point.
                                totalWaterPressure.BackXArm = MathUtils.RoundOff(result.EachRow[i].BottomRetainingWallBackPoints.X + (backVerticalPolygon[2].X - backVerticalPolygon[0].X) / 3, DECIMAL_DIGITS);
                            }
                            totalWaterPressure.BackResistingMoment = MathUtils.RoundOff(totalWaterPressure.BackVerticalForce.Value * totalWaterPressure.BackXArm.Value, DECIMAL_DIGITS);
                        }

                        // With no back water the back vertical terms are set to 0 rather than left
                        // empty, even when vertical force is off, so the totals below always get a
                        // number.
                        if (0 >= posh2)
                        {
                            totalWaterPressure.BackVerticalForce = 0;
                            totalWaterPressure.BackXArm = 0;
                            totalWaterPressure.BackResistingMoment = 0;
                        }

                        // GetValueOrDefault treats an unset front or back term as 0, so
                        // TotalVerticalForce always has a value for Futon rows and TotalLoad
                        // always adds it.
                        totalWaterPressure.TotalVerticalForce = MathUtils.RoundOff(totalWaterPressure.FrontVerticalForce.GetValueOrDefault() + totalWaterPressure.BackVerticalForce.GetValueOrDefault(), DECIMAL_DIGITS);
                        totalWaterPressure.TotalResistingMoment = MathUtils.RoundOff(totalWaterPressure.FrontResistingMoment.GetValueOrDefault() + totalWaterPressure.BackResistingMoment.GetValueOrDefault(), DECIMAL_DIGITS);

                        totalWaterPressure.FrontHorizontalPolygon = new Polygon();
                        totalWaterPressure.FrontHorizontalPolygon.Add(new Vector(posf, 0));
                        totalWaterPressure.FrontHorizontalPolygon.Add(new Vector(posf, posh));
                        totalWaterPressure.FrontHorizontalPolygon.Add(new Vector(posf - posh, 0));

                        totalWaterPressure.FrontHorizontalForce = MathUtils.RoundOff(-1 * totalWaterPressure.FrontHorizontalPolygon.GetArea() * values.GammaW, DECIMAL_DIGITS);
                        totalWaterPressure.FrontYArm = MathUtils.RoundOff(posh / 3, DECIMAL_DIGITS);
                        totalWaterPressure.FrontOverturningMoment = MathUtils.RoundOff(totalWaterPressure.FrontHorizontalForce.Value * totalWaterPressure.FrontYArm.Value, DECIMAL_DIGITS);




                        totalWaterPressure.BackHorizontalPolygon = new Polygon();
                        // The back horizontal load is placed using row 0's back points for every
                        // row, shifted left by H*N1 for Leaning.
                        double retainingWallBackPos = (values.RetainingWall == RetainingWallType.Gravity)
                                  ? Math.Max(result.EachRow[0].BottomRetainingWallBackPoints.X, result.EachRow[0].TopRetainingWallBackPoints.X)
                                  : MathUtils.RoundOff(Math.Max(result.EachRow[0].BottomRetainingWallBackPoints.X - values.H * values.N1, result.EachRow[0].TopRetainingWallBackPoints.X - values.H * values.N1), DECIMAL_DIGITS);

                        totalWaterPressure.BackHorizontalPolygon.Add(new Vector(retainingWallBackPos, 0));
                        totalWaterPressure.BackHorizontalPolygon.Add(new Vector(retainingWallBackPos, posh2));
                        totalWaterPressure.BackHorizontalPolygon.Add(new Vector(retainingWallBackPos + posh2, 0));

                        totalWaterPressure.BackHorizontalForce = MathUtils.RoundOff(totalWaterPressure.BackHorizontalPolygon.GetArea() * values.GammaW, DECIMAL_DIGITS);
                        totalWaterPressure.BackYArm = MathUtils.RoundOff(posh2 / 3, DECIMAL_DIGITS);
                        totalWaterPressure.BackOverturningMoment = MathUtils.RoundOff(totalWaterPressure.BackHorizontalForce.Value * totalWaterPressure.BackYArm.Value, DECIMAL_DIGITS);

                        totalWaterPressure.TotalHorizontalForce = MathUtils.RoundOff(totalWaterPressure.FrontHorizontalForce.Value + totalWaterPressure.BackHorizontalForce.Value, DECIMAL_DIGITS);

                        totalWaterPressure.TotalOverturningMoment = MathUtils.RoundOff(totalWaterPressure.FrontOverturningMoment.Value + totalWaterPressure.BackOverturningMoment.Value, DECIMAL_DIGITS);

                        result.EachRow[i].WaterPressure = (WaterPressureType)DeepCopyUtils.DeepCopy(totalWaterPressure);
                    }

                    break;
            }
        }

        private void CalcFluidForce(FutonKagoApplicationData values, FutonKagoApplicationResultData result)
        {
            // Fluid force is 0.5*Rho*depth*Cd*V², applied at mid-depth of the water band. The
            // front force is negative and uses Vd1; a back force, positive with Vd2, is added only
            // when earth pressure is off.
            switch (values.KagoMethod)
            {
                case KagoMethodType.Quadrangle:
                    FluidType fluidTotal = new FluidType();

                    double posh = MathUtils.RoundOff(values.Hd, DECIMAL_DIGITS);


                    // With Rho=1.0, Hd=2, Cd=2.0, Vd1=3: -0.5*1*2*2*9 = -18, acting at 1+Df above
                    // the base.
                    fluidTotal.FrontForce = MathUtils.RoundOff(-0.5 * values.Rho * posh * values.Cd * values.Vd1 * values.Vd1, DECIMAL_DIGITS);
                    fluidTotal.FrontYArm = MathUtils.RoundOff(0.5 * posh + values.Df, DECIMAL_DIGITS);
                    fluidTotal.FrontOverturningMoment = MathUtils.RoundOff(fluidTotal.FrontForce.Value * fluidTotal.FrontYArm.Value, DECIMAL_DIGITS);

                    fluidTotal.TotalForce = fluidTotal.FrontForce;
                    fluidTotal.TotalOverturningMoment = fluidTotal.FrontOverturningMoment;


                    if (!values.ConsidersEarthPressure)
                    {
                        fluidTotal.BackForce = MathUtils.RoundOff(0.5 * values.Rho * posh * values.Cd * values.Vd2 * values.Vd2, DECIMAL_DIGITS);
                        fluidTotal.BackYArm = MathUtils.RoundOff(0.5 * posh + values.Df, DECIMAL_DIGITS);
                        fluidTotal.BackOverturningMoment = MathUtils.RoundOff(fluidTotal.BackForce.Value * fluidTotal.BackYArm.Value, DECIMAL_DIGITS);
                        fluidTotal.TotalForce = MathUtils.RoundOff(fluidTotal.TotalForce.Value + fluidTotal.BackForce.Value, DECIMAL_DIGITS);
                        fluidTotal.TotalOverturningMoment = MathUtils.RoundOff(fluidTotal.TotalOverturningMoment.Value + fluidTotal.BackOverturningMoment.Value, DECIMAL_DIGITS);

                    }
                    result.EachRow[0].Fluid = (FluidType)DeepCopyUtils.DeepCopy(fluidTotal);
                    break;

                case KagoMethodType.Futon:

                    for (int i = 0; i < values.N; i++)
                    {
                        FluidType fluid = new FluidType();

                        // The wetted band for row i starts at the higher of Df and the row base
                        // i*H, so rows below Df take the whole depth Hd.
                        double hglow = (values.Df > i * values.H) ? values.Df : i * values.H;

                        double waterLevel = MathUtils.RoundOff(values.Hd + values.Df, DECIMAL_DIGITS);
                        // With Df=0.3, Hd=1.2, H=0.5: row 1 has a band 1.5-0.5 = 1.0 deep, with
                        // arm 1.5-0.5-0.5 = 0.5 above its base; row 3 gets depth 0, force 0 and
                        // arm 0.
                        double posh2 = MathUtils.RoundOff(waterLevel - hglow, DECIMAL_DIGITS);
                        if (posh2 < 0)
                        {
                            posh2 = 0;
                        }

                        fluid.FrontForce = MathUtils.RoundOff(-0.5 * values.Rho * posh2 * values.Cd * values.Vd1 * values.Vd1, DECIMAL_DIGITS);
                        fluid.FrontYArm = MathUtils.RoundOff(waterLevel - 0.5 * posh2 - i * values.H, DECIMAL_DIGITS);

                        fluid.FrontOverturningMoment = MathUtils.RoundOff(fluid.FrontForce.Value * fluid.FrontYArm.Value, DECIMAL_DIGITS);

                        fluid.TotalForce = fluid.FrontForce;
                        fluid.TotalOverturningMoment = fluid.FrontOverturningMoment;

                        if (!values.ConsidersEarthPressure)
                        {
                            // With the shield the back band ends at H2 instead of the front level,
                            // and its depth is clamped at 0 the same way.
                            double backWaterLevel = (values.ConsidersWaterShield) ? values.H2 : MathUtils.RoundOff(values.Hd + values.Df, DECIMAL_DIGITS);
                            double posh3 = (values.ConsidersWaterShield) ? MathUtils.RoundOff(values.H2 - hglow, DECIMAL_DIGITS) : posh2;
                            if (posh3 < 0)
                            {
                                posh3 = 0;
                            }

                            fluid.BackForce = MathUtils.RoundOff(0.5 * values.Rho * posh3 * values.Cd * values.Vd2 * values.Vd2, DECIMAL_DIGITS);
                            fluid.BackYArm = MathUtils.RoundOff(backWaterLevel - 0.5 * posh3 - i * values.H, DECIMAL_DIGITS);

                            fluid.BackOverturningMoment = MathUtils.RoundOff(fluid.BackForce.Value * fluid.BackYArm.Value, DECIMAL_DIGITS);

                            fluid.TotalForce = MathUtils.RoundOff(fluid.TotalForce.Value + fluid.BackForce.Value, DECIMAL_DIGITS);
                            fluid.TotalOverturningMoment = MathUtils.RoundOff(fluid.TotalOverturningMoment.Value + fluid.BackOverturningMoment.Value, DECIMAL_DIGITS);

                        }

                        result.EachRow[i].Fluid = (FluidType)DeepCopyUtils.DeepCopy(fluid);
                    }

                    break;
            }
        }


        /// <summary>
        /// 壁体の背面高さの算出(図より求める)
        /// </summary>
        /// <param name="values"></param>
        /// <param name="result"></param>
        private void CalcRetainingWallBack(FutonKagoApplicationData values, FutonKagoApplicationResultData result)
        {
            // Sets each row's back face as a top point, a bottom point at y=0 and the angle Alpha.
            // Earth and water pressure use these to build wedges and triangles; overturning and
            // bearing read Alpha's sign.
            switch (values.KagoMethod)
            {
                case KagoMethodType.Quadrangle:
                    {
                        // Quadrangle: the top back corner is (H1*N1+B1, H1) and the heel is
                        // (B2,0).
                        Vector retainingWallTop = new Vector(values.H1 * values.N1 + values.B1, values.H1);

                        result.EachRow[0].TopRetainingWallBackPoints = new Vector(MathUtils.RoundOff(retainingWallTop.X, DECIMAL_DIGITS), MathUtils.RoundOff(retainingWallTop.Y, DECIMAL_DIGITS));
                        result.EachRow[0].BottomRetainingWallBackPoints = new Vector(values.B2, 0);

                        switch (values.RetainingWall)
                        {
                            case RetainingWallType.Gravity:
                                // Gravity Alpha is atan(N1) in degrees (N1=0.5 gives 26.565),
                                // positive because the top back x is B2-H1*N1, inside the heel.
                                result.EachRow[0].Alpha = MathUtils.RoundOff(MathUtils.ToDegrees(Math.Atan(values.H1 * values.N1 / values.H1)), DECIMAL_DIGITS);
                                break;
                            case RetainingWallType.Leaning:
                                // Leaning Alpha is -90+atan(1/N1) (N1=0.5 gives -26.565), negative
                                // because the back face runs outward going up. N1=0 gives an
                                // infinite ratio and so Alpha 0.
                                result.EachRow[0].Alpha = MathUtils.RoundOff(-90 + MathUtils.ToDegrees(Math.Atan(values.H1 / (values.H1 * values.N1))), DECIMAL_DIGITS);
                                break;
                        }
                        break;
                    }
                case KagoMethodType.Futon:
                    {
                        for (int i = 0; i < values.N; i++)
                        {
                            // Row i's frame puts its own base at y=0, so the top of the stack is
                            // at (N-i)*H. Its x adds one N1*H run per row above (Leaning) or per
                            // row above minus one (Gravity) to the top width B1.
                            Vector retainingWallTop = values.RetainingWall == RetainingWallType.Leaning ?
                        new Vector((values.N - i) * (values.H * values.N1) + values.B1, (values.N - i) * values.H) :
                        new Vector((values.N - 1 - i) * (values.H * values.N1) + values.B1, (values.N - i) * values.H);

                            result.EachRow[i].TopRetainingWallBackPoints = new Vector(MathUtils.RoundOff(retainingWallTop.X, DECIMAL_DIGITS), MathUtils.RoundOff(retainingWallTop.Y, DECIMAL_DIGITS));

                            Vector direction;

                            // The top row has no row above it to define a slope, so its back face
                            // is set directly.
                            if (i == values.N - 1)
                            {
                                if (values.N >= 2)
                                {
                                    if (values.RetainingWall == RetainingWallType.Leaning)
                                    {
                                        // Leaning top row reuses row 0's Alpha and projects down
                                        // one row height from its top corner. The break ends the
                                        // loop, which is on its last pass anyway, and skips the
                                        // shared intersection below.
                                        result.EachRow[i].Alpha = result.EachRow[0].Alpha;
                                        result.EachRow[i].BottomRetainingWallBackPoints = new Vector(MathUtils.RoundOff(values.H * values.N1 + values.RowN[i] * values.B + Math.Tan(MathUtils.ToRadians(result.EachRow[i].Alpha)) * values.H, DECIMAL_DIGITS), 0);
                                        break;
                                    }
                                    else
                                    {
                                        // Gravity top row is vertical, Alpha 0, so its bottom is
                                        // straight below its top.
                                        result.EachRow[i].Alpha = 0;
                                        result.EachRow[i].BottomRetainingWallBackPoints = new Vector(result.EachRow[i].TopRetainingWallBackPoints.X, 0);
                                        break;
                                    }
                                }
                                else
                                {
                                    // A single row gets a vertical line through its top point, so
                                    // the intersection below returns that x at y=0.
                                    direction = new Vector(retainingWallTop.X, 0);
                                }
                            }
                            else
                            {
                                if (values.RetainingWall == RetainingWallType.Leaning)
                                {
                                    // Leaning: the second point is row i's own top back corner, so
                                    // the back line runs from the top of the stack through that
                                    // corner to y=0.
                                    direction = new Vector(values.RowN[i] * values.B + values.N1 * values.H, values.H);
                                }
                                else
                                {
                                    // Gravity: the second point is row i's bottom back corner.
                                    // With RowN=[4,3,2], B=1, H=0.5, N1=1: row 0 top (3,1.5) to
                                    // bottom (4,0); row 1 top (2.5,1.0) to bottom (3,0).
                                    direction = new Vector(values.RowN[i] * values.B, 0);
                                }

                            }

                            Vector vector = GeoUtils.GetIntersection(retainingWallTop, direction, new Vector(0, 0), new Vector(1, 0));
                            result.EachRow[i].BottomRetainingWallBackPoints = new Vector(MathUtils.RoundOff(vector.X, DECIMAL_DIGITS), MathUtils.RoundOff(vector.Y, DECIMAL_DIGITS));
                            // Alpha is the angle of the vector from the bottom to the top point,
                            // less 90 degrees, rounded.
                            result.EachRow[i].Alpha = MathUtils.RoundOff(MathUtils.ToDegrees((retainingWallTop - vector).Angle - (Math.PI / 2)), DECIMAL_DIGITS);
                        }
                    }
                    break;
            }

        }


        /// <summary>
        /// 作用荷重の集計
        /// </summary>
        /// <param name="values"></param>
        /// <param name="result"></param>
        private void TotalLoad(FutonKagoApplicationData values, FutonKagoApplicationResultData result)
        {
            // For each row, the vertical forces and resisting moments (self-weight, soil Pv, water
            // vertical) and the horizontal forces and overturning moments (soil Ph, water
            // horizontal, fluid) are summed. D and E are then derived. Every check after this
            // reads these totals.
            for (int i = 0; i < values.N; i++)
            {
                TotalLoadData total = new TotalLoadData();
                total.KagoVerticalForce = MathUtils.RoundOff(result.EachRow[i].KagoWeight.InWaterForce + result.EachRow[i].KagoWeight.OnWaterForce, DECIMAL_DIGITS);
                total.KagoResistingMoment = MathUtils.RoundOff(result.EachRow[i].KagoWeight.InWaterMoment + result.EachRow[i].KagoWeight.OnWaterMoment, DECIMAL_DIGITS);
                // Self-weight arm is moment over force, with no guard for a zero force.
                total.KagoXArm = MathUtils.RoundOff(total.KagoResistingMoment / total.KagoVerticalForce, DECIMAL_DIGITS);

                total.TotalVerticalForce = total.KagoVerticalForce;
                total.TotalResistingMoment = total.KagoResistingMoment;
                // 土圧
                if (values.ConsidersEarthPressure)
                {
                    // Only the governing trial from MaxDoatsu contributes: Pv times the wedge's
                    // XArm resists, and Ph times YArm overturns.
                    total.SoilVerticalForce = MathUtils.RoundOff(result.EachRow[i].Doatsu.MaxDoatsu().Pv, DECIMAL_DIGITS);
                    total.SoilHorizontalForce = MathUtils.RoundOff(result.EachRow[i].Doatsu.MaxDoatsu().Ph, DECIMAL_DIGITS);

                    total.SoilXArm = MathUtils.RoundOff(result.EachRow[i].Doatsu.XArm, DECIMAL_DIGITS);
                    total.SoilYArm = MathUtils.RoundOff(result.EachRow[i].Doatsu.YArm, DECIMAL_DIGITS);

                    total.SoilResistingMoment = MathUtils.RoundOff(total.SoilVerticalForce * total.SoilXArm, DECIMAL_DIGITS);
                    total.SoilOverturningMoment = MathUtils.RoundOff(total.SoilHorizontalForce * total.SoilYArm, DECIMAL_DIGITS);

                    total.TotalVerticalForce = MathUtils.RoundOff(total.TotalVerticalForce + total.SoilVerticalForce, DECIMAL_DIGITS);
                    total.TotalResistingMoment = MathUtils.RoundOff(total.TotalResistingMoment + total.SoilResistingMoment, DECIMAL_DIGITS);
                    total.TotalHorizontalForce = MathUtils.RoundOff(total.TotalHorizontalForce + total.SoilHorizontalForce, DECIMAL_DIGITS);
                    total.TotalOverturningMoment = MathUtils.RoundOff(total.TotalOverturningMoment + total.SoilOverturningMoment, DECIMAL_DIGITS);
                }

                // 水圧
                if (values.ConsidersWaterPressure)
                {
                    // Quadrangle leaves the vertical water totals unset when vertical force is
                    // off, hence the HasValue checks; Futon always fills them.
                    if (result.EachRow[i].WaterPressure.TotalVerticalForce.HasValue)
                    {
                        total.WaterVerticalForce = MathUtils.RoundOff(result.EachRow[i].WaterPressure.TotalVerticalForce.Value, DECIMAL_DIGITS);
                        total.WaterResistingMoment = MathUtils.RoundOff(result.EachRow[i].WaterPressure.TotalResistingMoment.Value, DECIMAL_DIGITS);

                        total.TotalVerticalForce = MathUtils.RoundOff(total.TotalVerticalForce + total.WaterVerticalForce.Value, DECIMAL_DIGITS);
                        total.TotalResistingMoment = MathUtils.RoundOff(total.TotalResistingMoment + total.WaterResistingMoment.Value, DECIMAL_DIGITS);
                    }
                    if (result.EachRow[i].WaterPressure.TotalHorizontalForce.HasValue)
                    {
                        total.WaterHorizontalForce = MathUtils.RoundOff(result.EachRow[i].WaterPressure.TotalHorizontalForce.Value, DECIMAL_DIGITS);
                        total.WaterOverturningMoment = MathUtils.RoundOff(result.EachRow[i].WaterPressure.TotalOverturningMoment.Value, DECIMAL_DIGITS);

                        total.TotalHorizontalForce = MathUtils.RoundOff(total.TotalHorizontalForce + total.WaterHorizontalForce.Value, DECIMAL_DIGITS);
                        total.TotalOverturningMoment = MathUtils.RoundOff(total.TotalOverturningMoment + total.WaterOverturningMoment.Value, DECIMAL_DIGITS);
                    }
                }

                // 流体力
                if (values.ConsidersFruid)
                {
                    total.FluidHorizontalForce = MathUtils.RoundOff(result.EachRow[i].Fluid.TotalForce.Value, DECIMAL_DIGITS);
                    total.FluidOverturningMoment = MathUtils.RoundOff(result.EachRow[i].Fluid.TotalOverturningMoment.Value, DECIMAL_DIGITS);


                    total.TotalHorizontalForce = MathUtils.RoundOff(total.TotalHorizontalForce + total.FluidHorizontalForce.Value, DECIMAL_DIGITS);
                    total.TotalOverturningMoment = MathUtils.RoundOff(total.TotalOverturningMoment + total.FluidOverturningMoment.Value, DECIMAL_DIGITS);
                }







                result.EachRow[i].Total = (TotalLoadData)DeepCopyUtils.DeepCopy(total);

                // D is the resultant's distance from the front toe, (Mr - Mo)/V. E is its offset
                // from the middle of the base: V=100, Mr=150, Mo=30 gives D=1.2, and a base width
                // of 3 gives E=0.3.
                result.EachRow[i].D = MathUtils.RoundOff((result.EachRow[i].Total.TotalResistingMoment - result.EachRow[i].Total.TotalOverturningMoment) / result.EachRow[i].Total.TotalVerticalForce, DECIMAL_DIGITS);
                result.EachRow[i].E = (values.KagoMethod == KagoMethodType.Quadrangle) ? MathUtils.RoundOff(values.B2 / 2.0 - result.EachRow[i].D, DECIMAL_DIGITS) : MathUtils.RoundOff((values.RowN[i] * values.B / 2.0) - result.EachRow[i].D, DECIMAL_DIGITS);

            }
        }

        /// <summary>
        /// 圧縮応力度照査
        /// </summary>
        /// <param name="values"></param>
        /// <param name="result"></param>
        private void CalcCompressive(FutonKagoApplicationData values, FutonKagoApplicationResultData result)
        {
            // Compressive stress is the row's vertical force over its width; the factor of safety
            // Po/Pm is floored to 0.001 and must reach CompressiveSafetyFactor.
            double sf = 0;

            switch (values.CompressiveEvaluateMethod)
            {
                case ReferencesBookType.Donou:
                    // Donou reads the second row from the bottom, over RowN[1]*B, and gives Pm 0
                    // for a single-row wall.
                    result.Compressive.Pm = (result.EachRow.Count >= 2) ? MathUtils.RoundOff(result.EachRow[1].Total.TotalVerticalForce / (values.RowN[1] * values.B), DECIMAL_DIGITS) : 0;
                    sf = values.CompressiveSafetyFactor;
                    break;
                case ReferencesBookType.Rubblenet:
                    result.Compressive.Pm = MathUtils.RoundOff((result.EachRow[0].Total.TotalVerticalForce/ values.B2), DECIMAL_DIGITS);
                    sf = values.CompressiveSafetyFactor;
                    break;
            }

            if (result.Compressive.Pm != 0)
            {
                // Po=100 and Pm=35 give Fs 2.857; a Pm of 0 gives infinity, which always passes.
                result.Compressive.Fs = MathUtils.Floor(values.Po / result.Compressive.Pm, 0.001);
            }
            else
            {
                result.Compressive.Fs = double.PositiveInfinity;
            }

            result.Compressive.Safe = result.Compressive.Fs >= sf;
        }

        /// <summary>
        /// 転倒照査
        /// </summary>
        /// <param name="values"></param>
        /// <param name="result"></param>
        private void CalcOverturning(FutonKagoApplicationData values, FutonKagoApplicationResultData result)
        {
            // Quadrangle checks only row 0, over width B2; Futon checks every row, each over its
            // own width RowN[i]*B.
            int rowCount = 1;
            if (values.KagoMethod == KagoMethodType.Futon)
            {
                rowCount = values.N;
                for (int i = 0; i < rowCount; i++)
                {
                    result.EachRow[i].B = MathUtils.RoundOff(values.B * values.RowN[i], DECIMAL_DIGITS);
                }
                
            }

            else
            {
                result.EachRow[0].B = MathUtils.RoundOff(values.B2, DECIMAL_DIGITS);
            }

            switch (values.OverturningEvaluateMethod)
            {
                case ReferencesBookType.Dourodokou:
                    for (int i = 0; i < rowCount; i++)
                    {
                        // Dourodokou: with Alpha>=0 the eccentricity |E| must stay within B/6 (0.5
                        // for B=3). With Alpha<0, D must exceed B/2 instead.
                        if (result.EachRow[i].Alpha >= 0)
                        {
                            result.EachRow[i].Overturning.DorE = Math.Abs(result.EachRow[i].E);
                            result.EachRow[i].Overturning.ToleranceDorE = result.EachRow[i].B / 6.0;
                            result.EachRow[i].Overturning.SafeDorE = result.EachRow[i].Overturning.DorE <= result.EachRow[i].Overturning.ToleranceDorE;
                        }
                        else
                        {
                            result.EachRow[i].Overturning.DorE = result.EachRow[i].D;
                            result.EachRow[i].Overturning.ToleranceDorE = result.EachRow[i].B / 2.0;
                            result.EachRow[i].Overturning.SafeDorE = result.EachRow[i].Overturning.DorE > result.EachRow[i].Overturning.ToleranceDorE;
                        }
                        result.EachRow[i].Overturning.Safe = result.EachRow[i].Overturning.SafeDorE;

                    }

                    break;
                case ReferencesBookType.Jakago:
                    for (int i = 0; i < rowCount; i++)
                    {
                        // Jakago: Fs is resisting over absolute overturning moment, floored to
                        // 0.001. A zero overturning moment gives +infinity or -infinity by the
                        // sign of the resisting moment, so the comparison still works.
                        double overturning = Math.Abs(result.EachRow[i].Total.TotalOverturningMoment);
                        if (overturning != 0)
                        {
                            result.EachRow[i].Overturning.Fs = MathUtils.Floor(result.EachRow[i].Total.TotalResistingMoment / overturning, 0.001);
                        }
                        else
                        {
                            if (result.EachRow[i].Total.TotalResistingMoment >= 0)
                            {
                                result.EachRow[i].Overturning.Fs = double.PositiveInfinity;
                            }
                            else
                            {
                                result.EachRow[i].Overturning.Fs = double.NegativeInfinity;
                            }
                        }
                        result.EachRow[i].Overturning.SafeFs = result.EachRow[i].Overturning.Fs >= values.OverturningSafetyFactor;

                        // Gravity uses |E|; Leaning uses the signed E, so a negative eccentricity
                        // always passes the B/6 limit.
                        result.EachRow[i].Overturning.DorE = (values.RetainingWall == RetainingWallType.Gravity) ? Math.Abs(result.EachRow[i].E) : result.EachRow[i].E;
                        result.EachRow[i].Overturning.ToleranceDorE = result.EachRow[i].B / 6.0;
                        result.EachRow[i].Overturning.SafeDorE = result.EachRow[i].Overturning.DorE <= result.EachRow[i].Overturning.ToleranceDorE;

                        result.EachRow[i].Overturning.Safe = result.EachRow[i].Overturning.SafeFs && result.EachRow[i].Overturning.SafeDorE;
                    }
                    break;

                case ReferencesBookType.Donou:
                case ReferencesBookType.Rubblenet:

                    for (int i = 0; i < rowCount; i++)
                    {
                        // Donou and Rubblenet allow E up to B/3; |E| is used only for Gravity
                        // walls without earth pressure.
                        result.EachRow[i].Overturning.DorE = (values.RetainingWall == RetainingWallType.Gravity && !values.ConsidersEarthPressure) ? Math.Abs(result.EachRow[i].E) : result.EachRow[i].E;
                        result.EachRow[i].Overturning.ToleranceDorE = result.EachRow[i].B / 3.0;
                        result.EachRow[i].Overturning.SafeDorE = result.EachRow[i].Overturning.DorE <= result.EachRow[i].Overturning.ToleranceDorE;
                        result.EachRow[i].Overturning.Safe = result.EachRow[i].Overturning.SafeDorE;

                    }

                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// 滑動照査
        /// </summary>
        /// <param name="values"></param>
        /// <param name="result"></param>
        private void CalcSliding(FutonKagoApplicationData values, FutonKagoApplicationResultData result)
        {
            // Sliding Fs is (V*mu + cohesion*width)/|H|, floored to 0.001. A zero horizontal force
            // gives +infinity or -infinity by the sign of the numerator, and the result must reach
            // SlidingSafetyFactor.
            switch(values.KagoMethod)
            {
                case KagoMethodType.Quadrangle:
                    // Quadrangle uses My3 and Ct over the full base B2.
                    result.EachRow[0].Sliding.My = values.My3;
                    double sliding = Math.Abs(result.EachRow[0].Total.TotalHorizontalForce);
                    if (sliding != 0)
                    {
                        result.EachRow[0].Sliding.Fs = MathUtils.Floor((result.EachRow[0].Total.TotalVerticalForce * result.EachRow[0].Sliding.My + values.Ct * values.B2) / sliding, 0.001);
                    }
                    else
                    {
                        if ((result.EachRow[0].Total.TotalVerticalForce * result.EachRow[0].Sliding.My + values.Ct * values.B2) >= 0)
                        {
                            result.EachRow[0].Sliding.Fs = double.PositiveInfinity;
                        }
                        else
                        {
                            result.EachRow[0].Sliding.Fs = double.NegativeInfinity;
                        }
                    }
                    result.EachRow[0].Sliding.Safe = result.EachRow[0].Sliding.Fs >= values.SlidingSafetyFactor;

                    break;
                case KagoMethodType.Futon:
                    for(int i = 0; i < values.N; i++)
                    {
                        double area = values.RowN[i] * values.B;
                        if(i==0)
                        {
                            // The bottom row bears on the ground and uses My3 and Ct; upper rows
                            // bear on baskets and use C.
                            result.EachRow[i].Sliding.My = values.My3;
                            result.EachRow[i].Sliding.C = values.Ct;
                        }
                        else
                        {
                            // A row narrower than the one below sits entirely on baskets and uses
                            // My1.
                            if (values.RowN[i] < values.RowN[i - 1])
                            {
                                result.EachRow[i].Sliding.My = values.My1;
                            }
                            else
                            {
                                // A row at least as wide as the one below mixes My1 over L1 =
                                // width - H*N1 with My2 over the overhang L2 = H*N1. Width 3 with
                                // H*N1=0.5, My1=0.6, My2=0.8 gives (1.5+0.4)/3 = 0.633.
                                result.EachRow[i].Sliding.L1 = MathUtils.RoundOff(area - values.H * values.N1, DECIMAL_DIGITS);
                                result.EachRow[i].Sliding.L2 = MathUtils.RoundOff(values.H * values.N1, DECIMAL_DIGITS);
                                result.EachRow[i].Sliding.MyEp = MathUtils.RoundOff((result.EachRow[i].Sliding.L1 * values.My1 + result.EachRow[i].Sliding.L2 * values.My2) / area, DECIMAL_DIGITS);
                                result.EachRow[i].Sliding.My = result.EachRow[i].Sliding.MyEp;
                            }
                            result.EachRow[i].Sliding.C = values.C;
                        }
                        double sliding2 = Math.Abs(result.EachRow[i].Total.TotalHorizontalForce);
                        if (sliding2 != 0)
                        {
                            result.EachRow[i].Sliding.Fs = MathUtils.Floor((result.EachRow[i].Total.TotalVerticalForce* result.EachRow[i].Sliding.My + result.EachRow[i].Sliding.C * values.B * values.RowN[i]) / (sliding2), 0.001);
                        }
                        else
                        {
                            if ((result.EachRow[i].Total.TotalVerticalForce* result.EachRow[i].Sliding.My + result.EachRow[i].Sliding.C * values.B * values.RowN[i]) >= 0)
                            {
                                result.EachRow[i].Sliding.Fs = double.PositiveInfinity;
                            }
                            else
                            {
                                result.EachRow[i].Sliding.Fs = double.NegativeInfinity;
                            }
                        }
                        result.EachRow[i].Sliding.Safe = result.EachRow[i].Sliding.Fs >= values.SlidingSafetyFactor;
                    }
                    break;

            }
        }

        /// <summary>
        /// 支圧照査
        /// </summary>
        /// <param name="values"></param>
        /// <param name="result"></param>
        private void CalcBearing(FutonKagoApplicationData values, FutonKagoApplicationResultData result)
        {
            // Bearing is checked at the base only, from row 0's totals and the full base width B2.
            double V = result.EachRow[0].Total.TotalVerticalForce;
            double Mr = result.EachRow[0].Total.TotalResistingMoment;
            double Mo = result.EachRow[0].Total.TotalOverturningMoment;
            double E = result.EachRow[0].E;
            double D = result.EachRow[0].D;
            double B = values.B2;


            switch (values.BearingCapacityEvaluateMethod)
            {
                case ReferencesBookType.Dourodokou:


                    if (result.EachRow[0].Alpha < 0)
                    {
                        if (B / 3 <= D && D <= B / 2)
                        {
                            // The trapezoid edges are V/B*(1±6E/B): V=200, B=4, E=0.4 gives 80 and
                            // 20, so QMax=80. With D=1.0, under B/3, the triangle gives 133.334
                            // after the ceiling.
                            result.Bearing.q1 = MathUtils.Ceiling(V / B * (1 + 6 * E / B), 0.001);
                            result.Bearing.q2 = MathUtils.Ceiling(V / B * (1 - 6 * E / B), 0.001);
                            result.Bearing.QMax = Math.Max(result.Bearing.q1, result.Bearing.q2);
                        }
                        else if (D < B / 3)
                        {
                            result.Bearing.QMax = MathUtils.Ceiling(2 * V / (3 * D), 0.001);
                        }
                        else
                        {
                            double Omega = Math.Abs(MathUtils.ToRadians(result.EachRow[0].Alpha));

                            // Qt is 0 while D is at most KapaD*B; beyond that it comes from the
                            // leftover moment Mr-Mo-KapaD*B*V spread over the face length
                            // L=H1/cos(Omega). Qv is V minus Qt's vertical part.
                            if (D <= values.KapaD * B)
                            {
                                result.Bearing.Qt = 0;
                            }
                            else
                            {
                                result.Bearing.L = MathUtils.RoundOff(values.H1 / Math.Cos(Omega), DECIMAL_DIGITS);
                                result.Bearing.Qt = MathUtils.RoundOff((Mr - Mo - values.KapaD * B * V) / (B * Math.Sin(Omega) * (1 - values.KapaD) + result.Bearing.L * (1 - values.KapaL / 3)), DECIMAL_DIGITS);
                            }
                            result.Bearing.Qv = MathUtils.RoundOff(V - result.Bearing.Qt * Math.Sin(Omega), DECIMAL_DIGITS);
                            result.Bearing.Qv1 = MathUtils.Ceiling(2 * result.Bearing.Qv * (2 - 3 * values.KapaD) / values.B2, 0.001);
                            result.Bearing.Qv2 = MathUtils.Ceiling(2 * result.Bearing.Qv * (3 * values.KapaD - 1) / values.B2, 0.001);
                            result.Bearing.QMax = Math.Max(result.Bearing.Qv1, result.Bearing.Qv2);
                        }
                    }
                    //基礎前傾の場合
                    else
                    {
                        // With Alpha>=0 the trapezoid range widens to 2B/3, and beyond it the
                        // triangle is measured from the back edge, 2V/(3(B-D)).
                        if (B / 3 <= D && D <= 2 * B / 3)
                        {
                            result.Bearing.q1 = MathUtils.Ceiling(V / B * (1 + 6 * E / B), 0.001);
                            result.Bearing.q2 = MathUtils.Ceiling(V / B * (1 - 6 * E / B), 0.001);
                            result.Bearing.QMax = Math.Max(result.Bearing.q1, result.Bearing.q2);
                        }
                        else if (D < B / 3)
                        {
                            result.Bearing.QMax = MathUtils.Ceiling(2 * V / (3 * D), 0.001);
                        }
                        else
                        {
                            result.Bearing.QMax = MathUtils.Ceiling(2 * V / (3 * (B - D)), 0.001);
                        }
                    }
                    result.Bearing.Safe = result.Bearing.QMax <= values.SmallQa;

                    break;

                case ReferencesBookType.Jakago:
                    // Jakago: trapezoid while |E| is within B/6, otherwise the fixed 2V/B.
                    if (Math.Abs(E) <= values.B2 / 6)
                    {
                        result.Bearing.q1 = MathUtils.Ceiling(V / B * (1 + 6 * E / B), 0.001);
                        result.Bearing.q2 = MathUtils.Ceiling(V / B * (1 - 6 * E / B), 0.001);
                        result.Bearing.QMax = Math.Max(result.Bearing.q1, result.Bearing.q2);
                    }
                    else
                    {
                        result.Bearing.QMax = MathUtils.Ceiling(2 * V / B, 0.001);
                    }
                    result.Bearing.Safe = result.Bearing.QMax <= values.SmallQa;

                    break;
                case ReferencesBookType.Donou:
                case ReferencesBookType.Rubblenet:

                    double sf = values.BearingSafetyFactor;

                    // Donou and Rubblenet use the average pressure V/B2; Fs = LargeQa/QMax is
                    // floored to 0.001, and a zero pressure gives infinity.
                    result.Bearing.QMax = MathUtils.Ceiling(V / values.B2, 0.001);
                    if (result.Bearing.QMax != 0)
                    {
                        result.Bearing.Fs = MathUtils.Floor((values.LargeQa) / result.Bearing.QMax, 0.001);
                    }
                    else
                    {
                        result.Bearing.Fs = double.PositiveInfinity;
                    }
                    result.Bearing.Safe = result.Bearing.Fs >= sf;
                    break;


                default:
                    break;
            }

        }
        /// <summary>
        /// 掃流力照査
        /// </summary>
        /// <param name="values"></param>
        /// <param name="result"></param>
        private void CalcTractive(FutonKagoApplicationData values, FutonKagoApplicationResultData result)
        {
            double hA = values.Hd;
            double s = values.s;
            double g = values.g;
            // A front depth of zero or less sets the required size Dm1 to 0, so only Dm2 can fail
            // the check.
            if (hA <= 0)
            {
                result.Tractive.Dm1 = 0;
            }
            else
            {
                // Required size Dm1 = Vd1²/(L²*TauD*s*g), with L from the depth-to-Dm ratio; a
                // zero denominator gives infinity and the check fails.
                double L = 6.0 + 5.75 * Math.Log10(hA / (2.5 * values.Dm));
                double denominator = L * L * values.TauD * s * g;
                result.Tractive.Dm1 = (denominator != 0) ? MathUtils.Ceiling(values.Vd1 * values.Vd1 / denominator, 0.001) : double.PositiveInfinity;
            }

            // With earth pressure and back water present, only the front is checked and Dm2 stays
            // null. Back water counts as present when H2 is above Df with the shield, or Hd is
            // nonzero without it.
            if (values.ConsidersEarthPressure)
            {
                //土圧を考慮しているとき
                if ((values.ConsidersWaterShield && values.H2 > values.Df) || (!values.ConsidersWaterShield && values.Hd != 0))
                {
                    result.Tractive.Safe = values.Dm >= result.Tractive.Dm1;
                    result.Tractive.Dm2 = null;
                    return;
                }
            }

            // Back depth: H2 minus Df with the shield, otherwise Hd.
            double hB = (values.ConsidersWaterShield) ? MathUtils.RoundOff(values.H2 - values.Df, DECIMAL_DIGITS) : values.Hd;

            // LA is computed before the depth test but used only when hB is positive, so a NaN
            // from a non-positive depth never reaches a result.
            double LA = 6.0 + 5.75 * Math.Log10(hB / (2.5 * values.Dm));
            double denominator2 = LA * LA * values.TauD * s * g;
            if (hB <= 0)
            {
                result.Tractive.Dm2 = null;
                result.Tractive.Safe = values.Dm >= result.Tractive.Dm1;
            }
            else
            {
                result.Tractive.Dm2 = (denominator2 != 0) ? MathUtils.Ceiling(values.Vd2 * values.Vd2 / denominator2, 0.001) : double.PositiveInfinity;
                // Both sizes must be met when there is back water.
                result.Tractive.Safe = values.Dm >= result.Tractive.Dm1 && values.Dm >= result.Tractive.Dm2;
            }
        }

        /// <summary>
        /// Builds fixed-width tables (columns padded to 10, rows listed top row first) of
        /// self-weight, governing earth pressure, water pressure, fluid force and load totals, and
        /// writes them to a UTF-8 text file. With earth pressure on, it also writes one file per
        /// row listing every trial angle, with the governing one marked.
        /// </summary>
        private void OutputText(FutonKagoApplicationData values, FutonKagoApplicationResultData result)
        {
            string OutputString = "";
            OutputString += "■自重\r\n\r\n";
            int widSize = 10;
            OutputString += "i".PadLeft(widSize) + "|" + "".PadLeft(widSize) + "|" + "Menseki".PadLeft(widSize) + "|" + "gamma".PadLeft(widSize) + "|" + "V Force".PadLeft(widSize) + "|" + "X Arm".PadLeft(widSize) + "|" + "R Momemt".PadLeft(widSize) + "\r\n";
            // Counting down prints the top row first, labelled N down to 1.
            for (int i = values.N - 1; i >= 0; i--)
            {
                OutputString += (i + 1).ToString().PadLeft(widSize) + "|" + "ON_WATER".PadLeft(widSize) + "|" + result.EachRow[i].KagoWeight.OnWaterArea.ToString().PadLeft(widSize) + "|" + values.GammaC.ToString().PadLeft(widSize) + "|" + (result.EachRow[i].KagoWeight.OnWaterForce).ToString().PadLeft(widSize) + "|" + (result.EachRow[i].KagoWeight.OnWaterArm).ToString().PadLeft(widSize) + "|" + (result.EachRow[i].KagoWeight.OnWaterMoment).ToString().PadLeft(10) + "\r\n";
                OutputString += (i + 1).ToString().PadLeft(widSize) + "|" + "IN_WATER".PadLeft(widSize) + "|" + result.EachRow[i].KagoWeight.InWaterArea.ToString().PadLeft(widSize) + "|" + values.GammaCW.ToString().PadLeft(widSize) + "|" + (result.EachRow[i].KagoWeight.InWaterForce).ToString().PadLeft(widSize) + "|" + (result.EachRow[i].KagoWeight.InWaterArm).ToString().PadLeft(widSize) + "|" + (result.EachRow[i].KagoWeight.InWaterMoment).ToString().PadLeft(10) + "\r\n";
            }
            OutputString += "\r\n";

            if (values.ConsidersEarthPressure)
            {
                OutputString += "■土圧\r\n\r\n";
                OutputString += "各検討段に作用する土圧" + "\r\n";

                OutputString += "i".PadLeft(widSize) + "|" + "alpha".PadLeft(widSize) + "|" + "omega".PadLeft(widSize) + "|" + "P Doatsu".PadLeft(widSize) + "|" + "Pv Doatsu".PadLeft(widSize) + "|" + "Ph Doatsu".PadLeft(widSize) + "|" + "In W Area".PadLeft(widSize) + "|" + "On W Area".PadLeft(widSize) + "\r\n";
                for (int i = values.N - 1; i >= 0; i--)
                {
                    // Columns come from the MaxDoatsu entry of each row, including the wet and dry
                    // wedge areas recomputed from its stored polygons.
                    OutputString += (i + 1).ToString().PadLeft(widSize) + "|" + result.EachRow[i].Alpha.ToString().PadLeft(widSize) + "|" + result.EachRow[i].Doatsu.MaxDoatsu().Omega.ToString().PadLeft(widSize) + "|" + result.EachRow[i].Doatsu.MaxDoatsu().P.ToString().PadLeft(widSize) + "|" + result.EachRow[i].Doatsu.MaxDoatsu().Pv.ToString().PadLeft(widSize) + "|" + result.EachRow[i].Doatsu.MaxDoatsu().Ph.ToString().PadLeft(widSize) + "|" + MathUtils.RoundOff(result.EachRow[i].Doatsu.MaxDoatsu().InWaterPolygon.GetArea(), DECIMAL_DIGITS).ToString().PadLeft(widSize) + "|" + MathUtils.RoundOff(result.EachRow[i].Doatsu.MaxDoatsu().OnWaterPolygon.GetArea(), DECIMAL_DIGITS).ToString().PadLeft(widSize) + "\r\n";

                }
                OutputString += "\r\n";
            }


            if (values.ConsidersWaterPressure)
            {
                OutputString += "■静水圧\r\n\r\n";
                OutputString += "水の単位体積重量 γw [kN/m³]: " + values.GammaW + "\r\n";

                OutputString += "水圧鉛直力は考慮 ";
                if (values.ConsidersWaterPressureVerticalForce)
                {
                    OutputString += "する。";
                }
                else
                {
                    OutputString += "しない。";
                }
                OutputString += "\r\n\r\n";

                OutputString += "各検討段に作用する静水圧" + "\r\n";

                OutputString += "i".PadLeft(widSize) + "|" + "".PadLeft(widSize) + "|" + "V Force".PadLeft(widSize) + "|" + "H Force".PadLeft(widSize) + "|" + "X Arm".PadLeft(widSize) + "|" + "Y Arm".PadLeft(widSize) + "|" + "R Moment".PadLeft(widSize) + "|" + "O Moment".PadLeft(widSize) + "\r\n";
                for (int i = values.N - 1; i >= 0; i--)
                {
                    OutputString += (i + 1).ToString().PadLeft(widSize) + "|" + "FRONT".PadLeft(widSize) + "|" + result.EachRow[i].WaterPressure.FrontVerticalForce.ToString().PadLeft(widSize) + "|" + result.EachRow[i].WaterPressure.FrontHorizontalForce.ToString().PadLeft(widSize) + "|" + result.EachRow[i].WaterPressure.FrontXArm.ToString().PadLeft(widSize) + "|" + result.EachRow[i].WaterPressure.FrontYArm.ToString().PadLeft(widSize) + "|" + result.EachRow[i].WaterPressure.FrontResistingMoment.ToString().PadLeft(widSize) + "|" + result.EachRow[i].WaterPressure.FrontOverturningMoment.ToString().PadLeft(widSize) + "\r\n";
                    OutputString += (i + 1).ToString().PadLeft(widSize) + "|" + "BACK".PadLeft(widSize) + "|" + result.EachRow[i].WaterPressure.BackVerticalForce.ToString().PadLeft(widSize) + "|" + result.EachRow[i].WaterPressure.BackHorizontalForce.ToString().PadLeft(widSize) + "|" + result.EachRow[i].WaterPressure.BackXArm.ToString().PadLeft(widSize) + "|" + result.EachRow[i].WaterPressure.BackYArm.ToString().PadLeft(widSize) + "|" + result.EachRow[i].WaterPressure.BackResistingMoment.ToString().PadLeft(widSize) + "|" + result.EachRow[i].WaterPressure.BackOverturningMoment.ToString().PadLeft(widSize) + "\r\n";
                }
                OutputString += "\r\n";
            }

            if (values.ConsidersFruid)
            {
                OutputString += "■流体力\r\n\r\n";
                OutputString += "水の密度 ρ [g/cm³]:" + values.Rho + "\r\n";
                OutputString += "抗力係数 Cd:" + values.Cd + "\r\n";
                OutputString += "前面設計流速 Vd1 [m/s]:" + values.Vd1 + "\r\n";
                OutputString += "背面設計流速 Vd2 [m/s]:" + values.Vd2 + "\r\n\r\n";

                OutputString += "各検討段に作用する流体力" + "\r\n";
                OutputString += "i".PadLeft(widSize) + "|" + "".PadLeft(widSize) + "|" + "FluidForce".PadLeft(widSize) + "|" + "Y Arm".PadLeft(widSize) + "|" + "O Morment".PadLeft(widSize) + "\r\n";
                for (int i = values.N - 1; i >= 0; i--)
                {
                    OutputString += (i + 1).ToString().PadLeft(widSize) + "|" + "FRONT".PadLeft(widSize) + "|" + result.EachRow[i].Fluid.FrontForce.ToString().PadLeft(widSize) + "|" + result.EachRow[i].Fluid.FrontYArm.ToString().PadLeft(widSize) + "|" + result.EachRow[i].Fluid.FrontOverturningMoment.ToString().PadLeft(widSize) + "\r\n";
                    OutputString += (i + 1).ToString().PadLeft(widSize) + "|" + "BACK".PadLeft(widSize) + "|" + result.EachRow[i].Fluid.BackForce.ToString().PadLeft(widSize) + "|" + result.EachRow[i].Fluid.BackYArm.ToString().PadLeft(widSize) + "|" + result.EachRow[i].Fluid.BackOverturningMoment.ToString().PadLeft(widSize) + "\r\n";
                }
                OutputString += "\r\n";
            }


            OutputString += "■作用荷重の集計\r\n\r\n";

            OutputString += "i".PadLeft(widSize) + "|" + "V Kago".PadLeft(widSize) + "|" + "V Doatsu".PadLeft(widSize) + "|" + "V water".PadLeft(widSize) + "|" + "V Total".PadLeft(widSize) + "|" + "H Doatsu".PadLeft(widSize) + "|" + "H Water".PadLeft(widSize) + "|" + "H Fluid".PadLeft(widSize) + "|" + "H Total".PadLeft(widSize) + "\r\n";
            for (int i = values.N - 1; i >= 0; i--)
            {
                OutputString += (i + 1).ToString().PadLeft(widSize) + "|" + (result.EachRow[i].Total.KagoVerticalForce).ToString().PadLeft(widSize) + "|" + (result.EachRow[i].Total.SoilVerticalForce).ToString().PadLeft(widSize) + "|" + (result.EachRow[i].Total.WaterVerticalForce).ToString().PadLeft(widSize) + "|" + (result.EachRow[i].Total.TotalVerticalForce).ToString().PadLeft(widSize) + "|" + (result.EachRow[i].Total.SoilHorizontalForce).ToString().PadLeft(widSize) + "|" + (result.EachRow[i].Total.WaterHorizontalForce).ToString().PadLeft(widSize) + "|" + (result.EachRow[i].Total.FluidHorizontalForce).ToString().PadLeft(widSize) + "|" + (result.EachRow[i].Total.TotalHorizontalForce).ToString().PadLeft(widSize) + "\r\n";
            }
            OutputString += "\r\n";
            OutputString += "i".PadLeft(widSize) + "|" + "Mr Kago".PadLeft(widSize) + "|" + "Mr Doatsu".PadLeft(widSize) + "|" + "Mr water".PadLeft(widSize) + "|" + "Mr Total".PadLeft(widSize) + "|" + "Mo Doatsu".PadLeft(widSize) + "|" + "Mo Water".PadLeft(widSize) + "|" + "Mo Fluid".PadLeft(widSize) + "|" + "Mo Total".PadLeft(widSize) + "\r\n";
            for (int i = values.N - 1; i >= 0; i--)
            {
                OutputString += (i + 1).ToString().PadLeft(widSize) + "|" + (result.EachRow[i].Total.KagoResistingMoment).ToString().PadLeft(widSize) + "|" + (result.EachRow[i].Total.SoilResistingMoment).ToString().PadLeft(widSize) + "|" + (result.EachRow[i].Total.WaterResistingMoment).ToString().PadLeft(widSize) + "|" + (result.EachRow[i].Total.TotalResistingMoment).ToString().PadLeft(widSize) + "|" + (result.EachRow[i].Total.SoilOverturningMoment).ToString().PadLeft(widSize) + "|" + (result.EachRow[i].Total.WaterOverturningMoment).ToString().PadLeft(widSize) + "|" + (result.EachRow[i].Total.FluidOverturningMoment).ToString().PadLeft(widSize) + "|" + (result.EachRow[i].Total.TotalOverturningMoment).ToString().PadLeft(widSize) + "\r\n";
            }
            OutputString += "\r\n";


            // The writer is opened with overwrite (append false), so each run replaces the
            // previous table.
            StreamWriter sw = new StreamWriter(@"C:\Users\Owner\FT\作用荷重.txt", false, System.Text.Encoding.UTF8);

            sw.Write(OutputString);

            sw.Close();

            if (values.ConsidersEarthPressure)
            {
                for (int i = 0; i < values.N; i++)
                {
                    string OutputString2 = "";
                    OutputString2 += "omega".PadLeft(widSize) + "|" + "P".PadLeft(widSize) + "|" + "Pv".PadLeft(widSize) + "|" + "Ph".PadLeft(widSize) + "\r\n";
                    for (int j = 0; j < result.EachRow[i].Doatsu.list.Count(); j++)
                    {
                        OutputString2 += result.EachRow[i].Doatsu.list[j].Omega.ToString().PadLeft(widSize) + "|" + result.EachRow[i].Doatsu.list[j].P.ToString().PadLeft(widSize) + "|" + result.EachRow[i].Doatsu.list[j].Pv.ToString().PadLeft(widSize) + "|" + result.EachRow[i].Doatsu.list[j].Ph.ToString().PadLeft(widSize);
                        // An entry is marked as governing by matching Omega, so with equal angles
                        // every match would be marked.
                        if (result.EachRow[i].Doatsu.MaxDoatsu().Omega == result.EachRow[i].Doatsu.list[j].Omega)
                        {
                            OutputString2 += ", 最大土圧";
                        }
                        OutputString2 += "\r\n";
                    }

                    StreamWriter sw2 = new StreamWriter(@"C:\Users\Owner\FT\土圧" + (i + 1).ToString() + "段目.txt", false, System.Text.Encoding.UTF8);

                    sw2.Write(OutputString2);

                    sw2.Close();
                }
            }

        }

        /// <summary>
        /// Fills the text fields used for the material table from the already-derived input: a size
        /// label, counts and notes. Calc calls it right after SetInputValue so that RowN, B1, B2
        /// and N1 are final.
        /// </summary>
        public void SetCadMaterialTable(FutonKagoApplicationData values)
        {
            if (values.KagoMethod == KagoMethodType.Futon)
            {
                // The label is built from H, B and L each multiplied by 1000, joined with the ×
                // sign.
                values.kagoStandardName = "H" + (values.H * 1000).ToString() + "×B" + (values.B * 1000).ToString() + "×L" + (values.L * 1000).ToString();
                // Count is the box total times 10 over L, kept to one digit: RowN=[4,3,2], L=2
                // gives 45.0.
                double kagoCount = MathUtils.RoundOff(values.RowN.Sum() * 10 / values.L, DECIMAL_DIGITS - 2);
                values.kagoNumber = kagoCount.ToString();
                if (values.ReferenceBook == ReferencesBookType.Rubblenet)
                {
                    // Rubblenet takes the contents from the count times m3PerKago; other books use
                    // box total * H * B * 10.
                    values.kagoContentsNumber = MathUtils.RoundOff(kagoCount * values.m3PerKago, DECIMAL_DIGITS).ToString();
                }
                else
                {
                    values.kagoContentsNumber = MathUtils.RoundOff(values.RowN.Sum() * values.H * values.B * 10, DECIMAL_DIGITS).ToString();
                }
            }
            else
            {
                // Quadrangle takes the trapezoid area (B1+B2)*H1/2 times 10: B1=1, B2=3, H1=2
                // gives 40.
                values.kagoContentsNumber = MathUtils.RoundOff((values.B1 + values.B2) * values.H1 / 2 * 10, DECIMAL_DIGITS).ToString();
            }

            if (values.ReferenceBook == ReferencesBookType.Rubblenet)
            {
                values.kagoContentsNotes = "一袋当たりの中詰め材の体積 : " + values.m3PerKago.ToString() + " (m³)";
            }
            else
            {
                values.kagoContentsNotes = "";
            }

            if (values.ConsidersWaterShield)
            {
                // With the shield, the sheet count is the stack height plus the N-1 horizontal
                // runs plus any extension, times 10: N=3, H=0.5, N1=1 gives 25. Without the
                // shield, sheetNumber and sheetNotes keep their previous values.
                values.sheetNumber = ((values.N * values.H + (values.N - 1) * values.H * values.N1 + values.SheetExtendedLength) * 10).ToString();
                if (values.SheetExtendedLength != 0)
                {
                    values.sheetNotes = "追加延長 : " + values.SheetExtendedLength.ToString() + "m";
                }

            }
        }

    }
}
