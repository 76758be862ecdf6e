/*
 * Draws a cross-section of a retaining wall, with the ground behind and in front of it, the water
 * lines and a title, through a Cr5gen drawing object. Draw first runs CalcSize with the origin at
 * zero to get the extent of the drawing. It then stores the data, drawing object, origin and line
 * types in fields that every private helper reads, and draws the wall, right ground, left ground,
 * front water and back water in that order. Geometry branches on the reference book type:
 * Dourodokou uses a solid wall sized by H1, N1 and B1, while Donou, Rubblenet and Jakago stack B×H
 * blocks in N rows. It also branches on the wall type, Gravity or Leaning. The helpers report
 * failure as false, so an unsupported combination makes a drawing step return without output.
 */
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Cad;
using System;


namespace Dorlevel.Applications.FutonKago.CadExport
{
	/// <summary>
	/// 断面図を描く
	/// </summary>
	public class CadDrawCrossSection
	{
        /// <summary>
        /// Starts every field empty or zero. Draw later indexes the line type array at 0, 1, 2, 3
        /// and 6, so the array it receives needs at least seven entries.
        /// </summary>
        public CadDrawCrossSection()
        {
            m_data = null;
            m_gcr5 = null;
            m_ox = 0;
            m_oy = 0;
            m_linetype = null;

            workDimLineH = 0;

            m_scale = 0;
        }

 		/// <summary>
		/// 断面図を書くときにいるサイズを計算する
		/// </summary>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		public bool CalcSize(ref double width, ref double height, FutonKagoApplicationData data)
		{
			// Stores the data first, because the size helpers below read it only through m_data.
			m_data = data;

            // With the origin at zero, the absolute coordinates from the helpers are also sizes
            // relative to the wall's bottom-left corner.
            m_ox = 0;
            m_oy = 0;
            double gr_right = 0;
            // Only the height is kept from this call; the width of the right ground is discarded
            // and the absolute right end is taken from calcGroundRight instead.
            if (!calcGroundRightSize(ref gr_right, ref height))
            {
                return false;
            }
            if (!calcGroundRight(ref width))
            {
                return false;
            }

            // Turns the absolute right end into a width measured from the origin. Example,
            // Dourodokou Gravity with H1=4, N1=0.5, B1=1 and no earth pressure: the wall is 5
            // wide, the ground base is at 3, the flat ground is max(2, 5-3) = 2, the right end is
            // 5 and the width is 5. The ground strip left of the origin is not included.
            width = width - m_ox;

			return true;
		}

        /// <summary>
        /// Set by CalcSize and Draw; every geometry and drawing helper reads the input values from
        /// here.
        /// </summary>
        private Dorlevel.Applications.FutonKago.Data.FutonKagoApplicationData m_data = null;
        /// <summary>
        /// Assigned only in Draw, so CalcSize and the calc helpers never draw anything.
        /// </summary>
        private Dorlevel.Cad.Cr5gen m_gcr5 = null;
        /// <summary>
        /// Drawing origin, at the bottom-left corner of the wall base. CalcSize resets it to zero,
        /// and Draw sets it again afterwards.
        /// </summary>
        private double m_ox;
        private double m_oy;
        /// <summary>
        /// Indexed to match the layer in most calls (0 wall, 1 ground, 2 water, 3 dimensions); the
        /// title uses layer 5 with entry 6.
        /// </summary>
        private short[] m_linetype = null;

		/// <summary>
		/// 図面に描く関数
		/// </summary>
		/// <param name="data"></param>
		/// <param name="gcr5"></param>
		/// <param name="linetype"></param>
		public void Draw(
            FutonKagoApplicationData data, 
            Dorlevel.Cad.Cr5gen gcr5,
            double ox,
            double oy,
			short[] linetype,
			double scale)
		{
            double width = 0,
                height = 0;
            // CalcSize resets m_ox and m_oy to zero, so the origin fields are assigned only after
            // it returns.
            if (!CalcSize(ref width, ref height, data))
            {
                // If the size cannot be computed, nothing is drawn, including the title.
                return;
            }

			m_data = data;
            m_gcr5 = gcr5;
            m_ox = ox;
            m_oy = oy;
            m_linetype = linetype;
            // Dimension lines above the wall share this height, one unit above the drawing, and
            // the title sits one unit higher still. It depends on the height from
            // CalcSize, so CalcSize must run first.
            workDimLineH = m_oy + height + 1;

			// Each draw helper sets its own layer and line type before it draws, so the helpers do
			// not depend on each other's state.
			this.drawWall();
            this.drawGroundRightSide();
            this.drawGroundLeftSide();
            this.drawWaterLeft();
            this.drawWaterRight();

            // The title goes on layer 5, using line type entry 6.
            gcr5.SetPropLayer(5);
            gcr5.SetPropLineType(m_linetype[6]);
            // Centres the title over the width from CalcSize, which starts at the origin and
            // excludes the ground strip on the left.
            double stringX = ox + width / 2;
            double stringY = m_oy + height + 1 + 1;
            m_gcr5.CreateText("断面図", stringX, stringY, TITLESTRSIZE, TITLESTRSIZE, 
                TextOffset.MiddleCenter, 0, 0);
            m_gcr5.EntryShape();
		}

        /// <summary>
        /// Offset of the overall height dimension drawn along the wall's left edge.
        /// </summary>
        public const double DIMLINE_LEN = 1.5;
        public const double DIMLINE_H_LEN = 1.0;

        /// <summary>
        /// Multiplied by 1.5, giving an offset of 0.6 for the left ground and water dimensions.
        /// </summary>
        public const double DIMLINE_LEFTV_DIM = 0.4;
        /// <summary>
        /// The ground line, the left ground line and the left water line all start this far left of
        /// the origin.
        /// </summary>
        public const double LEFT_GROUND_LEN = 0.5;

        /// <summary>
        /// 小数点以下の桁数
        /// </summary>
        public const int DEGITNUM = 0;

        /// <summary>
        /// 文章の大きさ
        /// </summary>
        public const double STRSIZE = 3.0;
        public const double TITLESTRSIZE = 6;
        public const double TITLEUNDERSPACE = 1.0;

        private double workDimLineH;

        /// <summary>
        /// The constructor starts it at 0. It is read by cnvSizeFromMeter and by the perpendicular
        /// offsets of every slope label.
        /// </summary>
        public double m_scale;
        private double cnvSizeFromMeter(double sz)
        {
            // Scales a value by m_scale/1000. Example: 3 at scale 600 gives 1.8.
            return sz * this.m_scale / 1000;
        }
        private double cnvMeterFromSize(double meter)
        {
            // Inverse of cnvSizeFromMeter. With m_scale at 0, the double division gives infinity
            // or NaN rather than throwing.
            return meter * 1000 / this.m_scale;
        }

        /// <summary>
        /// 設計地盤面より地上に出ている高さを取得
        /// </summary>
        /// <returns></returns>
        private double rightFlatWidth()
        {
            // The flat stretch of ground to the right is half the wall height H1. Example: H1=4
            // gives 2.
            return m_data.H1 / 2;
        }

        /// <summary>
        /// 擁壁、起動造堰堤のサイズを計算する
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        private bool calcWallSize(ref double width, ref double height)
        {
            // Returns false if no data is stored or if the book type and wall type combination has
            // no case. Every caller passes that false on.
            if (m_data == null)
            {
                return false;
            }
			switch (m_data.CompressiveEvaluateMethod)
			{
				case ReferencesBookType.Dourodokou:
					switch (m_data.RetainingWall)
					{
						case RetainingWallType.Gravity:
							// Trapezoid sloped on both sides, each side running H1*N1. Example:
							// H1=4, N1=0.5, B1=1 gives 2*2+1 = 5.
							width = m_data.H1 * m_data.N1 * 2 + m_data.B1;
							height = m_data.H1;
							return true;
						case RetainingWallType.Leaning:
							// Only the front face slopes, so the footprint is one run plus the top
							// width.
							width = m_data.H1 * m_data.N1 + m_data.B1;
							height = m_data.H1;
							return true;
					}
					break;
				case ReferencesBookType.Donou:
				case ReferencesBookType.Rubblenet:
				case ReferencesBookType.Jakago:
					switch (m_data.RetainingWall)
					{
						case RetainingWallType.Gravity:
							// Each row down gains one block, so the bottom row has TopN+N-1
							// blocks. Example: TopN=2, N=3 gives 4 blocks, 4B wide.
							int bottomN = m_data.TopN + m_data.N - 1;
							width = bottomN * m_data.B;
							height = m_data.H1;
							return true;
						case RetainingWallType.Leaning:
							width = this.calcWallSize_BlockLeaningWidth();
							height = m_data.H1;
							return true;
					}
					break;
			}
            return false;
        }

        /// <summary>
        /// 高さはブロック積み擁壁は HxN
        /// </summary>
        /// <returns></returns>
        private double calcWallSize_BlockLeaningWidth()
        {
            // Row i is shifted right by i*H*N1 and is RowN[i] blocks wide; the width is the
            // largest right edge. Example: H=0.5, N1=0.3, B=1, RowN={3,2,2} gives 3, 2.15 and 2.3,
            // so 3. RowN needs at least N entries.
            double width = 0;
            for (int i = 0; i < m_data.N; i ++)
            {
                double flpp = i * m_data.H * m_data.N1;     // float複勝勾配
                double w = m_data.B * m_data.RowN[i];
                if (width < flpp + w)
                {
                    width = flpp + w;
                }
            }
            return width;
        }

        /// <summary>
        /// 地盤面の右側の位置を計算する
        /// </summary>
        /// <param name="grBaseX"></param>
        /// <param name="grBaseY"></param>
        /// <returns></returns>
        private bool calcGroundRightBase(
            ref double grBaseX,
            ref double grBaseY)
        {
            // Finds the point where the ground behind the wall meets the wall top. Each case
            // returns absolute coordinates that include m_ox and m_oy.
            double wallWidth = 0;
            double wallHeight = 0;
            if (!calcWallSize(ref wallWidth, ref wallHeight))
            {
                return false;
            }
			switch (m_data.CompressiveEvaluateMethod)
			{
				case ReferencesBookType.Dourodokou:
					switch (m_data.RetainingWall)
					{
						case RetainingWallType.Gravity:
							// Right end of the top face: the wall width minus one side's run.
							// Example: 5-(5-1)/2 = 3, which equals skewDist 2 plus B1 1.
							grBaseX = m_ox + wallWidth - (wallWidth - m_data.B1) / 2;
							grBaseY = m_oy +  wallHeight;
							return true;
						case RetainingWallType.Leaning:
							// For the leaning wall, the full footprint width H1*N1+B1 is exactly
							// the x of the top right corner.
							grBaseX = m_ox + wallWidth;
							grBaseY = m_oy + wallHeight;
							return true;
					}
					break;
				case ReferencesBookType.Donou:
				case ReferencesBookType.Rubblenet:
				case ReferencesBookType.Jakago:
					switch (m_data.RetainingWall)
					{
						case RetainingWallType.Gravity:
							// The TopN-block top row is centred on the bottom row. Example:
							// TopN=2, N=3, B=1 gives 4-(4-2)/2 = 3, matching the top row drawn
							// from 1 to 3.
							grBaseX = m_ox + wallWidth - (wallWidth - m_data.TopN * m_data.B)/2;
							grBaseY = m_oy + wallHeight;
							return true;
						case RetainingWallType.Leaning:
							// Takes the right edge of the top block row rather than the maximum
							// width, because the rows step out to the right as they rise.
							grBaseX = m_ox + this.calcGroundRightBase_BlockLeaningRightX();
							grBaseY = m_oy + wallHeight;
							return true;
					}
					break;
			}

            return false;
        }

        /// <summary>
        /// ブロック積み擁壁のときの地盤面の右側交点地点を計算する
        /// </summary>
        /// <returns></returns>
        private double calcGroundRightBase_BlockLeaningRightX()
        {
            // Uses the top row, index N-1. It needs N of at least 1 and RowN with N entries;
            // otherwise indexing throws.
            double flpp = (m_data.N - 1) * m_data.H * m_data.N1;     // float複勝勾配
            double w = m_data.B * m_data.RowN[m_data.N - 1];
            double grBaseRightX = flpp + w;
            return grBaseRightX;
        }
        
        /// <summary>
        /// 地盤面図右側の大きさを求める
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        private bool calcGroundRightSize(ref double width,
            ref double height)
        {
            // The width returned is measured from the ground base point to the right end, and the
            // height from m_oy to the highest ground point.
            double wallWidth = 0;
            double wallHeight = 0;
            if (!calcWallSize(ref wallWidth, ref wallHeight))
            {
                return false;
            }

            PosD gr_base = new PosD();
            if (!this.calcGroundRightBase(ref gr_base.X, ref gr_base.Y))
            {
                return false;
            }
            // Without earth pressure, the ground stays level at the wall top and only the flat
            // width is needed.
            if (!m_data.ConsidersEarthPressure)
            {
                width = this.rightFlatWidth();

                // 壁面よりは大きく設定
                if (width < wallWidth - gr_base.X + m_ox)
                {
                    width = wallWidth - gr_base.X + m_ox;
                }
                height = wallHeight;
                return true;
            }

            // With earth pressure, the profile runs Bt along the wall top, then rises H0 over a
            // run of H0*N2, then runs flat for rightFlatWidth. drawGroundRightSide repeats the
            // same steps, so the two must stay in step.
            PosD gr_base_top = new PosD(gr_base);
            gr_base_top.X += m_data.Bt;

            PosD pt1 = new PosD(gr_base_top);
            pt1.X += m_data.H0 * m_data.N2;
            pt1.Y += m_data.H0;

            PosD pt2 = new PosD(pt1);
            pt2.X += rightFlatWidth();
            if (pt2.X < wallWidth + m_ox)
            {
                pt2.X = wallWidth + m_ox;
            }

            // Example with m_oy=0: base (3,4), Bt=0.5, H0=1, N2=1.5 gives a top of (3.5,4) and pt1
            // (5,5). pt2.X is 7, so the width is 4 and the height is 5.
            width = pt2.X - gr_base.X;
            height = pt2.Y - m_oy;

            return true;
        }

        /// <summary>
        /// 地盤面右側の交点を計算する
        /// </summary>
        /// <param name="right"></param>
        /// <returns></returns>
        private bool calcGroundRight(ref double right)
        {
            // Absolute x of the ground's right end. CalcSize and drawWaterRight both use it, so
            // the back water line ends where the ground line ends.
            PosD gr_base = new PosD();
            if (!this.calcGroundRightBase(ref gr_base.X, ref gr_base.Y))
            {
                return false;
            }

            double gr_right = 0;
            double gr_height = 0;
            if (!calcGroundRightSize(ref gr_right, ref gr_height))
				return false;

            right = gr_base.X + gr_right;
            return true;
        }

        /// <summary>
        /// 水平クロスの左岸側を求める
        /// </summary>
        /// <param name="cross"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private bool calcCrossHwallLeft(PosD cross, double y)
        {
            // Rounds y to three decimals before the comparisons, so a level on a row boundary or
            // at the wall height compares exactly.
            y = System.Math.Round(y * 1000) / 1000;        // 誤差が出るため修正が必要
            // Levels below the base or above the wall height give false, and the caller then skips
            // its line.
            if (y < 0)
            {
                // 下限以下だとNG
                return false;
            }

            double width = 0;
            double height = 0;
            if (!calcWallSize(ref width, ref height))
            {
                return false;
            }
            if (y > height)
            {
                return false;
            }

            cross.X = 0;
            cross.Y = m_oy + y;
            switch (m_data.CompressiveEvaluateMethod)
            {
                case ReferencesBookType.Dourodokou:
                    switch (m_data.RetainingWall)
                    {
                        case RetainingWallType.Gravity:
                        case RetainingWallType.Leaning:
                            // For both Dourodokou types the front face rises from the origin at
                            // 1:N1, so x = y*N1.
                            cross.X = m_ox + y * m_data.N1;
                            return true;
                    }
                    break;
				case ReferencesBookType.Donou:
				case ReferencesBookType.Rubblenet:
				case ReferencesBookType.Jakago:
                    // Row index from the level. A level exactly on a boundary is assigned to the
                    // row below. Example: H=0.5, y=1.0 gives index 2 with remainder 0, so index 1;
                    // y=1.2 stays at 2; y=0 stays at 0.
                    int index = (int)((y) / m_data.H);
                    if ((index > 0)
                        && ((y - (index * m_data.H)) <= 0))
                    {
                        index--;
                    }

                    switch (m_data.RetainingWall)
                    {
                        case RetainingWallType.Gravity:
                            // Gravity block rows step in by half a block per row.
                            cross.X = m_ox + index * (m_data.B / 2);
                            return true;
                        case RetainingWallType.Leaning:
                            // Leaning block rows shift right by H*N1 per row.
                            cross.X = m_ox + index * m_data.H * m_data.N1;
                            return true;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// 水平クロスの右岸側を求める
        /// </summary>
        /// <param name="cross"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private bool calcCrossHwallRight(PosD cross, double y)
        {
            // Unlike the left side, y is not rounded here, so a level on a row boundary follows
            // the raw double.
            if (y < 0)
            {
                // 下限以下だとNG
                return false;
            }

            double width = 0;     // 壁幅
            double height = 0;
            if (!calcWallSize(ref width, ref height))
            {
                return false;
            }
            if (y > height)
            {
                return false;
            }

            cross.X = 0;
            cross.Y = m_oy + y;
            switch (m_data.CompressiveEvaluateMethod)
            {
                case ReferencesBookType.Dourodokou:
                    {
                        // basepos is the x of the top right corner, and h is the depth below the
                        // top. Example: H1=4, N1=0.5, B1=1, y=1 gives basepos 3 and h 3.
                        double basepos = m_ox + m_data.H1 * m_data.N1 + m_data.B1;
                        double h = m_data.H1 - y;
                        switch (m_data.RetainingWall)
                        {
                            case RetainingWallType.Gravity:
                                // The gravity back face widens going down. In the example, 3+1.5 =
                                // 4.5.
                                cross.X = basepos + h * m_data.N1;
                                return true;
                            case RetainingWallType.Leaning:
                                // The leaning back face is parallel to the front, so going down
                                // moves it left. In the example, 1.5: the front face at 0.5 plus
                                // B1.
                                cross.X = basepos - h * m_data.N1;
                                return true;
                        }
                        break;
                    }
				case ReferencesBookType.Donou:
				case ReferencesBookType.Rubblenet:
				case ReferencesBookType.Jakago:
                    {
                        // Uses the same boundary rule as the left side: a level exactly on a
                        // boundary counts as the row below.
                        int index = (int)((y) / m_data.H);
                        if ((index > 0) && (y - (index * m_data.H) <= 0))
                        {
                            index--;
                        }

                        switch (m_data.RetainingWall)
                        {
                            case RetainingWallType.Gravity:
                                // Row index has initColm-index blocks starting at index*B/2, so
                                // its right edge is width-index*B/2.
                                cross.X = m_ox + width - index * (m_data.B / 2);
                                return true;
                            case RetainingWallType.Leaning:
                                cross.X = m_ox + index * m_data.H * m_data.N1;
                                // Right edge of the leaning row: the row's shift plus its block
                                // count times B.
                                cross.X += m_data.B * m_data.RowN[index];
                                return true;
                        }
                    }
                    break;
            }

            return false;
        }

        /// <summary>
        /// 擁壁図面を描く
        /// </summary>
        private void drawWall()
        {
            // Dispatches on the same two enums as the size helpers; a combination without a case
            // draws no wall.
            if (m_data == null)
            {
                return;
            }

			switch (m_data.CompressiveEvaluateMethod)
			{
				case ReferencesBookType.Dourodokou:
					switch (m_data.RetainingWall)
					{
						case RetainingWallType.Gravity:
							this.drawWall_RoadGravity();
							return;
						case RetainingWallType.Leaning:
							this.drawWall_RoadLeaning();
							return;
					}
					break;
				case ReferencesBookType.Donou:
				case ReferencesBookType.Rubblenet:
				case ReferencesBookType.Jakago:
					switch (m_data.RetainingWall)
					{
						case RetainingWallType.Gravity:
							this.drawWall_BlockGravity();
							break;
						case RetainingWallType.Leaning:
							this.drawWall_BlockLeaning();
							break;
					}
					break;
            }
        }

        /// <summary>
        /// ブロック積み擁壁の逆勾配のやつを単面に書く
        /// </summary>
        private void drawWall_RoadLeaning()
        {
            // Parallelogram: the front and back faces are both shifted by H1*N1. The outline is
            // closed by adding pt1 again.
            m_gcr5.SetPropLayer(0);
            m_gcr5.SetPropLineType(m_linetype[0]);

            double skewDist = m_data.H1 * (m_data.N1);

            // ポイント
            PosD pt1 = new PosD(m_ox, m_oy);
            PosD pt2 = new PosD(m_ox + skewDist, m_oy + m_data.H1);
            PosD pt3 = new PosD(m_ox + skewDist + m_data.B1, m_oy + m_data.H1);
            PosD pt4 = new PosD(m_ox + m_data.B1, m_oy);

            m_gcr5.CreateLine();
            m_gcr5.AddPoint(pt1);
            m_gcr5.AddPoint(pt2);
            m_gcr5.AddPoint(pt3);
            m_gcr5.AddPoint(pt4);
            m_gcr5.AddPoint(pt1);
            m_gcr5.EntryShape();

            // 寸法
            m_gcr5.SetPropLayer(3);
            m_gcr5.SetPropLineType(m_linetype[3]);

            // The top width dimension uses the shared workDimLineH height, so it lines up with the
            // ground dimensions drawn later.
            m_gcr5.DrawSizeLineHspecY(pt2.Y,
                pt2.X, pt3.X,
                DimensionTextUnit.Meter, DEGITNUM, workDimLineH);
            m_gcr5.DrawSizeLineV(m_ox, m_oy, pt2.Y,
                    DIMLINE_LEN, DimensionTextUnit.Meter, DEGITNUM);

            // 1:N1
            string s1 = "1:" + m_data.N1.ToString();

            // 文字
            PosD pos = (pt1 + pt2) / 2.0;
            // rot is the angle of a face rising 1 over a run of N1. The label sits at the midpoint
            // of the front face, moved by 0.06*m_scale/20 along the vector rotated with rot+π/2,
            // so it clears the line. Example: m_scale=20 gives 0.06.
            double rot = System.Math.Atan2(1.0, m_data.N1);
            PosD diff = (new PosD(0.06 * m_scale / 20.0, 0.0)).Rotate(rot + System.Math.PI / 2.0);
            pos += diff;
            m_gcr5.CreateText(s1, pos.X, pos.Y, STRSIZE, STRSIZE, TextOffset.MiddleCenter, rot, 0);
            m_gcr5.EntryShape();
        }

        /// <summary>
        /// ブロック積みの普通の逆台形やつを単面に書く
        /// </summary>
        private void drawWall_RoadGravity()
        {
            // Symmetric trapezoid: pt4 sits two runs plus B1 from the origin.
            m_gcr5.SetPropLayer(0);
            m_gcr5.SetPropLineType(m_linetype[0]);

            double skewDist = m_data.H1 * (m_data.N1);

            // ポイント
            PosD pt1 = new PosD(m_ox, m_oy);
            PosD pt2 = new PosD(m_ox + skewDist, m_oy + m_data.H1);
            PosD pt3 = new PosD(m_ox + skewDist + m_data.B1, m_oy + m_data.H1);
            PosD pt4 = new PosD(m_ox + skewDist + skewDist + m_data.B1, m_oy); 

            m_gcr5.CreateLine();
            m_gcr5.AddPoint(pt1);
            m_gcr5.AddPoint(pt2);
            m_gcr5.AddPoint(pt3);
            m_gcr5.AddPoint(pt4);
            m_gcr5.AddPoint(pt1);
            m_gcr5.EntryShape();

            // 寸法
            m_gcr5.SetPropLayer(3);
            m_gcr5.SetPropLineType(m_linetype[3]);

            m_gcr5.DrawSizeLineHspecY(pt2.Y,
                pt2.X, pt3.X,
                DimensionTextUnit.Meter, DEGITNUM, this.workDimLineH);
            // The bottom width uses offset -1.5, the side opposite the top dimension's shared
            // height.
            m_gcr5.DrawSizeLineH(pt1.Y,
                pt1.X, pt4.X,
                -1.5,
                DimensionTextUnit.Meter, DEGITNUM);
            m_gcr5.DrawSizeLineV(
                this.m_ox, this.m_oy, pt2.Y,
                DIMLINE_LEN, DimensionTextUnit.Meter, DEGITNUM);

            // 1:N1
            string s1 = "1:" + m_data.N1.ToString();

            // 文字
            PosD pos = (pt1 + pt2) / 2.0;
            double rot = System.Math.Atan2(1.0, m_data.N1);

            PosD diff = (new PosD(0.06 * m_scale / 20.0, 0.0)).Rotate(rot + System.Math.PI / 2.0);
            pos += diff;
            m_gcr5.CreateText(s1, pos.X, pos.Y, STRSIZE, STRSIZE, TextOffset.MiddleCenter, rot, 0);
            m_gcr5.EntryShape();
        }

        /// <summary>
        /// ブロック積みの普通の逆台形やつを単面に書く
        /// </summary>
        private void drawWall_BlockLeaning()
        {
            m_gcr5.SetPropLayer(0);
            m_gcr5.SetPropLineType(m_linetype[0]);

            // Checks the inputs after the layer is set; any invalid value leaves the wall undrawn.
            // A zero N1 is allowed and gives vertical stacking.
            if (m_data.H <= 0 || m_data.B <= 0
                || m_data.N1 < 0 || m_data.N <= 0)
            {
                return;
            }
            // ブロックひたすら描く
            double basey = m_oy;
            // Builds rows from the bottom up. Row i starts i*H*N1 right of the origin and holds
            // RowN[i] rectangles of B×H.
            for (int i = 0; i < m_data.N; i++)
            {
                double basex = m_ox + i * m_data.H * m_data.N1;
                for (int j = 0; j < m_data.RowN[i]; j++)
                {
                    m_gcr5.DrawRectangle(basex, basey, m_data.B, m_data.H);
                    basex += m_data.B;
                }
                basey += m_data.H;
            }
            // 寸法
            m_gcr5.SetPropLayer(3);
            m_gcr5.SetPropLineType(m_linetype[3]);

            // ブロックの奥具の寸法
            double hinsuu = m_ox + (m_data.N - 1) * m_data.H * m_data.N1;
            m_gcr5.DrawSizeLineHspecY(m_oy + m_data.N * m_data.H,
                hinsuu,
                hinsuu + m_data.RowN[m_data.N - 1] * m_data.B,
                DimensionTextUnit.Meter, DEGITNUM, this.workDimLineH);

            // The bottom width dimension spans only the first row's blocks.
            m_gcr5.DrawSizeLineH(m_oy,
                m_ox,
                m_ox + m_data.RowN[0] * m_data.B,
                -1.5,
                DimensionTextUnit.Meter, DEGITNUM);
                
            m_gcr5.DrawSizeLineV(m_ox, m_oy, m_oy + m_data.N * m_data.H,
                DIMLINE_LEN, DimensionTextUnit.Meter, DEGITNUM);     // H

            // The leader starts a quarter block inside the right end of the bottom row and a
            // quarter block up. It rises 0.75 to the right, then runs 1.5 flat, carrying
            // kagoTypeName.
            double arrowPosX = m_ox + m_data.RowN[0] * m_data.B - m_data.B / 4;
            double arrowPosY = m_oy + m_data.H / 4;
            
            double arrowStrH = arrowPosY + 0.1875;      // 文字サイズの6.25％が引き出し線立ち上がりの高さ（基本は18mを文字高さ3mm, すなわち６０００倍を基本としている）
            m_gcr5.CreateArrow(m_data.kagoTypeName, STRSIZE, STRSIZE, 0.0);
            m_gcr5.AddPoint(arrowPosX, arrowPosY);
            m_gcr5.AddPoint(arrowPosX + 0.75, arrowPosY + (0.1875));
            m_gcr5.AddPoint(arrowPosX + 0.75 + 1.5, arrowPosY + (0.1875));
            m_gcr5.EntryShape();


            // The standard name goes under the leader's flat part, lowered by 3 converted with
            // m_scale.
            double officialStrH = arrowStrH - cnvSizeFromMeter(3);
            m_gcr5.CreateText(m_data.kagoStandardName,
                arrowPosX + 0.75,
                officialStrH,
                STRSIZE, STRSIZE, TextOffset.MiddleLeft, 0, 0);
            m_gcr5.EntryShape();
            

            // 1:N1
            string s1 = "1:" + m_data.N1.ToString();

            // 文字
            double lastHinsuu = m_ox - m_data.H * m_data.N1;
            PosD pt1 = new PosD(lastHinsuu, m_oy);
            PosD pt2 = new PosD(lastHinsuu + m_data.N * m_data.H * m_data.N1, m_oy + m_data.N * m_data.H);
            double rot = System.Math.Atan2(1.0, m_data.N1);

            PosD pos = (pt1 + pt2) / 2.0;
            PosD diff = (new PosD(0.06 * m_scale / 20.0, 0.0)).Rotate(rot + System.Math.PI / 2.0);
            pos += diff;
            m_gcr5.CreateText(s1, pos.X, pos.Y, STRSIZE, STRSIZE, TextOffset.MiddleCenter, rot, 0);
            m_gcr5.EntryShape();
        }

        /// <summary>
        /// ブロック積みの普通の逆台形やつを単面に書く
        /// </summary>
        private void drawWall_BlockGravity()
        {
            m_gcr5.SetPropLayer(0);
            m_gcr5.SetPropLineType(m_linetype[0]);

            if (m_data.H <= 0 || m_data.B <= 0
                || m_data.TopN <= 0 || m_data.N <= 0)
            {
                return;
            }

            // The bottom row has TopN+N-1 blocks, and each row up drops one block and shifts B/2.
            // Example: TopN=2, N=3 gives rows of 4, 3 and 2.
            int initColm = (m_data.TopN + m_data.N - 1);

            int currentColm = initColm;
            // 上からブロックひたすら描く
            double basey = m_oy;
            for (int i = 0; i < m_data.N; i++)
            {
                double basex = m_ox + i * (m_data.B / 2);
                for (int j = 0; j < currentColm; j++)
                {
                    m_gcr5.DrawRectangle(basex, basey, m_data.B, m_data.H);
                    basex += m_data.B;
                }
                currentColm--;
                
                basey += m_data.H;
            }

            // 寸法
            m_gcr5.SetPropLayer(3);
            m_gcr5.SetPropLineType(m_linetype[3]);

            // After the loop, currentColm is TopN-1, so currentColm+1 is the top row count. tx is
            // the top row's left edge.
            double tx = m_ox + (m_data.N - 1) * m_data.B * 0.5;
            m_gcr5.DrawSizeLineHspecY(m_oy + m_data.N * m_data.H,
                tx,
                tx + (currentColm + 1) * m_data.B,
                DimensionTextUnit.Meter, DEGITNUM, this.workDimLineH);
                
            m_gcr5.DrawSizeLineH(m_oy,
                m_ox,
                m_ox + initColm * m_data.B,
                -1.5,
                DimensionTextUnit.Meter, DEGITNUM);
            m_gcr5.DrawSizeLineV(m_ox, m_oy,
                m_oy + m_data.N * m_data.H,
                DIMLINE_LEN, DimensionTextUnit.Meter, DEGITNUM);     // H

            // The leader starts from the right end of the bottom row, which has initColm blocks.
            double arrowPosX = m_ox + initColm * m_data.B - m_data.B / 4;
            double arrowPosY = m_oy + m_data.H / 4;

            double arrowStrH = arrowPosY + 0.1875;
            m_gcr5.CreateArrow(m_data.kagoTypeName, STRSIZE, STRSIZE, 0.0);
            m_gcr5.AddPoint(arrowPosX, arrowPosY);
            m_gcr5.AddPoint(arrowPosX + 0.75, arrowPosY + (0.1875));
            m_gcr5.AddPoint(arrowPosX + 0.75 + 1.5, arrowPosY + (0.1875));
            m_gcr5.EntryShape();


            double officialStrH = arrowStrH - cnvSizeFromMeter(3);
            m_gcr5.CreateText(m_data.kagoStandardName,
                arrowPosX + 0.75,
                officialStrH,
                STRSIZE, STRSIZE, TextOffset.MiddleLeft, 0, 0);
            m_gcr5.EntryShape();


            // 1:N1
            string s1 = "1:" + m_data.N1.ToString();

            // 文字
            double lastHinsuu = m_ox - m_data.H * m_data.N1;
            PosD pt1 = new PosD(lastHinsuu, m_oy);
            PosD pt2 = new PosD(lastHinsuu + m_data.N * m_data.H * m_data.N1, m_oy + m_data.N * m_data.H);
            double rot = System.Math.Atan2(1.0, m_data.N1);

            PosD pos = (pt1 + pt2) / 2.0;
            PosD diff = (new PosD(0.06 * m_scale / 20.0, 0.0)).Rotate(rot + System.Math.PI / 2.0);
            pos += diff;
            m_gcr5.CreateText(s1, pos.X, pos.Y, STRSIZE, STRSIZE, TextOffset.MiddleCenter, rot, 0);
            m_gcr5.EntryShape();
        }

        /// <summary>
        /// 地盤右岸を描く
        /// </summary>
        private void drawGroundRightSide()
        {
            // Needs both the wall top point and the right extent. If either fails, no ground is
            // drawn at all.
            PosD grbase = new PosD();
            if (!this.calcGroundRightBase(ref grbase.X, ref grbase.Y))
            {
                return;
            }
            double gr_right = 0;
            double gr_height = 0;
            if (!calcGroundRightSize(ref gr_right, ref gr_height))
				return;

            m_gcr5.SetPropLayer(1);
            m_gcr5.SetPropLineType(m_linetype[1]);

            // The base ground line runs at the origin height from the left ground strip to the
            // right end.
            m_gcr5.CreateLine();
            m_gcr5.AddPoint(m_ox - LEFT_GROUND_LEN, m_oy);
            m_gcr5.AddPoint(grbase.X + gr_right, m_oy);
            m_gcr5.EntryShape();

            // Without earth pressure, only the base line is drawn; no sloped profile and no
            // dimensions.
            if (!m_data.ConsidersEarthPressure)
            {
                return;
            }

            PosD grbase_top = new PosD(grbase);
            grbase_top.X += m_data.Bt;

            PosD pt1 = new PosD(grbase_top);
            pt1.X += m_data.H0 * m_data.N2;
            pt1.Y += m_data.H0;


            PosD pt2 = new PosD(pt1);
            pt2.X = grbase.X + gr_right;

            m_gcr5.CreateLine();
            // The profile runs from the wall top along Bt, up the slope, then flat to the same
            // right end as the base line.
            m_gcr5.AddPoint(grbase);
            m_gcr5.AddPoint(grbase_top);
            m_gcr5.AddPoint(pt1);
            m_gcr5.AddPoint(pt2);
            m_gcr5.EntryShape();

            // 寸法
            m_gcr5.SetPropLayer(3);
            m_gcr5.SetPropLineType(m_linetype[3]);
            // Total ground height dimension at the right end, from the base to the ground top.
            m_gcr5.DrawSizeLineV(
                pt2.X,
                m_oy,
                pt2.Y,
                -1.5,
                DimensionTextUnit.Meter, DEGITNUM);

            // 上の交点に来ないのを描く
            if (pt2.Y > grbase_top.Y)
            {
                m_gcr5.DrawSizeLineV(
                    pt2.X, grbase_top.Y, pt2.Y,
                    -0.75,
                    DimensionTextUnit.Meter, DEGITNUM);
            }

            // 寸法線
            if ((grbase.X < grbase_top.X) && (m_data.H0 > 0))
            {
                m_gcr5.DrawSizeLineHspecY(
                    grbase.Y,
                    grbase.X,
                    grbase_top.X,
                    DimensionTextUnit.Meter, DEGITNUM, this.workDimLineH);
            }
            if (grbase_top.X < pt1.X)
            {
                m_gcr5.DrawSizeLineHspecY(
                    pt1.Y,
                    grbase_top.X, pt1.X,
                    DimensionTextUnit.Meter, DEGITNUM, this.workDimLineH);
            }
            // 1:2とか書いちゃう
            // H0 = 0で書くと死ぬ
            if (m_data.H0 > 0)
            {
                // N2 of zero or less skips the slope label but keeps the lines and dimensions
                // already drawn.
                if (m_data.N2 <= 0)
                {
                    return;
                }
                string s1 = "1:" + m_data.N2.ToString();
                
                // 文字
                PosD pos = (grbase_top + pt1)/2.0;
                double rot = System.Math.Atan2(1.0, m_data.N2);
                PosD diff = (new PosD(0.06 * m_scale / 20.0, 0.0)).Rotate(rot + System.Math.PI / 2.0);
                pos += diff;
                m_gcr5.CreateText(s1, pos.X, pos.Y, STRSIZE, STRSIZE, TextOffset.MiddleCenter, rot, 0);
                m_gcr5.EntryShape();
            }
        }


        /// <summary>
        /// 地盤左岸を図面に描く
        /// </summary>
        private void drawGroundLeftSide()
        {
            m_gcr5.SetPropLayer(1);
            m_gcr5.SetPropLineType(m_linetype[1]);
            // The front ground is drawn only when front water is considered and Df is positive.
            if (m_data.Df <= 0 || !m_data.ConsidersFrontWater)
            {
                return;
            }

            // 地山左岸
            PosD ground1 = new PosD();
            ground1.X = m_ox - LEFT_GROUND_LEN;
            ground1.Y = m_oy + m_data.Df;

            PosD ground2 = new PosD();
            // The line ends on the wall's front face at height Df; if Df is above the wall,
            // nothing is drawn.
            if (!calcCrossHwallLeft(ground2, m_data.Df))
            {
                return;
            }
            // Replaces the height from calcCrossHwallLeft, which uses the rounded level, with the
            // unrounded Df.
            ground2.Y = m_oy + m_data.Df;
            
            m_gcr5.CreateLine();
            m_gcr5.AddPoint(ground1);
            m_gcr5.AddPoint(ground2);
            m_gcr5.EntryShape();

            m_gcr5.SetPropLayer(3);
            m_gcr5.SetPropLineType(m_linetype[3]);
            // 寸法線
            m_gcr5.DrawSizeLineV(
                ground1.X, m_oy, m_oy + m_data.Df,
                DIMLINE_LEFTV_DIM * 1.5,
                DimensionTextUnit.Meter, DEGITNUM);
        }

        /// <summary>
        /// 地下水線を図面に描く
        /// </summary>
        private void drawWaterLeft()
        {
            if (!m_data.ConsidersFrontWater)
            {
                return;
            }

            m_gcr5.SetPropLayer(2);
            m_gcr5.SetPropLineType(m_linetype[2]);

            if (m_data.Hd <= 0)
            {
                return;
            }
            // The water level lies Hd above the front ground at Df, measured from the base.
            double h = m_data.Hd + m_data.Df;

            // 水位左岸
            PosD water1 = new PosD();
            // The line ends on the front face; a level above the wall height draws nothing.
            if (!calcCrossHwallLeft(water1, h))
            {
                return;
            }

            PosD water2 = new PosD();
            water2.X = m_ox - LEFT_GROUND_LEN;
            water2.Y = m_oy + h;

            m_gcr5.CreateLine();
            m_gcr5.AddPoint(water2);
            m_gcr5.AddPoint(water1);
            m_gcr5.EntryShape();

            m_gcr5.SetPropLayer(3);
            m_gcr5.SetPropLineType(m_linetype[3]);
            // 寸法
            m_gcr5.DrawSizeLineV(
                water2.X, m_oy + m_data.Df, water2.Y,
                DIMLINE_LEFTV_DIM * 1.5,
                DimensionTextUnit.Meter, DEGITNUM);
        }


        /// <summary>
        /// 地下水線を図面に描く
        /// </summary>
        private void drawWaterRight()
        {
            if (!m_data.ConsidersFrontWater)
            {
                return;
            }

            // 設計計画線の地下水線が優先なので、
            // そっちを表示する
            double h = 0;
            // When the water shield is considered, H2 is used instead of the front level Hd+Df.
            if (m_data.ConsidersWaterShield)
            {
                h = m_data.H2;
            }
            else
            {
                h = m_data.Hd + m_data.Df;
            }
            
            // A level of zero or less draws nothing.
            if (h <= 0)
            {
                return;
            }
            PosD water1 = new PosD();
            // The line starts on the wall's back face at level h; if h is above the wall height,
            // nothing is drawn.
            if (!calcCrossHwallRight(water1, h))
            {
                return;
            }
            // Copies water1 so that only X is replaced by the ground's right end while Y keeps the
            // water level.
            PosD water2 = new PosD(water1);
            if (!calcGroundRight(ref water2.X))
            {
                return;
            }


            m_gcr5.SetPropLayer(2);
            m_gcr5.SetPropLineType(m_linetype[2]);
            m_gcr5.CreateLine();
            m_gcr5.AddPoint(water1);
            m_gcr5.AddPoint(water2);
            m_gcr5.EntryShape();


            m_gcr5.SetPropLayer(3);
            m_gcr5.SetPropLineType(m_linetype[3]);

            // 寸法
            m_gcr5.DrawSizeLineV(
                water2.X, this.m_oy, this.m_oy + h,
                -0.75,
                DimensionTextUnit.Meter, DEGITNUM);
        }
	}
}
