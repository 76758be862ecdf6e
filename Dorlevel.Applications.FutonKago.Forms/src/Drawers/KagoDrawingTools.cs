/*
 * Reads the kago geometry of a calculation result and gives the drawing code the corners of the
 * whole block, the back outline and the x of the water-shield sheet. Every query branches on the
 * kago method. For Quadrangle it takes corners of KagoPolygons; for Futon it walks
 * KagoPlacementPolygons row by row, using the per-row counts in RowN. The methods read polygon
 * corners as 0 bottom-left, 1 top-left, 2 top-right and 3 bottom-right. Nothing is cached, so each
 * call reflects the data objects as they are at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Geometry;

namespace Dorlevel.Applications.FutonKago.Forms.Drawers
{
    /// <summary>
    /// 計算結果のかごの図形から、ブロックの角、背面の輪郭、遮水シートの線を求める
    /// </summary>
    public class KagoDrawingTools
    {
        private readonly FutonKagoApplicationData _appData;
        private readonly FutonKagoApplicationResultData _resultData;

        public KagoDrawingTools(FutonKagoApplicationData appData, FutonKagoApplicationResultData resultData)
        {
            _appData = appData;
            _resultData = resultData;
        }

        private bool isQuadrangle
        {
            get { return _appData.KagoMethod == KagoMethodType.Quadrangle; }
        }

        private int topRow
        {
            // RowN is ordered from the bottom row (index 0), so its last index is the top row.
            get { return _appData.RowN.Length - 1; }
        }

        /// <summary>
        /// 段 row の最初（前面側）のかご
        /// </summary>
        private Polygon firstKagoOfRow(int row)
        {
            // KagoPlacementPolygons is one flat list ordered row by row from the bottom, so a
            // row's first kago comes right after all kagos of the rows below. With RowN = {3, 2,
            // 1}, row 2 starts at index 3 + 2 = 5.
            return _resultData.KagoPlacementPolygons[_appData.RowN.Take(row).Sum()];
        }

        /// <summary>
        /// 段 row の最後（背面側）のかご
        /// </summary>
        private Polygon lastKagoOfRow(int row)
        {
            // The last index of a row is the count up to and including that row, minus one. With
            // RowN = {3, 2, 1}, row 1 ends at 3 + 2 - 1 = 4.
            return _resultData.KagoPlacementPolygons[_appData.RowN.Take(row + 1).Sum() - 1];
        }

        public double GetBlockHeight()
        {
            return _appData.H1;
        }

        public double GetRightSideX()
        {
            // For Futon the maximum is taken over every placement, so a back face that steps out
            // in a lower row is covered, not just the top row.
            List<Polygon> polygons = isQuadrangle ? _resultData.KagoPolygons : _resultData.KagoPlacementPolygons;
            return polygons.SelectMany(p => p.Points).Max(p => p.X);
        }

        public Vector GetTopLeftOfBlock()
        {
            // For Quadrangle the top corners come from the first polygon, while the bottom-right
            // corner and the front foot below come from the last one.
            return isQuadrangle ? _resultData.KagoPolygons[0][1] : firstKagoOfRow(topRow)[1];
        }

        public Vector GetTopRightOfBlock()
        {
            return isQuadrangle ? _resultData.KagoPolygons[0][2] : lastKagoOfRow(topRow)[2];
        }

        public double GetTopWidthOfBlock()
        {
            // This is the straight-line distance between the two top corners, so a sloped top
            // gives its slant length, not its horizontal width.
            return (GetTopRightOfBlock() - GetTopLeftOfBlock()).Magnitude;
        }

        public Vector GetBottomRightOfBlock()
        {
            return isQuadrangle ? _resultData.KagoPolygons.Last()[3] : lastKagoOfRow(0)[3];
        }

        /// <summary>
        /// 前面の足（計算の断面の原点）
        /// </summary>
        public Vector GetBottomLeftOfArea()
        {
            return isQuadrangle ? _resultData.KagoPolygons.Last()[0] : firstKagoOfRow(0)[0];
        }

        /// <summary>
        /// 土圧が作用する背面の足
        /// </summary>
        public Vector GetBottomRightOfArea()
        {
            // Read from the bottom row's result data rather than from the polygons, as the other
            // corners are.
            return _resultData.EachRow[0].BottomRetainingWallBackPoints;
        }

        /// <summary>
        /// 高さ y0 から y1 までの背面の輪郭（下から）
        /// </summary>
        public List<Vector> GetRightSidePointsOfKago(double y0, double y1)
        {
            if (isQuadrangle)
            {
                // The Quadrangle back face is one straight line, so the two points at y0 and y1
                // describe it. They are returned even when y0 is not below y1.
                return new List<Vector> { new Vector(GetWaterShieldX(y0), y0), new Vector(GetWaterShieldX(y1), y1) };
            }
            List<Vector> points = new List<Vector>();
            for (int row = 0; row <= topRow; row++)
            {
                Polygon kago = lastKagoOfRow(row);
                // Clips each row's back face to [y0, y1]. Rows that lie fully outside the range,
                // or touch it at a single height, fail the strict test and are skipped. Example: a
                // row from 0.5 to 1.0 with y0 = 0.8 and y1 = 2 adds (x, 0.8) and (x, 1.0).
                // Consecutive rows share the border height, so a change of x between rows shows as
                // a horizontal step in the outline.
                double bottom = Math.Max(kago[3].Y, y0);
                double top = Math.Min(kago[2].Y, y1);
                if (bottom < top)
                {
                    points.Add(new Vector(kago[2].X, bottom));
                    points.Add(new Vector(kago[2].X, top));
                }
            }
            return points;
        }

        /// <summary>
        /// 遮水シートの線（背面の輪郭に沿う）
        /// </summary>
        public List<Vector> GetWaterShieldPoints(double y0, double y1)
        {
            // Gives the same points as the back outline; no separate offset is applied for the
            // sheet.
            return GetRightSidePointsOfKago(y0, y1);
        }

        /// <summary>
        /// 高さ y での遮水シートの x（段の境目の高さは下の段に属する）
        /// </summary>
        public double GetWaterShieldX(double y)
        {
            if (isQuadrangle)
            {
                Vector bottom = GetBottomRightOfBlock();
                Vector top = GetTopRightOfBlock();
                // Linear interpolation along the back slope. With bottom (2, 0), top (1, 3) and y
                // = 1.5, x = 2 + (1 - 2) × 1.5 / 3 = 1.5. A y outside the block extrapolates past
                // it.
                return bottom.X + (top.X - bottom.X) * (y - bottom.Y) / (top.Y - bottom.Y);
            }
            // The row comes from the uniform row height H, with y measured from 0. For H = 0.5 and
            // y = 1.0 the row is 2, but y sits exactly on a border, so the next lines move it down
            // to row 1. For y = 1.2 the row stays 2. Rows above the top are clamped to topRow.
            int row = (int)(y / _appData.H);
            if (row > 0 && y - row * _appData.H <= 0)
            {
                row--;
            }
            return lastKagoOfRow(Math.Min(row, topRow))[2].X;
        }
    }
}
