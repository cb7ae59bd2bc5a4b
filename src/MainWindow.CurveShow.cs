/*
 * Draws the control-mode curve: a new NormalDrawingElement8215ClsLp replaces whatever was in
 * gridCLCurve, then HandleCtrlModeCurveShow reads the motor configuration from m_sMotorParamCfg
 * and six numbers from text blocks, works out the end-point values, and calls SetCtrlCurveParam
 * and InitEfuseBuffer before any point is written. Points go into two parallel tables indexed by
 * EnmCurveEn slots: m_fTableCurveDuty holds the x duty and m_fTableCurvesRPM the y value. The
 * layout is chosen by control mode (open loop, current or speed), the 98% option, byPwmOffDis and
 * the 144 curve. When byPwmRevEn is not NORMAL, every duty is mirrored to 100 - x. Each mode ends
 * by setting the stop-zone fields and fStopVLowVRangeMax, and the method returns 0.
 */
namespace IxbeZo
{
    public partial class MainWindow : System.Windows.Window
    {
        //用户处理CtrlMode曲位图的显示
        private int HandleCtrlModeCurveShow()
        {
            //构造CW曲线图，个数可以为4或者6或其它4+2.
            NormalDrawingElement8215ClsLp oDrawCW = new NormalDrawingElement8215ClsLp();
            // Clearing first keeps exactly one curve element in the grid each time the curve is
            // redrawn.
            gridCLCurve.Children.Clear();
            // The element is added to the grid before any table entry or field below is set. A
            // fresh element is made on each call.
            gridCLCurve.Children.Add(oDrawCW);
            // In every mode, dwStopVLow (1440) is written to wStopVRange and dwStopVMiddle (360)
            // is written to wStopVLow, so the local names and the field names do not pair up one
            // to one.
            ushort dwStopVLow = 1440;
            ushort dwStopVMiddle = 360;//中间段转速

            //参数的读取
            byte byControlMode = this.m_sMotorParamCfg.m_sStartCfg.byControlMode;
            // byPwmOffDis is passed to InitEfuseBuffer. In current and speed modes it also chooses
            // between the OFFY0RING layout and the layout with a zero segment; open loop reads it
            // nowhere else.
            byte byPwmOffDis = this.m_sMotorParamCfg.m_sOhterCfg.byPwmOffDis;
            // byCurveEnSpd picks the 144 layout in open loop and is also passed to
            // SetCtrlCurveParam. In current and speed modes it changes only the final point, and
            // only when the 98% option is on.
            byte byCurveEnSpd = this.m_sMotorParamCfg.m_sOhterCfg.byCurveEnSpd;
            // Every point compares byPwmRevEn with NORMAL, and any other value mirrors that
            // point's duty.
            byte byPwmRevEn = this.m_sMotorParamCfg.m_sOhterCfg.byPwmRevEn;
            // wMinSpeed is used only in speed mode. wMaxSpeed also feeds the speed bend values,
            // which are computed in every mode but used only in speed mode.
            ushort wMinSpeed = this.m_sMotorParamCfg.m_sTargetSpdCurve.wMinSpeed;
            ushort wMaxSpeed = this.m_sMotorParamCfg.m_sTargetSpdCurve.wMaxSpeed;
            // fMinCurrent is used only in current mode. fMaxCurrent also feeds the current bend,
            // which is computed in every mode.
            float fMinCurrent = this.m_sMotorParamCfg.m_sTargetSpdCurve.fMinCurrent;
            float fMaxCurrent = this.m_sMotorParamCfg.m_sTargetSpdCurve.fMaxCurrent;
            // byYMaxSel scales YBMax and both bends. Zero makes YBMax 100, the current end point
            // 1.1 * fMaxCurrent, and the speed end point wMaxSpeed plus its truncated sixteenth,
            // for example 3187 for 3000.
            byte byYMaxSel = this.m_sMotorParamCfg.m_sTargetSpdCurve.byYMaxSel;
            // byPwmX98En is passed to SetCtrlCurveParam. It adds the 98% duty point only when it
            // equals EnmCurve0RPM.V_LOW, and the non-144 open-loop layout ignores it.
            byte byPwmX98En = this.m_sMotorParamCfg.m_sTargetSpdCurve.byPwmX98En;
            // float.Parse throws on empty or non-numeric text and uses the current culture. These
            // text blocks must hold a number before this method runs.
            float xON0 = float.Parse(this.textBlock_XON0.Text);
            // Open loop reads only xON, YON, Y25, Y50 and Y75, while current and speed modes read
            // only xON0 and xON. All six are still parsed first, whatever the mode.
            float xON = float.Parse(this.textBlock_XON.Text);
            float YON = float.Parse(this.textBlock_YON.Text);
            float Y25 = float.Parse(this.textBlock_Y25.Text);
            float Y50 = float.Parse(this.textBlock_Y50.Text);
            float Y75 = float.Parse(this.textBlock_Y75.Text);
            ///生成FG信号
            float YBMax = (float)(0.78125 * byYMaxSel);
            // The round trip through F3 text keeps at most three decimals. For example, byYMaxSel
            // = 4 gives 3.125, so the open-loop 100% point plots at 96.875, and 128 gives 0.
            string YBMax_string = string.Format("{0:F3}", YBMax);
            YBMax = float.Parse(YBMax_string);
            YBMax = (float)(100 - YBMax);
            // fTo100Percent is the mirror base: a duty x becomes 100 - x when byPwmRevEn is not
            // NORMAL, so 25 becomes 75.
            float fTo100Percent = 100;
            // This builds the last-point current for the 144 curve: 1.1 * fMaxCurrent - byYMaxSel
            // * 0.025 * fMaxCurrent. For example, fMaxCurrent = 10 and byYMaxSel = 4 give 11 - 1 =
            // 10.
            float fMinCurrent_FG = (float)(0.025 * fMaxCurrent);
            float fMin_3Current_FG = (float)(byYMaxSel * fMinCurrent_FG);
            float tempCurrent_FG = (float)(0.1 * fMaxCurrent);
            // The count-down starts from 110% of fMaxCurrent in steps of 2.5%. So byYMaxSel = 4
            // returns exactly to fMaxCurrent, and larger values end below it.
            float tempMaxCurrent = (float)(tempCurrent_FG + fMaxCurrent);
            fMin_3Current_FG = (float)(tempMaxCurrent - fMin_3Current_FG);
            ///生成FG信号
            ushort fMinRpm_FG = (ushort)(0.015625 * wMaxSpeed);
            ushort fMin_3Rpm_FG = (ushort)(byYMaxSel * fMinRpm_FG);
            // This continues the example: 3000 * 0.0625 = 187.5, which becomes 187, so
            // fMaxRpmPlus_FG = 3187. With byYMaxSel = 4, fMin_3Rpm_FG = 3187 - 184 = 3003.
            ushort fMinRPM_3_FG = (ushort)(0.0625 * wMaxSpeed);
            // The speed bend starts 1/16 above wMaxSpeed and steps down by 1/64, so byYMaxSel = 4
            // would land on wMaxSpeed exactly; only the two truncations move it off.
            ushort fMaxRpmPlus_FG = (ushort)(wMaxSpeed + fMinRPM_3_FG);
            fMin_3Rpm_FG = (ushort)(fMaxRpmPlus_FG - fMin_3Rpm_FG);
            // Both calls run before any table entry is written, so the tables below are filled on
            // top of whatever these calls set up.
            oDrawCW.SetCtrlCurveParam(byCurveEnSpd, byPwmX98En, byPwmRevEn);
            oDrawCW.InitEfuseBuffer(byPwmOffDis, byControlMode);

            // Open loop plots the entered Y values against fixed duty points: xON, 25, 50 and 75%.
            if (byControlMode == (byte)EnmSCTRLMODE.CTRLOPEN) //开环模式
            {
                // Any byCurveEnSpd other than ENUMCURVEEN144 takes the non-144 layout below.
                if (byCurveEnSpd == (byte)EnmCurveEn.ENUMCURVEEN144) //曲线144
                {
                    // Each layout fills slots in duty order: _1440, _1060, _0580, _0300, _0000,
                    // then _0000_ and _0000__ when it has that many points. Slots a branch does
                    // not write keep whatever the new element and the two set-up calls left in
                    // them.
                    oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._1440] = YON;
                    // In reverse duty, every duty point is mirrored as 100 - x, so the curve is
                    // drawn right to left.
                    if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1440] = xON;
                    else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1440] = fTo100Percent - xON;
                    // The 25, 50 and 75% duty points are fixed; only their Y values come from the
                    // text blocks.
                    oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._1060] = Y25;
                    // In reverse, the fixed duties 25, 50 and 75 land at 75, 50 and 25, so the
                    // same duty marks carry the Y values in the opposite order.
                    if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1060] = (float)25.0;
                    else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1060] = fTo100Percent - (float)25.0;
                    oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0580] = Y50;
                    if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0580] = (float)50.0;
                    else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0580] = fTo100Percent - (float)50.0;
                    oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0300] = Y75;
                    if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0300] = (float)75.0;
                    else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0300] = fTo100Percent - (float)75.0;
                    // With the 98% option on, a point at duty 98 and value 100 is added before the
                    // final 100% point. The final point then takes YBMax instead.
                    if (byPwmX98En == (byte)EnmCurve0RPM.V_LOW)
                    {
                        // The 98% point always plots 100, whatever byYMaxSel is, so the YBMax drop
                        // happens only over the last two percent of duty.
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0000] = 100;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000] = 98;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000] = fTo100Percent - 98;
                        // With byYMaxSel = 4 this point is 96.875. The line then falls from 100 at
                        // duty 98 to 96.875 at duty 100, or from duty 2 to duty 0 in reverse.
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0000_] = YBMax;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000_] = 100;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000_] = fTo100Percent - 100;
                    }
                    else
                    {
                        // Without the 98% option, the 100% duty point itself takes YBMax.
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0000] = YBMax;
                        // Here the line runs straight from Y75 at duty 75 to YBMax at duty 100.
                        // The 144 open-loop curve therefore has five points without the 98% option
                        // and six with it.
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000] = 100;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000] = fTo100Percent - 100;
                    }
                }
                else
                { // 曲线50
                    // On the non-144 curve, the 100% duty point is always plotted at 100, whatever
                    // byYMaxSel is.
                    oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._1440] = YON;
                    // The first four points match the 144 layout; only the end differs.
                    if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1440] = xON;
                    else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1440] = fTo100Percent - xON;
                    oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._1060] = Y25;
                    if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1060] = (float)25.0;
                    else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1060] = fTo100Percent - (float)25.0;
                    oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0580] = Y50;
                    if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0580] = (float)50.0;
                    else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0580] = fTo100Percent - (float)50.0;
                    oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0300] = Y75;
                    if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0300] = (float)75.0;
                    else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0300] = fTo100Percent - (float)75.0;
                    // Neither byPwmX98En nor byYMaxSel affects this layout, which always has five
                    // points.
                    oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0000] = 100;
                    if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000] = 100;
                    else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000] = fTo100Percent - 100;
                }
                // These stop-zone values are the same constants in all three modes: 360 and 1440,
                // with their sum of 1800. Only fStopVLowVRangeMax differs per mode; here it is
                // fixed at 110 for the open loop percentage scale.
                oDrawCW.wStopVLow = dwStopVMiddle;
                // 360 + 1440 = 1800 fits a ushort, so the cast does not wrap.
                oDrawCW.wStopVRange = dwStopVLow;
                oDrawCW.wStopVLowVRange = (ushort)(dwStopVMiddle + dwStopVLow);
                // The hysteresis 1 * 12 is 12 in every mode.
                oDrawCW.fStopSminDutyHyster = 1 * 12;
                oDrawCW.fStopVLowVRangeMax = 110;
            }
            else if (byControlMode == (byte)EnmSCTRLMODE.CTRLCURRENT)
            {
                // In current mode, the curve holds fMaxCurrent from duty 0 up to xON0. It then
                // steps vertically at xON0 because two points share that duty.
                if (byPwmX98En == (byte)EnmCurve0RPM.V_LOW)
                {
                    // With OFFY0RING, the step goes down to fMinCurrent and stays there until xON.
                    // It then rises to fMaxCurrent at the 98% or 100% point.
                    if (byPwmOffDis == (byte)EnmPwmOffDis.OFFY0RING)
                    {
                        // Take xON0 = 10, xON = 30, fMaxCurrent = 10, fMinCurrent = 2, byYMaxSel =
                        // 4 and the 144 curve. The points are (0,10), (10,10), (10,2), (30,2),
                        // (98,10) and (100,10). In reverse the duties become 100, 90, 90, 70, 2
                        // and 0.
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._1440] = fMaxCurrent;
                        // In reverse duty, the start point is written as 100 directly. This equals
                        // 100 - 0.
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1440] = 0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1440] = fTo100Percent;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._1060] = fMaxCurrent;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1060] = xON0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1060] = fTo100Percent - xON0;
                        // This point shares duty xON0 with the previous one, which makes the
                        // vertical drop from fMaxCurrent to fMinCurrent.
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0580] = fMinCurrent;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0580] = xON0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0580] = fTo100Percent - xON0;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0300] = fMinCurrent;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0300] = xON;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0300] = fTo100Percent - xON;
                        // Between xON and 98 the line rises from fMinCurrent back to fMaxCurrent.
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0000] = fMaxCurrent;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000] = (float)98.0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000] = fTo100Percent - (float)98.0;
                        // Only the 144 curve bends the final 100% point down to fMin_3Current_FG.
                        // The other curve stays flat at fMaxCurrent.
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0000_] = (byCurveEnSpd == (byte)EnmCurveEn.ENUMCURVEEN144) ? fMin_3Current_FG : fMaxCurrent;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000_] = (float)100.0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000_] = 0;
                    }
                    else
                    {
                        // Without OFFY0RING, the curve drops to 0 between xON0 and xON. It then
                        // jumps from 0 to fMinCurrent at the same duty xON, which needs one more
                        // point than the OFFY0RING layout.
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._1440] = fMaxCurrent;
                        // With the example values from the OFFY0RING branch, this gives (0,10),
                        // (10,10), (10,0), (30,0), (30,2), (98,10) and (100,10). That is seven
                        // points, filling every slot up to _0000__.
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1440] = 0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1440] = fTo100Percent;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._1060] = fMaxCurrent;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1060] = xON0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1060] = fTo100Percent - xON0;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0580] = 0;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0580] = xON0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0580] = fTo100Percent - xON0;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0300] = 0;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0300] = xON;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0300] = fTo100Percent - xON;
                        // fMinCurrent sits in _0000 here rather than _0300 because the zero
                        // segment takes _0580 and _0300.
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0000] = fMinCurrent;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000] = xON;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000] = fTo100Percent - xON;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0000_] = fMaxCurrent;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000_] = 98;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000_] = fTo100Percent - (float)98.0;
                        // This is the same 144-only bend as in the OFFY0RING branch. It is moved
                        // to the slot after the 98% point because the zero segment used up an
                        // extra slot.
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0000__] = (byCurveEnSpd == (byte)EnmCurveEn.ENUMCURVEEN144) ? fMin_3Current_FG : fMaxCurrent;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000__] = (float)100.0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000__] = 0;

                    }
                }
                else
                {
                    // With the 98% option off, the curve rises straight from the last low point to
                    // fMaxCurrent at 100% duty. No 98% point is added.
                    if (byPwmOffDis == (byte)EnmPwmOffDis.OFFY0RING)
                    {
                        // With the 98% option off, byCurveEnSpd and the current bend are not used,
                        // so the 144 and non-144 curves both end at fMaxCurrent.
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._1440] = fMaxCurrent;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1440] = 0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1440] = fTo100Percent;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._1060] = fMaxCurrent;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1060] = xON0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1060] = fTo100Percent - xON0;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0580] = fMinCurrent;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0580] = xON0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0580] = fTo100Percent - xON0;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0300] = fMinCurrent;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0300] = xON;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0300] = fTo100Percent - xON;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0000] = fMaxCurrent;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000] = 100;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000] = 0;
                    }
                    else
                    {
                        // This is the zero segment without the 98% point. It ends with fMaxCurrent
                        // at 100% duty.
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._1440] = fMaxCurrent;
                        // This gives six points: (0,fMaxCurrent), (xON0,fMaxCurrent), (xON0,0),
                        // (xON,0), (xON,fMinCurrent) and (100,fMaxCurrent). With the example
                        // values these are (0,10), (10,10), (10,0), (30,0), (30,2) and (100,10).
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1440] = 0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1440] = fTo100Percent;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._1060] = fMaxCurrent;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1060] = xON0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1060] = fTo100Percent - xON0;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0580] = 0;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0580] = xON0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0580] = fTo100Percent - xON0;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0300] = 0;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0300] = xON;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0300] = fTo100Percent - xON;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0000] = fMinCurrent;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000] = xON;                          
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000] = fTo100Percent - xON;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0000_] = fMaxCurrent;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000_] = 100;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000_] = 0;
                    }
                }

                oDrawCW.wStopVLow = dwStopVMiddle;
                oDrawCW.wStopVRange = dwStopVLow;
                oDrawCW.wStopVLowVRange = (ushort)(dwStopVMiddle + dwStopVLow);
                oDrawCW.fStopSminDutyHyster = 1 * 12;
                // fMinCurrent_FG is reused here as 20% of fMaxCurrent. The ushort cast drops the
                // fraction, so 10 A gives 2, and anything below 5 A gives 0.
                fMinCurrent_FG = (ushort)(fMaxCurrent * 0.2);
                // The Y axis top is fMaxCurrent plus that margin. For example, 10 A gives 12.
                oDrawCW.fStopVLowVRangeMax = fMaxCurrent + fMinCurrent_FG;
            }
            else
            {
                // Speed mode follows the same point layout as current mode. It uses wMaxSpeed and
                // wMinSpeed in place of fMaxCurrent and fMinCurrent.
                if (byPwmX98En == (byte)EnmCurve0RPM.V_LOW)
                {
                    if (byPwmOffDis == (byte)EnmPwmOffDis.OFFY0RING)
                    {
                        // Take wMaxSpeed = 3000, wMinSpeed = 500, xON0 = 10, xON = 30, byYMaxSel =
                        // 4 and the 144 curve. The points are (0,3000), (10,3000), (10,500),
                        // (30,500), (98,3000) and (100,3003), so the final point sits slightly
                        // above wMaxSpeed.
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._1440] = wMaxSpeed;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1440] = 0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1440] = fTo100Percent;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._1060] = wMaxSpeed;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1060] = xON0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1060] = fTo100Percent - xON0;
                        // The ushort speeds are stored in the float tables as exact whole numbers.
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0580] = wMinSpeed;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0580] = xON0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0580] = fTo100Percent - xON0;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0300] = wMinSpeed;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0300] = xON;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0300] = fTo100Percent - xON;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0000] = wMaxSpeed;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000] = (float)98.0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000] = fTo100Percent - (float)98.0;
                        // On the 144 curve, the final point uses the speed bend fMin_3Rpm_FG.
                        // Otherwise it stays at wMaxSpeed.
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0000_] = (byCurveEnSpd == (byte)EnmCurveEn.ENUMCURVEEN144) ? fMin_3Rpm_FG : wMaxSpeed;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000_] = (float)100.0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000_] = 0;


                    }
                    else
                    {
                        // Without OFFY0RING, the speed drops to 0 between xON0 and xON, then jumps
                        // to wMinSpeed at xON.
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._1440] = wMaxSpeed;
                        // With the example values above, this gives (0,3000), (10,3000), (10,0),
                        // (30,0), (30,500), (98,3000) and (100,3003).
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1440] = 0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1440] = fTo100Percent;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._1060] = wMaxSpeed;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1060] = xON0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1060] = fTo100Percent - xON0;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0580] = 0;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0580] = xON0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0580] = fTo100Percent - xON0;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0300] = 0;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0300] = xON;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0300] = fTo100Percent - xON;
                        // wMinSpeed shares duty xON with the previous zero point, giving a
                        // vertical jump up from 0.
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0000] = wMinSpeed;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000] = xON;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000] = fTo100Percent - xON;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0000_] = wMaxSpeed;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000_] = 98;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000_] = fTo100Percent - (float)98.0;
                        // The 144 bend lands in the last slot, after the 98% point.
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0000__] = (byCurveEnSpd == (byte)EnmCurveEn.ENUMCURVEEN144) ? fMin_3Rpm_FG : wMaxSpeed;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000__] = (float)100.0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000__] = 0;
                    }
                }
                else
                {
                    // With the 98% option off, the curve ends at wMaxSpeed at 100% duty.
                    if (byPwmOffDis == (byte)EnmPwmOffDis.OFFY0RING)
                    {
                        // As in current mode, the 144 speed bend is not applied without the 98%
                        // option. The curve ends at wMaxSpeed, for example (100,3000).
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._1440] = wMaxSpeed;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1440] = 0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1440] = fTo100Percent;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._1060] = wMaxSpeed;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1060] = xON0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1060] = fTo100Percent - xON0;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0580] = wMinSpeed;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0580] = xON0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0580] = fTo100Percent - xON0;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0300] = wMinSpeed;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0300] = xON;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0300] = fTo100Percent - xON;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0000] = wMaxSpeed;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000] = 100;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000] = 0;
                    }
                    else
                    {
                        // This is the zero segment between xON0 and xON, ending at wMaxSpeed at
                        // 100% duty.
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._1440] = wMaxSpeed;
                        // Six points here: (0,wMaxSpeed), (xON0,wMaxSpeed), (xON0,0), (xON,0),
                        // (xON,wMinSpeed) and (100,wMaxSpeed).
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1440] = 0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1440] = fTo100Percent;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._1060] = wMaxSpeed;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1060] = xON0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._1060] = fTo100Percent - xON0;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0580] = 0;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0580] = xON0;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0580] = fTo100Percent - xON0;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0300] = 0;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0300] = xON;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0300] = fTo100Percent - xON;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0000] = wMinSpeed;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000] = xON;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000] = fTo100Percent - xON;
                        oDrawCW.m_fTableCurvesRPM[(int)EnmCurveEn._0000_] = wMaxSpeed;
                        if (byPwmRevEn == (byte)EnmPwmRevEn.NORMAL) oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000_] = 100;
                        else oDrawCW.m_fTableCurveDuty[(int)EnmCurveEn._0000_] = 0;
                    }
                }

                oDrawCW.wStopVLow = dwStopVMiddle;
                oDrawCW.wStopVRange = dwStopVLow;
                oDrawCW.wStopVLowVRange = (ushort)(dwStopVMiddle + dwStopVLow);
                oDrawCW.fStopSminDutyHyster = 1 * 12;
                // The speed axis top is wMaxSpeed plus 1/8 of it, with the fraction truncated. For
                // example, 3000 gives 3000 + 375 = 3375.
                ushort byStopSminDivRPM_FG = (ushort)(wMaxSpeed * 0.125);
                // The sum of the two ushorts is computed as an int before it becomes a float. So
                // 65535 gives 65535 + 8191 = 73726 without wrapping.
                oDrawCW.fStopVLowVRangeMax = wMaxSpeed + byStopSminDivRPM_FG;
            }
            // Every path returns 0.
            return 0;
        }

    }
}
