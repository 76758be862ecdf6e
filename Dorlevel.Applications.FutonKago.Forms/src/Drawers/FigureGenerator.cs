/*
 * Builds the drawing entities for a kago retaining-structure cross-section: kago blocks, ground,
 * back soil, water, water-pressure and earth-pressure diagrams, fluid-force bands and their
 * dimension lines. Each Add… method appends entities to a caller-supplied IEnLayer. Geometry comes
 * from the shared input and result data, mostly through KagoDrawingTools and private get… methods
 * that compute outlines once and keep them in fields. Screen-space margins become drawing lengths
 * by dividing by ScreenScale and PaperScreen. SetDimensionLineTextPosition must run before the
 * label methods, and some label methods read lists that earlier Add… calls filled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Applications.FutonKago.Files;
using Dorlevel.Drawing;
using Dorlevel.Drawing.Entities;
using Dorlevel.Geometry;

namespace Dorlevel.Applications.FutonKago.Forms.Drawers
{
    // 図形データ生成。
    public class FigureGenerator
    {
        // --------------------
        // 定数
        // --------------------

        /// <summary>寸法線余白</summary>
        /// <remarks>桁数寸法線の余白。（単位：mm、スクリーン座標系）</remarks>
        private const int DimensionLineMargin = 40;

        /// <summary>寸法線余白</summary>
        /// <remarks>背面底版寸法線の余白。（単位：mm、スクリーン座標系）</remarks>
        private const int DimensionLineMargin2 = 40;

        /// <summary>寸法線余白</summary>
        /// <remarks>前面寸法線の余白。（単位：mm、スクリーン座標系）</remarks>
        private const int DimensionLineMargin3 = 25;

        /// <summary>寸法線余白</summary>
        /// <remarks>壁面線の幅寸法線の余白。（Dfの寸法線とベースラインの差）（単位：mm、スクリーン座標系）</remarks>
        private const int BottomDimensionLineMargin1 = -30;

        /// <summary>寸法線余白</summary>
        /// <remarks>壁面線の幅寸法線の余白。（Dfの寸法線とベースラインの差）（単位：mm、スクリーン座標系）</remarks>
        private const int BottomDimensionLineMargin2 = -60;

        /// <summary>寸法線余白</summary>
        /// <remarks>上載荷重寸法線の余白。（単位：mm、スクリーン座標系）</remarks>
        private const int QDimensionLineMargin = 20;

        /// <summary>寸法線余白</summary>
        /// <remarks>上載荷重寸法線の余白。（単位：mm、スクリーン座標系）</remarks>
        private const int QDimensionLineMargin2 = 29;

        /// <summary>アームのライン長さ</summary>
        /// <remarks>（単位：mm、スクリーン座標系）</remarks>
        private const int ArmLineLength = 25;

        /// <summary>矢印のライン長さ</summary>
        /// <remarks>（単位：mm、スクリーン座標系）</remarks>
        private const int ArrowLineLength = 20;

        /// <summary>矢印のライン高さ</summary>
        /// <remarks>（単位：mm、スクリーン座標系）</remarks>
        private const int ArrowLineMarginHeight = 10;

        /// <summary>壁面線から寸法線余白</summary>
        /// <remarks>（単位：mm、スクリーン座標系）</remarks>
        private const int PhDimensionLineMargin = 110;

        /// <summary>寸法線余白。流体力にのみ使われているようです。</summary>
        /// <remarks>（単位：mm、スクリーン座標系）</remarks>
        private const int DimensionLineMarginForFluid = 30;

        /// <summary>寸法線余白。流体力にのみ使われているようです。</summary>
        /// <remarks>（単位：mm、スクリーン座標系）</remarks>
        private const int FrontDimensionLineMargin = 20;

        /// <summary>寸法線の幅</summary>
        /// <remarks>（単位：mm、スクリーン座標系）</remarks>
        public const int DimensionLineWidth = 20;

        /// <summary>背面寸法線余白</summary>
        /// <remarks>以前は背面水圧と壁面線の間に水平の寸法線を出して作用位置を表していた。
        /// 今は背面水圧はH2全てなので必要ない。勾配線位置を調整していた値。（単位：mm、スクリーン座標系）。</remarks>
        public const int BackDimensionLineMargin = 20;

        /// <summary>
        /// When true, AddWaterDimensionLayer anchors the H2 dimension at the block's bottom-right X
        /// instead of the right-side X from KagoDrawingTools. In both cases the anchor is then
        /// shifted right by the same margin.
        /// </summary>
        public bool H2DimensionLineOriginBottomRight = false;

        /// <summary>
        /// Screen-space width of ground and water to the right of the structure. A positive value
        /// overrides the right edge chosen otherwise in AddGroundForReport, AddBackSoilLayer and
        /// AddWaterLayer, giving right side + width / ScreenScale / PaperScreen.
        /// AddWaterPressureDimensionLineLayer uses it with no positivity check when earth pressure
        /// is off, so at the default 0 those lines start at the right side itself.
        /// </summary>
        public int GroundRightWidth;


        // --------------------
        // フィールド
        // --------------------

        private SharedObject<FutonKagoApplicationData> _applicationData;
        /// <summary>
        /// _applicationData holds the inputs and _resultData the computed geometry and forces.
        /// _fileData only supplies CurrentInputFlowStep, which is looked up in the dictionary from
        /// _getInputFlowOrder to decide whether labels tied to a later input step are drawn.
        /// </summary>
        private SharedObject<FutonKagoApplicationResultData> _resultData;
        private SharedObject<ApplicationFileData> _fileData;
        /// <summary>
        /// Called on each dimension-layer build rather than once, so the order is whatever the
        /// caller returns at that moment. A missing key for the current step or for
        /// InputFlowType.Earth makes the Dictionary indexer throw KeyNotFoundException.
        /// </summary>
        private Func<Dictionary<InputFlowType, int>> _getInputFlowOrder = null;

        // 算出済みパース図形
        private List<Vector> _kagoPoints = null;
        /// <summary>
        /// Each of these outline caches is filled by its get… method on first use and never
        /// cleared, so later changes to the shared data are not seen by this instance. The four Pw
        /// lists are instead rebuilt every time calculatePwPoints runs. Several dimension methods
        /// read these fields directly rather than through the getters, so the calls that fill them
        /// must come first.
        /// </summary>
        private List<Vector> _backSoilPoints = null;
        private List<Vector> _backSoilUpperPoints = null;
        private List<Vector> _earthPressurePoints = null;
        private List<Vector> _blockAreaPoints = null;
        private List<Vector> _pwh1Points = null;
        private List<Vector> _pwh2Points = null;
        private List<Vector> _pwv1Points = null;
        private List<Vector> _pwv2Points = null;

        // 帳票かどうか
        private bool _isForReport = false;


        // --------------------
        // コンストラクタ
        // --------------------
        public FigureGenerator(SharedObject<FutonKagoApplicationData> applicationData, SharedObject<FutonKagoApplicationResultData> resultData, SharedObject<ApplicationFileData> fileData, Func<Dictionary<InputFlowType, int>> getInputFlowOrder, bool isForReport)
        {
            // Each passed SharedObject is wrapped in a new SharedObject. Values are read through
            // .Value when a method runs, so apart from the outline caches the generator keeps no
            // copy of the data.
            _applicationData = new SharedObject<FutonKagoApplicationData>(applicationData);
            _resultData = new SharedObject<FutonKagoApplicationResultData>(resultData);
            _fileData = new SharedObject<ApplicationFileData>(fileData);
            _getInputFlowOrder = getInputFlowOrder;
            // AddWaterPressureLayer reads this stored flag to leave out its action-line arrows.
            // The dimension methods take their own isForReport argument instead, and that argument
            // may differ from this flag.
            _isForReport = isForReport;
        }

        // --------------
        // プロパティ
        // --------------
        public double ScreenScale { get; set; }
        /// <summary>
        /// Together with ScreenScale this converts screen lengths to drawing lengths: most methods
        /// divide a screen value by ScreenScale and then by PaperScreen. For example, 40 with
        /// ScreenScale 50 and PaperScreen 1 gives 0.8. Both default to 0, which makes every such
        /// length infinite, so set them before calling any Add… method.
        /// </summary>
        public double PaperScreen { get; set; }

        public List<List<Vector>> KagoLayout { get; set; }

        public List<Vector> WallQuadangle { get; set; }

        /// <summary>背面土、土圧の寸法線引き出しを拡張するか（単位：mm、スクリーン座標系）</summary>
        public bool IsLargeBackSoil { get; set; }

        /// <summary>
        /// Screen-space widths that callers may adjust. WaterLeftWidth is how far front water and
        /// its labels extend left of the origin. H2DimensionLineMargin and H2AssistLineLength place
        /// the H2 dimension. The two Fruid widths set how far the fluid bands sit outside the
        /// structure, and they also give the default right edge of the ground and water.
        /// </summary>
        public int WaterLeftWidth = 60;
        public int H2DimensionLineMargin = 40;
        public int H2AssistLineLength = 40;

        public int FrontFruidLineMarginWidth = 70;
        public int BackFruidLineMarginWidth = 70;
        // メソッド
        public double GetWaterPressureDrawingLeft()
        {
            // Rebuilds all four Pw outlines, then returns the X of the front horizontal triangle's
            // left tip, which is outerX minus (Df + Hd). With outerX 0 and Df + Hd = 1.2 the
            // result is −1.2.
            calculatePwPoints();
            return _pwh1Points[0].X;
        }

        public double GetWaterPressureDrawingWidth()
        {
            // The width runs from that left tip to the rightmost pwh2 point. The running maximum
            // starts at 0, so the right end is never left of the origin. With a left tip of −1.2
            // and pwh2 reaching 3.9, the width is 5.1.
            calculatePwPoints();
            Vector p1 = _pwh1Points[0];
            double left = p1.X;
            double right = 0;
            foreach (var item in _pwh2Points)
            {
                right = Math.Max(right, item.X);
            }
            return right - left;
        }
        public double GetLeftDimensionLineWidth()
        {
            // Room left of the structure for labels, in screen units and not scaled. It is 100 +
            // WaterLeftWidth (160 by default) when front water is considered, otherwise 60.
            if(this._applicationData.Value.ConsidersFrontWater)
            {
                return 100 + this.WaterLeftWidth;
            }
            return 60;
        }
        public double GetRightDimensionLineWidth()
        {
            // Right-hand room is reserved only for the H2 dimension drawn without earth pressure,
            // at BackFruidLineMarginWidth + H2AssistLineLength (110 by default). h2Visible is set
            // by SetDimensionLineTextPosition, so before that call this returns 0.
            if(!this._applicationData.Value.ConsidersEarthPressure && h2Visible)
            {
                return this.BackFruidLineMarginWidth + this.H2AssistLineLength;
            }
            return 0;
        }
        /// <summary>
        /// Visibility and text-side flags for the labels. They default to false and only
        /// SetDimensionLineTextPosition sets them. The layer methods read them without recomputing,
        /// so they show the data as of the last call to that method.
        /// </summary>
        bool dfVisible;
        bool hdVisible;
        bool h2Visible;
        bool btVisible;
        bool l1Visible;
        bool l2Visible;
        bool qVisible;
        bool h0Visible;
        bool isBtDimensionTextUpper;
        bool isH0wDimensionTextUpper;
        bool isL1DimensionTextUpper;
        bool isBqDimensionTextUpper;
        public void SetDimensionLineTextPosition(bool isForReport)
        {
            // Lengths are compared with a 1e-8 tolerance, so tiny values count as absent. Bt is
            // tested by its absolute value, so a negative Bt is still dimensioned.
            btVisible = Math.Abs(this._applicationData.Value.Bt) > 0.00000001;
            l1Visible = this._applicationData.Value.L1 > 0.00000001;
            // The L2 span applies only when ConsidersL2 is set and L1 ≤ L2. The same rule chooses
            // point 4 in getBackSoilUpperPoints.
            l2Visible = this._applicationData.Value.ConsidersL2 && this._applicationData.Value.L1 <= this._applicationData.Value.L2;
            qVisible = 0 < this._applicationData.Value.Q;
            // With ConsidersL2 set, the surcharge needs L1 strictly below L2. At L1 = L2 the L2
            // span counts as visible, but q is hidden, and so are the L1 and L2 dimensions, which
            // both require qVisible.
            if (0 < this._applicationData.Value.Q && this._applicationData.Value.ConsidersL2)
            {
                qVisible = this._applicationData.Value.L1 < this._applicationData.Value.L2;
            }
            h0Visible = this._applicationData.Value.H0 > 0.00000001;
            this.isBtDimensionTextUpper = true;
            this.isH0wDimensionTextUpper = true;
            this.isL1DimensionTextUpper = true;
            // For reports, each visible item flips the text side of the next along the row above
            // the back soil. Example with Bt, H0 and L1 visible and no L2: Bt below, H0·N2 above,
            // L1 below, Bq above. Off the report path all three start above, and
            // isBqDimensionTextUpper keeps its earlier value, false until a report call sets it.
            if (isForReport)
            {            
                this.isBtDimensionTextUpper = btVisible ? false : true;
                this.isH0wDimensionTextUpper = h0Visible ? !this.isBtDimensionTextUpper : this.isBtDimensionTextUpper;
                this.isL1DimensionTextUpper = l1Visible ? !this.isH0wDimensionTextUpper : this.isH0wDimensionTextUpper;
                if (l2Visible)
                {
                    this.isL1DimensionTextUpper = !this.isL1DimensionTextUpper;
                }
                this.isBqDimensionTextUpper = !this.isL1DimensionTextUpper;
            }
            // Front-water labels need ConsidersFrontWater plus a Df or Hd above 1e-8. h2Visible
            // needs back water, the water shield and H2 above 1e-8.
            this.dfVisible = this._applicationData.Value.ConsidersFrontWater && 0.00000001 < this._applicationData.Value.Df;
            this.hdVisible = this._applicationData.Value.ConsidersFrontWater && 0.00000001 < this._applicationData.Value.Hd;
            this.h2Visible = this._applicationData.Value.ConsidersBackWater && this._applicationData.Value.ConsidersWaterShield && 0.00000001 < this._applicationData.Value.H2;
        }
        public SizeD GetDrawingLocalAreaSize()
        {
            // With earth pressure, the area is the back-soil outline's top-right corner: width is
            // the far end of the surface and height is the surface level. Otherwise width is 1.5 ×
            // GetRightSideX and height is GetBlockHeight, so a right side of 3 gives a width of
            // 4.5.
            if (_applicationData.Value.ConsidersEarthPressure)
            {
                Vector p = getBackSoilUpperPoints()[4];
                return new SizeD(p.X, p.Y);
            }
            else
            {
                KagoDrawingTools kdt = new KagoDrawingTools(_applicationData.Value, _resultData.Value);
                if (_isForReport && _applicationData.Value.ConsidersEarthPressure)
                {
                    return new SizeD(kdt.GetRightSideX(), kdt.GetBlockHeight());
                }
                else
                {
                    return new SizeD(kdt.GetRightSideX() * 1.5, kdt.GetBlockHeight());
                }
            }
        }
        /// <summary>
        /// Builds and caches the closed kago outline used by the Masonry methods. A single polygon
        /// is copied and closed by repeating its first point. With more polygons, only the first
        /// two are combined: points 1 and 2 of the first, then 0 and 3 of the second, closed on
        /// that point 0. Each must have at least four points. Callers treat index 0 as the base
        /// start, 1 as the H1 end, 1–2 as the top and 0–3 as the base.
        /// </summary>
        private List<Vector> getKagoPoints()
        {
            if (_kagoPoints != null)
            {
                return _kagoPoints;
            }

            _kagoPoints = new List<Vector>();

            if (_resultData.Value.KagoPolygons.Count == 1)
            {
                _kagoPoints = (List<Vector>)DeepCopyUtils.DeepCopy(_resultData.Value.KagoPolygons[0].Points);
                _kagoPoints.Add(_kagoPoints[0]);
            }
            else
            {
                // 段差魚籠
                List<Vector> p0 = (List<Vector>)DeepCopyUtils.DeepCopy(_resultData.Value.KagoPolygons[0].Points);
                List<Vector> p1 = (List<Vector>)DeepCopyUtils.DeepCopy(_resultData.Value.KagoPolygons[1].Points);
                _kagoPoints = new List<Vector>();
                _kagoPoints.Add(p1[0]);
                _kagoPoints.Add(p0[1]);
                _kagoPoints.Add(p0[2]);
                _kagoPoints.Add(p1[3]);
                _kagoPoints.Add(p1[0]);
            }

            return _kagoPoints;
        }
        /// <summary>
        /// Builds the seven-point closed upper outline of the back soil in drawing units: [0]
        /// origin, [1] the kago's top-right, [2] Bt further right, [3] the top of the N2 slope, [4]
        /// the far end of the surface, [5] its foot on y = 0, and [6] the origin again. Other
        /// methods index points 1 to 4 by these meanings.
        /// </summary>
        private List<Vector> getBackSoilUpperPoints()
        {
            if (_backSoilUpperPoints != null)
            {
                return _backSoilUpperPoints;
            }

            FutonKagoApplicationData appData = _applicationData.Value;
            FutonKagoApplicationResultData resultData = _resultData.Value;
            KagoDrawingTools kdt = new KagoDrawingTools(appData, resultData);

            Vector[] upperPoints = new Vector[7];
            upperPoints[0] = new Vector(0, 0);
            if (appData.KagoMethod == KagoMethodType.VerticalKago)
            {
                // For VerticalKago the top-right corner is point 2 of the last placement polygon,
                // otherwise point 2 of the first kago polygon.
                upperPoints[1] = resultData.KagoPlacementPolygons.Last().Points[2];
            }
            else
            {
                upperPoints[1] = resultData.KagoPolygons[0].Points[2];
            }
            upperPoints[2] = upperPoints[1] + new Vector(appData.Bt, 0);
            // The slope rises H0 over a run of H0 × N2. For example, H0 = 1.0 and N2 = 1.5 put [3]
            // at [2] + (1.5, 1.0).
            upperPoints[3] = upperPoints[2] + new Vector(appData.H0 * appData.N2, appData.H0);
            // The surface runs L2 beyond [3] when the L2 span applies, otherwise L1 plus one block
            // height.
            if (appData.ConsidersL2 && appData.L1 <= appData.L2)
            {
                upperPoints[4] = upperPoints[3] + new Vector(appData.L2, 0);
            }
            else
            {
                upperPoints[4] = upperPoints[3] + new Vector(appData.L1 + kdt.GetBlockHeight(), 0);
            }
            // The far end is then pushed out to at least LimitWidth: right side + block height, or
            // 1.75 × the larger of the two when IsLargeBackSoil is set. With right side 3 and
            // block height 2 that is 5, or 5.25 when large. A computed X of 4 becomes 5, while a
            // larger X stays. Only X changes, so [4] keeps the surface height.
            double LimitWidth = kdt.GetRightSideX() + kdt.GetBlockHeight();
            if (IsLargeBackSoil)
            {
                LimitWidth = Math.Max(kdt.GetRightSideX(), kdt.GetBlockHeight()) * 1.75;
            }
            if (upperPoints[4].X < LimitWidth)
            {
                upperPoints[4] = new Vector(LimitWidth, upperPoints[4].Y);
            }
            // [5] drops straight down from [4] to y = 0, so the outline closes along the ground
            // back to the origin.
            upperPoints[5] = upperPoints[4] + new Vector(0, -upperPoints[4].Y);
            upperPoints[6] = upperPoints[0];

            _backSoilUpperPoints = upperPoints.ToList();

            return _backSoilUpperPoints;
        }
        /// <summary>
        /// Returns the back-soil fill outline and caches it. For Masonry it is the upper outline
        /// itself, the same list object as _backSoilUpperPoints. Otherwise it starts with the
        /// kago's right-side points from height 0 to H × RowN.Length, then appends upper points 1
        /// to 5. The soil's left edge therefore follows those points rather than running up from
        /// the origin.
        /// </summary>
        private List<Vector> getBackSoilPoints()
        {
            if (_backSoilPoints != null)
            {
                return _backSoilPoints;
            }

            FutonKagoApplicationData appData = _applicationData.Value;
            FutonKagoApplicationResultData resultData = _resultData.Value;
            KagoDrawingTools kdt = new KagoDrawingTools(appData, resultData);

            _backSoilPoints = getBackSoilUpperPoints();

            // 縦積単段は、逆Ｌ型と同一形状。
            if (appData.KagoMethod == KagoMethodType.Masonry)
            {
                return _backSoilPoints;
            }

            // The top height is H times the number of row groups; for example, H = 0.5 with three
            // groups gives 1.5.
            List<Vector> kagoPoints = kdt.GetRightSidePointsOfKago(0, appData.H * appData.RowN.Length);
            kagoPoints.AddRange(new Vector[]
                {
                    _backSoilPoints[1],
                    _backSoilPoints[2],
                    _backSoilPoints[3],
                    _backSoilPoints[4],
                    _backSoilPoints[5],
                }
            );
            _backSoilPoints = kagoPoints;
            return _backSoilPoints;
        }
        /// <summary>
        /// Caches the five-point closed outline drawn with the 仮想擁壁 pen: [0] bottom-left, [1]
        /// top-left, [2] top-right, [3] bottom-right, [4] = [0]. For Inverse, the bottom-left is
        /// the origin and the bottom-right is the block's own. Otherwise both bottom corners come
        /// from the area helpers. Earth-pressure code shifts by [0], anchors on [3] and measures α
        /// at [2].
        /// </summary>
        private List<Vector> getBlockAreaPoints()
        {
            if (_blockAreaPoints != null)
            {
                return _blockAreaPoints;
            }
            FutonKagoApplicationData appData = _applicationData.Value;
            FutonKagoApplicationResultData resultData = _resultData.Value;
            KagoDrawingTools kdt = new KagoDrawingTools(appData, resultData);

            _blockAreaPoints = new List<Vector>();

            if (appData.RetainingWall == RetainingWallType.Inverse)
            {
                _blockAreaPoints.Add(new Vector(0, 0));
                _blockAreaPoints.Add(kdt.GetTopLeftOfBlock());
                _blockAreaPoints.Add(kdt.GetTopRightOfBlock());
                _blockAreaPoints.Add(kdt.GetBottomRightOfBlock());
                _blockAreaPoints.Add(_blockAreaPoints[0]);
            }
            else
            {
                _blockAreaPoints.Add(kdt.GetBottomLeftOfArea());
                _blockAreaPoints.Add(kdt.GetTopLeftOfBlock());
                _blockAreaPoints.Add(kdt.GetTopRightOfBlock());
                _blockAreaPoints.Add(kdt.GetBottomRightOfArea());
                _blockAreaPoints.Add(_blockAreaPoints[0]);
            }

            return _blockAreaPoints;
        }
        private List<Vector> getEarthPressurePointsAtRow(int rowIndex)
        {
            if (_earthPressurePoints != null)
            {
                return _earthPressurePoints;
            }

            FutonKagoApplicationResultData resultData = this._resultData.Value;

            List<Vector> blockAreaPoints = this.getBlockAreaPoints();

            _earthPressurePoints = new List<Vector>();

            for (int i = 1; i < resultData.EachRow[rowIndex].Doatsu.MaxDoatsu().OnWaterPolygon.Count - 1; i++)
            {
                _earthPressurePoints.Add(resultData.EachRow[rowIndex].Doatsu.MaxDoatsu().OnWaterPolygon[i] + blockAreaPoints[0]);
            }
            _earthPressurePoints.Insert(0, blockAreaPoints[3]);
            _earthPressurePoints.Add(blockAreaPoints[3]);

            return _earthPressurePoints;
        }
        /// <summary>
        /// Builds row 0's earth-pressure outline once. The inner vertices of
        /// MaxDoatsu().OnWaterPolygon, with its first and last dropped, are shifted by block-area
        /// point [0]. A five-vertex polygon therefore yields [3], v1, v2, v3, [3], where [3] is the
        /// block area's bottom-right.
        /// </summary>
        private List<Vector> getEarthPressurePoints()
        {
            if (_earthPressurePoints != null)
            {
                return _earthPressurePoints;
            }

            FutonKagoApplicationResultData resultData = this._resultData.Value;

            List<Vector> blockAreaPoints = this.getBlockAreaPoints();

            _earthPressurePoints = new List<Vector>();

            // MaxDoatsu() is evaluated again for every loop test and access. A polygon with fewer
            // than three vertices contributes nothing, leaving only the two anchors.
            for (int i = 1; i < resultData.EachRow[0].Doatsu.MaxDoatsu().OnWaterPolygon.Count - 1; i++)
            {
                _earthPressurePoints.Add(resultData.EachRow[0].Doatsu.MaxDoatsu().OnWaterPolygon[i] + blockAreaPoints[0]);
            }
            // Putting block-area [3] at both ends makes the outline start and end at the block's
            // bottom-right. AddEarthPressureDimensionLineLayer relies on this: it uses [0] as the
            // ω vertex and Count − 2 as the last real vertex.
            _earthPressurePoints.Insert(0, blockAreaPoints[3]);
            _earthPressurePoints.Add(blockAreaPoints[3]);

            return _earthPressurePoints;
        }
        private List<Vector> getPwh1()
        {
            if (_pwh1Points == null)
            {
                calculatePwPoints();
            }
            return _pwh1Points;
        }
        private List<Vector> getPwv1()
        {
            if (_pwv1Points == null)
            {
                calculatePwPoints();
            }
            return _pwv1Points;
        }
        private List<Vector> getPwv2()
        {
            if (_pwv2Points == null)
            {
                calculatePwPoints();
            }
            return _pwv2Points;
        }
        private List<Vector> getPwh2()
        {
            if (_pwh2Points == null)
            {
                calculatePwPoints();
            }
            return _pwh2Points;
        }
        /// <summary>
        /// Rebuilds the four water-pressure outlines from current data on every call. Each is a
        /// closed right triangle in drawing units. The front pair pwh1 and pwv1 sits on the wall
        /// line at outerX with height Df + Hd. The back pair pwv2 and pwh2 sits on the block's back
        /// face with height whUpperMargin.
        /// </summary>
        private void calculatePwPoints()
        {
            FutonKagoApplicationData appData = this._applicationData.Value;
            FutonKagoApplicationResultData resultData = this._resultData.Value;
            KagoDrawingTools kdt = new KagoDrawingTools(appData, resultData);

            Vector topLeftOfKago = kdt.GetTopLeftOfBlock();
            double outerX = 0;
            // outerX is 0 except for Gravity with VerticalKago, where it is the ground crossing of
            // the N1 slope through the block's top-left: x = topLeft.X − topLeft.Y × N1. With a
            // top-left of (0.5, 2.0) and N1 = 0.3 this gives −0.1.
            if (appData.RetainingWall == RetainingWallType.Gravity && appData.KagoMethod == KagoMethodType.VerticalKago)
            {
                outerX = -topLeftOfKago.Y * this._applicationData.Value.N1 + topLeftOfKago.X;
            }
            // The front height is Df + Hd. The back height uses the same value unless the water
            // shield is considered, in which case it is H2.
            double wh1Margin = appData.Df + appData.Hd;
            double whUpperMargin = wh1Margin;
            if (appData.ConsidersWaterShield)
            {
                whUpperMargin = appData.H2;
            }

            // pwh1
            _pwh1Points = new List<Vector>();
            // For pwh1 the base runs along the ground from outerX − h to outerX and the apex is at
            // (outerX, h), so width equals height. h = 1.2 with outerX 0 gives a base from −1.2 to
            // 0.
            _pwh1Points.Add(new Vector(outerX - wh1Margin, 0));
            _pwh1Points.Add(new Vector(outerX, wh1Margin));
            _pwh1Points.Add(new Vector(outerX, 0));
            _pwh1Points.Add(_pwh1Points[0]);

            //　pwv1
            //　壁面線がX座標原点であるが、Y原点が地面となるため、以下のように修正した。
            double wv1Horizontal = wh1Margin * this._applicationData.Value.N1;
            // pwv1 stands on the wall line, and its top edge runs N1 × h to the right at height h.
            // For example, h = 1.2 and N1 = 0.3 give a top edge 0.36 long.
            _pwv1Points = new List<Vector>();
            _pwv1Points.Add(new Vector(outerX, 0));
            _pwv1Points.Add(new Vector(outerX, wh1Margin));
            _pwv1Points.Add(new Vector(outerX + wv1Horizontal, wh1Margin));
            _pwv1Points.Add(_pwv1Points[0]);

            //pwv2 
            Vector p23 = kdt.GetTopRightOfBlock();
            // The back slope is taken between the block's top-right and its bottom-right, or, for
            // VerticalKago, point 2 of placement polygon RowN[0] − 1. pwv2Angle is rise over run.
            // Equal X with different Y makes it infinite, so h / pwv2Angle is 0 and pwv2 has no
            // width.
            Vector p9 = kdt.GetBottomRightOfBlock();
            if (appData.KagoMethod == KagoMethodType.VerticalKago)
            {
                p9 = resultData.KagoPlacementPolygons[appData.RowN[0] - 1].Points[2];
            }
            double pwv2Angle = (p23.Y - p9.Y) / (p23.X - p9.X);
            Vector kagoControlPoint = kdt.GetBottomRightOfBlock();
            // For Gravity with VerticalKago the triangle is anchored where that slope, extended
            // through the top-right, meets y = 0: x = p23.X − p23.Y / slope. A top-right of (2.0,
            // 2.0) with slope 4 gives x = 1.5. Otherwise the anchor is the block's bottom-right.
            if (appData.KagoMethod == KagoMethodType.VerticalKago && appData.RetainingWall == RetainingWallType.Gravity)
            {
                kagoControlPoint = new Vector(p23.Y / -pwv2Angle + p23.X, 0.00); //XがYなのは、Yが002の原点で0.000で決め打ちしているから。
            }
            _pwv2Points = new List<Vector>();
            // pwv2 is built in local coordinates: first the origin, then the point on the slope at
            // height h. The third point depends on row 0's Alpha. Below zero it drops to the
            // ground under the slope point; otherwise it goes to (0, h). The whole triangle is
            // then shifted by kagoControlPoint.
            _pwv2Points.Add(new Vector(0, 0));
            _pwv2Points.Add(new Vector(whUpperMargin / pwv2Angle, whUpperMargin));

            if (resultData.EachRow[0].Alpha < 0)
            {
                _pwv2Points.Add(new Vector(_pwv2Points.Last().X, 0));
            }
            else
            {
                _pwv2Points.Add(new Vector(_pwv2Points[0].X, whUpperMargin));
            }
            _pwv2Points.Add(_pwv2Points[0]);
            for (int i = 0; i < _pwv2Points.Count; i++)
            {
                _pwv2Points[i] = _pwv2Points[i] + kagoControlPoint;
            }

            //pwh2
            double maxX = 0;
            // pwh2 stands on the ground at the rightmost pwv2 X. The maximum starts at 0, so that
            // X is never negative. The triangle rises to h and returns to the ground h further
            // right, so width equals height: maxX 2.4 and h 1.5 give (2.4, 0), (2.4, 1.5), (3.9,
            // 0).
            foreach (Vector p in _pwv2Points)
            {
                maxX = Math.Max(maxX, p.X);
            }
            _pwh2Points = new List<Vector>();
            _pwh2Points.Add(new Vector(maxX, 0));
            _pwh2Points.Add(_pwh2Points[0] + new Vector(0, whUpperMargin));
            _pwh2Points.Add(_pwh2Points[1] + new Vector(whUpperMargin, -whUpperMargin));
            _pwh2Points.Add(_pwh2Points[0]);
        }
        /// <summary>
        /// Adds a fixed ground rectangle 1000 wide and 500 deep in drawing units, centred on x = 0
        /// and lying below y = 0. It does not depend on the scale or the data. The point list ends
        /// with the start point twice, and the rectangle is filled with a transparent pen.
        /// </summary>
        public void AddGroundLayer(IEnLayer layer)
        {
            // 画面範囲指定での地面作成
            Vector origin = new Vector(0, 0);
            SizeD size = new SizeD(1000, 500);
            Vector margin1 = new Vector(-size.Width / 2, 0);
            Vector margin2 = new Vector(size.Width, 0);
            Vector margin3 = new Vector(0, -size.Height);
            Vector margin4 = new Vector(-size.Width, 0);
            Vector margin5 = new Vector(0, size.Height);

            List<Vector> p = new List<Vector>();
            p.Add(origin + margin1);  // A
            p.Add(p.Last() + margin2); // B
            p.Add(p.Last() + margin3); // C
            p.Add(p.Last() + margin4); // D
            p.Add(p.Last() + margin5); // A
            p.Add(p[0]);
            EnPolygon pg = new EnPolygon(p, DrawTools2.GetPen("透明ペン"), DrawTools2.GetBrush("地面ブラシ"));
            layer.Add(pg);
        }
        /// <summary>
        /// Adds a ground strip 100 screen units deep under y = 0, sized to the drawing rather than
        /// fixed. Its right edge can take the value from GetDrawingLocalAreaSize, so it shares the
        /// cached back-soil outline when earth pressure is on.
        /// </summary>
        public void AddGroundForReport(IEnLayer layer, bool isForReport = false)
        {
            // 地面作成（帳票モード）
            SizeD drawingLocalAreaSize = GetDrawingLocalAreaSize();
            // The left edge sits 1.5 × DimensionLineMargin left of the origin; for example, −40 /
            // 20 × 1.5 = −3 when ScreenScale × PaperScreen = 20. With front water it becomes
            // −WaterLeftWidth, which matches the water's left edge in AddWaterLayer.
            double leftMargin = (-DimensionLineMargin / ScreenScale / PaperScreen) * 1.5; //*1.5は壁面が桁下で梯子兼足場の幅寸法が被るため修正。
            if(this._applicationData.Value.ConsidersFrontWater)
            {
                leftMargin = -this.WaterLeftWidth / ScreenScale / PaperScreen;
            }
            KagoDrawingTools kdt = new KagoDrawingTools(this._applicationData.Value, this._resultData.Value);

            // The right edge is chosen by the first rule that matches. A positive GroundRightWidth
            // puts it that far beyond the right side. For reports without earth pressure it is
            // BackFruidLineMarginWidth beyond the right side. Otherwise it is the full width from
            // GetDrawingLocalAreaSize.
            double rightLocaMargin;
            if(0 < GroundRightWidth)
            {
                rightLocaMargin = kdt.GetRightSideX() + GroundRightWidth / ScreenScale / PaperScreen;
            }
            //帳票モード、背面土圧なし、での地盤右寄せ値の追加
            else if (isForReport && !this._applicationData.Value.ConsidersEarthPressure)
            {
                rightLocaMargin = kdt.GetRightSideX() + BackFruidLineMarginWidth / ScreenScale / PaperScreen;
            }
            else
            {
                rightLocaMargin = drawingLocalAreaSize.Width;
            }

            //　図形作成
            List<Vector> p = new List<Vector>();
            p.Add(new Vector(leftMargin, 0));
            p.Add(new Vector(rightLocaMargin, 0));
            p.Add(new Vector(rightLocaMargin, -100 / ScreenScale / PaperScreen));
            p.Add(new Vector(leftMargin, -100 / ScreenScale / PaperScreen));
            p.Add(new Vector(leftMargin, 0));
            EnPolygon pg = new EnPolygon(p, DrawTools2.GetPen("透明ペン"), DrawTools2.GetBrush("地面ブラシ"));
            layer.Add(pg);
        }
        /// <summary>
        /// Draws each placement polygon as its own closed outline, with the first point repeated on
        /// a copy. A null list draws nothing.
        /// </summary>
        public void AddKagoLayoutLayer(IEnLayer layer)
        {
            if (this._resultData.Value.KagoPlacementPolygons != null)
            {
                foreach (Polygon polygon in _resultData.Value.KagoPlacementPolygons)
                {
                    List<Vector> points = (List<Vector>)DeepCopyUtils.DeepCopy(polygon.Points);
                    points.Add(points[0]);
                    EnPolygon p = new EnPolygon(points, DrawTools2.GetPen("かごペン"), DrawTools2.GetBrush("かごブラシ"));
                    layer.Add(p);
                }
            }
        }
        /// <summary>
        /// Dimension lines for the placed-kago layout: overall height H1, base width B2, top width
        /// B1 and, on screen only, the N1 slope line with its ratio text. Labels get the name
        /// prefix such as "H1=" only when isForReport is set.
        /// </summary>
        public void AddKagoLayoutDimensionLineLayer(IEnLayer layer, bool isForReport = false)
        {
            FutonKagoApplicationData appData = this._applicationData.Value;
            FutonKagoApplicationResultData resultData = this._resultData.Value;
            KagoDrawingTools kdt = new KagoDrawingTools(appData, resultData);
            // This is the order of the step being edited; it decides below whether B1 is shown.
            int inputFlowOrder = _getInputFlowOrder()[_fileData.Value.CurrentInputFlowStep];
            int indexFirstRow = 0;
            // indexFirstRow becomes the number of placement polygons before the last row group,
            // which is the index of that group's first polygon; RowN {3, 2} gives 3. Point 1 of
            // that polygon is the end of the H1 dimension.
            for (int i = 0; i < _applicationData.Value.RowN.Length - 1; i++)
            {
                indexFirstRow += _applicationData.Value.RowN[i];
            }
            Vector topLeftOfKago = kdt.GetTopLeftOfBlock();
            Vector topRightOfKago = kdt.GetTopRightOfBlock();
            // The left offset is 40 screen units, or 80 + WaterLeftWidth (140 by default) with
            // front water. That places it left of the Df and Hd dimensions, which sit at 40 +
            // WaterLeftWidth.
            int leftMargin = DimensionLineMargin;
            if (appData.ConsidersFrontWater)
            {
                leftMargin = DimensionLineMargin * 2 + this.WaterLeftWidth;
            }

            // 「Ｈ1」の寸法線を入れる
            Vector p0 = new Vector(0.0, 0.0);
            Vector p1 = resultData.KagoPlacementPolygons[indexFirstRow].Points[1];
            // The H1 label is N × H × 1000, not a measured distance; N = 4 and H = 0.5 give 2000.
            string dimensionLineText = isForReport ? "H1={0}" : "{0}";
            EnVerticalDimensionLine dimensionLine = new EnVerticalDimensionLine(
                p0, p1, -leftMargin / ScreenScale / PaperScreen, 
                string.Format(dimensionLineText, (appData.N * appData.H * 1000)), 
                DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"));

            // The assist-line gap and extension come from DrawTools2 settings divided by
            // ScreenScale only, not by PaperScreen. The text gap is passed unscaled.
            dimensionLine.DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale;
            dimensionLine.DistanceOfTextOnScreen = DrawTools2.Get<double>("寸法線-テキスト離れ");
            dimensionLine.ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale;
            layer.Add(dimensionLine);

            // 帳票の場合、魚膳Hはかごブロック幅を出す
            if (isForReport || (!isForReport && this._applicationData.Value.RetainingWall == RetainingWallType.Inverse))
            {
                string BtxDimensionLineText = isForReport ? "B2={0}" : "{0}";
                Vector topLeftBB = resultData.KagoPlacementPolygons[0].Points[0];
                Vector topRightBB = kdt.GetBottomRightOfBlock();
                EnHorizontalDimensionLine dimensionLine3 = new EnHorizontalDimensionLine(
                    topLeftBB, topRightBB, BottomDimensionLineMargin1 / ScreenScale / PaperScreen, 
                    string.Format(BtxDimensionLineText, (topRightBB.X * 1000)), 
                    DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"));

                dimensionLine3.DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale;
                dimensionLine3.ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale;
                layer.Add(dimensionLine3);
            }

            // B1 is drawn when earth pressure is off, or when the Earth step comes after the
            // current step in the input flow. When earth pressure is considered,
            // AddBackSoilDimensionLineLayer draws its own B1 on the back-soil label row.
            if (!appData.ConsidersEarthPressure || (_getInputFlowOrder()[InputFlowType.Earth] > inputFlowOrder))
            {
                //B1の表示を増やす
                string B1xDimensionLineText = isForReport ? "B1={0}" : "{0}";
                EnHorizontalDimensionLine dimensionLine2 = new EnHorizontalDimensionLine(
                    topLeftOfKago, topRightOfKago, (topLeftOfKago.Y + 40 / ScreenScale / PaperScreen), 
                    string.Format(B1xDimensionLineText, (kdt.GetTopWidthOfBlock() * 1000)), 
                    DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"));

                dimensionLine2.DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale;
                dimensionLine2.ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale;
                layer.Add(dimensionLine2);
            }

            // 勾配線
            if (!isForReport)
            {
                // On screen, the slope line runs from its ground crossing x = topLeft.X −
                // topLeft.Y × N1 up to the block's top-left. The ratio text is centred on it and
                // rotated by the negated angle of that line.
                double outerX = -topLeftOfKago.Y * this._applicationData.Value.N1 + topLeftOfKago.X;
                Vector outerPointBottom = new Vector(outerX, 0);
                Vector innerPointTop = topLeftOfKago;
                EnLine slopeLine = new EnLine(outerPointBottom, innerPointTop, DrawTools2.GetPen("勾配線ペン"));
                layer.Add(slopeLine);

                // 勾配テキスト
                EnFixedFontSizeText slopeText = new EnFixedFontSizeText(string.Format(isForReport ? "1 : {0:0.00}（N1）" : "1 : {0:0.00}", this._applicationData.Value.N1),
                    Vector.Middle(outerPointBottom, innerPointTop),
                    DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"));
                slopeText.Alignment = StringAlignment.Center;
                slopeText.LineAlignment = StringAlignment.Near;
                slopeText.Angle = -MathUtils.ToDegrees((innerPointTop - outerPointBottom).Angle);

                layer.Add(slopeText);
            }
        }
        /// <summary>
        /// Dimension lines for the Masonry outline from getKagoPoints. H1 runs from point 0 to
        /// point 1. B1 runs along the top from point 1 to 2 while the Earth step is still ahead. B2
        /// runs along the base from point 0 to 3 for Inverse walls. On screen, the N1 ratio text
        /// sits along edge 0–1. H1 and B1 show input values, while B2 shows the measured distance.
        /// </summary>
        public void AddWallQuadrangleDimensionLineLayer(IEnLayer layer, bool isForReport = false)
        {
            int inputFlowOrder = _getInputFlowOrder()[_fileData.Value.CurrentInputFlowStep];
            FutonKagoApplicationData appData = this._applicationData.Value;
            List<Vector> kagoPoints = this.getKagoPoints();
            Vector p0 = kagoPoints[0];
            Vector p1 = kagoPoints[1]; // 一番上右上頂点
            // The left offset follows the same rule as in AddKagoLayoutDimensionLineLayer, so H1
            // sits in the same column with or without front water.
            int leftDimensionLineMargin = DimensionLineMargin;
            if (appData.ConsidersFrontWater)
            {
                leftDimensionLineMargin = DimensionLineMargin * 2 + this.WaterLeftWidth;
            }

            // 「Ｈ１」の寸法線を入れる
            string h1DimensionLineText = isForReport ? "H1={0}" : "{0}";
            EnVerticalDimensionLine dimensionLine1 = new EnVerticalDimensionLine(
                p0, p1,  -leftDimensionLineMargin / ScreenScale / PaperScreen, 
                string.Format(h1DimensionLineText, (_applicationData.Value.H1 * 1000)), 
                DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"));

            dimensionLine1.DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale;
            dimensionLine1.DistanceOfTextOnScreen = DrawTools2.Get<double>("寸法線-テキスト離れ");
            dimensionLine1.ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale;
            layer.Add(dimensionLine1);

            //　「Ｂ１」の寸法線を入れる
            if (_getInputFlowOrder()[InputFlowType.Earth] > inputFlowOrder)
            {
                string xDimensionLineText = isForReport ? "B1={0}" : "{0}";
                Vector p2 = kagoPoints[1];
                Vector p3 = kagoPoints[2];
                EnHorizontalDimensionLine dimensionLine2 = new EnHorizontalDimensionLine(
                    p2, p3, kagoPoints[2].Y + (40 / ScreenScale / PaperScreen), 
                    string.Format(xDimensionLineText, (_applicationData.Value.B1 * 1000)), 
                    DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"));

                dimensionLine2.DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale;
                dimensionLine2.ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale;
                layer.Add(dimensionLine2);
            }

            //　「Ｂ２」の寸法線を入れる
            if (_applicationData.Value.RetainingWall == RetainingWallType.Inverse)
            {
                string xDimensionLineText = isForReport ? "B2={0}" : "{0}";
                Vector p0b = kagoPoints[0];
                Vector p4 = kagoPoints[3];
                EnHorizontalDimensionLine dimensionLine3 = new EnHorizontalDimensionLine(
                    p0b, p4, BottomDimensionLineMargin1 / ScreenScale / PaperScreen, 
                    string.Format(xDimensionLineText, (p4 - p0b).Magnitude * 1000), 
                    DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"));

                dimensionLine3.DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale;
                dimensionLine3.ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale;
                layer.Add(dimensionLine3);
            }

            // 勾配線
            if (!isForReport)
            {
                string slopeDimensionLineText = isForReport ? "1 : {0:0.00}（N1）" : "1 : {0:0.00}";
                Vector outerPointBottom = kagoPoints[0];
                Vector innerPointTop = kagoPoints[1];
                EnFixedFontSizeText slopeTextLine = new EnFixedFontSizeText(
                    string.Format(slopeDimensionLineText, _applicationData.Value.N1), 
                    Vector.Middle(outerPointBottom, innerPointTop),
                    DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"));
                slopeTextLine.Alignment = StringAlignment.Center;
                slopeTextLine.LineAlignment = StringAlignment.Near;
                slopeTextLine.Angle = -MathUtils.ToDegrees((innerPointTop - outerPointBottom).Angle);
                layer.Add(slopeTextLine);
            }
        }
        /// <summary>
        /// Valid only for Masonry: any other KagoMethod throws ArgumentException before anything is
        /// added. With no kago polygons it adds nothing; otherwise it fills the cached outline from
        /// getKagoPoints.
        /// </summary>
        public void AddWallQuadrangleLayer(IEnLayer layer)
        {
            if (this._applicationData.Value.KagoMethod != KagoMethodType.Masonry)
            {
                throw new System.ArgumentException("Invalid FutonkagoApplicationData.KagoMethod");
            }
            if (this._resultData.Value.KagoPolygons == null)
            {
                return;
            }

            EnPolygon p = new EnPolygon(getKagoPoints(), DrawTools2.GetPen("かごペン"), DrawTools2.GetBrush("かごブラシ"));
            layer.Add(p);
        }
        /// <summary>
        /// Adds the front-water ground block and, with earth pressure, the back-soil fill and its
        /// surface line. It always calls getBackSoilPoints first, which fills the _backSoilPoints
        /// cache that AddEarthPressureDimensionLineLayer reads.
        /// </summary>
        public void AddBackSoilLayer(IEnLayer layer)
        {
            FutonKagoApplicationData appData = this._applicationData.Value;
            FutonKagoApplicationResultData resultData = this._resultData.Value;
            KagoDrawingTools kdt = new KagoDrawingTools(appData, resultData);

            List<Vector> upperPoints = getBackSoilUpperPoints();
            List<Vector> points = getBackSoilPoints();

            //直方体
            if(this._applicationData.Value.Df > 0.00001 && this._applicationData.Value.ConsidersFrontWater)
            {
                // A rectangle from the water's left edge to a right edge, rising to Df, is filled
                // with the back-soil brush and given a top line. Its height is Df only when
                // dfVisible is set by SetDimensionLineTextPosition; before that call it is a
                // zero-height strip. The right edge is the surface end [4] with earth pressure,
                // otherwise a positive GroundRightWidth, otherwise FrontFruidLineMarginWidth
                // beyond the right side.
                double upperY = 0;
                if(dfVisible)
                {
                    upperY = this._applicationData.Value.Df;
                }
                double left = -this.WaterLeftWidth / ScreenScale / PaperScreen;
                List<Vector> upperBodyPoints = getBackSoilUpperPoints();
                double right;
                if (this._applicationData.Value.ConsidersEarthPressure)
                {
                    right = upperBodyPoints[4].X;
                }
                else if(0 < GroundRightWidth)
                {
                    right = kdt.GetRightSideX() + GroundRightWidth / ScreenScale / PaperScreen;
                }
                else
                {
                    right = kdt.GetRightSideX() + FrontFruidLineMarginWidth / ScreenScale / PaperScreen;
                }
                List<Vector> rectPoints = new Vector[]{
                    new Vector(left, 0),
                    new Vector(left, upperY),
                    new Vector(right, upperY),
                    new Vector(right, 0),
                    new Vector(left, 0)
                }.ToList();
                EnPolygon rectPg = new EnPolygon(rectPoints, DrawTools2.GetPen("透明ペン"), DrawTools2.GetBrush("背面土ブラシ"));
                layer.Add(rectPg);
                EnLine rectLx = new EnLine(rectPoints[1], rectPoints[2], DrawTools2.GetPen("背面土ペン"));
                layer.Add(rectLx);
            }
            
            // Without earth pressure nothing more is drawn. The soil fill uses a transparent pen,
            // so only the polyline through upper points 1 to 4 is outlined: kago top, Bt end,
            // slope top and far end.
            if (!appData.ConsidersEarthPressure) { return; }

            EnPolygon pg = new EnPolygon(points.ToList(), DrawTools2.GetPen("透明ペン"), DrawTools2.GetBrush("背面土ブラシ"));
            layer.Add(pg);
            Vector[] lp = new Vector[]
            {
                upperPoints[1],
                upperPoints[2],
                upperPoints[3],
                upperPoints[4]
            };

            EnPolyline lx = new EnPolyline();
            lx.Points.AddRange(lp);
            lx.Pen = new SharedObject<Pen>(DrawTools2.GetPen("背面土ペン"));
            layer.Add(lx);
        }
        /// <summary>
        /// Draws surcharge arrows over the back-soil surface. They run from L1 past the slope top
        /// to the surface end, or to L2 past it when l2Visible. The label format is empty, so no
        /// value is written. SetDimensionLineTextPosition must run first, otherwise qVisible is
        /// false and nothing is drawn. The arrow spacing here is 20 / ScreenScale × PaperScreen.
        /// </summary>
        public void AddQLayer(IEnLayer layer)
        {
            List<Vector> points = this.getBackSoilUpperPoints();
            if (qVisible)
            {
                string surchargeDimensionLineText = "";
                Vector a = points[3] + new Vector(_applicationData.Value.L1, 0);
                Vector b = points[4];
                if (l2Visible)
                {
                    b = points[3] + new Vector(_applicationData.Value.L2, 0);
                }
                EnSurchargeLoad surchargeDimensionLine = EnSurchargeLoad.CreateInEvenIntervlalsMode2(
                    a, b, 
                    string.Format(surchargeDimensionLineText, (_applicationData.Value.Q)), 
                    (20 / ScreenScale * PaperScreen), (20 / ScreenScale * PaperScreen), 20, 
                    DrawTools2.GetPen("上載荷重ペン"), DrawTools2.GetPen("上載荷重矢印ペン"), DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("上載荷重ブラシ"));
                surchargeDimensionLine.CloseRightArrow = l2Visible;
                layer.Add(surchargeDimensionLine);
            }
        }
        /// <summary>
        /// Labels above the back soil, all gated by the flags from SetDimensionLineTextPosition.
        /// Horizontal lines use two rows above the slope top [3]: L1 at 20 + 40 = 60 screen units
        /// and L2 at 85. Bt, H0·N2 and B1 sit at 60, or at 85 when L2 is visible, so they share
        /// L2's row. With ScreenScale × PaperScreen = 20 the two rows are 3.0 and 4.25 above [3].Y.
        /// </summary>
        public void AddBackSoilDimensionLineLayer(IEnLayer layer, bool isForReport = false)
        {
            
            FutonKagoApplicationData appData = this._applicationData.Value;
            FutonKagoApplicationResultData resultData = this._resultData.Value;
            KagoDrawingTools kdt = new KagoDrawingTools(appData, resultData);

            List<Vector> upperPoints = getBackSoilUpperPoints();
            // H0's vertical line uses the same left offset as H1 in the kago methods, so the two
            // dimensions stack in one column.
            int leftDisMarginCount = DimensionLineMargin;
            if (appData.ConsidersFrontWater)
            {
                leftDisMarginCount = DimensionLineMargin * 2 + this.WaterLeftWidth;
            }
            if (l2Visible && qVisible)
            {
                // 「Ｌ２」の寸法線を入れる
                string l2DimensionLineText = isForReport ? "L2={0}" : "{0}";
                // When q is drawn, some end points are lifted by QDimensionLineMargin2, 29 screen
                // units. For L2, the start is lifted only when L1 is hidden, and the end is always
                // lifted. The same no-L1 lift applies to the right ends of Bt, H0·N2 and B1.
                Vector p23b = upperPoints[3] + new Vector(0,
                    !l1Visible && qVisible ? QDimensionLineMargin2 / ScreenScale / PaperScreen : 0);
                Vector p24 = upperPoints[3] + new Vector(appData.L2, 0)
                    + new Vector(0, qVisible ? QDimensionLineMargin2 / ScreenScale / PaperScreen : 0);
                EnHorizontalDimensionLine dimensionLine1 = new EnHorizontalDimensionLine(
                    p23b, p24, upperPoints[3].Y + (QDimensionLineMargin + 40 + 25) / ScreenScale / PaperScreen,
                    string.Format(l2DimensionLineText, (appData.L2 * 1000)), 
                    DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"));

                dimensionLine1.DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale;
                dimensionLine1.ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale;
                layer.Add(dimensionLine1);
            }

            // 「Ｈ０」の寸法線を入れる
            if (h0Visible)
            {
                // H0 runs from the block's top-left to the slope top [3]. In reports its text goes
                // to the far side of the line, using the 寸法線-下配置テキスト離れ distance.
                string h0LineText = isForReport ? "H0={0}" : "{0}";
                Vector a = kdt.GetTopLeftOfBlock();
                Vector b = upperPoints[3];
                EnVerticalDimensionLine dimensionLine2 = new EnVerticalDimensionLine(
                    a, b, -1 * leftDisMarginCount / ScreenScale / PaperScreen, 
                    string.Format(h0LineText, (appData.H0 * 1000)), 
                    DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"));
                dimensionLine2.DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale;
                dimensionLine2.DistanceOfTextOnScreen = DrawTools2.Get<double>("寸法線-テキスト離れ");
                dimensionLine2.ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale;
                if (isForReport)
                {
                    dimensionLine2.DistanceOfTextOnScreen = DrawTools2.Get<double>("寸法線-下配置テキスト離れ");
                    dimensionLine2.TextLineAlignment = StringAlignment.Far;
                }

                layer.Add(dimensionLine2);

                // 勾配線
                if (!isForReport)
                {
                    // The N2 ratio is centred on the slope from [2] to [3], rotated with it, and
                    // limited on paper to the slope length × ScreenScale.
                    EnFixedFontSizeText slopeText = new EnFixedFontSizeText(
                        string.Format(isForReport ? "1 : {0:0.00}（N2）" : "1 : {0:0.00}", _applicationData.Value.N2),
                        Vector.Middle(upperPoints[2], upperPoints[3]),
                        DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"));
                    slopeText.Angle = -MathUtils.ToDegrees((upperPoints[3] - upperPoints[2]).Angle);
                    slopeText.Alignment = StringAlignment.Center;
                    slopeText.LineAlignment = StringAlignment.Near;
                    slopeText.MaxTextWidthOnPaper = (upperPoints[3] - upperPoints[2]).Magnitude * ScreenScale;
                    layer.Add(slopeText);
                }

                // H0N2計算結果の寸法線を入れる
                string h0n2text = string.Format("{0}", appData.H0 * appData.N2 * 1000);
                EnHorizontalDimensionLine dimensionLine3 = new EnHorizontalDimensionLine(
                    upperPoints[2], upperPoints[3] + new Vector(0,
                    !l1Visible && qVisible ? QDimensionLineMargin2 / ScreenScale / PaperScreen : 0),
                    upperPoints[3].Y + (QDimensionLineMargin + 40 + (l2Visible ? 25 : 0)) / ScreenScale / PaperScreen,
                    h0n2text, DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"));
                dimensionLine3.DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale;
                dimensionLine3.ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale;
                if (!this.isH0wDimensionTextUpper)
                {
                    dimensionLine3.TextLineAlignment = StringAlignment.Far;
                    dimensionLine3.DistanceOfTextOnScreen = 2;
                }
                layer.Add(dimensionLine3);
            }

            // 「Ｂｔ」の寸法線を入れる
            if (this.btVisible)
            {
                // Bt spans upper points 1 to 2, and its text side follows isBtDimensionTextUpper.
                string BtDimensionLineText = isForReport ? "Bt={0}" : "{0}";
                Vector pt39 = upperPoints[1];
                Vector pt31 = upperPoints[2] + new Vector(0,
                    !l1Visible && qVisible ? QDimensionLineMargin2 / ScreenScale / PaperScreen : 0);
                EnHorizontalDimensionLine dimensionLine4 = new EnHorizontalDimensionLine(
                    pt39, pt31, upperPoints[3].Y + (QDimensionLineMargin + 40 + (l2Visible ? 25 : 0)) / ScreenScale / PaperScreen,
                    string.Format(BtDimensionLineText, (appData.Bt * 1000)),
                    DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"));
                dimensionLine4.DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale;
                dimensionLine4.ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale;
                if (!this.isBtDimensionTextUpper)
                {
                    dimensionLine4.TextLineAlignment = StringAlignment.Far;
                    dimensionLine4.DistanceOfTextOnScreen = 2;
                }
                layer.Add(dimensionLine4);
            }
            if(this.l1Visible && qVisible)
            {

                // Ｌ１の表示
                string l1DimensionLineText = isForReport ? "L1={0}" : "{0}";
                // L1 spans from the slope top to L1 beyond it. Its right end is lifted 29 screen
                // units whenever q is shown, and its text side follows isL1DimensionTextUpper.
                Vector p23c = upperPoints[3];
                Vector p24b = upperPoints[3] + new Vector(appData.L1, 0);
                EnHorizontalDimensionLine dimensionLine5 = new EnHorizontalDimensionLine(
                    p23c, p24b + new Vector(0,
                    qVisible ? QDimensionLineMargin2 / ScreenScale / PaperScreen : 0),
                    upperPoints[3].Y + (QDimensionLineMargin + 40) / ScreenScale / PaperScreen,
                    string.Format(l1DimensionLineText, (appData.L1 * 1000)),
                    DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"));
                dimensionLine5.DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale;
                dimensionLine5.ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale;
                if (!isL1DimensionTextUpper)
                {
                    dimensionLine5.TextLineAlignment = StringAlignment.Far;
                    dimensionLine5.DistanceOfTextOnScreen = 2;
                }
                layer.Add(dimensionLine5);
            }


            // ｑの表示
            if (qVisible)
            {
                // The labelled surcharge uses the same span and spacing as AddQLayer, with q
                // formatted to one decimal and prefixed "q=" only in reports.
                string qDimensionLineText = isForReport ? "q={0:0.0}(kN/㎡)" : "{0:0.0}(kN/㎡)";
                Vector p27 = upperPoints[3] + new Vector(_applicationData.Value.L1, 0);
                Vector p28 = upperPoints[4];
                if (l2Visible)
                {
                    p28 = upperPoints[3] + new Vector(_applicationData.Value.L2, 0);
                }

                EnSurchargeLoad surchargeDimensionLine = EnSurchargeLoad.CreateInEvenIntervlalsMode2(
                    p27, p28, string.Format(qDimensionLineText, (_applicationData.Value.Q)), 
                    (20 / ScreenScale * PaperScreen), (20 / ScreenScale * PaperScreen), 
                    20, DrawTools2.GetPen("上載荷重ペン"), DrawTools2.GetPen("上載荷重矢印ペン"), DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("上載荷重ブラシ"));
                surchargeDimensionLine.CloseRightArrow = l2Visible;
                layer.Add(surchargeDimensionLine);
            }

            // With earth pressure, B1 is drawn here on the back-soil label row, from the block's
            // top-left to its top-right. It is labelled with GetTopWidthOfBlock × 1000.
            if (appData.ConsidersEarthPressure) //土圧考慮時
            {
                //　「Ｂ１」の寸法線を入れる
                string B1xDimensionLineText = isForReport ? "B1={0}" : "{0}";
                Vector topLeftOfKago = kdt.GetTopLeftOfBlock();
                Vector topRightOfKago = kdt.GetTopRightOfBlock();
                EnHorizontalDimensionLine dimensionLine2 = new EnHorizontalDimensionLine(
                    topLeftOfKago, topRightOfKago + new Vector(0,
                    !l1Visible && qVisible ? QDimensionLineMargin2 / ScreenScale / PaperScreen : 0),
                    upperPoints[3].Y + (QDimensionLineMargin + 40 + (l2Visible ? 25 : 0)) / ScreenScale / PaperScreen,
                    string.Format(B1xDimensionLineText, (kdt.GetTopWidthOfBlock() * 1000)),
                    DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"));
                dimensionLine2.DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale;
                dimensionLine2.ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale;
                layer.Add(dimensionLine2);
            }
        }
        /// <summary>
        /// Adds the front water and, with the water shield, the back water and the shield line.
        /// Nothing is drawn unless ConsidersFrontWater is set. Front water also needs hdVisible or
        /// dfVisible from SetDimensionLineTextPosition. The water surface is at Df + Hd.
        /// </summary>
        public void AddWaterLayer(IEnLayer layer)
        {
            FutonKagoApplicationData appData = this._applicationData.Value;
            FutonKagoApplicationResultData resultData = this._resultData.Value;
            KagoDrawingTools kdt = new KagoDrawingTools(appData, resultData);

            List<Vector> upperPoints = getBackSoilUpperPoints();

            // 水表示追加
            double left = -this.WaterLeftWidth / ScreenScale / PaperScreen;
            double up = this._applicationData.Value.Hd + this._applicationData.Value.Df;
            if (this._applicationData.Value.ConsidersFrontWater)
            {

                // Without the shield, the water is one rectangle from −WaterLeftWidth to a right
                // edge. That edge is a positive GroundRightWidth first, then the surface end [4]
                // with earth pressure, otherwise FrontFruidLineMarginWidth beyond the right side.
                if(!this._applicationData.Value.ConsidersWaterShield) //遮水シート非考慮
                {
                    if(this.hdVisible || this.dfVisible)
                    {
                        double right;
                        if(0 < GroundRightWidth)
                        {
                            right = kdt.GetRightSideX() + GroundRightWidth / ScreenScale / PaperScreen;
                        }
                        else
                        {
                            right = this._applicationData.Value.ConsidersEarthPressure
                                    ? upperPoints[4].X
                                    : kdt.GetRightSideX() + FrontFruidLineMarginWidth / ScreenScale / PaperScreen;
                        }
                        List<Vector> wPoints = new Vector[]{
                            new Vector(left, 0),
                            new Vector(left, up),
                            new Vector(right, up),
                            new Vector(right, 0),
                            new Vector(left, 0)
                        }.ToList();

                        EnPolygon pg = new EnPolygon(wPoints, DrawTools2.GetPen("透明ペン"), DrawTools2.GetBrush("水位ブラシ"));
                        layer.Add(pg);
                        EnLine lx = new EnLine(wPoints[1], wPoints[2], DrawTools2.GetPen("水位ペン"));
                        layer.Add(lx);
                    }
                }
                else //遮水シート考慮時
                {
                    // With the shield, the front water is bounded on the right by the shield
                    // outline. The points from GetWaterShieldPoints up to Df + Hd are followed by
                    // the left edge at the top and at the ground, then closed. The surface line
                    // runs to the shield X at that height.
                    if(this.hdVisible || this.dfVisible)
                    {
                        double wPointsLeft = left;
                        double wPointsRight = kdt.GetWaterShieldX(this._applicationData.Value.Hd + this._applicationData.Value.Df);
                        List<Vector> wPoints = kdt.GetWaterShieldPoints(0, up);
                        wPoints.Add(new Vector(wPointsLeft, up));
                        wPoints.Add(new Vector(wPointsLeft, 0));
                        wPoints.Add(wPoints[0]);

                        EnPolygon pg = new EnPolygon(wPoints, DrawTools2.GetPen("透明ペン"), DrawTools2.GetBrush("水位ブラシ"));
                        layer.Add(pg);
                        EnLine lx = new EnLine(new Vector(wPointsLeft, up), new Vector(wPointsRight, up), DrawTools2.GetPen("水位ペン"));
                        layer.Add(lx);
                    }

                    // Back water up to H2 lies between the shield and the right edge; wPointsLeft
                    // here holds that right edge, chosen by the same rule as the front water. It
                    // is drawn whenever H2 is positive, without the ConsidersBackWater check that
                    // h2Visible applies.
                    if (0 < this._applicationData.Value.H2)
                    {
                        double wPointsRight = kdt.GetWaterShieldX(this._applicationData.Value.H2);
                        double wPointsLeft;
                        if(0 < GroundRightWidth)
                        {
                            wPointsLeft = kdt.GetRightSideX() + GroundRightWidth / ScreenScale / PaperScreen;
                        }
                        else
                        {
                            wPointsLeft = _applicationData.Value.ConsidersEarthPressure ? upperPoints[4].X : kdt.GetRightSideX() + FrontFruidLineMarginWidth / ScreenScale / PaperScreen;
                        }
                        
                        List<Vector> wPoints = kdt.GetWaterShieldPoints(0, this._applicationData.Value.H2);
                        wPoints.Add(new Vector(wPointsLeft, this._applicationData.Value.H2));
                        wPoints.Add(new Vector(wPointsLeft, 0));
                        wPoints.Add(wPoints[0]);
                        EnPolygon pg = new EnPolygon(wPoints, DrawTools2.GetPen("透明ペン"), DrawTools2.GetBrush("水位ブラシ"));
                        layer.Add(pg);
                        EnLine lx = new EnLine(new Vector(wPointsRight, this._applicationData.Value.H2), new Vector(wPointsLeft, this._applicationData.Value.H2), DrawTools2.GetPen("水位ペン"));
                        layer.Add(lx);
                    }

                    // 遮水シート線
                    EnPolygon pge = new EnPolygon(kdt.GetWaterShieldPoints(0, kdt.GetBlockHeight()), DrawTools2.GetPen("遮水シート線ペン"), DrawTools2.GetBrush("透明ブラシ"));
                    layer.Add(pge);
                }
            }
        }
        /// <summary>
        /// Draws vertical Df and Hd dimensions on the left, stacked so Hd starts where Df ends.
        /// When the shield is considered it also draws an H2 dimension on the right.
        /// </summary>
        public void AddWaterDimensionLayer(IEnLayer layer, bool isForReport = false)
        {
            FutonKagoApplicationData appData = this._applicationData.Value;
            FutonKagoApplicationResultData resultData = this._resultData.Value;
            KagoDrawingTools kdt = new KagoDrawingTools(appData, resultData);
            // 水表示追加
            double l = 0;
            // l is the top of Df, or 0 when Df ≤ 0.00001, and is where the Hd dimension starts.
            if (this._applicationData.Value.Df > 0.00001)
            {
                l = this._applicationData.Value.Df;
            }
            double left = -this.WaterLeftWidth / ScreenScale / PaperScreen;
            double up = this._applicationData.Value.Hd + this._applicationData.Value.Df;
            // The left offset is 40 screen units, or 40 + WaterLeftWidth with front water, which
            // by default is 40 left of the water's edge.
            int margin = DimensionLineMargin;
            if (appData.ConsidersFrontWater)
            {
                margin = DimensionLineMargin + WaterLeftWidth;
            }


            //　Dfの寸法線
            if (this.dfVisible)
            {
                string dfh2DimensionLineText = isForReport ? "Df={0}" : "{0}";
                // Df's start point sits at the line's own X, and its end is at the water's left
                // edge. Far alignment with the 下配置 distance puts its text on the other side of the
                // line.
                EnVerticalDimensionLine drawingFigure = new EnVerticalDimensionLine(
                    new Vector(-margin / ScreenScale / PaperScreen, 0),
                    new Vector(left, l), -margin / ScreenScale / PaperScreen,
                    string.Format(dfh2DimensionLineText, (this._applicationData.Value.Df * 1000)),
                    DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"));

                drawingFigure.DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale;
                drawingFigure.DistanceOfTextOnScreen = DrawTools2.Get<double>("寸法線-下配置テキスト離れ");
                drawingFigure.ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale;
                drawingFigure.TextLineAlignment = StringAlignment.Far;
                layer.Add(drawingFigure);
            }
            //　Hdの寸法線
            if (this._applicationData.Value.Hd > 0.00001 && this._applicationData.Value.ConsidersFrontWater)
            {
                string dfh2DimensionLineText = isForReport ? "Hd={0}" : "{0}";
                EnVerticalDimensionLine drawingFigure = new EnVerticalDimensionLine(
                    new Vector(left, l), new Vector(left, up), -margin / ScreenScale / PaperScreen,
                    string.Format(dfh2DimensionLineText, (this._applicationData.Value.Hd * 1000)),
                    DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"));

                drawingFigure.DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale;
                drawingFigure.DistanceOfTextOnScreen = DrawTools2.Get<double>("寸法線-テキスト離れ");
                drawingFigure.ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale;
                layer.Add(drawingFigure);
            }

            // The height can only be non-zero with ConsidersFrontWater, and the check below also
            // requires the shield. In practice it is therefore H2 with front water, back water and
            // the shield all considered.
            double waterShieldHeight = 0;
            if (this._applicationData.Value.ConsidersFrontWater)
            {
                if (!this._applicationData.Value.ConsidersWaterShield)
                {
                    waterShieldHeight = this._applicationData.Value.Df + this._applicationData.Value.Hd;
                }
                else if (this._applicationData.Value.ConsidersBackWater) //遮水シート考慮時
                {
                    waterShieldHeight = this._applicationData.Value.H2;
                }
            }
            if (this._applicationData.Value.ConsidersWaterShield && waterShieldHeight > 0) //遮水シート考慮時
            {
                // 背面側水圧は、H2全てで作用している
                double margin2 = !appData.ConsidersEarthPressure && !isForReport
                        ? FrontFruidLineMarginWidth
                        : this.H2DimensionLineMargin;

                Vector p1;
                Vector p2;

                if (!this.H2DimensionLineOriginBottomRight)
                {
                    // p1 and p2 share one X, so the dimension is vertical from the ground to
                    // waterShieldHeight, which is labelled × 1000.
                    p1 = new Vector(kdt.GetRightSideX() + margin2 / ScreenScale / PaperScreen, 0); //壁面線や背面水圧に被らないように、その後に頂点を決めて寸法補助線を引く。
                    p2 = new Vector(p1.X, waterShieldHeight);
                }
                else
                {
                    p1 = new Vector(kdt.GetBottomRightOfBlock().X + margin2 / ScreenScale / PaperScreen, 0);
                    p2 = new Vector(kdt.GetBottomRightOfBlock().X + margin2 / ScreenScale / PaperScreen, waterShieldHeight);

                }

                string h2DimensionLineText = isForReport ? "H2={0}" : "{0}";
                EnVerticalDimensionLine dimensionLine3 = new EnVerticalDimensionLine(
                    p1, p2,
                    p1.X + (!appData.ConsidersEarthPressure && !isForReport ? H2AssistLineLength / ScreenScale / PaperScreen : 0),
                    string.Format(h2DimensionLineText, (waterShieldHeight * 1000)),
                    DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"));

                dimensionLine3.DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale;
                dimensionLine3.DistanceOfTextOnScreen = DrawTools2.Get<double>("寸法線-テキスト離れ");
                dimensionLine3.ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale;
                layer.Add(dimensionLine3);
            }
        }
        /// <summary>
        /// Recomputes the Pw outlines and draws the visible pressure triangles. On screen it also
        /// draws short arm lines at the arms of row 0's WaterPressure. It must run before
        /// AddWaterPressureDimensionLineLayer, which reads the Pw lists without rebuilding them.
        /// </summary>
        public void AddWaterPressureLayer(IEnLayer layer)
        {
            FutonKagoApplicationData appData = this._applicationData.Value;
            FutonKagoApplicationResultData resultData = this._resultData.Value;

            double waterShieldHeight = 0;

            if (this._applicationData.Value.ConsidersFrontWater)
            {
                if (!this._applicationData.Value.ConsidersWaterShield)
                {
                    waterShieldHeight = this._applicationData.Value.Df + this._applicationData.Value.Hd;
                }
                else if (this._applicationData.Value.ConsidersBackWater) //遮水シート考慮時の背面側水圧高さは、遮水シート考慮時
                {
                    waterShieldHeight = this._applicationData.Value.H2;
                }

            }
            calculatePwPoints();

            // 水圧表示
            bool wh1Visible = this._applicationData.Value.Hd > 0.00001 && this._applicationData.Value.ConsidersFrontWater;
            // wh2Visible needs the shield and a positive height, which here means H2 with front
            // and back water considered.
            bool wh2Visible = this._applicationData.Value.ConsidersWaterShield && waterShieldHeight > 0;
            //水圧
            if (wh1Visible || this.dfVisible)
            {
                EnPolygon pg = new EnPolygon(_pwh1Points, DrawTools2.GetPen("水圧ポリゴン線"), DrawTools2.GetBrush("透明ブラシ"));
                layer.Add(pg);
                if (!_isForReport)//帳票用には水圧の作用線の矢印はなくて良いので外に出しました。
                {
                    EnLine lx = new EnLine(new Vector(_pwh1Points[1].X, resultData.EachRow[0].WaterPressure.FrontYArm.Value), new Vector(_pwh1Points[1].X - ArmLineLength / ScreenScale / PaperScreen, resultData.EachRow[0].WaterPressure.FrontYArm.Value), DrawTools2.GetPen("水圧矢印"));
                    layer.Add(lx);
                }
            }

            // 運用基準で入力水圧時のみ本運用推奨水圧値出現
            if (appData.ConsidersWaterPressureVerticalForce)
            {
                // Vertical-force triangles appear only with ConsidersWaterPressureVerticalForce;
                // pwv1 uses the same visibility as pwh1.
                if(wh1Visible || this.dfVisible)
                {
                    EnPolygon pgw = new EnPolygon(_pwv1Points, DrawTools2.GetPen("水圧ポリゴン線"), DrawTools2.GetBrush("透明ブラシ"));
                    layer.Add(pgw);
                    if (!_isForReport)//帳票用には水圧の作用線の矢印はなくて良いので外に出しました。
                    {
                        EnLine lxw = new EnLine(new Vector(_pwv1Points[1].X + resultData.EachRow[0].WaterPressure.FrontXArm.Value, resultData.EachRow[0].WaterPressure.FrontYArm.Value), new Vector(_pwv1Points[1].X + resultData.EachRow[0].WaterPressure.FrontXArm.Value, resultData.EachRow[0].WaterPressure.FrontYArm.Value + ArmLineLength/ ScreenScale / PaperScreen), DrawTools2.GetPen("水圧矢印"));
                        layer.Add(lxw);
                    }
                }
                // pwv2, and pwh2 below, are drawn when Df is shown, when the shield height is
                // positive, or without the shield whenever any front water is shown. The pwv2 arm
                // is measured from pwv1[1].X, the front wall line at outerX, by BackXArm. It
                // points down, except for Inverse walls, where the sign flips upward.
                if(dfVisible || wh2Visible || (!this._applicationData.Value.ConsidersWaterShield && (wh1Visible || dfVisible)))
                {
                    EnPolygon pgw = new EnPolygon(_pwv2Points, DrawTools2.GetPen("水圧ポリゴン線"), DrawTools2.GetBrush("透明ブラシ"));
                    layer.Add(pgw);
                    if (!_isForReport)//帳票用には水圧の作用線の矢印はなくて良いので外に出しました。
                    {
                        EnLine lxw = new EnLine(new Vector(_pwv1Points[1].X + resultData.EachRow[0].WaterPressure.BackXArm.Value, resultData.EachRow[0].WaterPressure.BackYArm.Value), new Vector(_pwv1Points[1].X + resultData.EachRow[0].WaterPressure.BackXArm.Value, resultData.EachRow[0].WaterPressure.BackYArm.Value - ArmLineLength / ScreenScale / PaperScreen * (appData.RetainingWall == RetainingWallType.Inverse ? -1 : 1)), DrawTools2.GetPen("水圧矢印"));
                        layer.Add(lxw);
                    }
                }
            }

            if(dfVisible || wh2Visible || (!this._applicationData.Value.ConsidersWaterShield && (wh1Visible || dfVisible)))
            {
                EnPolygon pg = new EnPolygon(_pwh2Points, DrawTools2.GetPen("水圧ポリゴン線"), DrawTools2.GetBrush("透明ブラシ"));
                layer.Add(pg);
                if (!_isForReport)//帳票用には水圧の作用線の矢印はなくて良いので外に出しました。
                {
                    // The pwh2 arm runs 25 screen units to the right from the triangle's ground
                    // edge, at BackYArm.
                    EnLine lx = new EnLine(new Vector(_pwh2Points[0].X, resultData.EachRow[0].WaterPressure.BackYArm.Value), new Vector(_pwh2Points[0].X + ArmLineLength / ScreenScale / PaperScreen, resultData.EachRow[0].WaterPressure.BackYArm.Value), DrawTools2.GetPen("水圧矢印"));
                    layer.Add(lx);
                }
            }
            

        }
        public void AddFluidLayer(IEnLayer layer)
        {
            FutonKagoApplicationData appData = this._applicationData.Value;
            FutonKagoApplicationResultData resultData = this._resultData.Value;
            KagoDrawingTools kdt = new KagoDrawingTools(appData, resultData);

            double dfValue = 0;
            if (this._applicationData.Value.Df > 0.00001)
            {
                dfValue = this._applicationData.Value.Df;
            }
            double up = this._applicationData.Value.Hd + this._applicationData.Value.Df;

            double h2Value = 0;
            if (this._applicationData.Value.ConsidersFrontWater)
            {
                if (!this._applicationData.Value.ConsidersWaterShield)
                {
                    h2Value = this._applicationData.Value.Df + this._applicationData.Value.Hd;
                }
                else if (this._applicationData.Value.ConsidersBackWater) //遮水シート考慮時
                {
                    h2Value = this._applicationData.Value.H2;
                }
            }

            if (appData.ConsidersFruid)
            {
                Vector p0 = new Vector(-FrontFruidLineMarginWidth / ScreenScale / PaperScreen, dfValue);
                Vector p1 = new Vector(-FrontFruidLineMarginWidth / ScreenScale / PaperScreen, up);
                Vector p0b = p0 - new Vector(ArrowLineLength / ScreenScale / PaperScreen, 0);
                Vector p1b = p1 - new Vector(ArrowLineLength / ScreenScale / PaperScreen, 0);
                EnLine lxHeightFluid = new EnLine(p0, p1, DrawTools2.GetPen("流体力線"));
                layer.Add(lxHeightFluid);
                EnLine lxHeightFluid3 = new EnLine(p0b, p1b, DrawTools2.GetPen("流体力線"));
                layer.Add(lxHeightFluid3);
                // The arrow count is the band height in screen units over 10, rounded. For
                // example, height 1.2 with ScreenScale × PaperScreen = 50 gives 60 / 10 = 6 arrows
                // at Df + 0.1, 0.3 … 1.1, each in the middle of its 10-unit slot.
                int c = (int)((p1.Y - p0.Y) * ScreenScale * PaperScreen / ArrowLineMarginHeight + 0.5);
                for (int i = 0; i < c; i++)
                {
                    Vector p20 = new Vector(p1b.X, dfValue + (i + 0.5) * ArrowLineMarginHeight / ScreenScale / PaperScreen);
                    Vector p21 = p20 + new Vector(ArrowLineLength / ScreenScale / PaperScreen, 0);
                    EnLine lxArrowFluid = new EnLine(p20, p21, DrawTools2.GetPen("流体力矢印"));
                    layer.Add(lxArrowFluid);
                }

                if (
                    (!appData.ConsidersEarthPressure && !appData.ConsidersWaterShield) ||
                    (!appData.ConsidersEarthPressure && appData.ConsidersWaterShield && (appData.Df < appData.H2))
                )
                {
                    Vector p0c = new Vector(kdt.GetRightSideX() + BackFruidLineMarginWidth / ScreenScale / PaperScreen, dfValue);
                    Vector p1c = new Vector(kdt.GetRightSideX() + BackFruidLineMarginWidth / ScreenScale / PaperScreen, h2Value);
                    Vector p0d = p0c + new Vector(ArrowLineLength / ScreenScale / PaperScreen, 0);
                    Vector p1d = p1c + new Vector(ArrowLineLength / ScreenScale / PaperScreen, 0);
                    EnLine lxHeightFluid2 = new EnLine(p0c, p1c, DrawTools2.GetPen("流体力線"));
                    layer.Add(lxHeightFluid2);
                    EnLine lxHeightFluid4 = new EnLine(p0d, p1d, DrawTools2.GetPen("流体力線"));
                    layer.Add(lxHeightFluid4);
                    // The back band uses the same spacing. If h2Value is below Df, the count
                    // truncates to zero or below and no arrows are drawn. On both sides each arrow
                    // line runs from the outer line to the inner one.
                    int c2 = (int)((p1c.Y - p0c.Y) * ScreenScale * PaperScreen / ArrowLineMarginHeight + 0.5);
                    for (int i = 0; i < c2; i++)
                    {
                        Vector p30 = new Vector(p1c.X, p0c.Y + (i + 0.5) * ArrowLineMarginHeight / ScreenScale / PaperScreen);
                        EnLine lxArrowFluid2 = new EnLine(p30 + new Vector(ArrowLineLength / ScreenScale / PaperScreen, 0), p30, DrawTools2.GetPen("流体力矢印"));
                        layer.Add(lxArrowFluid2);
                    }
                }
            }
        }
        /// <summary>
        /// Draws one row's earth pressure from one entry of its Doatsu list, shifted to that row's
        /// position. Nothing is drawn unless that row's MaxDoatsu().P is positive. The polygons
        /// come from list[omegaIndex], which need not be the maximum entry.
        /// </summary>
        public void AddEarthPressureAtRow(IEnLayer layer, int rowIndex, int omegaIndex)
        {
            FutonKagoApplicationData appData = this._applicationData.Value;
            FutonKagoApplicationResultData resultData = this._resultData.Value;

            //　土圧の位置合せ(x,y)
            //　壁面線を原点としているが、土圧表示は地面ラインに原点を合わせるため、地面ラインにズラすよう修正した。
            Vector blockPosition = new Vector(0, 0);
            // With a reference book, the shift is point 0 of the row's first placement polygon,
            // found by summing RowN before rowIndex; rowIndex 2 with RowN {3, 2, 2} gives index 5.
            // For Gravity walls it is moved left by N1 × H. With None the shift stays at the
            // origin.
            if (appData.ReferenceBook != ReferencesBookType.None)
            {
                int indexFirstRow = 0;
                for (int i = 0; i < rowIndex; i++)
                {
                    indexFirstRow += appData.RowN[i];
                }

                //　単、複配置調整設けるとかなり複雑になる。
                //　魚膳づみの前提となるが、勾配位置に土圧の左下座標を持ってくれば良い。（勾配をずらしている単価）
                blockPosition = resultData.KagoPlacementPolygons[indexFirstRow].Points[0];
                if (appData.RetainingWall == RetainingWallType.Gravity)
                {
                    blockPosition += new Vector(-appData.N1 * appData.H, 0);
                }
            }

            if (0 < resultData.EachRow[rowIndex].Doatsu.MaxDoatsu().P)
            {
                //　観念擁壁
                List<Vector> ppoints = new List<Vector>();
                // OnWaterPolygon and InWaterPolygon are each shifted, closed by repeating their
                // first point, and drawn with different pens.
                foreach (Vector p in resultData.EachRow[rowIndex].Doatsu.list[omegaIndex].OnWaterPolygon.Points)
                {
                    ppoints.Add(p + blockPosition);
                }
                ppoints.Add(ppoints[0]);
                EnPolygon pg = new EnPolygon(ppoints, DrawTools2.GetPen("土圧赤ペン"), DrawTools2.GetBrush("透明ブラシ"));
                layer.Add(pg);

                List<Vector> ppoints2 = new List<Vector>();
                foreach (Vector p in resultData.EachRow[rowIndex].Doatsu.list[omegaIndex].InWaterPolygon.Points)
                {
                    ppoints2.Add(p + blockPosition);
                }
                ppoints2.Add(ppoints2[0]);

                EnPolygon pg2 = new EnPolygon(ppoints2, DrawTools2.GetPen("仮想擁壁"), DrawTools2.GetBrush("透明ブラシ"));
                layer.Add(pg2);
            }
        }
        /// <summary>
        /// Draws the block-area outline, then row 0's maximum earth-pressure outline when P is
        /// positive. It fills the _blockAreaPoints and _earthPressurePoints caches either way, and
        /// AddEarthPressureDimensionLineLayer depends on both.
        /// </summary>
        public void AddEarthPressure(IEnLayer layer)
        {
            FutonKagoApplicationResultData resultData = this._resultData.Value;

            //　背面土圧値を地面に原点を合わせるため、地面ラインにズラすよう修正した。

            // 観念擁壁
            List<Vector> blockAreaPoints = this.getBlockAreaPoints();
            EnPolygon blockAreaPg = new EnPolygon(blockAreaPoints, DrawTools2.GetPen("仮想擁壁"), DrawTools2.GetBrush("透明ブラシ"));
            layer.Add(blockAreaPg);

            // Called only to fill _earthPressurePoints; the list is then read from the field.
            this.getEarthPressurePoints();
            if (0 < resultData.EachRow[0].Doatsu.MaxDoatsu().P)
            {
                // 土圧
                List<Vector> doatsuPoints = _earthPressurePoints;
                EnPolygon doatsuPg = new EnPolygon(doatsuPoints, DrawTools2.GetPen("仮想擁壁"), DrawTools2.GetBrush("透明ブラシ"));
                layer.Add(doatsuPg);
            }

        }
        /// <summary>
        /// Draws the ω and α marks, the P action lines, their y and x dimensions and Bq for row 0.
        /// It reads _earthPressurePoints and _blockAreaPoints, filled by AddEarthPressure, and
        /// _backSoilPoints and _backSoilUpperPoints, filled by AddBackSoilLayer, directly from the
        /// fields. If those calls have not run, the null lists throw. The Bq text side depends on
        /// SetDimensionLineTextPosition.
        /// </summary>
        public void AddEarthPressureDimensionLineLayer(IEnLayer layer)
        {
            FutonKagoApplicationData appData = this._applicationData.Value;
            FutonKagoApplicationResultData resultData = this._resultData.Value;
            KagoDrawingTools kdt = new KagoDrawingTools(appData, resultData);

            // ω：壁面線と土圧合力の作用線があらわす角度
            if (0 < resultData.EachRow[0].Doatsu.MaxDoatsu().P)
            {
                // The ω mark is built from the first outline point (the block area's
                // bottom-right), the vector (100, 0) and the point at Count − 2, which is the last
                // real vertex before the closing copy. Its text is rotated 90°.
                EnAngleMeasure hUVertical = new EnAngleMeasure(
                    _earthPressurePoints[0], new Vector(100, 0),
                    _earthPressurePoints[_earthPressurePoints.Count - 2],
                    16,
                    string.Format("ω={0:0.0}°", resultData.EachRow[0].Doatsu.MaxDoatsu().Omega),
                    DrawTools2.Get<int>("角度寸法線フォントサイズ") + 2,
                    DrawTools2.GetFont("寸法線フォント2"),
                    DrawTools2.GetPen("角度寸法線ペン"),
                    DrawTools2.GetBrush("寸法線ブラシ"));
                hUVertical.TextPosition = 0;
                hUVertical.TextAlignment = StringAlignment.Near;
                hUVertical.TextLineAlignment = StringAlignment.Near;
                hUVertical.TextRotationAngle = Angle.FromDegrees(90);
                hUVertical.DistanceOfText = 2;
                layer.Add(hUVertical);
            }

            // α：斜め下向きの作用線と鉛直線を結んだあらわす角度
            Vector p23 = this._blockAreaPoints[2];
            // For α, a vertical stub runs 40 screen units down from the block area's top-right.
            // The angle is built at that corner from the stub end and the first outline point. The
            // two are passed in swapped order when the first point is not left of the second.
            Vector p23a = p23 - new Vector(0, 40 / ScreenScale / PaperScreen);
            EnLine faVertical = new EnLine(p23, p23a, DrawTools2.GetPen("角度寸法線ペン"));
            layer.Add(faVertical);
            Vector a = this._blockAreaPoints[2];
            Vector b;
            Vector c;
            if (this._earthPressurePoints[0].X < this._earthPressurePoints[1].X)
            {
                b = this._earthPressurePoints[0];
                c = p23a;
            }
            else
            {
                b = p23a;
                c = this._earthPressurePoints[0];
            }

            EnAngleMeasure faUnder = new EnAngleMeasure(
                a, b, c,
                16,
                "",
                DrawTools2.Get<int>("角度寸法線フォントサイズ"),
                DrawTools2.GetFont("寸法線フォント2"),
                DrawTools2.GetPen("角度寸法線ペン"),
                DrawTools2.GetBrush("寸法線ブラシ"));
            faUnder.TextPosition = 0.00;
            faUnder.TextAlignment = StringAlignment.Near;
            faUnder.TextLineAlignment = StringAlignment.Near;
            faUnder.TextRotationAngle = Angle.FromDegrees(90);
            faUnder.DistanceOfText = 4;
            layer.Add(faUnder);

            // Places the α text. With α above 1e-8, it is offset from the corner by two unit
            // vectors added and scaled to 6 screen units, plus (4, 6) units. One vector points
            // from outline point 1 back to point 0; the other runs along the first edge from point
            // 1 that is longer than 1e-8, ending at point 2, else 3, else 4. Otherwise the text
            // sits 4 units right of and 1 unit below the corner.
            Vector p28b;
            if (resultData.EachRow[0].Alpha > 0.00000001)
            {
                // α：の具体的表示
                Vector interLine;
                if ((this._earthPressurePoints[1] - this._earthPressurePoints[2]).Magnitude < 0.00000001)
                {
                    if ((this._earthPressurePoints[2] - this._earthPressurePoints[3]).Magnitude < 0.00000001)
                    {
                        interLine = this._earthPressurePoints[4] - this._earthPressurePoints[1];
                    }
                    else
                    {
                        interLine = this._earthPressurePoints[3] - this._earthPressurePoints[1];
                    }
                }
                else
                {
                    interLine = this._earthPressurePoints[2] - this._earthPressurePoints[1];
                }
                Vector midVector = (Vector.Normalize(this._earthPressurePoints[0] - this._earthPressurePoints[1]) + Vector.Normalize(interLine)) * 6 / ScreenScale / PaperScreen;
                p28b = a + midVector + new Vector(4, 6) / ScreenScale / PaperScreen;
            }
            else
            {
                p28b = new Vector(a.X + 4 / ScreenScale / PaperScreen, a.Y - 1 / ScreenScale / PaperScreen);
            }
            EnFixedFontSizeText faText1 = new EnFixedFontSizeText(string.Format("α={0:0.000}°", resultData.EachRow[0].Alpha), p28b, DrawTools2.GetFont("角度寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"));
            faText1.Alignment = StringAlignment.Near;
            faText1.LineAlignment = resultData.EachRow[0].Alpha > 0.00000001 ? StringAlignment.Center : StringAlignment.Far;
            faText1.LineAlignment = StringAlignment.Far;
            layer.Add(faText1);

            // ｙｖ表記
            // 擁壁の位置を反映
            double x = resultData.EachRow[0].Doatsu.XArm + this._blockAreaPoints[0].X;
            double y = resultData.EachRow[0].Doatsu.YArm;
            EnLine pvv = new EnLine(new Vector(x, y + 2 / ScreenScale / PaperScreen), new Vector(x, y + ArmLineLength / ScreenScale / PaperScreen), DrawTools2.GetPen("pvラインペン"));
            layer.Add(pvv);
            EnLine pvh = new EnLine(new Vector(x + 2 / ScreenScale / PaperScreen, y), new Vector(x + ArmLineLength / ScreenScale / PaperScreen, y), DrawTools2.GetPen("pvラインペン"));
            layer.Add(pvh);
            EnFixedFontSizeText pvFontV = new EnFixedFontSizeText("P", pvv.P2, DrawTools2.GetFont("pvフォント"), DrawTools2.GetBrush("pvブラシ"));
            pvFontV.Alignment = StringAlignment.Center;
            pvFontV.LineAlignment = StringAlignment.Near;
            layer.Add(pvFontV);
            EnFixedFontSizeText pvFontVV = new EnFixedFontSizeText("Ⅴ", pvv.P2 + new Vector(10, 1) / ScreenScale / PaperScreen, DrawTools2.GetFont("pvフォント2"), DrawTools2.GetBrush("pvブラシ"));
            pvFontVV.Alignment = StringAlignment.Center;
            pvFontVV.LineAlignment = StringAlignment.Near;
            layer.Add(pvFontVV);
            EnFixedFontSizeText pvFontH = new EnFixedFontSizeText("P", pvh.P2, DrawTools2.GetFont("pvフォント"), DrawTools2.GetBrush("pvブラシ"));
            pvFontH.Alignment = StringAlignment.Near;
            pvFontH.LineAlignment = StringAlignment.Center;
            layer.Add(pvFontH);
            EnFixedFontSizeText pvFontHH = new EnFixedFontSizeText("H", pvh.P2 + new Vector(10, -1) / ScreenScale / PaperScreen, DrawTools2.GetFont("pvフォント2"), DrawTools2.GetBrush("pvブラシ"));
            pvFontHH.Alignment = StringAlignment.Near;
            pvFontHH.LineAlignment = StringAlignment.Center;
            layer.Add(pvFontHH);

            // 土圧の高さ
            //　上側の図郭に触れないように修正した。
            Vector blockAreaBr = kdt.GetBottomRightOfBlock();
            EnVerticalDimensionLine dimensionLine65 = new EnVerticalDimensionLine(
                new Vector(blockAreaBr.X + PhDimensionLineMargin / ScreenScale / PaperScreen, 0),
                pvFontH.Location + new Vector(20, 0) / ScreenScale / PaperScreen,
                blockAreaBr.X + PhDimensionLineMargin / ScreenScale / PaperScreen,
                string.Format("y={0}", resultData.EachRow[0].Doatsu.YArm * 1000),
                DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"));

            dimensionLine65.DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale;
            dimensionLine65.ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale;
            dimensionLine65.DistanceOfTextOnScreen = 2;
            layer.Add(dimensionLine65);

            // 土圧の長さ
            //　上側の図郭に触れないように修正した。
            EnHorizontalDimensionLine dimensionLine66 = new EnHorizontalDimensionLine(this._blockAreaPoints[0], new Vector(x, 0),
                BottomDimensionLineMargin2 / ScreenScale / PaperScreen,
                string.Format("x={0}", resultData.EachRow[0].Doatsu.XArm * 1000),
                DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"));

            dimensionLine66.DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale;
            dimensionLine66.ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale;
            layer.Add(dimensionLine66);

            // 追加分土圧表記修正。
            Vector p26b = _backSoilPoints[3] + new Vector(appData.L2, 0);
            // Bq shares the L1 row, 60 screen units above the slope top, and starts L1 past [3],
            // lifted 29 units when q is shown. It is drawn only when the maximum Bq exceeds
            // 0.00001, with AutoFontSize off, and its text side follows isBqDimensionTextUpper.
            double surchargeDimensionLineHeight = this._backSoilUpperPoints[3].Y + (QDimensionLineMargin + 40) / ScreenScale / PaperScreen;
            if (0.00001 < resultData.EachRow[0].Doatsu.MaxDoatsu().Bq) // 一応表示
            {
                string bqtext = string.Format("Bq={0}", resultData.EachRow[0].Doatsu.MaxDoatsu().Bq * 1000);

                Vector a1 = this._backSoilUpperPoints[3] + new Vector(appData.L1, 0) + 
                    new Vector(0, qVisible ? QDimensionLineMargin2 / ScreenScale / PaperScreen : 0);
                Vector b1 = this._backSoilUpperPoints[3] + new Vector(appData.L1 + resultData.EachRow[0].Doatsu.MaxDoatsu().Bq, 0) +
                    new Vector(0, qVisible ? QDimensionLineMargin2 / ScreenScale / PaperScreen : 0);
                EnHorizontalDimensionLine bqDimensionLine = new EnHorizontalDimensionLine(
                    a1, b1,
                    surchargeDimensionLineHeight,
                    bqtext,
                    DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"));
                bqDimensionLine.DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale;
                bqDimensionLine.ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale;
                bqDimensionLine.AutoFontSize = false;
                if (!this.isBqDimensionTextUpper)
                {
                    bqDimensionLine.TextLineAlignment = StringAlignment.Far;
                    bqDimensionLine.DistanceOfTextOnScreen = 2;
                }
                layer.Add(bqDimensionLine);

            }
        }
        /// <summary>
        /// Draws dimension lines and D1/D2 action marks for the bands from AddFluidLayer, using the
        /// same widths so they line up. The total and Df heights on the left need only the
        /// front-water flags. The D1/D2 parts need ConsidersFruid, and the D2 part also needs the
        /// same earth-pressure and shield rule as the back band.
        /// </summary>
        public void AddFluidDimensionLineLayer(IEnLayer layer)
        {
            FutonKagoApplicationData appData = this._applicationData.Value;
            FutonKagoApplicationResultData resultData = this._resultData.Value;
            KagoDrawingTools kdt = new KagoDrawingTools(appData, resultData);

            // 水表示追加
            double left = -this.WaterLeftWidth / ScreenScale / PaperScreen;
            double up = this._applicationData.Value.Hd + this._applicationData.Value.Df;

            // Hdの寸法線
            if (this.dfVisible || this.hdVisible)
            {
                // The total height from the ground to Df + Hd sits 90 screen units left of the
                // water edge. Its name reads "Hd+Df" when Df is positive, otherwise "Hd".
                EnVerticalDimensionLine drawingFigure = new EnVerticalDimensionLine(
                    new Vector(left, 0),
                    new Vector(left, up), left - 90 / ScreenScale / PaperScreen,
                    string.Format("{0}={1}", 0 < this._applicationData.Value.Df ? "Hd+Df" : "Hd", (this._applicationData.Value.Df + this._applicationData.Value.Hd) * 1000),
                    DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"));

                drawingFigure.DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale;
                drawingFigure.ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale;
                layer.Add(drawingFigure);
            }
            double df = 0;
            if (this._applicationData.Value.Df > 0.00001)
            {
                df = this._applicationData.Value.Df;

            }

            double h2Value = 0;
            if (this._applicationData.Value.ConsidersFrontWater)
            {
                if (!this._applicationData.Value.ConsidersWaterShield)
                {
                    h2Value = this._applicationData.Value.Df + this._applicationData.Value.Hd;
                }
                else if (this._applicationData.Value.ConsidersBackWater) //遮水シート考慮時
                {
                    h2Value = this._applicationData.Value.H2;
                }
            }
            // Df alone sits closer, 30 units left of the water edge, and does not depend on
            // dfVisible.
            if (this._applicationData.Value.Df > 0.00001 && this._applicationData.Value.ConsidersFrontWater)
            {
                EnVerticalDimensionLine dimensionLine8 = new EnVerticalDimensionLine(
                    new Vector(left, 0), 
                    new Vector(left, df), left - DimensionLineMarginForFluid / ScreenScale / PaperScreen,
                    string.Format("Df={0}", (this._applicationData.Value.Df * 1000)), 
                    DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"));

                dimensionLine8.DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale;
                dimensionLine8.ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale;
                layer.Add(dimensionLine8);
            }
            if (appData.ConsidersFruid)
            {
                Vector p0 = new Vector(-FrontFruidLineMarginWidth / ScreenScale / PaperScreen, df);
                Vector p1 = new Vector(-FrontFruidLineMarginWidth / ScreenScale / PaperScreen, up);
                Vector p0b = p0 - new Vector(ArrowLineLength / ScreenScale / PaperScreen, 0);
                Vector p1b = p1 - new Vector(ArrowLineLength / ScreenScale / PaperScreen, 0);
                // D1 marks the middle of the front band's outer line, with a 20-unit line further
                // out ending at its text. y1 is that middle height: Df 0.4 and Hd 0.8 give (0.4 +
                // 1.2) / 2 = 0.8, labelled 800 on a dimension 60 units left of the water edge.
                Vector mid = Vector.Middle(p0b, p1b);
                Vector midRight = mid - new Vector(20 / ScreenScale / PaperScreen, 0);
                EnLine lxMidFutonkagoFluid = new EnLine(mid, midRight, DrawTools2.GetPen("作用位置線ペン"));
                layer.Add(lxMidFutonkagoFluid);
                EnFixedFontSizeText d1Text = new EnFixedFontSizeText("D1", midRight, DrawTools2.GetFont("pvフォント"), DrawTools2.GetBrush("pvブラシ"));
                d1Text.Alignment = StringAlignment.Far;
                d1Text.LineAlignment = StringAlignment.Center;
                layer.Add(d1Text);

                Vector pt63 = new Vector(left, midRight.Y);
                Vector pt64 = new Vector(left, 0);
                EnVerticalDimensionLine dimensionLine15 = new EnVerticalDimensionLine(pt64, pt63, pt64.X - 60 / ScreenScale / PaperScreen, string.Format("y1={0}", midRight.Y * 1000), DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"));

                dimensionLine15.DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale;
                dimensionLine15.ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale;
                layer.Add(dimensionLine15);

                if (
                    (!appData.ConsidersEarthPressure && !appData.ConsidersWaterShield) ||
                    (!appData.ConsidersEarthPressure && appData.ConsidersWaterShield && (appData.Df < appData.H2))
                )
                {
                    Vector p0d = new Vector(kdt.GetRightSideX() + BackFruidLineMarginWidth / ScreenScale / PaperScreen, df);
                    Vector p1d = new Vector(kdt.GetRightSideX() + BackFruidLineMarginWidth / ScreenScale / PaperScreen, h2Value);
                    Vector p0c = p0d + new Vector(ArrowLineLength / ScreenScale / PaperScreen, 0);
                    Vector p1c = p1d + new Vector(ArrowLineLength / ScreenScale / PaperScreen, 0);
                    // D2 mirrors D1 on the back band's outer line. Its middle height (Df +
                    // h2Value) / 2 is labelled y2 on a dimension 24 units beyond the end of the D2
                    // line. With the shield and a positive h2Value, an H2 dimension follows 84
                    // units right of that end.
                    Vector mid2 = Vector.Middle(p0c, p1c);
                    Vector midRight2 = mid2 + new Vector(20 / ScreenScale / PaperScreen, 0);
                    EnLine lxMidFutonKagoFluid2 = new EnLine(mid2, midRight2, DrawTools2.GetPen("作用位置線ペン"));
                    layer.Add(lxMidFutonKagoFluid2);
                    EnFixedFontSizeText d2Text = new EnFixedFontSizeText("D2", midRight2 + new Vector(2 / ScreenScale / PaperScreen, 0), DrawTools2.GetFont("pvフォント"), DrawTools2.GetBrush("pvブラシ"));
                    d2Text.Alignment = StringAlignment.Near;
                    d2Text.LineAlignment = StringAlignment.Center;
                    layer.Add(d2Text);

                    Vector pt65 = midRight2 + new Vector(24 / ScreenScale / PaperScreen, 0);
                    Vector pt66 = new Vector(pt65.X, 0);
                    EnVerticalDimensionLine dimensionLine17 = new EnVerticalDimensionLine(pt66, pt65, pt66.X + 30 / ScreenScale / PaperScreen, string.Format("y2={0}", midRight2.Y * 1000), DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"));

                    dimensionLine17.DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale;
                    dimensionLine17.ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale;

                    layer.Add(dimensionLine17);

                    if (this._applicationData.Value.ConsidersWaterShield)
                    {
                        if (h2Value > 0) //遮水シート考慮時
                        {
                            Vector pt67 = new Vector(pt65.X, 0);
                            Vector pt68;
                            if (appData.ConsidersEarthPressure)
                            {
                                pt68 = new Vector(pt65.X, h2Value);
                            }
                            else
                            {
                                pt68 = new Vector(pt65.X, h2Value);
                            }

                            EnVerticalDimensionLine dimensionLine18 = new EnVerticalDimensionLine(
                                pt67, pt68, midRight2.X + 84 / ScreenScale / PaperScreen, 
                                string.Format("H2={0}", (h2Value * 1000)), 
                                DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"));

                            dimensionLine18.DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale;
                            dimensionLine18.ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale;
                            layer.Add(dimensionLine18);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Draws labels and arm positions for the Pw triangles: the y1, x1, x2, y2, total-height
        /// and H2 dimensions and the Pwh1, Pwv1, Pwv2 and Pwh2 names. It reads the Pw lists without
        /// rebuilding them, so AddWaterPressureLayer or a GetWaterPressureDrawing… method must run
        /// first. Visibility follows the same rules as in AddWaterPressureLayer.
        /// </summary>
        public void AddWaterPressureDimensionLineLayer(IEnLayer layer)
        {
            FutonKagoApplicationData appData = this._applicationData.Value;
            FutonKagoApplicationResultData resultData = this._resultData.Value;
            KagoDrawingTools kdt = new KagoDrawingTools(appData, resultData);

            double waterShieldHeight = 0;

            if (this._applicationData.Value.ConsidersFrontWater)
            {
                if (!this._applicationData.Value.ConsidersWaterShield)
                {
                    waterShieldHeight = this._applicationData.Value.Df + this._applicationData.Value.Hd;
                }
                else if (this._applicationData.Value.ConsidersBackWater) //遮水シート考慮時の背面側水圧高さは、遮水シート考慮時
                {
                    waterShieldHeight = this._applicationData.Value.H2;
                }

            }

            // 水圧表示
            bool wh1Visible = this._applicationData.Value.Hd > 0.00001 && this._applicationData.Value.ConsidersFrontWater;
            bool wh2Visible = this._applicationData.Value.ConsidersWaterShield && waterShieldHeight > 0;

            // width1 is 20 screen units left of the front triangle's tip, and width2 is the back
            // triangle's tip, pwh2[2]. The other left and right dimensions are placed further out
            // from these two values.
            double width1 = _pwh1Points[0].X - 20 / ScreenScale / PaperScreen;
            double hdDfHeight = this._applicationData.Value.Hd + this._applicationData.Value.Df;
            double width2 = _pwh2Points[2].X;

            if (wh1Visible || dfVisible)
            {
                EnVerticalDimensionLine dimensionLine7 = new EnVerticalDimensionLine(
                    new Vector(-this.WaterLeftWidth / ScreenScale / PaperScreen, 0),
                    new Vector(_pwh1Points[1].X - 69 / ScreenScale / PaperScreen, resultData.EachRow[0].WaterPressure.FrontYArm.Value), width1 - 20 / ScreenScale / PaperScreen, 
                    string.Format("y1={0}", (resultData.EachRow[0].WaterPressure.FrontYArm * 1000)), 
                    DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"));

                dimensionLine7.DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale;
                dimensionLine7.ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale;
                layer.Add(dimensionLine7);
                EnFixedFontSizeText wh1Text = new EnFixedFontSizeText("Pwh1", new Vector(_pwh1Points[1].X - ArmLineLength / ScreenScale / PaperScreen, resultData.EachRow[0].WaterPressure.FrontYArm.Value), DrawTools2.GetFont("pvフォント"), DrawTools2.GetBrush("pvブラシ"));
                wh1Text.Alignment = StringAlignment.Far;
                wh1Text.LineAlignment = StringAlignment.Center;
                layer.Add(wh1Text);
                EnLine lxWh1 = new EnLine(new Vector(_pwh1Points[1].X, resultData.EachRow[0].WaterPressure.FrontYArm.Value), new Vector(_pwh1Points[1].X - ArmLineLength / ScreenScale / PaperScreen, resultData.EachRow[0].WaterPressure.FrontYArm.Value), DrawTools2.GetPen("作用位置線ペン"));
                layer.Add(lxWh1);
            }

            if (appData.ConsidersWaterPressureVerticalForce)
            {
                if (wh1Visible || dfVisible)
                {
                    // x1 is measured from the wall line on the ground to the front arm point, 30
                    // units below ground with its text underneath. The Pwv1 name sits above the
                    // top of the arm.
                    EnHorizontalDimensionLine dimensionLine9 = new EnHorizontalDimensionLine(
                        new Vector(_pwv1Points[0].X, 0),
                        new Vector(_pwv1Points[1].X + resultData.EachRow[0].WaterPressure.FrontXArm.Value, resultData.EachRow[0].WaterPressure.FrontYArm.Value), BottomDimensionLineMargin1 / ScreenScale / PaperScreen,
                        string.Format("x1={0}", (resultData.EachRow[0].WaterPressure.FrontXArm * 1000)), 
                        DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"));

                    dimensionLine9.DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale;
                    dimensionLine9.ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale;
                    dimensionLine9.DistanceOfTextOnScreen = 2;
                    dimensionLine9.TextLineAlignment = StringAlignment.Far;
                    layer.Add(dimensionLine9);
                    EnFixedFontSizeText wv1Text = new EnFixedFontSizeText("Pwv1", new Vector(_pwv1Points[1].X + resultData.EachRow[0].WaterPressure.FrontXArm.Value, resultData.EachRow[0].WaterPressure.FrontYArm.Value + ArmLineLength / ScreenScale / PaperScreen), DrawTools2.GetFont("pvフォント"), DrawTools2.GetBrush("pvブラシ"));
                    wv1Text.Alignment = StringAlignment.Center;
                    wv1Text.LineAlignment = StringAlignment.Near;
                    layer.Add(wv1Text);
                    EnLine lxWv1 = new EnLine(new Vector(_pwv1Points[1].X + resultData.EachRow[0].WaterPressure.FrontXArm.Value, resultData.EachRow[0].WaterPressure.FrontYArm.Value), new Vector(_pwv1Points[1].X + resultData.EachRow[0].WaterPressure.FrontXArm.Value, resultData.EachRow[0].WaterPressure.FrontYArm.Value + ArmLineLength / ScreenScale / PaperScreen), DrawTools2.GetPen("作用位置線ペン"));
                    layer.Add(lxWv1);
                }
                if (wh2Visible || (!this._applicationData.Value.ConsidersWaterShield && (wh1Visible || dfVisible)))
                {
                    // x2 runs from the same wall line to the back arm point, lowered 35 units
                    // except for Inverse walls, on the row 60 units below ground. The Pwv2 name
                    // follows the arm: below it normally, above it for Inverse.
                    EnHorizontalDimensionLine dimensionLine10 = new EnHorizontalDimensionLine(
                        new Vector(_pwv1Points[0].X, 0),
                        new Vector(_pwv1Points[1].X + resultData.EachRow[0].WaterPressure.BackXArm.Value, resultData.EachRow[0].WaterPressure.BackYArm.Value) - new Vector(0, appData.RetainingWall == RetainingWallType.Inverse ? 0 : 35 / ScreenScale / PaperScreen), BottomDimensionLineMargin2 / ScreenScale / PaperScreen, 
                        string.Format("x2={0}", (resultData.EachRow[0].WaterPressure.BackXArm * 1000)), 
                        DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"));

                    dimensionLine10.DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale;
                    dimensionLine10.ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale;
                    layer.Add(dimensionLine10);
                    EnFixedFontSizeText wv2Text = new EnFixedFontSizeText("Pwv2", new Vector(_pwv1Points[1].X + resultData.EachRow[0].WaterPressure.BackXArm.Value, resultData.EachRow[0].WaterPressure.BackYArm.Value - ArmLineLength / ScreenScale / PaperScreen * (appData.RetainingWall == RetainingWallType.Inverse ? -1 : 1)), DrawTools2.GetFont("pvフォント"), DrawTools2.GetBrush("pvブラシ"));
                    wv2Text.Alignment = StringAlignment.Center;
                    wv2Text.LineAlignment = appData.RetainingWall == RetainingWallType.Inverse ? StringAlignment.Near : StringAlignment.Far;

                    layer.Add(wv2Text);
                    EnLine lxWv1 = new EnLine(new Vector(_pwv1Points[1].X + resultData.EachRow[0].WaterPressure.BackXArm.Value, resultData.EachRow[0].WaterPressure.BackYArm.Value), new Vector(_pwv1Points[1].X + resultData.EachRow[0].WaterPressure.BackXArm.Value, resultData.EachRow[0].WaterPressure.BackYArm.Value - ArmLineLength / ScreenScale / PaperScreen * (appData.RetainingWall == RetainingWallType.Inverse ? -1 : 1)), DrawTools2.GetPen("作用位置線ペン"));
                    layer.Add(lxWv1);
                }
            }

            if (wh2Visible || (!this._applicationData.Value.ConsidersWaterShield && (wh1Visible || dfVisible)))
            {


                // 背面側
                double wh2TextPositionMargin;

                // y2's ground point is 40 units beyond the back triangle tip with earth pressure,
                // otherwise GroundRightWidth beyond the right side. The line itself always stands
                // at the tip + 40.
                if (appData.ConsidersEarthPressure) //土圧考慮
                {
                    wh2TextPositionMargin = width2 + 40 / ScreenScale / PaperScreen;
                }
                else //土圧非考慮時
                {
                    wh2TextPositionMargin = kdt.GetRightSideX() + GroundRightWidth / ScreenScale / PaperScreen;
                }

                EnVerticalDimensionLine dimensionLine11 = new EnVerticalDimensionLine(
                    new Vector(wh2TextPositionMargin, 0),
                    new Vector(_pwh2Points[0].X + 69 / ScreenScale / PaperScreen, resultData.EachRow[0].WaterPressure.BackYArm.Value),
                    width2 + 40 / ScreenScale / PaperScreen,
                    string.Format("y2={0}", (resultData.EachRow[0].WaterPressure.BackYArm * 1000)),
                    DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"));

                dimensionLine11.DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale;
                dimensionLine11.ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale;
                layer.Add(dimensionLine11);
                EnFixedFontSizeText wh2Text = new EnFixedFontSizeText("Pwh2", new Vector(_pwh2Points[0].X + 27 / ScreenScale / PaperScreen, resultData.EachRow[0].WaterPressure.BackYArm.Value), DrawTools2.GetFont("pvフォント"), DrawTools2.GetBrush("pvブラシ"));
                wh2Text.Alignment = StringAlignment.Near;
                wh2Text.LineAlignment = StringAlignment.Center;
                layer.Add(wh2Text);
                EnLine lxWh2 = new EnLine(new Vector(_pwh2Points[0].X, resultData.EachRow[0].WaterPressure.BackYArm.Value), new Vector(_pwh2Points[0].X + ArmLineLength / ScreenScale / PaperScreen, resultData.EachRow[0].WaterPressure.BackYArm.Value), DrawTools2.GetPen("作用位置線ペン"));
                layer.Add(lxWh2);
            }
            if(dfVisible || wh1Visible)
            {
                // The total water height on the left sits 50 units left of width1, which is 70
                // left of the front triangle tip.
                EnVerticalDimensionLine dimensionLine18 = new EnVerticalDimensionLine(
                    new Vector(-this.WaterLeftWidth / ScreenScale / PaperScreen, 0),
                    new Vector(-this.WaterLeftWidth / ScreenScale / PaperScreen, hdDfHeight),
                    width1 - 50 / ScreenScale / PaperScreen,
                    string.Format("{0}={1}", this._applicationData.Value.Df > 0.00001 ? "Hd+Df" : "Hd", (appData.Df + appData.Hd) * 1000),
                    DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"));

                dimensionLine18.DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale;
                dimensionLine18.ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale;
                layer.Add(dimensionLine18);
            }

            // H2水圧の寸法線を入れる
            if (wh2Visible)
            {
                // H2 stands 70 units beyond the back tip, 30 further out than y2. When earth
                // pressure is off, its ground point moves to GroundRightWidth beyond the right
                // side.
                double width3;
                if (appData.ConsidersEarthPressure)
                {
                    width3 = width2 + 70 / ScreenScale / PaperScreen;
                }
                else
                {
                    width3 = kdt.GetRightSideX() + GroundRightWidth / ScreenScale / PaperScreen;
                }

                EnVerticalDimensionLine dimensionLine19 = new EnVerticalDimensionLine(
                    new Vector(width3, 0),
                    new Vector(width3, waterShieldHeight),
                    width2 + 70 / ScreenScale / PaperScreen,
                    string.Format("H2={0}", (waterShieldHeight * 1000)),
                    DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"));

                dimensionLine19.DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale;
                dimensionLine19.ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale;
                layer.Add(dimensionLine19);
            }
        }
    }
}
