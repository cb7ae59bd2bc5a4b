/*
 * Resets and displays the motor configuration. HandleParamDisplay copies each value of
 * m_sMotorParamCfg into its text box, combo box, slider or radio button. Byte values become radio
 * choices through ShowDisEn, for a Dis/En pair, or through ShowRadioIndex, for a group. After the
 * values are set, the Handle* calls enable panels and choose which curve values appear, based on
 * the loaded modes.
 */
using System;
using System.Windows.Controls;

namespace IxbeZo
{
    public partial class MainWindow
    {
        #region 配置显示

        /// <summary>
        /// 恢复缺省配置
        /// </summary>
        private void Init2DefaultConfig()
        {
            // The defaults are whatever a new S_MotorParamCfg holds. Nothing on screen changes
            // until HandleParamDisplay runs.
            m_sMotorParamCfg = new S_MotorParamCfg();
        }

        /// <summary>
        /// 载入配置文件后显示，LostFocus检查出错时从该配置恢复
        /// </summary>
        private void UpdateUserConfigToUI()
        {
            m_byIsLoadDefault = 1;
            HandleParamDisplay();
        }

        /// <summary>
        /// 清除载入配置不会设置的显示：故障灯与状态栏
        /// </summary>
        private void ClearUIContent()
        {
            // Loading a configuration does not touch the fault lamps or the status bar, so they
            // are cleared here instead.
            InitStautsDisplay();
            statusBar1.Items.Clear();
        }

        /// <summary>
        /// 把m_sMotorParamCfg显示到界面，是ConverUIToParam的逆过程
        /// </summary>
        private void HandleParamDisplay()
        {
            // These locals are only read from. This method writes nothing back into
            // m_sMotorParamCfg; the only field it changes is m_byPreCtrlMode.
            S_MotorParamHwCfg sHwCfg = m_sMotorParamCfg.m_sMotorParamHwCfg;
            S_FocParamCfg sFocCfg = m_sMotorParamCfg.m_sFocParamCfg;
            S_IpdAlignCfg sAlignCfg = m_sMotorParamCfg.m_sIpdAlignCfg;
            S_StartCfg sStartCfg = m_sMotorParamCfg.m_sStartCfg;
            S_RunCfg sRunCfg = m_sMotorParamCfg.m_sRunCfg;
            S_WindHandleCfg sWindCfg = m_sMotorParamCfg.m_sWindHandleCfg;
            S_OhterCfg sOtherCfg = m_sMotorParamCfg.m_sOhterCfg;
            S_ProtectCfg sProtectCfg = m_sMotorParamCfg.m_sProtectCfg;
            S_ExtendCfg sExtendCfg = m_sMotorParamCfg.m_sExtendCfg;
            S_TargetSpdCurve sCurveCfg = m_sMotorParamCfg.m_sTargetSpdCurve;
            S_UserStatusInfoCfg sUserCfg = m_sMotorParamCfg.m_sUserStatusInfoCfg;
            S_OnOffTestCfg sOnOffCfg = m_sMotorParamCfg.m_sOnOffTestCfg;

            //--电机基础参数配置--
            textBox_JiDuiShu.Text = sHwCfg.byJiDuiShu.ToString();
            // ToString() uses the current culture, so a float may show a ',' decimal separator
            // here even though the .pfd file always uses '.'.
            textBox_DianGan.Text = sHwCfg.fDianGan.ToString();
            textBox_DianZu.Text = sHwCfg.fDianZu.ToString();
            textBox_FanDianDongShi.Text = sHwCfg.fFanDianDongShi.ToString();
            textBox_CaiYandDianZu.Text = sHwCfg.fCaiYangDDianZu.ToString();
            comboBox_FanDaBeiShu.SelectedIndex = sHwCfg.byFanDaBeiShu;

            //--FOC参数配置--，存储值3对应第3项
            comboBox_SMPMode.SelectedIndex = (sFocCfg.bySMPMode == 3) ? 2 : sFocCfg.bySMPMode;
            ShowDisEn(radioButton_staTsam0_Dis, radioButton_staTsam0_En, sFocCfg.byStaTsam0En);
            ShowDisEn(radioButton_PllSmo_Dis, radioButton_PllSmo_En, sFocCfg.byPllSmoEn);
            ShowDisEn(radioButton_StaPll_Dis, radioButton_StaPll_En, sFocCfg.byStaPllEn);
            ShowDisEn(radioButton_Seg7En_Dis, radioButton_Seg7En_En, sFocCfg.bySeg7En);
            ShowDisEn(radioButton_Sta7Seg_Dis, radioButton_Sta7Seg_En, sFocCfg.bySta7SegEn);
            ShowDisEn(radioButton_Atan_Dis, radioButton_Atan_En, sFocCfg.byAtanEn);
            ShowDisEn(radioButton_StaSin_Dis, radioButton_StaSin_En, sFocCfg.byStaSin);
            txtBlock_BaseFreq.Text = sFocCfg.wFreqBase.ToString();
            txtBlock_SampleTime.Text = sFocCfg.bySampleTime.ToString();
            txtBlock_SpdBw.Text = sFocCfg.bySpdBw.ToString();
            txtBlock_EBwMode.Text = sFocCfg.byEbwMode.ToString();
            txtBlock_LeadAngle.Text = sFocCfg.fLeadAngleSet.ToString();
            txtBlock_EKNum.Text = sFocCfg.byEkNum.ToString();
            textBox_EBw.Text = sFocCfg.wEbw.ToString();
            textBox_AtoBw.Text = sFocCfg.fAtoBw.ToString();

            //--预定位/RPD--
            comboBox_RPDAlign.SelectedIndex = sAlignCfg.byRpdAlignEn;
            // The stored value is the button's position in the list. For example, byAlignDuty 2
            // selects p18, and a value of 4 or more leaves the current choice in place.
            ShowRadioIndex(sAlignCfg.byAlignDuty, radioBtn_AlignDuty_p6, radioBtn_AlignDuty_p12, radioBtn_AlignDuty_p18, radioBtn_AlignDuty_p24);
            ShowRadioIndex(sAlignCfg.byAlignTime, radioBtn_AlignTime_04s, radioBtn_AlignTime_08s, radioBtn_AlignTime_12s, radioBtn_AlignTime_16s);
            // For this pair, 0 selects 6us and any non-zero value selects 12us.
            ShowDisEn(radioBtn_RPD10_6us, radioBtn_RPD10_12us, sAlignCfg.byRPD10);
            ShowDisEn(radioBtn_RPD11_2us, radioBtn_RPD11_4us, sAlignCfg.byRPD11);
            ShowDisEn(radioBtn_RPD20_6us, radioBtn_RPD20_12us, sAlignCfg.byRPD20);
            // These text blocks show the raw stored codes, not converted units.
            textBlock_RPD12.Text = sAlignCfg.byRPD12.ToString();
            textBlock_RPD21.Text = sAlignCfg.byRPD21.ToString();

            //--启动控制--
            comboBox_ContrlMode.SelectedIndex = sStartCfg.byControlMode;
            textBox_StartCurrent.Text = sStartCfg.fStartCurrent.ToString();
            textBlock_EFreQAcc.Text = sStartCfg.byFocEfreqAccx.ToString();
            textBlock_EFreQMin.Text = sStartCfg.fFocEfreqMinx.ToString();
            ShowRadioIndex(sStartCfg.byFocEfreqHold, radioButton_EFreQHold_1x, radioButton_EFreQHold_2x, radioButton_EFreQHold_4x, radioButton_EFreQHold_8x);
            // 存储值0,1,2,3依次对应1x,2x,4x,0x
            ShowRadioIndex(sStartCfg.byCloSpeed, radioButton_CloSpeed_1x, radioButton_CloSpeed_2x, radioButton_CloSpeed_4x, radioButton_CloSpeed_0x);

            //--运行--
            ShowRadioIndex(sRunCfg.byStaIncTime, radioButton_StaIncTime_1s, radioButton_StaIncTime_2s, radioButton_StaIncTime_4s, radioButton_StaIncTime_6s);
            textBlock_StbInc.Text = sRunCfg.byStbInc.ToString();
            textBlock_StaInc.Text = sRunCfg.byStaInc.ToString();
            textBox_DQKp.Text = sRunCfg.fDqKp.ToString();
            textBox_DQKi.Text = sRunCfg.fDqKi.ToString();
            textBox_WKp.Text = sRunCfg.fWKp.ToString();
            textBox_WKi.Text = sRunCfg.fWKi.ToString();
            // A slider clamps values outside its Minimum and Maximum, so an out-of-range byWoutMax
            // appears at the nearest end of the slider.
            slider_WOutMax.Value = sRunCfg.byWoutMax;
            // 速度控制模式3下单选按钮对应byPwmOnoffhysClk
            ShowDisEn(radioButton_PwmOnOffhys0, radioButton_PwmOnOffhys1, (sOtherCfg.bySpdCtrlMd == 3) ? sRunCfg.byPwmOnoffhysClk : sRunCfg.byPwmOnoffhys);

            //--风车--
            ShowDisEn(radioBtn_RsdDis, radioBtn_RsdEn, sWindCfg.byRsdEn);
            textBlock_StaticSpeed.Text = sWindCfg.byStaticSpeed.ToString();
            textBlock_ReverseBrakeSpeed.Text = sWindCfg.byRevBrakeSpeed.ToString();
            ShowRadioIndex(sWindCfg.byForwardStaSpeed, radioBtn_ForwardStaSpeed_1x, radioBtn_ForwardStaSpeed_2x, radioBtn_ForwardStaSpeed_4x, radioBtn_ForwardStaSpeed_8x);

            //--保护--
            comboBox_FaultRestoreTimes.SelectedIndex = sProtectCfg.byFaultRecovTimes;
            ShowDisEn(radioBtn_Lock0Dis, radioBtn_Lock0En, sProtectCfg.byLock0);
            ShowDisEn(radioBtn_Lock1Dis, radioBtn_Lock1En, sProtectCfg.byLock1);
            ShowDisEn(radioBtn_Lock2Dis, radioBtn_Lock2En, sProtectCfg.byLock2);
            ShowDisEn(radioBtn_LossPhaseDis, radioBtn_LossPhaseEn, sProtectCfg.byLossPhaseEn);
            textBox_LockMinSpeed.Text = sProtectCfg.wLockMinSpeed.ToString();
            textBox_LockMaxSpeed.Text = sProtectCfg.wLocMaxSpeed.ToString();
            textBlock_LockEmfThd.Text = sProtectCfg.byLockEmfThd.ToString();
            TextBox_LockEmf.Text = sProtectCfg.fLockEmf.ToString();
            textBox_LPNorhCur.Text = sProtectCfg.fLpNorhCurrent.ToString();

            //--其它--
            comboBox_SpdCtrlMD.SelectedIndex = sOtherCfg.bySpdCtrlMd;
            ShowDisEn(radioBtn_PwmOffDis, radioBtn_PwmOffEn, sOtherCfg.byPwmOffDis);
            ShowDisEn(radioBtn_PwmRevDis, radioBtn_PwmRevEn, sOtherCfg.byPwmRevEn);
            ShowDisEn(radioBtn_QuickStaDis, radioBtn_QuickStaEn, sOtherCfg.byQuickSta);
            // byCurveEnSpd is shown as a plain Dis/En pair; any non-zero value shows as enabled.
            ShowDisEn(radioBtn_CurveSpdDis, radioBtn_CurveSpdEn, sOtherCfg.byCurveEnSpd);
            comboBox_FgMul.SelectedIndex = sOtherCfg.byFgMul;
            comboBox_FgDiv.SelectedIndex = sOtherCfg.byFgDiv;
            ShowDisEn(radioBtn_FgIdleSetDis, radioBtn_FgIdleSetEn, sOtherCfg.byFgIdleSet);
            ShowDisEn(radioBtn_FgSetDis, radioBtn_FgSetEn, sOtherCfg.byFgSet);
            ShowDisEn(radioBtn_FgRdDis, radioBtn_FgRdEn, sOtherCfg.byFgRd);
            comboBox_StartClk.SelectedIndex = sOtherCfg.byStartClk;

            //--扩展--，按钮顺序4.5V,5.0V,3.0V,4.0V
            comboBox_SpeedVSet.SelectedIndex = sExtendCfg.bySpeedVSet;
            // For example, byVRefSel 2 selects the 3.0V button, which is the third in the list.
            ShowRadioIndex(sExtendCfg.byVRefSel, radioBtn_45V, radioBtn_50V, radioBtn_30V, radioBtn_40V);
            textBox_LimitSpeed.Text = sExtendCfg.wLimitSpeed.ToString();
            ShowRadioIndex(sExtendCfg.byFgTimeSel, radioBtn_04s, radioBtn_08s, radioBtn_12s, radioBtn_16s);

            //--转速曲线--
            slider_XON0.Value = sCurveCfg.byXON0;
            slider_XON.Value = sCurveCfg.byX_ON;
            slider_YMaxSel.Value = sCurveCfg.byYMaxSel;
            ShowDisEn(radioBtn_PwmX98Dis, radioBtn_PwmX98En, sCurveCfg.byPwmX98En);
            slider_YON.Value = sCurveCfg.byY_ON;
            slider_Y25.Value = sCurveCfg.byY_25;
            slider_Y50.Value = sCurveCfg.byY_50;
            slider_Y75.Value = sCurveCfg.byY_75;

            //--用户配置--
            textBox_SlvID.Text = String.Format("0x{0:X2}", sUserCfg.bySlaveId);
            textBox_UID1.Text = String.Format("0x{0:X2}", sUserCfg.UID1);
            textBox_SpdCtrl.Text = sUserCfg.bySpdCtrl.ToString();
            ShowDisEn(radioBtn_SPIDebugDis, radioBtn_SPIDebugEn, sUserCfg.bySpiDebug);
            ShowDisEn(radioBtn_MotorDirDis, radioBtn_MotorDirEn, sUserCfg.byMotorDir);
            ShowDisEn(radioBtn_PwmDis, radioBtn_PwmEn, sUserCfg.byPwmEn);
            comboBox_FocDebug12.SelectedIndex = sUserCfg.byFDS0;
            comboBox_FocDebug34.SelectedIndex = sUserCfg.byFDS1;

            //--启停测试--
            textBox_StartDuty.Text = sOnOffCfg.byStartDuty.ToString();
            textBox_StartDurationTime.Text = sOnOffCfg.byStartDuration.ToString();
            textBox_StopDuty.Text = sOnOffCfg.byStopDuty.ToString();
            textBox_StopDurationTime.Text = sOnOffCfg.byStopDuration.ToString();
            textBox_TotalOnOffCnt.Text = sOnOffCfg.wTotalSetCnt.ToString();

            // This must run before HandleCurveCfgSpeedDisplay. In open-loop mode that method keeps
            // this stored value, so the loaded value decides whether speeds or currents fill the
            // min/max boxes.
            m_byPreCtrlMode = sCurveCfg.byPreCtrlMode;
            // Enabling and visibility are applied last, after every control already holds its
            // loaded value.
            HandleSpdCtrlShow(sOtherCfg.bySpdCtrlMd);
            HandleAlignDisplay(sAlignCfg.byRpdAlignEn);
            HandleCurveCfgSpeedDisplay(sStartCfg.byControlMode);
        }

        /// <summary>
        /// Dis/En单选对：0选中Dis，其它选中En
        /// </summary>
        private static void ShowDisEn(RadioButton radioDis, RadioButton radioEn, byte byVal)
        {
            // Any non-zero value, such as 2, selects En. Checking one radio button clears the
            // others in its group.
            if (byVal == 0)
                radioDis.IsChecked = true;
            else
                radioEn.IsChecked = true;
        }

        /// <summary>
        /// 选中第byIndex个单选按钮，超出范围时不变
        /// </summary>
        private static void ShowRadioIndex(byte byIndex, params RadioButton[] aRadio)
        {
            // A value out of range leaves whatever button was already checked, which may come from
            // an earlier configuration.
            if (byIndex < aRadio.Length)
                aRadio[byIndex].IsChecked = true;
        }

        /// <summary>
        /// 预定位的时间、占空比只在预定位模式(1)可选，RPD设置只在RPD模式(2)可选
        /// </summary>
        private void HandleAlignDisplay(byte byRpdAlignEn)
        {
            // Values 0 and 3 disable both panels.
            panel_Align.IsEnabled = (byRpdAlignEn == 1);
            panel_Rpd.IsEnabled = (byRpdAlignEn == 2);
        }

        /// <summary>
        /// 最小/最大框显示控制模式对应的一对值：2转速，1电流，开环沿用m_byPreCtrlMode的一对
        /// </summary>
        private void HandleCurveCfgSpeedDisplay(byte byControlMode)
        {
            // Modes 0 and 3 keep the earlier choice. For example, with byControlMode 0 and
            // m_byPreCtrlMode 2, wMinSpeed and wMaxSpeed are shown.
            if (byControlMode == 1 || byControlMode == 2)
            {
                m_byPreCtrlMode = byControlMode;
            }
            S_TargetSpdCurve sCurveCfg = m_sMotorParamCfg.m_sTargetSpdCurve;
            if (m_byPreCtrlMode == 2)
            {
                textBox_MinSpeed.Text = sCurveCfg.wMinSpeed.ToString();
                textBox_MaxSpeed.Text = sCurveCfg.wMaxSpeed.ToString();
            }
            else
            {
                // The currents are floats, so they appear in the current culture format, for
                // example "0,5" on a system that uses ',' for decimals.
                textBox_MinSpeed.Text = sCurveCfg.fMinCurrent.ToString();
                textBox_MaxSpeed.Text = sCurveCfg.fMaxCurrent.ToString();
            }
            HandleCtrlModeCurveShow();
        }

        #endregion
    }
}
