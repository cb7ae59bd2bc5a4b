/*
 * Draws a WPF chart of a piecewise-linear curve: duty percent on the x axis, and speed, current or
 * output duty on the y axis. The curve comes from two parallel ten-slot float tables, and only the
 * first m_i32Cnt entries are used. A caller stores curve flags with SetCtrlCurveParam, then calls
 * InitEfuseBuffer, which clears both tables and picks a point count of 5, 6 or 7; the public
 * tables must be filled after that. OnRender then picks one of three drawing methods by control
 * mode. Each one draws axes, walks the points two at a time forward or in reverse, adds dashed
 * guides, and writes labels through DrawLabel.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace IxbeZo
{
    /// <summary>
    /// Drawing happens only in OnRender, and nothing shown here calls InvalidateVisual, so after
    /// the tables or flags change the owner has to cause a new render before the chart shows them.
    /// All three drawing methods share one mapping. The x position is (xLineWidth - byXOffset) *
    /// duty / fDutyMax + byXOffset, and the y position is yLineHeight - yLineHeight * value /
    /// fStopVLowVRangeMax.
    /// </summary>
    class NormalDrawingElement8215ClsLp : FrameworkElement
    {
        /// <summary>
        /// Public, but overwritten at the start of every drawing method with
        /// floor(RenderSize.Width). It is then reduced by 40 once the x axis arrow is drawn, so
        /// while the curve and labels are drawn it marks the right edge of the plot area. For an
        /// element 500 pixels wide that edge is x 460.
        /// </summary>
        public double xLineWidth = 0; //取X轴长度
        /// <summary>
        /// Set from floor(RenderSize.Height), then reduced by 20 before anything is drawn. The
        /// result serves as the y of the x axis and also as the full height used to scale values,
        /// so an element 300 pixels tall puts its axis at y 280.
        /// </summary>
        public double yLineHeight = 0;//取Y轴高度
        public Point stopPoint1; //Stop第1个点坐标
        public Point stopPoint2; //Stop第2个点坐标
        public Point stopPoint3; //Stop第3个点坐标
        public Point runPoint1;//Run第1个点坐标
        public Point runPoint2;//Run第2个点坐标
        public Point runPoint3;//Run第3个点坐标
        /// <summary>
        /// Capacity of both curve tables. m_i32Cnt is only ever 5, 6 or 7, so the upper slots are
        /// never part of the curve. Their presence lets the forward 6-point walk name index 6
        /// without going past the array.
        /// </summary>
        public const UInt16 MAX_BUF_SIZE = 10;
        /// <summary>
        /// The three point counts InitEfuseBuffer can assign. Every drawing branch tests m_i32Cnt
        /// against them: 7 takes the first branch, 5 the second, and 6 falls into the final else.
        /// </summary>
        public const UInt16 MAX_SPEED_CNT5 = 5;
        public const UInt16 MAX_SPEED_PWM_CNT6 = 6;
        public const UInt16 MAX_SPD_98EN_CNT7 = 7;
        public const UInt16 MAX_VOL_CNT5 = 5;
        public Pen yellowPen = new Pen(Brushes.Yellow, DrawingConstants.PenThickness);
        public Pen blackPen = new Pen(Brushes.Black, DrawingConstants.PenThickness);
        /// <summary>
        /// A pen whose brush is null, used only for the guideline-snapped horizontal grid lines at
        /// the end of each drawing method, so those lines leave no visible stroke.
        /// </summary>
        public Pen invisiblePen = new Pen(null, DrawingConstants.PenThickness);
        public UInt16 wStopVLow = 1000;
        public UInt16 wStopVRange = 2000;
        public UInt16 wStopVLowVRange = 5000;
        public float fStopSminDutyHyster = 10;
        /// <summary>
        /// Full-scale y value for all three curves, not only speed. With yLineHeight 280 and the
        /// default 10000, a value of 5000 maps to y 280 - 280 * 0.5 = 140, and 0 lands on the x
        /// axis. A value of 0 here would make every division infinite or NaN.
        /// </summary>
        public float fStopVLowVRangeMax = 10000;
        public UInt16 wRunVLow = 0;
        public UInt16 wRunVRange = 0;
        public UInt16 wRunVLowVRange = 0;
        public float fRunSminDutyHyster = 0;
        public float fRunVLowVRangeMax = 0;
        /// <summary>
        /// Full-scale duty used in every x computation. With xLineWidth 460, byXOffset 50 and the
        /// default 100, a duty of 50 maps to 410 * 0.5 + 50 = 255. Reverse-order drawing compares
        /// duties with fDutyMax - 98, which is 2 by default, and the reverse speed and current
        /// labels skip a duty equal to fDutyMax.
        /// </summary>
        public float fDutyMax = 100;
        public Byte bySminMode = 1;
        /// <summary>
        /// Read only by OnRender: 0 selects DrawingVoltageCurve, 1 selects DrawingCurrentCurve, and
        /// any other value selects DrawingSpeedCurve. Until InitEfuseBuffer replaces it, the
        /// default of 2 means the speed curve is drawn.
        /// </summary>
        private byte m_byCtrlMode = 2;   //0表示8215控制方式，1表示8215_6控制方式,2控制方式为0xff
        /// <summary>
        /// Duty of each curve point in the same units as fDutyMax. Index order is the forward
        /// drawing order, and the reverse walk reads it from m_i32Cnt - 1 down to 0.
        /// </summary>
        public float[] m_fTableCurveDuty = new float[MAX_BUF_SIZE];
        /// <summary>
        /// Y-axis value for the duty at the same index. Despite the name, it holds whatever the
        /// active curve plots (speed, current or output duty), and every curve scales it by
        /// fStopVLowVRangeMax.
        /// </summary>
        public float[] m_fTableCurvesRPM = new float[MAX_BUF_SIZE];
        /// <summary>
        /// Active point count. Every curve loop steps i by 2 while i &lt; m_i32Cnt - 1, so 5 points
        /// run passes 0 and 2, while 6 or 7 points run passes 0, 2 and 4. It starts at 5 so that a
        /// render before InitEfuseBuffer still takes a defined branch.
        /// </summary>
        private int m_i32Cnt = MAX_SPEED_CNT5;
        /// <summary>
        /// Stored by InitEfuseBuffer. In the shown drawing code, only the 6-point speed and current
        /// branches read it: a value of 1 together with m_byX98Dis of 1 picks the variant that
        /// moves points lying at 98 or fDutyMax - 98.
        /// </summary>
        private Byte m_byPwmOffDis = 0;
        /// <summary>
        /// The three flags below come from SetCtrlCurveParam. m_byCurveEnSpd100 and m_byX98Dis are
        /// only compared with 1, so any other byte behaves like 0.
        /// </summary>
        private Byte m_byCurveEnSpd100 = 0;
        private Byte m_byX98Dis = 0;
        /// <summary>
        /// Zero draws every curve from index 0 upward. Any non-zero value walks the tables from
        /// m_i32Cnt - 1 down to 0 and swaps the 98 special case for fDutyMax - 98 (2 by default).
        /// </summary>
        private Byte m_byPwmRevDis = 0;


        /// <summary>
        /// Only stores the flags and does not recompute m_i32Cnt. It has to be called before
        /// InitEfuseBuffer, which reads m_byCurveEnSpd100 and m_byX98Dis when choosing the count.
        /// m_byPwmRevDis takes effect at the next render.
        /// </summary>
        public void SetCtrlCurveParam(byte byCurveEnSpd, byte byX98Dis, byte byPwmRevDis)
        {
            m_byCurveEnSpd100 = byCurveEnSpd;
            m_byX98Dis = byX98Dis;
            m_byPwmRevDis = byPwmRevDis;
        }

        /// <summary>
        /// Clears both tables, stores the mode and PWM-off flag, and fixes m_i32Cnt. Because the
        /// tables come back zeroed, point data must be written after this call or the chart draws a
        /// flat line at the axis.
        /// </summary>
        public void InitEfuseBuffer(Byte byPwmOffDis, Byte byCtrlMode)
        {
            int i = 0;

            // All ten slots are cleared, not just the active ones, so values from an earlier,
            // longer curve cannot remain in the unused slots.
            for (i = 0; i < MAX_BUF_SIZE; i++)
            {
                m_fTableCurveDuty[i] = 0;
                m_fTableCurvesRPM[i] = 0;
            }

            m_byCtrlMode = byCtrlMode;
            m_byPwmOffDis = byPwmOffDis;
            // In mode 0, byPwmOffDis plays no part. The count is 6 only when both
            // m_byCurveEnSpd100 and m_byX98Dis are 1, and 5 otherwise.
            if (m_byCtrlMode == 0) //8215控制方式
            {
                if (m_byCurveEnSpd100 == 1)
                {
                    if (m_byX98Dis == 1)
                        m_i32Cnt = MAX_SPEED_PWM_CNT6;
                    else
                        m_i32Cnt = MAX_SPEED_CNT5;
                }
                else
                    m_i32Cnt = MAX_SPEED_CNT5;
            }
            else
            {
                // For every other mode, both arms of the m_byCurveEnSpd100 test assign the same
                // counts, so only m_byX98Dis and byPwmOffDis decide. With X98Dis 1 the count is 6
                // when PwmOffDis is 1 and 7 otherwise; with any other X98Dis it is 5 when
                // PwmOffDis is 1 and 6 otherwise.
                if (m_byCurveEnSpd100 == 1)
                {
                    if (m_byX98Dis == 1)
                    {
                        if (byPwmOffDis == 1)
                            m_i32Cnt = MAX_SPEED_PWM_CNT6;
                        else
                            m_i32Cnt = MAX_SPD_98EN_CNT7;
                    }
                    else
                    {
                        if (byPwmOffDis == 1)
                            m_i32Cnt = MAX_SPEED_CNT5;
                        else
                            m_i32Cnt = MAX_SPEED_PWM_CNT6;
                    }
                }
                else
                {
                    if (m_byX98Dis == 1)
                    {
                        if (byPwmOffDis == 1)
                            m_i32Cnt = MAX_SPEED_PWM_CNT6;
                        else
                            m_i32Cnt = MAX_SPD_98EN_CNT7;
                    }
                    else
                    {
                        if (byPwmOffDis == 1)
                            m_i32Cnt = MAX_SPEED_CNT5;
                        else
                            m_i32Cnt = MAX_SPEED_PWM_CNT6;
                    }
                }
            }
        }

        /// <summary>
        /// Draws one label with xTextPnt as its top-left corner, so callers subtract 10 from x or 8
        /// from y to move it beside a point. Callers pass strings they have already formatted, so
        /// the en-US culture here affects text layout but not how numbers appear.
        /// </summary>
        public void DrawLabel(DrawingContext dct, string strText, Point xTextPnt)
        {
            int i32TextLength = strText.Length;
            FormattedText fmText = new FormattedText(
                    strText,
                    CultureInfo.GetCultureInfo("en-us"),
                    FlowDirection.LeftToRight,
                    new Typeface("Verdana"),
                    32,
                    Brushes.LightBlue);
            // Text wider than 90 pixels wraps, and anything past 80 pixels of height is trimmed,
            // which keeps long labels from spreading across the plot.
            fmText.MaxTextWidth = 90;
            fmText.MaxTextHeight = 80;
            // The range starts at 0 and covers the full length, so the 32 given to the constructor
            // is replaced everywhere and the label renders at 12. A shorter count would leave the
            // tail at 32.
            fmText.SetFontSize(12, 0, i32TextLength); //最后1个参数是字符个数
            dct.DrawText(fmText, xTextPnt);
        }



        protected override void OnRender(DrawingContext drawingContext)
        {
            // The base call comes first; each curve method then redraws the whole chart, axes and
            // grid included, on every render.
            base.OnRender(drawingContext);
            if (m_byCtrlMode == 0)
                DrawingVoltageCurve(drawingContext);
            else if (m_byCtrlMode == 1)
                DrawingCurrentCurve(drawingContext);
            else
                DrawingSpeedCurve(drawingContext);
        }



        /// <summary>
        /// Draws speed against duty in this order: sizes, both axes with arrowheads, a 40-pixel cut
        /// to the plot width, the curve with its dashed guides, labels, then the grid. Which branch
        /// runs depends on m_byPwmRevDis for direction, on m_i32Cnt, and, for 6 points, on
        /// m_byX98Dis and m_byPwmOffDis together.
        /// </summary>
        protected void DrawingSpeedCurve(DrawingContext drawingContext)
        {
            //定义长宽
            double rectWidth = Math.Floor(this.RenderSize.Width / DrawingConstants.Columms);
            double rectHeight = Math.Floor(this.RenderSize.Height / DrawingConstants.Rows);
            // These two fields are written before any drawing. Everything below reads them after
            // the 20- and 40-pixel reductions, so moving those subtractions changes every
            // coordinate.
            xLineWidth = Math.Floor(base.RenderSize.Width); //取X轴长度
            yLineHeight = Math.Floor(base.RenderSize.Height); //取Y轴高度
            DrawingContext dc = drawingContext;


            //Y轴顶端画一个向上箭头
            Byte byXOffset = 50;
            // The y axis sits at byXOffset, 50 pixels in, and duty 0 maps there, leaving room for
            // y labels drawn at x 10. The height is cut before the x axis is drawn, so the axis,
            // every curve point and every vertical guide end 20 pixels above the bottom, where the
            // duty labels go.
            yLineHeight -= 20;//令向右的箭头偏移20个象素

            //第1条线从(byXOffset,yLineHeight)点到(xLineWidth,yLineHeight)横线条
            Point ppN1 = new Point(byXOffset, yLineHeight);
            // The x axis runs across the full element width, past the later plot edge, so its
            // arrowhead sits beyond 100% duty.
            Point ppN2 = new Point(xLineWidth, yLineHeight);
            dc.DrawLine(yellowPen, ppN1, ppN2); //横线          

            // Two short strokes 5 pixels back and 3 pixels up or down from the right end form the
            // arrowhead of the x axis.
            ppN1 = new Point(xLineWidth, yLineHeight);
            ppN2 = new Point(xLineWidth - 5, yLineHeight - 3);
            dc.DrawLine(yellowPen, ppN1, ppN2);
            ppN1 = new Point(xLineWidth, yLineHeight);
            ppN2 = new Point(xLineWidth - 5, yLineHeight + 3);
            dc.DrawLine(yellowPen, ppN1, ppN2);


            // The y axis runs from the x axis up to y 0, and two strokes from the top give it an
            // upward arrowhead.
            ppN1 = new Point(byXOffset, yLineHeight);
            ppN2 = new Point(byXOffset, 0); //竖线
            dc.DrawLine(yellowPen, ppN1, ppN2);
            ppN1 = new Point(byXOffset, 0);
            ppN2 = new Point(byXOffset + 3, 5);
            dc.DrawLine(yellowPen, ppN1, ppN2);
            ppN1 = new Point(byXOffset, 0);
            ppN2 = new Point(byXOffset - 3, 5);
            dc.DrawLine(yellowPen, ppN1, ppN2);
            //开始画大于的虚线
            xLineWidth -= 40;  //本应该从40开始,但为了向右的箭头,从30开始,等箭头画完,再从40偏移10象素
            // xLineWidth has just been cut by 40, so 100% duty stops short of the arrow tip and
            // the "Duty" label fits at xLineWidth + 10.
            float tmpx0, tmpy0, tmpx1, tmpy1, tmpx2, tmpy2;
            // X of the second point drawn, captured on the first pass through the i + 1 == 1 test.
            // Later passes start some horizontal guides here instead of at the y axis, so the
            // dashes do not run back over the start of the curve. It is 0 until that first pass.
            float guideStartX = 0;
            Point p2, p3, p4;
            // Light-gray, 1-pixel dashed pen for all guide lines: dash 3, gap 6, with the pattern
            // starting 2 units in, all measured in pen thicknesses.
            Pen dashPen = new Pen(Brushes.LightGray, 1);
            List<double> dashes = new List<double>();
            dashes.Add(3);
            dashes.Add(6);
            dashPen.DashStyle = new DashStyle(dashes, 2);

            int i = 0;
            // Forward order: pass i joins point i to i + 1, then i + 1 to i + 2, and the next pass
            // starts at i + 2, so the segments form one continuous polyline. With 7 points, passes
            // 0, 2 and 4 cover indexes 0 through 6.
            if (m_byPwmRevDis == 0) //8215 PWM 高有效
            {
                for (i = 0; i < m_i32Cnt - 1; i += 2)
                {
                    // Seven-point curve. Only the middle point of each pass, at odd index i + 1,
                    // is moved when its duty is exactly 98: it is drawn at 93. With xLineWidth 460
                    // that puts it at x 431.3 instead of 451.8. Points i and i + 2 keep their true
                    // duty.
                    if (m_i32Cnt == MAX_SPD_98EN_CNT7)//8215_6 PWM高有效超过98% STOP模式，PWM输出高
                    {
                        tmpx1 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[i] / fDutyMax) + byXOffset);
                        tmpy1 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));

                        tmpx2 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[i + 1] / fDutyMax) + byXOffset);
                        tmpy2 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 1] / fStopVLowVRangeMax));
                        if (m_fTableCurveDuty[i + 1] == 98)
                        {
                            tmpx2 = (float)((xLineWidth - byXOffset) * ((m_fTableCurveDuty[i + 1] - 5) / fDutyMax) + byXOffset);
                            tmpy2 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 1] / fStopVLowVRangeMax));
                        }

                        // On pass 0 this records point 1's x after any 98 shift, so later guides
                        // line up with the drawn point.
                        if (i + 1 == 1)
                            guideStartX = tmpx2;

                        p2 = new Point(tmpx1, tmpy1);
                        p3 = new Point(tmpx2, tmpy2);
                        dc.DrawLine(yellowPen, p2, p3);//横线

                        // On the last pass of the 7-point curve this draws the guides for points 4
                        // and 5. The horizontal guide for point 5 starts at guideStartX rather than at
                        // the axis.
                        if (m_i32Cnt == MAX_SPD_98EN_CNT7 && i == 4)
                        {
                            Point ppY4, ppY5, ppY6, ppY7, ppH2, ppH3;
                            ppY4 = new Point(byXOffset, tmpy1);
                            ppY5 = new Point(tmpx1, tmpy1);
                            dc.DrawLine(dashPen, ppY4, ppY5);

                            ppH2 = new Point(guideStartX, tmpy2);
                            ppH3 = new Point(tmpx2, tmpy2);
                            dc.DrawLine(dashPen, ppH2, ppH3);

                            ppY6 = new Point(tmpx2, tmpy2);
                            ppY7 = new Point(tmpx2, (yLineHeight));
                            dc.DrawLine(dashPen, ppY6, ppY7);
                        }

                        // Third point of the pass. It is also the first point of the next pass,
                        // which keeps the line unbroken. On pass 4 it reads index 6, the last
                        // active slot for 7 points.
                        tmpx0 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[i + 2] / fDutyMax) + byXOffset);
                        tmpy0 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 2] / fStopVLowVRangeMax));
                        p4 = new Point(tmpx0, tmpy0);  //前两个点连接线
                        dc.DrawLine(yellowPen, p3, p4);

                        if (m_i32Cnt == MAX_SPD_98EN_CNT7 && i + 2 == 6)
                        {
                            //从最后1个点往下画虚线到底部
                            Point ppY10, ppY11;
                            ppY10 = p4;
                            ppY11 = new Point(tmpx0, (yLineHeight));
                            dc.DrawLine(dashPen, ppY10, ppY11);
                        }

                    }
                    else if (m_i32Cnt == MAX_SPEED_CNT5) //8215 PWM 高有效 没有超过98% STOP模式 不能出现第6个点
                    {
                        // Five-point curve: passes 0 and 2 reach index 4, and no 98 adjustment is
                        // made. Guides appear only for points 2 and 3 on pass 2 and for point 4
                        // after its segment.
                        tmpx1 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[i] / fDutyMax) + byXOffset);
                        tmpy1 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));

                        tmpx2 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[i + 1] / fDutyMax) + byXOffset);
                        tmpy2 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 1] / fStopVLowVRangeMax));

                        if (i + 1 == 1)
                            guideStartX = tmpx2;

                        p2 = new Point(tmpx1, tmpy1);
                        p3 = new Point(tmpx2, tmpy2);
                        dc.DrawLine(yellowPen, p2, p3);//横线
                        // Pass 2 draws a horizontal guide from the y axis to point 2, then
                        // vertical drops from points 2 and 3 to the x axis.
                        if (m_i32Cnt == MAX_SPEED_CNT5 && i == 2)
                        {
                            Point ppY6, ppY7, ppY8, ppY9, ppY12, ppY13;
                            ppY8 = new Point(byXOffset, tmpy1);
                            ppY9 = new Point(tmpx1, tmpy1);
                            dc.DrawLine(dashPen, ppY8, ppY9);

                            ppY12 = new Point(tmpx1, tmpy1);
                            ppY13 = new Point(tmpx1, (yLineHeight));
                            dc.DrawLine(dashPen, ppY12, ppY13);

                            ppY6 = new Point(tmpx2, tmpy2);
                            ppY7 = new Point(tmpx2, (yLineHeight));
                            dc.DrawLine(dashPen, ppY6, ppY7);
                        }

                        tmpx0 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[i + 2] / fDutyMax) + byXOffset);
                        tmpy0 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 2] / fStopVLowVRangeMax));

                        p4 = new Point(tmpx0, tmpy0);  //前两个点连接线
                        dc.DrawLine(yellowPen, p3, p4);

                        // After the last segment, point 4 gets a horizontal guide that begins at
                        // guideStartX (point 1's x) rather than at the y axis, plus its drop to
                        // the axis.
                        if (m_i32Cnt == MAX_SPEED_CNT5 && i + 2 == 4)
                        {
                            //从最后1个点往下画虚线到底部
                            Point ppH2, ppH3, ppY10, ppY11;
                            ppH2 = new Point(guideStartX, tmpy0);
                            ppH3 = p4;
                            dc.DrawLine(dashPen, ppH2, ppH3);
                            ppY10 = p4;
                            ppY11 = new Point(tmpx0, (yLineHeight));
                            dc.DrawLine(dashPen, ppY10, ppY11);
                        }
                    }
                    else  //8215 PWM 高有效 没有超过98% 使能超过97%全力运行
                    {
                        // Only 6 points reach this else, since counts 5 and 7 are caught above.
                        // With both flags 1, the duty-98 shift applies to the even points i and i
                        // + 2, not to the middle point. The nested tests below repeat this
                        // condition, so inside this block they always pass.
                        if (m_byX98Dis == 1 && m_byPwmOffDis == 1)
                        {
                            tmpx1 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[i] / fDutyMax) + byXOffset);
                            tmpy1 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));

                            tmpx2 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[i + 1] / fDutyMax) + byXOffset);
                            tmpy2 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 1] / fStopVLowVRangeMax));

                            if (m_byX98Dis == 1)
                            {
                                if (m_byPwmOffDis == 1)
                                {
                                    // When point i sits at 98 it is drawn at 93, and its y is
                                    // recomputed unchanged.
                                    if (m_fTableCurveDuty[i] == 98)
                                    {
                                        tmpx1 = (float)((xLineWidth - byXOffset) * ((m_fTableCurveDuty[i] - 5) / fDutyMax) + byXOffset);
                                        tmpy1 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));
                                    }
                                }
                            }

                            // Here guideStartX takes point 1's x, which never goes through the 98
                            // shift because only even points are moved in this branch.
                            if (i + 1 == 1)
                                guideStartX = tmpx2;

                            p2 = new Point(tmpx1, tmpy1);
                            p3 = new Point(tmpx2, tmpy2);
                            dc.DrawLine(yellowPen, p2, p3);//横线

                            // Skips the first pass. On pass 2 the horizontal guide starts at the
                            // axis; on pass 4 it starts at guideStartX.
                            if (m_i32Cnt == 6 && i != 0)
                            {
                                Point ppH1, ppY4, ppY5, ppY6, ppY7;
                                if (i == 2)
                                    ppH1 = new Point(byXOffset, tmpy1);
                                else
                                    ppH1 = new Point(guideStartX, tmpy1);

                                ppY4 = ppH1;
                                ppY5 = p2;
                                dc.DrawLine(dashPen, ppY4, ppY5);

                                // Vertical drops from both ends of the segment. Passes 2 and 4
                                // together give drops for points 2 through 5, and pass 0 draws
                                // none.
                                ppY6 = p2;
                                ppY7 = new Point(tmpx1, (yLineHeight));
                                dc.DrawLine(dashPen, ppY6, ppY7);

                                ppY6 = p3;
                                ppY7 = new Point(tmpx2, (yLineHeight));
                                dc.DrawLine(dashPen, ppY6, ppY7);
                            }

                            // With 6 points, pass 4 already ends at index 5, the last active
                            // point. Index 6 lies outside the curve, so the third point and its
                            // segment are not drawn.
                            if (m_i32Cnt == 6 && i == m_i32Cnt - 2) //最后两个点特殊处理
                            {
                                //不需要画最后1个点 因为它与倒数第2个点是重叠的,不需要画线

                            }
                            else
                            {
                                // Third point of the pass, with the same 98-to-93 move as point i.
                                tmpx0 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[i + 2] / fDutyMax) + byXOffset);
                                tmpy0 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 2] / fStopVLowVRangeMax));
                                if (m_byX98Dis == 1)
                                {
                                    if (m_byPwmOffDis == 1)
                                    {
                                        if (m_fTableCurveDuty[i + 2] == 98)
                                        {
                                            tmpx0 = (float)((xLineWidth - byXOffset) * ((m_fTableCurveDuty[i + 2] - 5) / fDutyMax) + byXOffset);
                                        }
                                    }
                                }

                                p4 = new Point(tmpx0, tmpy0);  //前两个点连接线
                                dc.DrawLine(yellowPen, p3, p4);

                                if (m_i32Cnt == 5 && i == 2)
                                {
                                    //从最后1个点往下画虚线到底部
                                    Point ppH2, ppH3, ppY10, ppY11;
                                    ppH2 = new Point(guideStartX, tmpy0);
                                    ppH3 = p4;
                                    dc.DrawLine(dashPen, ppH2, ppH3);
                                    ppY10 = p4;
                                    ppY11 = new Point(tmpx0, (yLineHeight));
                                    dc.DrawLine(dashPen, ppY10, ppY11);
                                }
                            }
                        }
                        else //情况1:使能没有超过97%全力运行 PWM禁能 情况2:使能没有超过97%全力运行 PWM使能
                        {
                            // The 6-point case where the two flags are not both 1. No 98 shift is
                            // applied, and guides appear only on pass 4.
                            tmpx1 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[i] / fDutyMax) + byXOffset);
                            tmpy1 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));

                            tmpx2 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[i + 1] / fDutyMax) + byXOffset);
                            tmpy2 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 1] / fStopVLowVRangeMax));

                            if (i + 1 == 1)
                                guideStartX = tmpx2;

                            p2 = new Point(tmpx1, tmpy1);
                            p3 = new Point(tmpx2, tmpy2);
                            dc.DrawLine(yellowPen, p2, p3);//横线
                            // Pass 4 draws a horizontal guide from the y axis to point 4 and a
                            // drop from it. Point 5 gets a horizontal guide starting at
                            // guideStartX and its own drop.
                            if (m_i32Cnt == 6 && i == 4)//PWM 8215_6使能PWM禁能情况
                            {
                                Point ppY4, ppY5, ppY6, ppY7, ppH2, ppH3;
                                ppY4 = new Point(byXOffset, tmpy1);
                                ppY5 = new Point(tmpx1, tmpy1);
                                dc.DrawLine(dashPen, ppY4, ppY5);

                                ppY6 = new Point(tmpx1, tmpy1);
                                ppY7 = new Point(tmpx1, (yLineHeight));
                                dc.DrawLine(dashPen, ppY6, ppY7);

                                ppH2 = new Point(guideStartX, tmpy2);
                                ppH3 = new Point(tmpx2, tmpy2);
                                dc.DrawLine(dashPen, ppH2, ppH3);
                                ppY6 = new Point(tmpx2, tmpy2);
                                ppY7 = new Point(tmpx2, (yLineHeight));
                                dc.DrawLine(dashPen, ppY6, ppY7);
                            }

                            // Same skip as the flagged 6-point case: pass 4 ends at index 5, and
                            // nothing is joined to index 6.
                            if (m_i32Cnt == 6 && i == m_i32Cnt - 2) //最后两个点特殊处理
                            {
                                //不需要画最后1个点 因为它与倒数第2个点是重叠的,不需要画线
                            }
                            else
                            {
                                tmpx0 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[i + 2] / fDutyMax) + byXOffset);
                                tmpy0 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 2] / fStopVLowVRangeMax));

                                p4 = new Point(tmpx0, tmpy0);  //前两个点连接线
                                dc.DrawLine(yellowPen, p3, p4);

                                if (m_i32Cnt == 5 && i == 2)
                                {
                                    //从最后1个点往下画虚线到底部
                                    Point ppH2, ppH3, ppY10, ppY11;
                                    ppH2 = new Point(guideStartX, tmpy0);
                                    ppH3 = p4;
                                    dc.DrawLine(dashPen, ppH2, ppH3);
                                    ppY10 = p4;
                                    ppY11 = new Point(tmpx0, (yLineHeight));
                                    dc.DrawLine(dashPen, ppY10, ppY11);
                                }
                            }
                        }
                    }
                }
            }
            else  //8215 PWM低有效
            {
                // Reverse order. byIndex is the last active index, and pass i reads byIndex - i,
                // byIndex - (i + 1) and byIndex - (i + 2). With 7 points the passes read 6,5,4
                // then 4,3,2 then 2,1,0, tracing from the high end of the table down to index 0.
                // The subtraction is done in int, so a missed guard would give a negative index.
                Byte byIndex = (byte)(m_i32Cnt - 1);

                for (i = 0; i < m_i32Cnt - 1; i += 2)
                {
                    if (m_i32Cnt == MAX_SPD_98EN_CNT7)//8215_6 PWM低有效超过98% STOP模式，PWM输出高
                    {
                        // Seven points in reverse. The first point of each pass is drawn at its
                        // true duty; the middle point may be moved by the test just below.
                        tmpx1 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[byIndex - i] / fDutyMax) + byXOffset);
                        tmpy1 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - i] / fStopVLowVRangeMax));

                        tmpx2 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[byIndex - (i + 1)] / fDutyMax) + byXOffset);
                        tmpy2 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - (i + 1)] / fStopVLowVRangeMax));
                        // Mirror of the forward 98 rule: a middle point whose duty equals fDutyMax
                        // - 98 is moved right by 5. With the default 100 a duty of 2 is drawn at
                        // 7, which is x 78.7 instead of 58.2 when xLineWidth is 460.
                        if (m_fTableCurveDuty[byIndex - (i + 1)] == (fDutyMax - 98))
                        {
                            tmpx2 = (float)((xLineWidth - byXOffset) * ((m_fTableCurveDuty[byIndex - (i + 1)] + 5) / fDutyMax) + byXOffset);
                            tmpy2 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - (i + 1)] / fStopVLowVRangeMax));
                        }

                        // In reverse order this records the x of index byIndex - 1, the second
                        // point drawn.
                        if (i + 1 == 1)
                            guideStartX = tmpx2;

                        p2 = new Point(tmpx1, tmpy1);
                        p3 = new Point(tmpx2, tmpy2);
                        dc.DrawLine(yellowPen, p2, p3);//横线

                        Point ppY4, ppY5, ppY6, ppY7, ppH2, ppH3, ppY10, ppY11;
                        ppY4 = new Point(byXOffset, tmpy1);
                        ppY5 = p2;
                        if (i != 4) //最后一个点下面不画虚线
                            dc.DrawLine(dashPen, ppY4, ppY5);

                        // Every pass drops a vertical guide from its first and middle points. Over
                        // passes 0, 2 and 4 that covers indexes 6 down to 1.
                        ppY6 = p2;
                        ppY7 = new Point(tmpx1, (yLineHeight));
                        dc.DrawLine(dashPen, ppY6, ppY7);

                        // The guide is prepared on every pass, but only pass 4 draws it, for index
                        // 1.
                        ppH2 = new Point(guideStartX, tmpy2);
                        ppH3 = p3;
                        // Only the last pass (i == 4) draws the horizontal guide for its middle
                        // point, starting at guideStartX.
                        if (i + 1 == 5)
                            dc.DrawLine(dashPen, ppH2, ppH3);

                        ppY6 = p3;
                        ppY7 = new Point(tmpx2, (yLineHeight));
                        dc.DrawLine(dashPen, ppY6, ppY7);

                        // Third point in reverse; pass 4 reads index 0.
                        tmpx0 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[byIndex - (i + 2)] / fDutyMax) + byXOffset);
                        tmpy0 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - (i + 2)] / fStopVLowVRangeMax));
                        p4 = new Point(tmpx0, tmpy0);  //前两个点连接线
                        dc.DrawLine(yellowPen, p3, p4);

                        if (m_i32Cnt == MAX_SPD_98EN_CNT7 && i + 2 == 6)
                        {
                            //从最后1个点往下画虚线到底部
                            ppY10 = p4;
                            ppY11 = new Point(tmpx0, (yLineHeight));
                            dc.DrawLine(dashPen, ppY10, ppY11);
                        }

                    }
                    else if (m_i32Cnt == MAX_SPEED_CNT5) //8215 PWM 低有效 没有超过98% STOP模式 不能出现第6个点
                    {
                        // Five points in reverse: pass 0 reads 4, 3, 2 and pass 2 reads 2, 1, 0.
                        // Pass 0 draws full guides for points 4 and 3, pass 2 draws only the
                        // horizontal guide to point 1, and each pass drops a vertical from its
                        // third point, which gives drops at indexes 2 and 0.
                        tmpx1 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[byIndex - i] / fDutyMax) + byXOffset);
                        tmpy1 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - i] / fStopVLowVRangeMax));

                        tmpx2 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[byIndex - (i + 1)] / fDutyMax) + byXOffset);
                        tmpy2 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - (i + 1)] / fStopVLowVRangeMax));

                        if (i + 1 == 1)
                            guideStartX = tmpx2;

                        p2 = new Point(tmpx1, tmpy1);
                        p3 = new Point(tmpx2, tmpy2);
                        dc.DrawLine(yellowPen, p2, p3);//横线

                        Point ppY4, ppY5, ppY6, ppY7, ppH2, ppH3, ppY10, ppY11;
                        if (m_i32Cnt == MAX_SPEED_CNT5 && i == 0)
                        {
                            ppY4 = new Point(byXOffset, tmpy1);
                            ppY5 = p2;
                            dc.DrawLine(dashPen, ppY4, ppY5);

                            ppY6 = p2;
                            ppY7 = new Point(tmpx1, (yLineHeight));
                            dc.DrawLine(dashPen, ppY6, ppY7);

                            // Here the horizontal guide to the middle point starts at the y axis,
                            // not at guideStartX.
                            ppH2 = new Point(byXOffset, tmpy2);
                            ppH3 = p3;
                            dc.DrawLine(dashPen, ppH2, ppH3);

                            ppY6 = p3;
                            ppY7 = new Point(tmpx2, (yLineHeight));
                            dc.DrawLine(dashPen, ppY6, ppY7);
                        }

                        if (m_i32Cnt == MAX_SPEED_CNT5 && i == 2)
                        {
                            ppH2 = new Point(byXOffset, tmpy2);
                            ppH3 = p3;
                            dc.DrawLine(dashPen, ppH2, ppH3);
                        }

                        tmpx0 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[byIndex - (i + 2)] / fDutyMax) + byXOffset);
                        tmpy0 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - (i + 2)] / fStopVLowVRangeMax));

                        p4 = new Point(tmpx0, tmpy0);  //前两个点连接线
                        dc.DrawLine(yellowPen, p3, p4);

                        // Drawn on both passes, so the drop is at index 2 after pass 0 and at
                        // index 0 after pass 2.
                        ppY10 = p4;
                        ppY11 = new Point(tmpx0, (yLineHeight));
                        dc.DrawLine(dashPen, ppY10, ppY11);
                    }
                    else  //8215 PWM 低有效 没有超过98% 使能超过97%全力运行
                    {
                        // Reached only with 6 points, so byIndex is 5 and the passes read 5,4,3
                        // then 3,2,1 then 1,0. With both flags 1, a middle or third point whose
                        // duty equals fDutyMax - 98 is moved right by 5.
                        if (m_byX98Dis == 1 && m_byPwmOffDis == 1)
                        {
                            tmpx1 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[byIndex - i] / fDutyMax) + byXOffset);
                            tmpy1 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - i] / fStopVLowVRangeMax));

                            tmpx2 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[byIndex - (i + 1)] / fDutyMax) + byXOffset);
                            tmpy2 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - (i + 1)] / fStopVLowVRangeMax));

                            if (m_byX98Dis == 1)
                            {
                                if (m_byPwmOffDis == 1)
                                {
                                    if (m_fTableCurveDuty[byIndex - (i + 1)] == (fDutyMax - 98))
                                    {
                                        tmpx2 = (float)((xLineWidth - byXOffset) * ((m_fTableCurveDuty[byIndex - (i + 1)] + 5) / fDutyMax) + byXOffset);
                                        tmpy2 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - (i + 1)] / fStopVLowVRangeMax));
                                    }
                                }
                            }

                            // In reverse, guideStartX is index 4's x after any shift. Pass 4
                            // starts its horizontal guide there.
                            if (i + 1 == 1)
                                guideStartX = tmpx2;

                            Point ppH1, ppY4, ppY5, ppY6, ppY7, ppH2, ppH3, ppY10, ppY11;
                            p2 = new Point(tmpx1, tmpy1);
                            p3 = new Point(tmpx2, tmpy2);
                            dc.DrawLine(yellowPen, p2, p3);//横线

                            // On the last pass the horizontal guide begins at guideStartX instead of
                            // at the axis.
                            if (i != 4)
                                ppH1 = new Point(byXOffset, tmpy1);
                            else
                                ppH1 = new Point(guideStartX, tmpy1);

                            // Each pass draws a horizontal guide to its first point and vertical
                            // drops from its first and middle points.
                            ppY4 = ppH1;
                            ppY5 = p2;
                            dc.DrawLine(dashPen, ppY4, ppY5);

                            ppY6 = p2;
                            ppY7 = new Point(tmpx1, (yLineHeight));
                            dc.DrawLine(dashPen, ppY6, ppY7);

                            ppY6 = p3;
                            ppY7 = new Point(tmpx2, (yLineHeight));
                            dc.DrawLine(dashPen, ppY6, ppY7);

                            // Pass 4 would otherwise read byIndex - 6, which is index -1 and
                            // outside the array. This skip is what keeps the 6-point reverse walk
                            // in range.
                            if (m_i32Cnt == MAX_SPEED_PWM_CNT6 && i == m_i32Cnt - 2) //最后两个点特殊处理
                            {
                                //不需要画最后1个点 因为它与倒数第2个点是重叠的,不需要画线

                            }
                            else
                            {
                                tmpx0 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[byIndex - (i + 2)] / fDutyMax) + byXOffset);
                                tmpy0 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - (i + 2)] / fStopVLowVRangeMax));
                                if (m_byX98Dis == 1)
                                {
                                    if (m_byPwmOffDis == 1)
                                    {
                                        if (m_fTableCurveDuty[byIndex - (i + 2)] == (fDutyMax - 98))
                                        {
                                            tmpx0 = (float)((xLineWidth - byXOffset) * ((m_fTableCurveDuty[byIndex - (i + 2)] + 5) / fDutyMax) + byXOffset);
                                        }
                                    }
                                }

                                p4 = new Point(tmpx0, tmpy0);  //前两个点连接线
                                dc.DrawLine(yellowPen, p3, p4);

                                if (m_i32Cnt == MAX_SPEED_CNT5 && i == 2)
                                {
                                    //从最后1个点往下画虚线到底部
                                    ppH2 = new Point(guideStartX, tmpy0);
                                    ppH3 = p4;
                                    dc.DrawLine(dashPen, ppH2, ppH3);
                                    ppY10 = p4;
                                    ppY11 = new Point(tmpx0, (yLineHeight));
                                    dc.DrawLine(dashPen, ppY10, ppY11);
                                }
                            }
                        }
                        else //情况1:使能没有超过97%全力运行 PWM禁能 PWM低有效 情况2:使能没有超过97%全力运行 PWM使能  //PWM低有效
                        {
                            // Six points in reverse without both flags: no shift. Pass 0 draws
                            // only the horizontal guide to index 4. Pass 4 draws the horizontal
                            // guide to index 1 and the drop from index 0.
                            tmpx1 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[byIndex - i] / fDutyMax) + byXOffset);
                            tmpy1 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - i] / fStopVLowVRangeMax));

                            tmpx2 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[byIndex - (i + 1)] / fDutyMax) + byXOffset);
                            tmpy2 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - (i + 1)] / fStopVLowVRangeMax));

                            if (i + 1 == 1)
                                guideStartX = tmpx2;

                            p2 = new Point(tmpx1, tmpy1);
                            p3 = new Point(tmpx2, tmpy2);
                            dc.DrawLine(yellowPen, p2, p3);//横线

                            Point ppH1, ppY5, ppY6, ppY7, ppH2, ppH3, ppY10, ppY11;
                            if (m_i32Cnt == MAX_SPEED_PWM_CNT6 && i == 0)
                            {
                                ppH2 = new Point(byXOffset, tmpy2);
                                ppH3 = p3;
                                dc.DrawLine(dashPen, ppH2, ppH3);
                            }

                            if (m_i32Cnt == MAX_SPEED_PWM_CNT6 && i == 4)
                            {
                                ppH1 = new Point(byXOffset, tmpy1);
                                ppY5 = p2;
                                dc.DrawLine(dashPen, ppH1, ppY5);

                                ppY6 = p3;
                                ppY7 = new Point(tmpx2, (yLineHeight));
                                dc.DrawLine(dashPen, ppY6, ppY7);
                            }

                            // Same guard as the flagged branch: pass 4 ends at index 0, and
                            // reading byIndex - 6 would go below the array.
                            if (m_i32Cnt == MAX_SPEED_PWM_CNT6 && i == m_i32Cnt - 2) //最后两个点特殊处理
                            {
                                //不需要画最后1个点 因为它与倒数第2个点是重叠的,不需要画线
                            }
                            else
                            {
                                tmpx0 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[byIndex - (i + 2)] / fDutyMax) + byXOffset);
                                tmpy0 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - (i + 2)] / fStopVLowVRangeMax));

                                p4 = new Point(tmpx0, tmpy0);  //前两个点连接线
                                dc.DrawLine(yellowPen, p3, p4);

                                if (m_i32Cnt == MAX_SPEED_CNT5 && i == 2)
                                {
                                    //从最后1个点往下画虚线到底部
                                    ppH2 = new Point(guideStartX, tmpy0);
                                    ppH3 = p4;
                                    dc.DrawLine(dashPen, ppH2, ppH3);
                                    ppY10 = p4;
                                    ppY11 = new Point(tmpx0, (yLineHeight));
                                    dc.DrawLine(dashPen, ppY10, ppY11);
                                }
                            }
                        }
                    }
                }
            }


            // Labels are drawn after the curve so they sit on top of it. The y-unit label is
            // placed 3 pixels right of the y axis at the top.
            string strLeft;
            Point textPoint;
            // Draw the unit of speed.
            strLeft = "Speed(RPM)";
            textPoint = new Point(byXOffset + 3, 0);
            DrawLabel(dc, strLeft, textPoint);

            // Draw the unit of the X axis.
            strLeft = "Duty";
            // This uses the reduced plot edge, so the x-unit label sits 10 pixels past 100% duty
            // and 18 pixels above the axis line.
            textPoint = new Point(xLineWidth + 10, yLineHeight - 18);
            DrawLabel(dc, strLeft, textPoint);

            // Draw the max percentage of duty.   
            string strPercentageDuty = "";
            // The right-end duty label shows the last point in forward order and index 0 in
            // reverse order. Either way it is placed 15 pixels left of the plot edge, just under
            // the axis.
            if (m_byPwmRevDis == 0)
                strPercentageDuty = m_fTableCurveDuty[m_i32Cnt - 1].ToString() + "%";
            else
                strPercentageDuty = m_fTableCurveDuty[0].ToString() + "%";

            textPoint = new Point(xLineWidth - 15, yLineHeight);
            DrawLabel(dc, strPercentageDuty, textPoint);

            // Draw the min percentage of duty.   
            float tmpValue = 0;
            // The zero label is placed at duty 0's x minus 10, which is x 40 with the 50-pixel
            // margin.
            string strValue = tmpValue.ToString();
            textPoint = new Point((xLineWidth - byXOffset) * (tmpValue / fDutyMax) + byXOffset - 10, yLineHeight);
            DrawLabel(dc, strValue, textPoint);

            //Draw the second duty
            strValue = m_fTableCurveDuty[1].ToString() + "%";
            // Index 1 always gets its own duty label here, which is why the interior label loops
            // start at index 2.
            textPoint = new Point((xLineWidth - byXOffset) * (m_fTableCurveDuty[1] / fDutyMax) + byXOffset - 10, yLineHeight);
            DrawLabel(dc, strValue, textPoint);

            //Draw the min RPM
            strPercentageDuty = m_fTableCurvesRPM[1].ToString();
            // Y labels sit at x 10, with their top 8 pixels above the point's y. A value of 5000
            // with yLineHeight 280 therefore gets a label at y 132. A value whose text is "0" gets
            // no label.
            if (strPercentageDuty.CompareTo("0") != 0)
            {
                textPoint = new Point(10, yLineHeight - 8 - yLineHeight * (m_fTableCurvesRPM[1] / fStopVLowVRangeMax));
                DrawLabel(dc, strPercentageDuty, textPoint);
            }


            //Draw the max RPM
            strPercentageDuty = m_fTableCurvesRPM[m_i32Cnt - 1].ToString();
            // When m_byCurveEnSpd100 and m_byX98Dis are both 1, forcing the text to "0" makes the
            // test below fail, so the last point's value is not labelled.
            if (m_byCurveEnSpd100 == 1 && m_byX98Dis == 1)
            {
                strPercentageDuty = "0";
            }

            if (strPercentageDuty.CompareTo("0") != 0)
            {
                textPoint = new Point(10, yLineHeight - 8 - yLineHeight * (m_fTableCurvesRPM[m_i32Cnt - 1] / fStopVLowVRangeMax));
                DrawLabel(dc, strPercentageDuty, textPoint);
            }

            // Interior points 2 through m_i32Cnt - 2 get duty and y labels, because index 0, index
            // 1 and the end label are handled above. A duty of 0 gets no duty label.
            if (m_byPwmRevDis == 0)
            {
                i = 0;
                for (i = 2; i < m_i32Cnt - 1; i++)
                {
                    tmpx1 = m_fTableCurveDuty[i];
                    if (tmpx1 == 98)
                        tmpx1 -= 5;
                    // A duty of 98 was just changed to 93, so its label sits under the shifted
                    // curve point while the text below prints the original 98 with no percent
                    // sign.
                    if (tmpx1 == 0)
                        strValue = tmpx1.ToString();
                    else
                    {
                        strValue = tmpx1.ToString("0") + "%";
                        textPoint = new Point((xLineWidth - byXOffset) * (tmpx1 / fDutyMax) + byXOffset - 10, yLineHeight);
                        if (m_fTableCurveDuty[i] == 98)
                        {
                            tmpx1 = m_fTableCurveDuty[i];
                            strValue = tmpx1.ToString("0");
                        }
                        DrawLabel(dc, strValue, textPoint);
                    }

                    // The y label for each interior point follows the same "0" text test as the
                    // index-1 label.
                    strPercentageDuty = m_fTableCurvesRPM[i].ToString();
                    if (strPercentageDuty.CompareTo("0") != 0)
                    {
                        textPoint = new Point(10, yLineHeight - 8 - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));
                        DrawLabel(dc, strPercentageDuty, textPoint);
                    }
                }
            }
            else
            {
                i = 0;
                for (i = 2; i < m_i32Cnt - 1; i++)
                {
                    // Reverse counterpart: a duty of 2 is placed as if it were 8, which is x 72.8
                    // for xLineWidth 460, and printed as "2%". A duty equal to fDutyMax gets no
                    // duty label.
                    tmpx1 = m_fTableCurveDuty[i];
                    if (tmpx1 == 2)
                        tmpx1 += 6;

                    if (tmpx1 == fDutyMax - 0)
                        strValue = tmpx1.ToString();
                    else
                    {
                        strValue = tmpx1.ToString("0") + "%";
                        textPoint = new Point((xLineWidth - byXOffset) * (tmpx1 / fDutyMax) + byXOffset - 10, yLineHeight);
                        if (m_fTableCurveDuty[i] == 2)
                        {
                            tmpx1 = m_fTableCurveDuty[i];
                            strValue = tmpx1.ToString("0") + "%";
                        }
                        DrawLabel(dc, strValue, textPoint);
                    }

                    strPercentageDuty = m_fTableCurvesRPM[i].ToString();
                    if (strPercentageDuty.CompareTo("0") != 0)
                    {
                        textPoint = new Point(10, yLineHeight - 8 - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));
                        DrawLabel(dc, strPercentageDuty, textPoint);
                    }
                }
            }


            //画水平的线条
            p2 = new Point(byXOffset, 0);
            p3 = new Point(xLineWidth, 0);
            // Grid pass starting at y 0. It draws floor(Rows * 1.75) + 1 lines, each one
            // rectHeight below the last; with Rows at 8, for instance, that would be 15 lines.
            for (i = 0; i <= DrawingConstants.Rows * 1.75; i++)
            {
                // We can't simply DrawRectangle...as it will appear blurry with the aliasing
                // So instead we push a guideline set for the drawing context
                dc.PushGuidelineSet(new GuidelineSet(null, new double[] { p3.Y - DrawingConstants.HalfOfPenThickness, p3.Y + DrawingConstants.HalfOfPenThickness }));
                dc.DrawLine(invisiblePen, p2, p3);
                dc.Pop();
                p2.Offset(0, rectHeight);
                p3.Offset(0, rectHeight);
            }

        }



        /// <summary>
        /// Draws current against duty with the same axes, point order, branch choice, 98 shifts and
        /// guide rules as the speed curve. Only the labels differ: the y unit reads "Current(A)", y
        /// values use three decimals and sit at x 6, and a value is treated as zero when its text
        /// is "0.000". Y positions still divide by fStopVLowVRangeMax, so currents share the speed
        /// full scale.
        /// </summary>
        protected void DrawingCurrentCurve(DrawingContext drawingContext)
        {
            //定义长宽
            double rectWidth = Math.Floor(this.RenderSize.Width / DrawingConstants.Columms);
            double rectHeight = Math.Floor(this.RenderSize.Height / DrawingConstants.Rows);
            // Written to the shared fields before drawing, as in the speed curve, then cut by 20
            // and 40 pixels before the curve is drawn.
            xLineWidth = Math.Floor(base.RenderSize.Width); //取X轴长度
            yLineHeight = Math.Floor(base.RenderSize.Height); //取Y轴高度
            DrawingContext dc = drawingContext;


            //Y轴顶端画一个向上箭头
            Byte byXOffset = 50;
            // The 50-pixel margin and 20-pixel bottom band match the speed curve, so both charts
            // line up when swapped in the same space.
            yLineHeight -= 20;//令向右的箭头偏移20个象素

            //第1条线从(byXOffset,yLineHeight)点到(xLineWidth,yLineHeight)横线条
            Point ppN1 = new Point(byXOffset, yLineHeight);
            Point ppN2 = new Point(xLineWidth, yLineHeight);
            dc.DrawLine(yellowPen, ppN1, ppN2); //横线          

            ppN1 = new Point(xLineWidth, yLineHeight);
            ppN2 = new Point(xLineWidth - 5, yLineHeight - 3);
            dc.DrawLine(yellowPen, ppN1, ppN2);
            ppN1 = new Point(xLineWidth, yLineHeight);
            ppN2 = new Point(xLineWidth - 5, yLineHeight + 3);
            dc.DrawLine(yellowPen, ppN1, ppN2);


            ppN1 = new Point(byXOffset, yLineHeight);
            ppN2 = new Point(byXOffset, 0); //竖线
            dc.DrawLine(yellowPen, ppN1, ppN2);
            ppN1 = new Point(byXOffset, 0);
            ppN2 = new Point(byXOffset + 3, 5);
            dc.DrawLine(yellowPen, ppN1, ppN2);
            ppN1 = new Point(byXOffset, 0);
            ppN2 = new Point(byXOffset - 3, 5);
            dc.DrawLine(yellowPen, ppN1, ppN2);
            //开始画大于的虚线
            xLineWidth -= 40;  //本应该从40开始,但为了向右的箭头,从30开始,等箭头画完,再从40偏移10象素
            float tmpx0, tmpy0, tmpx1, tmpy1, tmpx2, tmpy2;
            float guideStartX = 0;
            Point p2, p3, p4;
            Pen dashPen = new Pen(Brushes.LightGray, 1);
            List<double> dashes = new List<double>();
            dashes.Add(3);
            dashes.Add(6);
            dashPen.DashStyle = new DashStyle(dashes, 2);

            int i = 0;
            // Forward walk: pass i joins points i, i + 1 and i + 2. With 7 points it runs passes
            // 0, 2 and 4, with 5 points passes 0 and 2.
            if (m_byPwmRevDis == 0) //8215 PWM 高有效
            {
                for (i = 0; i < m_i32Cnt - 1; i += 2)
                {
                    // Seven-point current curve. An odd-index point at 98 is drawn at 93, guides
                    // are drawn on pass 4, and a drop from index 6 comes after the last segment.
                    if (m_i32Cnt == MAX_SPD_98EN_CNT7)//8215_6 PWM高有效超过98% STOP模式，PWM输出高
                    {
                        tmpx1 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[i] / fDutyMax) + byXOffset);
                        tmpy1 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));

                        tmpx2 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[i + 1] / fDutyMax) + byXOffset);
                        tmpy2 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 1] / fStopVLowVRangeMax));
                        if (m_fTableCurveDuty[i + 1] == 98)
                        {
                            tmpx2 = (float)((xLineWidth - byXOffset) * ((m_fTableCurveDuty[i + 1] - 5) / fDutyMax) + byXOffset);
                            tmpy2 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 1] / fStopVLowVRangeMax));
                        }

                        // Records point 1's x for the later guide that starts at guideStartX.
                        if (i + 1 == 1)
                            guideStartX = tmpx2;

                        p2 = new Point(tmpx1, tmpy1);
                        p3 = new Point(tmpx2, tmpy2);
                        dc.DrawLine(yellowPen, p2, p3);//横线

                        if (m_i32Cnt == MAX_SPD_98EN_CNT7 && i == 4)
                        {
                            Point ppY4, ppY5, ppY6, ppY7, ppH2, ppH3;
                            ppY4 = new Point(byXOffset, tmpy1);
                            ppY5 = new Point(tmpx1, tmpy1);
                            dc.DrawLine(dashPen, ppY4, ppY5);

                            ppH2 = new Point(guideStartX, tmpy2);
                            ppH3 = new Point(tmpx2, tmpy2);
                            dc.DrawLine(dashPen, ppH2, ppH3);

                            ppY6 = new Point(tmpx2, tmpy2);
                            ppY7 = new Point(tmpx2, (yLineHeight));
                            dc.DrawLine(dashPen, ppY6, ppY7);
                        }

                        tmpx0 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[i + 2] / fDutyMax) + byXOffset);
                        tmpy0 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 2] / fStopVLowVRangeMax));
                        p4 = new Point(tmpx0, tmpy0);  //前两个点连接线
                        dc.DrawLine(yellowPen, p3, p4);

                        if (m_i32Cnt == MAX_SPD_98EN_CNT7 && i + 2 == 6)
                        {
                            //从最后1个点往下画虚线到底部
                            Point ppY10, ppY11;
                            ppY10 = p4;
                            ppY11 = new Point(tmpx0, (yLineHeight));
                            dc.DrawLine(dashPen, ppY10, ppY11);
                        }

                    }
                    else if (m_i32Cnt == MAX_SPEED_CNT5) //8215 PWM 高有效 没有超过98% STOP模式 不能出现第6个点
                    {
                        // Five-point current curve with no 98 shift. Pass 2 draws guides for
                        // points 2 and 3, and point 4 gets a horizontal guide from guideStartX
                        // plus a drop.
                        tmpx1 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[i] / fDutyMax) + byXOffset);
                        tmpy1 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));

                        tmpx2 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[i + 1] / fDutyMax) + byXOffset);
                        tmpy2 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 1] / fStopVLowVRangeMax));

                        if (i + 1 == 1)
                            guideStartX = tmpx2;

                        p2 = new Point(tmpx1, tmpy1);
                        p3 = new Point(tmpx2, tmpy2);
                        dc.DrawLine(yellowPen, p2, p3);//横线
                        if (m_i32Cnt == MAX_SPEED_CNT5 && i == 2)
                        {
                            Point ppY6, ppY7, ppY8, ppY9, ppY12, ppY13;
                            ppY8 = new Point(byXOffset, tmpy1);
                            ppY9 = new Point(tmpx1, tmpy1);
                            dc.DrawLine(dashPen, ppY8, ppY9);

                            ppY12 = new Point(tmpx1, tmpy1);
                            ppY13 = new Point(tmpx1, (yLineHeight));
                            dc.DrawLine(dashPen, ppY12, ppY13);

                            ppY6 = new Point(tmpx2, tmpy2);
                            ppY7 = new Point(tmpx2, (yLineHeight));
                            dc.DrawLine(dashPen, ppY6, ppY7);
                        }

                        tmpx0 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[i + 2] / fDutyMax) + byXOffset);
                        tmpy0 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 2] / fStopVLowVRangeMax));

                        p4 = new Point(tmpx0, tmpy0);  //前两个点连接线
                        dc.DrawLine(yellowPen, p3, p4);

                        if (m_i32Cnt == MAX_SPEED_CNT5 && i + 2 == 4)
                        {
                            //从最后1个点往下画虚线到底部
                            Point ppH2, ppH3, ppY10, ppY11;
                            ppH2 = new Point(guideStartX, tmpy0);
                            ppH3 = p4;
                            dc.DrawLine(dashPen, ppH2, ppH3);
                            ppY10 = p4;
                            ppY11 = new Point(tmpx0, (yLineHeight));
                            dc.DrawLine(dashPen, ppY10, ppY11);
                        }
                    }
                    else  //8215 PWM 高有效 没有超过98% 使能超过97%全力运行
                    {
                        // Six points with both flags 1: even points at 98 are drawn at 93, and
                        // passes 2 and 4 draw guides. The inner repeats of this test always pass
                        // inside this block.
                        if (m_byX98Dis == 1 && m_byPwmOffDis == 1)
                        {
                            tmpx1 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[i] / fDutyMax) + byXOffset);
                            tmpy1 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));

                            tmpx2 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[i + 1] / fDutyMax) + byXOffset);
                            tmpy2 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 1] / fStopVLowVRangeMax));

                            if (m_byX98Dis == 1)
                            {
                                if (m_byPwmOffDis == 1)
                                {
                                    if (m_fTableCurveDuty[i] == 98)
                                    {
                                        tmpx1 = (float)((xLineWidth - byXOffset) * ((m_fTableCurveDuty[i] - 5) / fDutyMax) + byXOffset);
                                        tmpy1 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));
                                    }
                                }
                            }

                            if (i + 1 == 1)
                                guideStartX = tmpx2;

                            p2 = new Point(tmpx1, tmpy1);
                            p3 = new Point(tmpx2, tmpy2);
                            dc.DrawLine(yellowPen, p2, p3);//横线

                            // Pass i == 2 starts its horizontal guide at the axis; pass 4 starts
                            // it at guideStartX.
                            if (m_i32Cnt == 6 && i != 0)
                            {
                                Point ppH1, ppY4, ppY5, ppY6, ppY7;
                                if (i == 2)
                                    ppH1 = new Point(byXOffset, tmpy1);
                                else
                                    ppH1 = new Point(guideStartX, tmpy1);

                                ppY4 = ppH1;
                                ppY5 = p2;
                                dc.DrawLine(dashPen, ppY4, ppY5);

                                ppY6 = p2;
                                ppY7 = new Point(tmpx1, (yLineHeight));
                                dc.DrawLine(dashPen, ppY6, ppY7);

                                ppY6 = p3;
                                ppY7 = new Point(tmpx2, (yLineHeight));
                                dc.DrawLine(dashPen, ppY6, ppY7);
                            }

                            // Pass 4 ends at index 5, so nothing is joined to index 6.
                            if (m_i32Cnt == 6 && i == m_i32Cnt - 2) //最后两个点特殊处理
                            {
                                //不需要画最后1个点 因为它与倒数第2个点是重叠的,不需要画线

                            }
                            else
                            {
                                tmpx0 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[i + 2] / fDutyMax) + byXOffset);
                                tmpy0 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 2] / fStopVLowVRangeMax));
                                if (m_byX98Dis == 1)
                                {
                                    if (m_byPwmOffDis == 1)
                                    {
                                        if (m_fTableCurveDuty[i + 2] == 98)
                                        {
                                            tmpx0 = (float)((xLineWidth - byXOffset) * ((m_fTableCurveDuty[i + 2] - 5) / fDutyMax) + byXOffset);
                                        }
                                    }
                                }

                                p4 = new Point(tmpx0, tmpy0);  //前两个点连接线
                                dc.DrawLine(yellowPen, p3, p4);

                                if (m_i32Cnt == 5 && i == 2)
                                {
                                    //从最后1个点往下画虚线到底部
                                    Point ppH2, ppH3, ppY10, ppY11;
                                    ppH2 = new Point(guideStartX, tmpy0);
                                    ppH3 = p4;
                                    dc.DrawLine(dashPen, ppH2, ppH3);
                                    ppY10 = p4;
                                    ppY11 = new Point(tmpx0, (yLineHeight));
                                    dc.DrawLine(dashPen, ppY10, ppY11);
                                }
                            }
                        }
                        else //情况1:使能没有超过97%全力运行 PWM禁能 情况2:使能没有超过97%全力运行 PWM使能
                        {
                            tmpx1 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[i] / fDutyMax) + byXOffset);
                            tmpy1 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));

                            tmpx2 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[i + 1] / fDutyMax) + byXOffset);
                            tmpy2 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 1] / fStopVLowVRangeMax));

                            // Six points without both flags. Only pass 4 draws guides, and point
                            // 5's horizontal guide starts at guideStartX.
                            if (i + 1 == 1)
                                guideStartX = tmpx2;

                            p2 = new Point(tmpx1, tmpy1);
                            p3 = new Point(tmpx2, tmpy2);
                            dc.DrawLine(yellowPen, p2, p3);//横线
                            if (m_i32Cnt == 6 && i == 4)//PWM 8215_6使能PWM禁能情况
                            {
                                Point ppY4, ppY5, ppY6, ppY7, ppH2, ppH3;
                                ppY4 = new Point(byXOffset, tmpy1);
                                ppY5 = new Point(tmpx1, tmpy1);
                                dc.DrawLine(dashPen, ppY4, ppY5);

                                ppY6 = new Point(tmpx1, tmpy1);
                                ppY7 = new Point(tmpx1, (yLineHeight));
                                dc.DrawLine(dashPen, ppY6, ppY7);

                                ppH2 = new Point(guideStartX, tmpy2);
                                ppH3 = new Point(tmpx2, tmpy2);
                                dc.DrawLine(dashPen, ppH2, ppH3);
                                ppY6 = new Point(tmpx2, tmpy2);
                                ppY7 = new Point(tmpx2, (yLineHeight));
                                dc.DrawLine(dashPen, ppY6, ppY7);
                            }

                            // Same skip: with 6 points the last pass has no third point.
                            if (m_i32Cnt == 6 && i == m_i32Cnt - 2) //最后两个点特殊处理
                            {
                                //不需要画最后1个点 因为它与倒数第2个点是重叠的,不需要画线
                            }
                            else
                            {
                                tmpx0 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[i + 2] / fDutyMax) + byXOffset);
                                tmpy0 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 2] / fStopVLowVRangeMax));

                                p4 = new Point(tmpx0, tmpy0);  //前两个点连接线
                                dc.DrawLine(yellowPen, p3, p4);

                                if (m_i32Cnt == 5 && i == 2)
                                {
                                    //从最后1个点往下画虚线到底部
                                    Point ppH2, ppH3, ppY10, ppY11;
                                    ppH2 = new Point(guideStartX, tmpy0);
                                    ppH3 = p4;
                                    dc.DrawLine(dashPen, ppH2, ppH3);
                                    ppY10 = p4;
                                    ppY11 = new Point(tmpx0, (yLineHeight));
                                    dc.DrawLine(dashPen, ppY10, ppY11);
                                }
                            }
                        }
                    }
                }
            }
            else  //8215 PWM低有效
            {
                // Reverse walk from the last active index, reading byIndex - i through byIndex -
                // (i + 2) on each pass.
                Byte byIndex = (byte)(m_i32Cnt - 1);

                for (i = 0; i < m_i32Cnt - 1; i += 2)
                {
                    if (m_i32Cnt == MAX_SPD_98EN_CNT7)//8215_6 PWM低有效超过98% STOP模式，PWM输出高
                    {
                        tmpx1 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[byIndex - i] / fDutyMax) + byXOffset);
                        tmpy1 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - i] / fStopVLowVRangeMax));

                        tmpx2 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[byIndex - (i + 1)] / fDutyMax) + byXOffset);
                        tmpy2 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - (i + 1)] / fStopVLowVRangeMax));
                        // A middle point whose duty equals fDutyMax - 98 is drawn 5 to the right,
                        // 7 instead of 2 by default.
                        if (m_fTableCurveDuty[byIndex - (i + 1)] == (fDutyMax - 98))
                        {
                            tmpx2 = (float)((xLineWidth - byXOffset) * ((m_fTableCurveDuty[byIndex - (i + 1)] + 5) / fDutyMax) + byXOffset);
                            tmpy2 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - (i + 1)] / fStopVLowVRangeMax));
                        }

                        if (i + 1 == 1)
                            guideStartX = tmpx2;

                        p2 = new Point(tmpx1, tmpy1);
                        p3 = new Point(tmpx2, tmpy2);
                        dc.DrawLine(yellowPen, p2, p3);//横线

                        Point ppY4, ppY5, ppY6, ppY7, ppH2, ppH3, ppY10, ppY11;
                        ppY4 = new Point(byXOffset, tmpy1);
                        ppY5 = p2;
                        if (i != 4) //最后一个点下面不画虚线
                            dc.DrawLine(dashPen, ppY4, ppY5);

                        ppY6 = p2;
                        ppY7 = new Point(tmpx1, (yLineHeight));
                        dc.DrawLine(dashPen, ppY6, ppY7);

                        ppH2 = new Point(guideStartX, tmpy2);
                        ppH3 = p3;
                        if (i + 1 == 5)
                            dc.DrawLine(dashPen, ppH2, ppH3);

                        ppY6 = p3;
                        ppY7 = new Point(tmpx2, (yLineHeight));
                        dc.DrawLine(dashPen, ppY6, ppY7);

                        tmpx0 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[byIndex - (i + 2)] / fDutyMax) + byXOffset);
                        tmpy0 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - (i + 2)] / fStopVLowVRangeMax));
                        p4 = new Point(tmpx0, tmpy0);  //前两个点连接线
                        dc.DrawLine(yellowPen, p3, p4);

                        if (m_i32Cnt == MAX_SPD_98EN_CNT7 && i + 2 == 6)
                        {
                            //从最后1个点往下画虚线到底部
                            ppY10 = p4;
                            ppY11 = new Point(tmpx0, (yLineHeight));
                            dc.DrawLine(dashPen, ppY10, ppY11);
                        }

                    }
                    else if (m_i32Cnt == MAX_SPEED_CNT5) //8215 PWM 低有效 没有超过98% STOP模式 不能出现第6个点
                    {
                        // Five points in reverse: passes read 4,3,2 then 2,1,0, with full guides
                        // on pass 0 and a drop from each pass's third point.
                        tmpx1 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[byIndex - i] / fDutyMax) + byXOffset);
                        tmpy1 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - i] / fStopVLowVRangeMax));

                        tmpx2 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[byIndex - (i + 1)] / fDutyMax) + byXOffset);
                        tmpy2 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - (i + 1)] / fStopVLowVRangeMax));

                        if (i + 1 == 1)
                            guideStartX = tmpx2;

                        p2 = new Point(tmpx1, tmpy1);
                        p3 = new Point(tmpx2, tmpy2);
                        dc.DrawLine(yellowPen, p2, p3);//横线

                        Point ppY4, ppY5, ppY6, ppY7, ppH2, ppH3, ppY10, ppY11;
                        if (m_i32Cnt == MAX_SPEED_CNT5 && i == 0)
                        {
                            ppY4 = new Point(byXOffset, tmpy1);
                            ppY5 = p2;
                            dc.DrawLine(dashPen, ppY4, ppY5);

                            ppY6 = p2;
                            ppY7 = new Point(tmpx1, (yLineHeight));
                            dc.DrawLine(dashPen, ppY6, ppY7);

                            ppH2 = new Point(byXOffset, tmpy2);
                            ppH3 = p3;
                            dc.DrawLine(dashPen, ppH2, ppH3);

                            ppY6 = p3;
                            ppY7 = new Point(tmpx2, (yLineHeight));
                            dc.DrawLine(dashPen, ppY6, ppY7);
                        }

                        if (m_i32Cnt == MAX_SPEED_CNT5 && i == 2)
                        {
                            ppH2 = new Point(byXOffset, tmpy2);
                            ppH3 = p3;
                            dc.DrawLine(dashPen, ppH2, ppH3);
                        }

                        tmpx0 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[byIndex - (i + 2)] / fDutyMax) + byXOffset);
                        tmpy0 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - (i + 2)] / fStopVLowVRangeMax));

                        p4 = new Point(tmpx0, tmpy0);  //前两个点连接线
                        dc.DrawLine(yellowPen, p3, p4);

                        ppY10 = p4;
                        ppY11 = new Point(tmpx0, (yLineHeight));
                        dc.DrawLine(dashPen, ppY10, ppY11);
                    }
                    else  //8215 PWM 低有效 没有超过98% 使能超过97%全力运行
                    {
                        // Six points in reverse with both flags 1. byIndex is 5, and a middle or
                        // third point at fDutyMax - 98 is moved right by 5.
                        if (m_byX98Dis == 1 && m_byPwmOffDis == 1)
                        {
                            tmpx1 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[byIndex - i] / fDutyMax) + byXOffset);
                            tmpy1 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - i] / fStopVLowVRangeMax));

                            tmpx2 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[byIndex - (i + 1)] / fDutyMax) + byXOffset);
                            tmpy2 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - (i + 1)] / fStopVLowVRangeMax));

                            if (m_byX98Dis == 1)
                            {
                                if (m_byPwmOffDis == 1)
                                {
                                    if (m_fTableCurveDuty[byIndex - (i + 1)] == (fDutyMax - 98))
                                    {
                                        tmpx2 = (float)((xLineWidth - byXOffset) * ((m_fTableCurveDuty[byIndex - (i + 1)] + 5) / fDutyMax) + byXOffset);
                                        tmpy2 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - (i + 1)] / fStopVLowVRangeMax));
                                    }
                                }
                            }

                            if (i + 1 == 1)
                                guideStartX = tmpx2;

                            Point ppH1, ppY4, ppY5, ppY6, ppY7, ppH2, ppH3, ppY10, ppY11;
                            p2 = new Point(tmpx1, tmpy1);
                            p3 = new Point(tmpx2, tmpy2);
                            dc.DrawLine(yellowPen, p2, p3);//横线

                            if (i != 4)
                                ppH1 = new Point(byXOffset, tmpy1);
                            else
                                ppH1 = new Point(guideStartX, tmpy1);

                            ppY4 = ppH1;
                            ppY5 = p2;
                            dc.DrawLine(dashPen, ppY4, ppY5);

                            ppY6 = p2;
                            ppY7 = new Point(tmpx1, (yLineHeight));
                            dc.DrawLine(dashPen, ppY6, ppY7);

                            ppY6 = p3;
                            ppY7 = new Point(tmpx2, (yLineHeight));
                            dc.DrawLine(dashPen, ppY6, ppY7);

                            // Without this skip, pass 4 would read index byIndex - 6, which is -1.
                            if (m_i32Cnt == MAX_SPEED_PWM_CNT6 && i == m_i32Cnt - 2) //最后两个点特殊处理
                            {
                                //不需要画最后1个点 因为它与倒数第2个点是重叠的,不需要画线

                            }
                            else
                            {
                                tmpx0 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[byIndex - (i + 2)] / fDutyMax) + byXOffset);
                                tmpy0 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - (i + 2)] / fStopVLowVRangeMax));
                                if (m_byX98Dis == 1)
                                {
                                    if (m_byPwmOffDis == 1)
                                    {
                                        if (m_fTableCurveDuty[byIndex - (i + 2)] == (fDutyMax - 98))
                                        {
                                            tmpx0 = (float)((xLineWidth - byXOffset) * ((m_fTableCurveDuty[byIndex - (i + 2)] + 5) / fDutyMax) + byXOffset);
                                        }
                                    }
                                }

                                p4 = new Point(tmpx0, tmpy0);  //前两个点连接线
                                dc.DrawLine(yellowPen, p3, p4);

                                if (m_i32Cnt == MAX_SPEED_CNT5 && i == 2)
                                {
                                    //从最后1个点往下画虚线到底部
                                    ppH2 = new Point(guideStartX, tmpy0);
                                    ppH3 = p4;
                                    dc.DrawLine(dashPen, ppH2, ppH3);
                                    ppY10 = p4;
                                    ppY11 = new Point(tmpx0, (yLineHeight));
                                    dc.DrawLine(dashPen, ppY10, ppY11);
                                }
                            }
                        }
                        else //情况1:使能没有超过97%全力运行 PWM禁能 PWM低有效 情况2:使能没有超过97%全力运行 PWM使能  //PWM低有效
                        {
                            tmpx1 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[byIndex - i] / fDutyMax) + byXOffset);
                            tmpy1 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - i] / fStopVLowVRangeMax));

                            tmpx2 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[byIndex - (i + 1)] / fDutyMax) + byXOffset);
                            tmpy2 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - (i + 1)] / fStopVLowVRangeMax));

                            if (i + 1 == 1)
                                guideStartX = tmpx2;

                            p2 = new Point(tmpx1, tmpy1);
                            p3 = new Point(tmpx2, tmpy2);
                            dc.DrawLine(yellowPen, p2, p3);//横线

                            Point ppH1, ppY5, ppY6, ppY7, ppH2, ppH3, ppY10, ppY11;
                            if (m_i32Cnt == MAX_SPEED_PWM_CNT6 && i == 0)
                            {
                                ppH2 = new Point(byXOffset, tmpy2);
                                ppH3 = p3;
                                dc.DrawLine(dashPen, ppH2, ppH3);
                            }

                            if (m_i32Cnt == MAX_SPEED_PWM_CNT6 && i == 4)
                            {
                                ppH1 = new Point(byXOffset, tmpy1);
                                ppY5 = p2;
                                dc.DrawLine(dashPen, ppH1, ppY5);

                                ppY6 = p3;
                                ppY7 = new Point(tmpx2, (yLineHeight));
                                dc.DrawLine(dashPen, ppY6, ppY7);
                            }

                            // Same guard for the unflagged 6-point reverse walk: pass 4 stops at
                            // index 0.
                            if (m_i32Cnt == MAX_SPEED_PWM_CNT6 && i == m_i32Cnt - 2) //最后两个点特殊处理
                            {
                                //不需要画最后1个点 因为它与倒数第2个点是重叠的,不需要画线
                            }
                            else
                            {
                                tmpx0 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[byIndex - (i + 2)] / fDutyMax) + byXOffset);
                                tmpy0 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - (i + 2)] / fStopVLowVRangeMax));

                                p4 = new Point(tmpx0, tmpy0);  //前两个点连接线
                                dc.DrawLine(yellowPen, p3, p4);

                                if (m_i32Cnt == MAX_SPEED_CNT5 && i == 2)
                                {
                                    //从最后1个点往下画虚线到底部
                                    ppH2 = new Point(guideStartX, tmpy0);
                                    ppH3 = p4;
                                    dc.DrawLine(dashPen, ppH2, ppH3);
                                    ppY10 = p4;
                                    ppY11 = new Point(tmpx0, (yLineHeight));
                                    dc.DrawLine(dashPen, ppY10, ppY11);
                                }
                            }
                        }
                    }
                }
            }



            // Labels come after the curve. The layout is the same as the speed curve's, but y text
            // uses current formatting.
            string strLeft;
            Point textPoint;
            // Draw the unit of current.
            strLeft = "Current(A)";
            textPoint = new Point(byXOffset + 3, 0);
            DrawLabel(dc, strLeft, textPoint);

            // Draw the unit of the X axis.
            strLeft = "Duty";
            textPoint = new Point(xLineWidth + 10, yLineHeight - 18);
            DrawLabel(dc, strLeft, textPoint);

            // Draw the max percentage of duty.   
            string strPercentageDuty = "100%";
            // The "100%" assigned just above is always replaced here, by the last point in forward
            // order or by index 0 in reverse.
            if (m_byPwmRevDis == 0)
                strPercentageDuty = m_fTableCurveDuty[m_i32Cnt - 1].ToString() + "%";
            else
                strPercentageDuty = m_fTableCurveDuty[0].ToString() + "%";

            textPoint = new Point(xLineWidth - 15, yLineHeight);
            DrawLabel(dc, strPercentageDuty, textPoint);

            // Draw the min percentage of duty.   
            float tmpValue = 0;
            string strValue = tmpValue.ToString();
            textPoint = new Point((xLineWidth - byXOffset) * (tmpValue / fDutyMax) + byXOffset - 10, yLineHeight);
            DrawLabel(dc, strValue, textPoint);

            //Draw the second duty
            strValue = m_fTableCurveDuty[1].ToString() + "%";
            textPoint = new Point((xLineWidth - byXOffset) * (m_fTableCurveDuty[1] / fDutyMax) + byXOffset - 10, yLineHeight);
            DrawLabel(dc, strValue, textPoint);

            //Draw the min current
            strPercentageDuty = m_fTableCurvesRPM[1].ToString("0.000");
            // "0.000" marks a zero current, and such a value is not labelled. A value such as 1.25
            // prints as "1.250" at x 6.
            if (strPercentageDuty.CompareTo("0.000") != 0)
            {
                textPoint = new Point(6, yLineHeight - 8 - yLineHeight * (m_fTableCurvesRPM[1] / fStopVLowVRangeMax));
                DrawLabel(dc, strPercentageDuty, textPoint);
            }

            //Draw the max Current
            strPercentageDuty = m_fTableCurvesRPM[m_i32Cnt - 1].ToString("0.000");

            // The last current is hidden under the same flag pair as in the speed curve, by
            // forcing its text to the zero string.
            if (m_byCurveEnSpd100 == 1 && m_byX98Dis == 1)
            {
                strPercentageDuty = "0.000";
            }

            if (strPercentageDuty.CompareTo("0.000") != 0)
            {
                textPoint = new Point(6, yLineHeight - 8 - yLineHeight * (m_fTableCurvesRPM[m_i32Cnt - 1] / fStopVLowVRangeMax));
                DrawLabel(dc, strPercentageDuty, textPoint);
            }

            // Interior labels for indexes 2 through m_i32Cnt - 2. A duty of 98 is placed at 93 and
            // printed as 98, a duty of 0 is not labelled, and y values use three decimals.
            if (m_byPwmRevDis == 0)
            {
                i = 0;
                for (i = 2; i < m_i32Cnt - 1; i++)
                {
                    tmpx1 = m_fTableCurveDuty[i];
                    if (tmpx1 == 98)
                        tmpx1 -= 5;
                    if (tmpx1 == 0)
                        strValue = tmpx1.ToString();
                    else
                    {
                        strValue = tmpx1.ToString("0") + "%";
                        textPoint = new Point((xLineWidth - byXOffset) * (tmpx1 / fDutyMax) + byXOffset - 10, yLineHeight);
                        if (m_fTableCurveDuty[i] == 98)
                        {
                            tmpx1 = m_fTableCurveDuty[i];
                            strValue = tmpx1.ToString("0");
                        }
                        DrawLabel(dc, strValue, textPoint);
                    }

                    strPercentageDuty = m_fTableCurvesRPM[i].ToString("0.000");
                    if (strPercentageDuty.CompareTo("0.000") != 0)
                    {
                        textPoint = new Point(6, yLineHeight - 8 - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));
                        DrawLabel(dc, strPercentageDuty, textPoint);
                    }
                }
            }
            else
            {
                // Reverse interior labels: a duty of 2 is placed at 8 and printed as "2%", and a
                // duty equal to fDutyMax gets no duty label.
                i = 0;
                for (i = 2; i < m_i32Cnt - 1; i++)
                {
                    tmpx1 = m_fTableCurveDuty[i];
                    if (tmpx1 == 2)
                        tmpx1 += 6;

                    if (tmpx1 == fDutyMax - 0)
                        strValue = tmpx1.ToString();
                    else
                    {
                        strValue = tmpx1.ToString("0") + "%";
                        textPoint = new Point((xLineWidth - byXOffset) * (tmpx1 / fDutyMax) + byXOffset - 10, yLineHeight);
                        if (m_fTableCurveDuty[i] == 2)
                        {
                            tmpx1 = m_fTableCurveDuty[i];
                            strValue = tmpx1.ToString("0") + "%";
                        }
                        DrawLabel(dc, strValue, textPoint);
                    }

                    strPercentageDuty = m_fTableCurvesRPM[i].ToString("0.000");
                    if (strPercentageDuty.CompareTo("0.000") != 0)
                    {
                        textPoint = new Point(6, yLineHeight - 8 - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));
                        DrawLabel(dc, strPercentageDuty, textPoint);
                    }
                }
            }


            //画水平的线条
            p2 = new Point(byXOffset, 0);
            p3 = new Point(xLineWidth, 0);
            // Same grid pass as the speed curve: floor(Rows * 1.75) + 1 snapped lines with the
            // brushless pen, stepping down by rectHeight.
            for (i = 0; i <= DrawingConstants.Rows * 1.75; i++)
            {
                // We can't simply DrawRectangle...as it will appear blurry with the aliasing
                // So instead we push a guideline set for the drawing context
                dc.PushGuidelineSet(new GuidelineSet(null, new double[] { p3.Y - DrawingConstants.HalfOfPenThickness, p3.Y + DrawingConstants.HalfOfPenThickness }));
                dc.DrawLine(invisiblePen, p2, p3);
                dc.Pop();
                p2.Offset(0, rectHeight);
                p3.Offset(0, rectHeight);
            }

        }

        /// <summary>
        /// Draws output duty against input duty. Unlike the other two curves, it has one code path
        /// per direction whatever the point count. It draws dashed guides from every point to both
        /// axes, uses a 55-pixel margin, and labels every y value except zeros.
        /// </summary>
        protected void DrawingVoltageCurve(DrawingContext drawingContext)
        {
            //定义长宽
            double rectWidth = Math.Floor(this.RenderSize.Width / DrawingConstants.Columms);
            double rectHeight = Math.Floor(this.RenderSize.Height / DrawingConstants.Rows);
            // Sizes are taken fresh on each render, as in the other curves, then cut by 20 in
            // height and 40 in width.
            xLineWidth = Math.Floor(base.RenderSize.Width); //取X轴长度
            yLineHeight = Math.Floor(base.RenderSize.Height); //取Y轴高度
            DrawingContext dc = drawingContext;


            //Y轴顶端画一个向上箭头
            Byte byXOffset = 55;
            // The margin here is 55, so duty 0 maps to x 55, and every x formula and the axis use
            // this value. The height cut leaves a 20-pixel band for duty labels.
            yLineHeight -= 20;//令向右的箭头偏移20个象素

            //第1条线从(byXOffset,yLineHeight)点到(xLineWidth,yLineHeight)横线条
            Point ppN1 = new Point(byXOffset, yLineHeight);
            Point ppN2 = new Point(xLineWidth, yLineHeight);
            dc.DrawLine(yellowPen, ppN1, ppN2); //横线          

            ppN1 = new Point(xLineWidth, yLineHeight);
            ppN2 = new Point(xLineWidth - 5, yLineHeight - 3);
            dc.DrawLine(yellowPen, ppN1, ppN2);
            ppN1 = new Point(xLineWidth, yLineHeight);
            ppN2 = new Point(xLineWidth - 5, yLineHeight + 3);
            dc.DrawLine(yellowPen, ppN1, ppN2);


            ppN1 = new Point(byXOffset, yLineHeight);
            ppN2 = new Point(byXOffset, 0); //竖线
            dc.DrawLine(yellowPen, ppN1, ppN2);
            ppN1 = new Point(byXOffset, 0);
            ppN2 = new Point(byXOffset + 3, 5);
            dc.DrawLine(yellowPen, ppN1, ppN2);
            ppN1 = new Point(byXOffset, 0);
            ppN2 = new Point(byXOffset - 3, 5);
            dc.DrawLine(yellowPen, ppN1, ppN2);
            //开始画大于的虚线
            xLineWidth -= 40;  //本应该从40开始,但为了向右的箭头,从30开始,等箭头画完,再从40偏移10象素
            float tmpx0, tmpy0, tmpx1, tmpy1, tmpx2, tmpy2;
            Point p0, p1, p2, p3, p4;
            Pen dashPen = new Pen(Brushes.LightGray, 1);
            List<double> dashes = new List<double>();
            dashes.Add(3);
            dashes.Add(6);
            dashPen.DashStyle = new DashStyle(dashes, 2);

            int i = 0;
            // Forward walk. Each pass joins point i to i + 1 and draws guides for both, then joins
            // i + 1 to i + 2 and draws guides for that point as well. Interior even points
            // therefore get their guides drawn twice, once as a pass's third point and again as
            // the next pass's first.
            if (m_byPwmRevDis == 0)
            {
                // Passes run while i < m_i32Cnt - 1: 0 and 2 for 5 points, 0, 2 and 4 for 6 or 7.
                for (i = 0; i < m_i32Cnt - 1; i += 2)
                {
                    tmpx1 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[i] / fDutyMax) + byXOffset);
                    tmpy1 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));

                    tmpx2 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[i + 1] / fDutyMax) + byXOffset);
                    tmpy2 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 1] / fStopVLowVRangeMax));
                    // In this curve the even points with duty 98 (point i here, and point i + 2
                    // below) are drawn at 93. The odd point i + 1 is not moved.
                    if (m_fTableCurveDuty[i] == 98)
                    {
                        tmpx1 = (float)((xLineWidth - byXOffset) * ((m_fTableCurveDuty[i] - 5) / fDutyMax) + byXOffset);
                        tmpy1 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));
                    }

                    p1 = new Point(tmpx1, tmpy1);
                    p2 = new Point(tmpx2, tmpy2);
                    dc.DrawLine(yellowPen, p1, p2);//横线

                    // Four guides per pass: a horizontal from the y axis to each of the two
                    // points, and a vertical drop from each to the x axis.
                    p0 = new Point(byXOffset, tmpy1);
                    p3 = p1;
                    dc.DrawLine(dashPen, p0, p3);

                    p3 = p1;
                    p4 = new Point(tmpx1, (yLineHeight));
                    dc.DrawLine(dashPen, p3, p4);

                    p3 = new Point(byXOffset, tmpy2);
                    p4 = p2;
                    dc.DrawLine(dashPen, p3, p4);

                    p3 = p2;
                    p4 = new Point(tmpx2, (yLineHeight));
                    dc.DrawLine(dashPen, p3, p4);

                    // With 6 points, pass 4 is the last and index 6 is outside the curve, so the
                    // third point is skipped. With 5 or 7 points, i never equals m_i32Cnt - 2, so
                    // every pass draws it.
                    if (i != m_i32Cnt - 2)
                    {
                        tmpx0 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[i + 2] / fDutyMax) + byXOffset);
                        if (m_fTableCurveDuty[i + 2] == 98)
                        {
                            tmpx0 = (float)((xLineWidth - byXOffset) * ((m_fTableCurveDuty[i + 2] - 5) / fDutyMax) + byXOffset);
                        }
                        // Y of the third point. The 98 shift above changes only x, so its height
                        // stays true.
                        tmpy0 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 2] / fStopVLowVRangeMax));
                        p3 = new Point(tmpx0, tmpy0);  //前两个点连接线
                        dc.DrawLine(yellowPen, p2, p3);

                        p4 = new Point(byXOffset, tmpy0);
                        dc.DrawLine(dashPen, p4, p3);

                        p4 = new Point(tmpx0, (yLineHeight));
                        dc.DrawLine(dashPen, p3, p4);
                    }
                }
            }
            else
            {
                // Reverse walk from byIndex = m_i32Cnt - 1 down to 0. A middle or third point
                // whose duty equals fDutyMax - 98 is drawn 5 to the right.
                Byte byIndex = (byte)(m_i32Cnt - 1);
                for (i = 0; i < m_i32Cnt - 1; i += 2)
                {
                    tmpx1 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[byIndex - i] / fDutyMax) + byXOffset);
                    tmpy1 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - i] / fStopVLowVRangeMax));

                    tmpx2 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[byIndex - (i + 1)] / fDutyMax) + byXOffset);
                    tmpy2 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - (i + 1)] / fStopVLowVRangeMax));
                    // With the default fDutyMax, a duty of 2 is drawn at 7, which is x 80.25 with
                    // the 55-pixel margin and xLineWidth 460.
                    if (m_fTableCurveDuty[byIndex - (i + 1)] == (fDutyMax - 98))
                    {
                        tmpx2 = (float)((xLineWidth - byXOffset) * ((m_fTableCurveDuty[byIndex - (i + 1)] + 5) / fDutyMax) + byXOffset);
                        tmpy2 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - (i + 1)] / fStopVLowVRangeMax));
                    }

                    p1 = new Point(tmpx1, tmpy1);
                    p2 = new Point(tmpx2, tmpy2);
                    dc.DrawLine(yellowPen, p1, p2);//横线

                    p0 = new Point(byXOffset, tmpy1);
                    p3 = p1;
                    dc.DrawLine(dashPen, p0, p3);

                    p3 = p1;
                    p4 = new Point(tmpx1, (yLineHeight));
                    dc.DrawLine(dashPen, p3, p4);

                    p3 = new Point(byXOffset, tmpy2);
                    p4 = p2;
                    dc.DrawLine(dashPen, p3, p4);

                    p3 = p2;
                    p4 = new Point(tmpx2, (yLineHeight));
                    dc.DrawLine(dashPen, p3, p4);

                    // For 6 points this guard also keeps pass 4 from reading byIndex - 6, which is
                    // index -1.
                    if (i != m_i32Cnt - 2)
                    {
                        tmpx0 = (float)((xLineWidth - byXOffset) * (m_fTableCurveDuty[byIndex - (i + 2)] / fDutyMax) + byXOffset);
                        if (m_fTableCurveDuty[byIndex - (i + 2)] == (fDutyMax - 98))
                        {
                            tmpx0 = (float)((xLineWidth - byXOffset) * ((m_fTableCurveDuty[byIndex - (i + 2)] + 5) / fDutyMax) + byXOffset);
                        }
                        tmpy0 = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[byIndex - (i + 2)] / fStopVLowVRangeMax));
                        p3 = new Point(tmpx0, tmpy0);  //前两个点连接线
                        dc.DrawLine(yellowPen, p2, p3);

                        p4 = new Point(byXOffset, tmpy0);
                        dc.DrawLine(dashPen, p4, p3);

                        p4 = new Point(tmpx0, (yLineHeight));
                        dc.DrawLine(dashPen, p3, p4);
                    }
                }
            }

            // Labels come after the curve. The y-unit label sits 3 pixels right of the axis at the
            // top.
            string strLeft;
            Point textPoint;
            // Draw the unit of the output duty.
            strLeft = "OutDuty(%)";
            textPoint = new Point(byXOffset + 3, 0);
            DrawLabel(dc, strLeft, textPoint);

            // Draw the unit of the X axis.
            strLeft = "Duty";
            textPoint = new Point(xLineWidth + 10, yLineHeight - 18);
            DrawLabel(dc, strLeft, textPoint);

            // Draw the max percentage of duty.
            string strPercentageDuty = "100%";
            // In forward order the right-end label shows the last duty. In reverse order it keeps
            // the literal "100%" and shows no table value.
            if (m_byPwmRevDis == 0)
                strPercentageDuty = m_fTableCurveDuty[m_i32Cnt - 1].ToString() + "%";
            textPoint = new Point(xLineWidth - 15, yLineHeight);
            DrawLabel(dc, strPercentageDuty, textPoint);

            // Draw the min percentage of duty.   
            float tmpValue = 0;
            // The zero duty label is placed 10 pixels left of x 55.
            string strValue = tmpValue.ToString();
            textPoint = new Point((xLineWidth - byXOffset) * (tmpValue / fDutyMax) + byXOffset - 10, yLineHeight);
            DrawLabel(dc, strValue, textPoint);

            // Index 1's duty is always labelled here, so the loops below skip i == 1.
            strValue = m_fTableCurveDuty[1].ToString() + "%";
            textPoint = new Point((xLineWidth - byXOffset) * (m_fTableCurveDuty[1] / fDutyMax) + byXOffset - 10, yLineHeight);
            DrawLabel(dc, strValue, textPoint);

            //Draw_1 the min percentage duty
            string minDuty = m_fTableCurvesRPM[1].ToString();
            // Index 1's y value is labelled unconditionally with default formatting, even when it
            // is 0, which puts a "0" beside the axis.
            textPoint = new Point(10, yLineHeight - 8 - yLineHeight * (m_fTableCurvesRPM[1] / fStopVLowVRangeMax));
            DrawLabel(dc, minDuty, textPoint);

            //Draw_in max percentage duty
            string strPercentageDuty_in;
            // The last point's y value prints as "100" when it is exactly 100; otherwise it gets
            // three decimals, so 37.5 prints as "37.500" with the current culture's decimal
            // separator. Unlike the other curves, this label is drawn even when the value is 0.
            if (m_fTableCurvesRPM[m_i32Cnt - 1] == 100)
                strPercentageDuty_in = m_fTableCurvesRPM[m_i32Cnt - 1].ToString("0");
            else
                strPercentageDuty_in = m_fTableCurvesRPM[m_i32Cnt - 1].ToString("0.000");
            textPoint = new Point(10, yLineHeight - 8 - yLineHeight * (m_fTableCurvesRPM[m_i32Cnt - 1] / fStopVLowVRangeMax));
            DrawLabel(dc, strPercentageDuty_in, textPoint);


            // Forward labels for indexes 0 through m_i32Cnt - 2, skipping 1 because it was
            // labelled above. The last point's duty comes from the right-end label.
            if (m_byPwmRevDis == 0)
            {
                i = 0;
                for (i = 0; i < m_i32Cnt - 1; i++)
                {
                    // The continue skips both the duty and the y label for index 1, since both are
                    // drawn above.
                    if (i == 1)
                        continue;

                    tmpx1 = m_fTableCurveDuty[i];
                    if (tmpx1 == 98)
                        tmpx1 -= 5;
                    if (tmpx1 == 0)
                        strValue = tmpx1.ToString();
                    else
                    {
                        strValue = tmpx1.ToString("0") + "%";
                        textPoint = new Point((xLineWidth - byXOffset) * (tmpx1 / fDutyMax) + byXOffset - 10, yLineHeight);
                        if (m_fTableCurveDuty[i] == 98)
                        {
                            tmpx1 = m_fTableCurveDuty[i];
                            strValue = tmpx1.ToString("0");
                        }

                        DrawLabel(dc, strValue, textPoint);
                    }

                    // Same rule as the last-point label: exactly 100 prints with no decimals,
                    // anything else with three.
                    string szPercentages_2 = m_fTableCurvesRPM[i].ToString("0.000");
                    if (m_fTableCurvesRPM[i] == 100)
                        szPercentages_2 = m_fTableCurvesRPM[i].ToString("0");
                    else
                        szPercentages_2 = m_fTableCurvesRPM[i].ToString("0.000");
                    // Zero y values are not labelled here, unlike index 1 above.
                    if (m_fTableCurvesRPM[i] != 0)
                    {
                        textPoint = new Point(10, yLineHeight - 8 - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));
                        DrawLabel(dc, szPercentages_2, textPoint);
                    }
                }
            }
            else
            {
                // Reverse labels over the same indexes: a duty of 2 is placed at 8 and printed
                // "2%". A duty of 0, not fDutyMax as in the reverse speed and current labels, gets
                // no duty label.
                i = 0;
                for (i = 0; i < m_i32Cnt - 1; i++)
                {
                    if (i == 1)
                        continue;

                    tmpx1 = m_fTableCurveDuty[i];
                    if (tmpx1 == 2)
                        tmpx1 += 6;

                    // Only a duty of exactly 0 is left without a duty label, so in reverse order
                    // the 100 end still gets one here when it sits at an index below m_i32Cnt - 1.
                    if (tmpx1 == 0)
                        strValue = tmpx1.ToString();
                    else
                    {
                        strValue = tmpx1.ToString("0") + "%";
                        textPoint = new Point((xLineWidth - byXOffset) * (tmpx1 / fDutyMax) + byXOffset - 10, yLineHeight);
                        if (m_fTableCurveDuty[i] == 2)
                        {
                            tmpx1 = m_fTableCurveDuty[i];
                            strValue = tmpx1.ToString("0") + "%";
                        }

                        DrawLabel(dc, strValue, textPoint);
                    }

                    string szPercentages_2 = m_fTableCurvesRPM[i].ToString("0.000");
                    if (m_fTableCurvesRPM[i] == 100)
                        szPercentages_2 = m_fTableCurvesRPM[i].ToString("0");
                    else
                        szPercentages_2 = m_fTableCurvesRPM[i].ToString("0.000");
                    if (m_fTableCurvesRPM[i] != 0)
                    {
                        textPoint = new Point(10, yLineHeight - 8 - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));
                        DrawLabel(dc, szPercentages_2, textPoint);
                    }
                }
            }

            //画水平的线条
            p1 = new Point(byXOffset, 0);
            p2 = new Point(xLineWidth, 0);
            // Same grid pass as the other curves: floor(Rows * 1.75) + 1 guideline-snapped lines
            // with the brushless pen, starting at y 0 and stepping down by rectHeight.
            for (i = 0; i <= DrawingConstants.Rows * 1.75; i++)
            {
                // We can't simply DrawRectangle...as it will appear blurry with the aliasing
                // So instead we push a guideline set for the drawing context
                dc.PushGuidelineSet(new GuidelineSet(null, new double[] { p2.Y - DrawingConstants.HalfOfPenThickness, p2.Y + DrawingConstants.HalfOfPenThickness }));
                dc.DrawLine(invisiblePen, p1, p2);
                dc.Pop();
                p1.Offset(0, rectHeight);
                p2.Offset(0, rectHeight);
            }
        }
    }
}
