/*
 * Copies the motor-configuration form into the nested sections of m_sMotorParamCfg, and sets up
 * slider ranges and tick marks from string entries in the window's resource dictionary.
 * ConverUIToParam works through the form in a fixed order: hardware, FOC, align, start, run, wind
 * handling, protection, other, extend, speed curve, status info and, optionally, on/off test. Each
 * field is filled in one of four ways: a text box parsed to a number, a combo box SelectedIndex
 * cast to a byte, a "Dis" radio button giving 0 or 1, or a group of radio buttons mapped to a
 * code. InitSliderTicks looks up the keys "<prefix>Cnt" and "<prefix>0" through "<prefix>{Cnt-1}"
 * to get a slider's minimum, maximum and ticks.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IxbeZo
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// 将UI数据转换到参数
        /// </summary>
        /// <returns></returns>
        private bool ConverUIToParam()
        {
            // The null check is the only path that returns false, and it runs before anything is
            // written. Every later parse reports bad input by throwing FormatException or
            // OverflowException, not by returning false. Any fields assigned before the failing
            // line keep their new values, so an exception can leave the configuration partly
            // updated.
            if (m_sMotorParamCfg == null) return false;

            //--电机基础参数配置--
            m_sMotorParamCfg.m_sMotorParamHwCfg.byJiDuiShu = Byte.Parse(textBox_JiDuiShu.Text);			//电机极对数
            // float.Parse follows the current culture, so the decimal separator the user must type
            // depends on the machine's regional settings. For example, "0.5" and "0,5" are not
            // accepted alike everywhere.
            m_sMotorParamCfg.m_sMotorParamHwCfg.fDianGan = float.Parse(textBox_DianGan.Text);			//电感 nH
            m_sMotorParamCfg.m_sMotorParamHwCfg.fDianZu = float.Parse(textBox_DianZu.Text);				//电阻

            m_sMotorParamCfg.m_sMotorParamHwCfg.fFanDianDongShi = float.Parse(textBox_FanDianDongShi.Text);		              //反电动势参数 V/1000r/min
            m_sMotorParamCfg.m_sMotorParamHwCfg.fCaiYangDDianZu = float.Parse(textBox_CaiYandDianZu.Text);							  //采样电阻 欧姆
            // If the combo box has no selection, SelectedIndex is -1, and the unchecked cast to
            // byte turns that into 255. The same holds for every other SelectedIndex cast in this
            // method.
            m_sMotorParamCfg.m_sMotorParamHwCfg.byFanDaBeiShu = (byte)comboBox_FanDaBeiShu.SelectedIndex;							  //电流放大倍数	

            //--FOC参数配置--
            if (comboBox_SMPMode.SelectedIndex == 2)
                m_sMotorParamCfg.m_sFocParamCfg.bySMPMode = (byte)(comboBox_SMPMode.SelectedIndex + 1);
            else
                m_sMotorParamCfg.m_sFocParamCfg.bySMPMode = (byte)comboBox_SMPMode.SelectedIndex;                                           //位置估算器配置

            // Each pair of enable/disable radio buttons follows one pattern: 0 only when the "Dis"
            // button is checked, otherwise 1. IsChecked is a bool?, so a null state counts the
            // same as unchecked and gives 1.
            if (radioButton_staTsam0_Dis.IsChecked == true)
                m_sMotorParamCfg.m_sFocParamCfg.byStaTsam0En = 0;
            else
                m_sMotorParamCfg.m_sFocParamCfg.byStaTsam0En = 1;

            if (radioButton_PllSmo_Dis.IsChecked == true)
                m_sMotorParamCfg.m_sFocParamCfg.byPllSmoEn = 0;
            else
                m_sMotorParamCfg.m_sFocParamCfg.byPllSmoEn = 1;

            if (radioButton_StaPll_Dis.IsChecked == true)
                m_sMotorParamCfg.m_sFocParamCfg.byStaPllEn = 0;
            else
                m_sMotorParamCfg.m_sFocParamCfg.byStaPllEn = 1;

            if (radioButton_Seg7En_Dis.IsChecked == true)
                m_sMotorParamCfg.m_sFocParamCfg.bySeg7En = 0;
            else
                m_sMotorParamCfg.m_sFocParamCfg.bySeg7En = 1;

            if (radioButton_Sta7Seg_Dis.IsChecked == true)
                m_sMotorParamCfg.m_sFocParamCfg.bySta7SegEn = 0;
            else
                m_sMotorParamCfg.m_sFocParamCfg.bySta7SegEn = 1;

            if (radioButton_Atan_Dis.IsChecked == true)
                m_sMotorParamCfg.m_sFocParamCfg.byAtanEn = 0;
            else
                m_sMotorParamCfg.m_sFocParamCfg.byAtanEn = 1;

            if (radioButton_StaSin_Dis.IsChecked == true)
                m_sMotorParamCfg.m_sFocParamCfg.byStaSin = 0;
            else
                m_sMotorParamCfg.m_sFocParamCfg.byStaSin = 1;

            // These values are read from the displayed Text of the txtBlock_ controls. Whatever
            // those controls show must therefore parse as an unsigned number within the field's
            // range.
            m_sMotorParamCfg.m_sFocParamCfg.wFreqBase = ushort.Parse(txtBlock_BaseFreq.Text);							                                          //频率基准值
            m_sMotorParamCfg.m_sFocParamCfg.bySampleTime = byte.Parse(txtBlock_SampleTime.Text);						                                          //PWM开周期/高压时间采样=310uS
            m_sMotorParamCfg.m_sFocParamCfg.bySpdBw = byte.Parse(txtBlock_SpdBw.Text);								                                          //转速，波窗口
            m_sMotorParamCfg.m_sFocParamCfg.byEbwMode = byte.Parse(txtBlock_EBwMode.Text);							                                          //位置估算器带宽选择模式

            // This lead angle is stored as a float. Only the text's number format is checked here;
            // no range check is made.
            m_sMotorParamCfg.m_sFocParamCfg.fLeadAngleSet = float.Parse(txtBlock_LeadAngle.Text);							                              //位置角度补偿,可自动小于最小滞后角度，滞后角度=0时，byLeadAngle=0x80
            m_sMotorParamCfg.m_sFocParamCfg.byEkNum = Byte.Parse(txtBlock_EKNum.Text);								                                          //累加系数
            m_sMotorParamCfg.m_sFocParamCfg.wEbw = ushort.Parse(textBox_EBw.Text);									                                          //Ebw(HFI模式选择2个字节 1270时写成Ebw=127*16+8=2040)
            m_sMotorParamCfg.m_sFocParamCfg.fAtoBw = float.Parse(textBox_AtoBw.Text);							                                      //角度闭环带宽

            //--位置预定位或高频检测(Align)设定--
            m_sMotorParamCfg.m_sIpdAlignCfg.byRpdAlignEn = (byte)comboBox_RPDAlign.SelectedIndex;   //Align模式
            // Groups with four choices use separate ifs, not an else chain. If none of the four
            // buttons is checked, the field keeps whatever value it held before this call.
            if (radioBtn_AlignDuty_p6.IsChecked == true)
                m_sMotorParamCfg.m_sIpdAlignCfg.byAlignDuty = 0;
            if (radioBtn_AlignDuty_p12.IsChecked == true)
                m_sMotorParamCfg.m_sIpdAlignCfg.byAlignDuty = 1;
            if (radioBtn_AlignDuty_p18.IsChecked == true)
                m_sMotorParamCfg.m_sIpdAlignCfg.byAlignDuty = 2;
            if (radioBtn_AlignDuty_p24.IsChecked == true)
                m_sMotorParamCfg.m_sIpdAlignCfg.byAlignDuty = 3;

            if (radioBtn_AlignTime_04s.IsChecked == true)
                m_sMotorParamCfg.m_sIpdAlignCfg.byAlignTime = 0;
            if (radioBtn_AlignTime_08s.IsChecked == true)
                m_sMotorParamCfg.m_sIpdAlignCfg.byAlignTime = 1;
            if (radioBtn_AlignTime_12s.IsChecked == true)
                m_sMotorParamCfg.m_sIpdAlignCfg.byAlignTime = 2;
            if (radioBtn_AlignTime_16s.IsChecked == true)
                m_sMotorParamCfg.m_sIpdAlignCfg.byAlignTime = 3;

            // Here the 6us button gives 0 and any other state gives 1. The same rule applies to
            // RPD11 (2us button) and RPD20 (6us button) below.
            if (radioBtn_RPD10_6us.IsChecked == true)
                m_sMotorParamCfg.m_sIpdAlignCfg.byRPD10 = 0;
            else
                m_sMotorParamCfg.m_sIpdAlignCfg.byRPD10 = 1;

            if (radioBtn_RPD11_2us.IsChecked == true)
                m_sMotorParamCfg.m_sIpdAlignCfg.byRPD11 = 0;
            else
                m_sMotorParamCfg.m_sIpdAlignCfg.byRPD11 = 1;

            // byte.Parse accepts only 0 to 255. For example, "300" throws OverflowException and
            // "-1" also fails, and the align fields already written stay changed.
            m_sMotorParamCfg.m_sIpdAlignCfg.byRPD12 = byte.Parse(textBlock_RPD12.Text);
            if (radioBtn_RPD20_6us.IsChecked == true)
                m_sMotorParamCfg.m_sIpdAlignCfg.byRPD20 = 0;
            else
                m_sMotorParamCfg.m_sIpdAlignCfg.byRPD20 = 1;

            m_sMotorParamCfg.m_sIpdAlignCfg.byRPD21 = byte.Parse(textBlock_RPD21.Text);

            //启动控制参数设定--
            m_sMotorParamCfg.m_sStartCfg.byControlMode = (byte)comboBox_ContrlMode.SelectedIndex;							//控制模式（电流或者速度）
            // The start current is a float in the current culture. It is written before the
            // control mode is read back further down, so its failure point comes earlier than the
            // speed-curve parsing.
            m_sMotorParamCfg.m_sStartCfg.fStartCurrent = float.Parse(textBox_StartCurrent.Text);						//启动电流阈值
            m_sMotorParamCfg.m_sStartCfg.byFocEfreqAccx = byte.Parse(textBlock_EFreQAcc.Text);							//电频率爬升加速度系数
            m_sMotorParamCfg.m_sStartCfg.fFocEfreqMinx = float.Parse(textBlock_EFreQMin.Text);					//最小电频率系数
            //--开环启动电频率保持时间设定 x--
            if (radioButton_EFreQHold_1x.IsChecked == true)
                m_sMotorParamCfg.m_sStartCfg.byFocEfreqHold = 0;
            // The EFreqHold buttons 1x, 2x, 4x and 8x map to codes 0, 1, 2 and 3. The code is the
            // position in the group, not the multiplier.
            if (radioButton_EFreQHold_2x.IsChecked == true)
                m_sMotorParamCfg.m_sStartCfg.byFocEfreqHold = 1;
            if (radioButton_EFreQHold_4x.IsChecked == true)
                m_sMotorParamCfg.m_sStartCfg.byFocEfreqHold = 2;
            if (radioButton_EFreQHold_8x.IsChecked == true)
                m_sMotorParamCfg.m_sStartCfg.byFocEfreqHold = 3;

            // The CloSpeed codes are shifted. 0x gives 3, 1x gives 0, 2x gives 1 and 4x gives 2,
            // so the 0x button has the highest code.
            if (radioButton_CloSpeed_0x.IsChecked == true)
                m_sMotorParamCfg.m_sStartCfg.byCloSpeed = 3;
            if (radioButton_CloSpeed_1x.IsChecked == true)
                m_sMotorParamCfg.m_sStartCfg.byCloSpeed = 0;
            if (radioButton_CloSpeed_2x.IsChecked == true)
                m_sMotorParamCfg.m_sStartCfg.byCloSpeed = 1;
            if (radioButton_CloSpeed_4x.IsChecked == true)
                m_sMotorParamCfg.m_sStartCfg.byCloSpeed = 2;

            //--状态机参数设定--
            //超时时间设定
            if (radioButton_StaIncTime_1s.IsChecked == true)
                m_sMotorParamCfg.m_sRunCfg.byStaIncTime = 0;
            // The StaIncTime buttons 1s, 2s, 4s and 6s map to codes 0 to 3. The code does not
            // equal the seconds shown; for example, 6s is stored as 3.
            if (radioButton_StaIncTime_2s.IsChecked == true)
                m_sMotorParamCfg.m_sRunCfg.byStaIncTime = 1;
            if (radioButton_StaIncTime_4s.IsChecked == true)
                m_sMotorParamCfg.m_sRunCfg.byStaIncTime = 2;
            if (radioButton_StaIncTime_6s.IsChecked == true)
                m_sMotorParamCfg.m_sRunCfg.byStaIncTime = 3;

            //状态增量设定
            m_sMotorParamCfg.m_sRunCfg.byStbInc = byte.Parse(textBlock_StbInc.Text);			                                //B状态增量
            // The A and B state increments are single bytes taken from displayed text, limited to
            // 0 to 255.
            m_sMotorParamCfg.m_sRunCfg.byStaInc = byte.Parse(textBlock_StaInc.Text);			                                //A状态增量
                                                                                                                                //电流环KP,积分 Kp

            m_sMotorParamCfg.m_sRunCfg.fDqKp = float.Parse(textBox_DQKp.Text);
            // Both current-loop gains are parsed as floats. Only their format is checked here, not
            // their size or sign.
            m_sMotorParamCfg.m_sRunCfg.fDqKi = float.Parse(textBox_DQKi.Text);	                                        //D,Q轴电流环KP,积分 Ki
            m_sMotorParamCfg.m_sRunCfg.fWKp = float.Parse(textBox_WKp.Text);
            // The speed-loop gains follow the same float rules as the current-loop gains above.
            m_sMotorParamCfg.m_sRunCfg.fWKi = float.Parse(textBox_WKi.Text);				                                //转速环KP,积分 Ki
            // The upper limit of the speed loop must fit in one byte.
            m_sMotorParamCfg.m_sRunCfg.byWoutMax = byte.Parse(textBox_WOutMax.Text);			                                //转速环上限配置

            // The speed-control mode index is kept in a local variable because it is used twice.
            // It decides which hysteresis field is written just below, and it is stored later as
            // m_sOhterCfg.bySpdCtrlMd.
            byte bySpeedModel = (byte)comboBox_SpdCtrlMD.SelectedIndex;
            if (bySpeedModel == 3)
            {
                // In mode 3 the PwmOnOffhys0 button sets byPwmOnoffhysClk and leaves byPwmOnoffhys
                // untouched.
                if (radioButton_PwmOnOffhys0.IsChecked == true)
                    m_sMotorParamCfg.m_sRunCfg.byPwmOnoffhysClk = 0;
                else
                    m_sMotorParamCfg.m_sRunCfg.byPwmOnoffhysClk = 1;
            }
            else
            {
                // In every other mode the same button sets byPwmOnoffhys instead, and
                // byPwmOnoffhysClk keeps its previous value.
                if (radioButton_PwmOnOffhys0.IsChecked == true)
                    m_sMotorParamCfg.m_sRunCfg.byPwmOnoffhys = 0;
                else
                    m_sMotorParamCfg.m_sRunCfg.byPwmOnoffhys = 1;
            }

            // The zero-crossing (RSD) enable follows the usual "Dis" radio rule: 0 when the Dis
            // button is checked, otherwise 1.
            if (radioBtn_RsdDis.IsChecked == true)   //过零判断
                m_sMotorParamCfg.m_sWindHandleCfg.byRsdEn = 0;
            else
                m_sMotorParamCfg.m_sWindHandleCfg.byRsdEn = 1;

            // The standstill and reverse-brake speed thresholds are single bytes. Any value above
            // 255 fails to parse.
            m_sMotorParamCfg.m_sWindHandleCfg.byStaticSpeed = byte.Parse(textBlock_StaticSpeed.Text);	//风扇静止阈值
            m_sMotorParamCfg.m_sWindHandleCfg.byRevBrakeSpeed = byte.Parse(textBlock_ReverseBrakeSpeed.Text);	//反向制动判断转速阈值
            // The forward-start speed buttons 1x, 2x, 4x and 8x map to codes 0 to 3. If none is
            // checked, the old value stays.
            if (radioBtn_ForwardStaSpeed_1x.IsChecked == true)
                m_sMotorParamCfg.m_sWindHandleCfg.byForwardStaSpeed = 0;
            if (radioBtn_ForwardStaSpeed_2x.IsChecked == true)
                m_sMotorParamCfg.m_sWindHandleCfg.byForwardStaSpeed = 1;
            if (radioBtn_ForwardStaSpeed_4x.IsChecked == true)
                m_sMotorParamCfg.m_sWindHandleCfg.byForwardStaSpeed = 2;
            if (radioBtn_ForwardStaSpeed_8x.IsChecked == true)
                m_sMotorParamCfg.m_sWindHandleCfg.byForwardStaSpeed = 3;

            //--保护功能设定--
            m_sMotorParamCfg.m_sProtectCfg.byFaultRecovTimes = (byte)comboBox_FaultRestoreTimes.SelectedIndex;//故障恢复次数
            //光敏堵转
            if (radioBtn_Lock0Dis.IsChecked == true)
                m_sMotorParamCfg.m_sProtectCfg.byLock0 = 0;
            else
                m_sMotorParamCfg.m_sProtectCfg.byLock0 = 1;

            //霍尔堵转
            if (radioBtn_Lock1Dis.IsChecked == true)
                m_sMotorParamCfg.m_sProtectCfg.byLock1 = 0;
            else
                m_sMotorParamCfg.m_sProtectCfg.byLock1 = 1;

            //无感堵转
            if (radioBtn_Lock2Dis.IsChecked == true)
                m_sMotorParamCfg.m_sProtectCfg.byLock2 = 0;
            else
                m_sMotorParamCfg.m_sProtectCfg.byLock2 = 1;

            //失相保护
            if (radioBtn_LossPhaseDis.IsChecked == true)
                m_sMotorParamCfg.m_sProtectCfg.byLossPhaseEn = 0;
            else
                m_sMotorParamCfg.m_sProtectCfg.byLossPhaseEn = 1;

            // Both locked-rotor speed limits are ushort values, 0 to 65535. Nothing here checks
            // that the minimum is below the maximum.
            m_sMotorParamCfg.m_sProtectCfg.wLockMinSpeed = ushort.Parse(textBox_LockMinSpeed.Text);//最小堵转转速
            m_sMotorParamCfg.m_sProtectCfg.wLocMaxSpeed = ushort.Parse(textBox_LockMaxSpeed.Text);//最大堵转转速
            // The static back-EMF threshold is a byte, while the locked-rotor back-EMF value below
            // is a float. They come from different text controls and are parsed by different
            // rules.
            m_sMotorParamCfg.m_sProtectCfg.byLockEmfThd = byte.Parse(textBlock_LockEmfThd.Text);//静反电动势阈值
            m_sMotorParamCfg.m_sProtectCfg.fLockEmf = float.Parse(TextBox_LockEmf.Text);//静反电动势无感堵转保护阈值

            // The phase-loss current threshold is parsed as a float in the current culture.
            m_sMotorParamCfg.m_sProtectCfg.fLpNorhCurrent = float.Parse(textBox_LPNorhCur.Text);	 //失相保护阈值

            //--其它系统设定--
            //控制方式（电流模式、电压模式、CP模式）
            m_sMotorParamCfg.m_sOhterCfg.bySpdCtrlMd = bySpeedModel;

            // The pwm-off, PWM reverse, quick start and variable-curve flags that follow all use
            // the same rule: the "Dis" button gives 0, anything else gives 1.
            if (radioBtn_PwmOffDis.IsChecked == true)//pwm关时逻辑
                m_sMotorParamCfg.m_sOhterCfg.byPwmOffDis = 0;
            else
                m_sMotorParamCfg.m_sOhterCfg.byPwmOffDis = 1;

            if (radioBtn_PwmRevDis.IsChecked == true)//PWM反向禁能
                m_sMotorParamCfg.m_sOhterCfg.byPwmRevEn = 0;
            else
                m_sMotorParamCfg.m_sOhterCfg.byPwmRevEn = 1;

            if (radioBtn_QuickStaDis.IsChecked == true)//快速启直流使能
                m_sMotorParamCfg.m_sOhterCfg.byQuickSta = 0;
            else
                m_sMotorParamCfg.m_sOhterCfg.byQuickSta = 1;

            if (radioBtn_CurveSpdDis.IsChecked == true)
                m_sMotorParamCfg.m_sOhterCfg.byCurveEnSpd = 0;
            else
                m_sMotorParamCfg.m_sOhterCfg.byCurveEnSpd = 1;	                                                                    //变速变减速变加速控制使能（XON可变使能）

            // The FG multiplier and divider are stored as combo-box positions, not as the
            // multiplier or divider values themselves.
            m_sMotorParamCfg.m_sOhterCfg.byFgMul = (byte)comboBox_FgMul.SelectedIndex;     //反电动势判断倍数
            m_sMotorParamCfg.m_sOhterCfg.byFgDiv = (byte)comboBox_FgDiv.SelectedIndex;	   //反电动势更新系数

            //开关性风扇模式下，慢启动到目标转速后仍保持一小段时间的低速运转及使能
            if (radioBtn_FgIdleSetDis.IsChecked == true)
                m_sMotorParamCfg.m_sOhterCfg.byFgIdleSet = 0;
            else
                m_sMotorParamCfg.m_sOhterCfg.byFgIdleSet = 1;

            //开关性风扇模式下，到达目标转速后，在保持过程遇到大的转速波动会重新给初始驱动电流启机再慢启动一遍
            if (radioBtn_FgSetDis.IsChecked == true)
                m_sMotorParamCfg.m_sOhterCfg.byFgSet = 0;
            else
                m_sMotorParamCfg.m_sOhterCfg.byFgSet = 1;

            //开关性风扇模式基础上，当转速低于静止转速后，再启动前读取反电动势使能
            if (radioBtn_FgRdDis.IsChecked == true)
                m_sMotorParamCfg.m_sOhterCfg.byFgRd = 0;
            else
                m_sMotorParamCfg.m_sOhterCfg.byFgRd = 1;

            // The start clock source is stored as the combo-box position. No selection gives 255,
            // as with the other combo boxes.
            m_sMotorParamCfg.m_sOhterCfg.byStartClk = (byte)comboBox_StartClk.SelectedIndex; //启动时钟源选择

            //扩展参数配置(无硬件版风扇、变PWM、板间通讯)
            m_sMotorParamCfg.m_sExtendCfg.bySpeedVSet = (byte)comboBox_SpeedVSet.SelectedIndex;

            // The voltage codes are not in voltage order. 4.5V gives 0, 5.0V gives 1, 3.0V gives 2
            // and 4.0V gives 3.
            if (radioBtn_45V.IsChecked == true)
                m_sMotorParamCfg.m_sExtendCfg.byVRefSel = 0;
            if (radioBtn_50V.IsChecked == true)
                m_sMotorParamCfg.m_sExtendCfg.byVRefSel = 1;
            if (radioBtn_30V.IsChecked == true)
                m_sMotorParamCfg.m_sExtendCfg.byVRefSel = 2;
            if (radioBtn_40V.IsChecked == true)
                m_sMotorParamCfg.m_sExtendCfg.byVRefSel = 3;

            // The limit speed must fit in a ushort.
            m_sMotorParamCfg.m_sExtendCfg.wLimitSpeed = ushort.Parse(textBox_LimitSpeed.Text);

            // The FG time buttons 0.4s, 0.8s, 1.2s and 1.6s map to codes 0 to 3. If none is
            // checked, the old code stays.
            if (radioBtn_04s.IsChecked == true)
                m_sMotorParamCfg.m_sExtendCfg.byFgTimeSel = 0;
            if (radioBtn_08s.IsChecked == true)
                m_sMotorParamCfg.m_sExtendCfg.byFgTimeSel = 1;
            if (radioBtn_12s.IsChecked == true)
                m_sMotorParamCfg.m_sExtendCfg.byFgTimeSel = 2;
            if (radioBtn_16s.IsChecked == true)
                m_sMotorParamCfg.m_sExtendCfg.byFgTimeSel = 3;

            //--转速曲线参数配置--
            m_sMotorParamCfg.m_sTargetSpdCurve.byXON0 = byte.Parse(textBox_XON0.Text);		//变频率起点对应的PWM占空比
            // Both XON duty values are bytes, so 0 to 255.
            m_sMotorParamCfg.m_sTargetSpdCurve.byX_ON = byte.Parse(textBox_XON.Text);		//PWM占空比起点
            // The control mode is read back from the start configuration written earlier in this
            // method, so that assignment must stay above this line.
            byte byControlMode = m_sMotorParamCfg.m_sStartCfg.byControlMode;
            // The min and max text boxes mean different things depending on the mode. Mode 2 reads
            // them as speeds (ushort); mode 1 reads them as currents (float). For example, "1.5"
            // in mode 2 throws FormatException.
            if (byControlMode == 2)
            {
                m_sMotorParamCfg.m_sTargetSpdCurve.wMinSpeed = ushort.Parse(textBox_MinSpeed.Text);//最小转速
                m_sMotorParamCfg.m_sTargetSpdCurve.wMaxSpeed = ushort.Parse(textBox_MaxSpeed.Text);//最大转速
            }
            else if (byControlMode == 1)
            {
                // In current mode the speed fields are left unchanged, and in speed mode the
                // current fields are.
                m_sMotorParamCfg.m_sTargetSpdCurve.fMinCurrent = float.Parse(textBox_MinSpeed.Text);//最小电流
                m_sMotorParamCfg.m_sTargetSpdCurve.fMaxCurrent = float.Parse(textBox_MaxSpeed.Text);//最大电流
            }
            else
            {
                // Any mode other than 1 or 2 falls back to m_byPreCtrlMode, which is stored as
                // well. If that value is 2 the texts are read as speeds; otherwise they are read
                // as currents.
                m_sMotorParamCfg.m_sTargetSpdCurve.byPreCtrlMode = m_byPreCtrlMode;
                if (m_byPreCtrlMode == 2)
                {
                    m_sMotorParamCfg.m_sTargetSpdCurve.wMinSpeed = ushort.Parse(textBox_MinSpeed.Text);//最小转速
                    m_sMotorParamCfg.m_sTargetSpdCurve.wMaxSpeed = ushort.Parse(textBox_MaxSpeed.Text);//最大转速
                }
                else
                {
                    m_sMotorParamCfg.m_sTargetSpdCurve.fMinCurrent = float.Parse(textBox_MinSpeed.Text);//最小电流
                    m_sMotorParamCfg.m_sTargetSpdCurve.fMaxCurrent = float.Parse(textBox_MaxSpeed.Text);//最大电流
                }
            }

            // byYMaxSel is parsed as a byte from displayed text, like the other curve points.
            m_sMotorParamCfg.m_sTargetSpdCurve.byYMaxSel = byte.Parse(textBlock_YMaxSel.Text);										//PWM频率转速曲线输出最大值(8215大型 * 32,8215小型&TT=64)
            if (radioBtn_PwmX98Dis.IsChecked == true)
                m_sMotorParamCfg.m_sTargetSpdCurve.byPwmX98En = 0;															//PWM频率和XON的0.98倍取较小值使能
            else
                m_sMotorParamCfg.m_sTargetSpdCurve.byPwmX98En = 1;

            // The four Y points are separate bytes. Nothing here checks that YON, Y25, Y50 and Y75
            // rise in order.
            m_sMotorParamCfg.m_sTargetSpdCurve.byY_ON = byte.Parse(textBox_YON.Text);										//最小转速对应的占空比
            m_sMotorParamCfg.m_sTargetSpdCurve.byY_25 = byte.Parse(textBox_Y25.Text);										//转速曲线占空比1/4
            m_sMotorParamCfg.m_sTargetSpdCurve.byY_50 = byte.Parse(textBox_Y50.Text);										//转速曲线占空比2/4
            m_sMotorParamCfg.m_sTargetSpdCurve.byY_75 = byte.Parse(textBox_Y75.Text);										//转速曲线占空比3/4
                                                                                                                            //--状态查询内容配置--

            //UI-SlaveID
            // Slave ID and UID1 are typed in hexadecimal: "1A" gives 26, and anything above "FF"
            // throws an OverflowException.
            byte bySlvId = Convert.ToByte(textBox_SlvID.Text, 16);
            // A hex text outside 00 to FF fails before the Slave ID is stored, and the earlier
            // sections are left already written.
            m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId = bySlvId;

            //UI-UID1
            byte UID1 = Convert.ToByte(textBox_UID1.Text, 16);
            // UID1 uses the same base-16 conversion as the Slave ID above.
            m_sMotorParamCfg.m_sUserStatusInfoCfg.UID1 = UID1;

            //UI-SpdCtrl
            m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpdCtrl = byte.Parse(textBox_SpdCtrl.Text);

            //SPI调试功能使能
            if (radioBtn_SPIDebugDis.IsChecked == true)
                m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpiDebug = 0;
            else
                m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpiDebug = 1;

            //电机方向，正反转设定使能
            if (radioBtn_MotorDirDis.IsChecked == true)
                m_sMotorParamCfg.m_sUserStatusInfoCfg.byMotorDir = 0;
            else
                m_sMotorParamCfg.m_sUserStatusInfoCfg.byMotorDir = 1;

            //Pwm控制使能
            if (radioBtn_PwmDis.IsChecked == true)
                m_sMotorParamCfg.m_sUserStatusInfoCfg.byPwmEn = 0;
            else
                m_sMotorParamCfg.m_sUserStatusInfoCfg.byPwmEn = 1;

            //FOC调试可选变量1,2
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byFDS0 = (byte)comboBox_FocDebug12.SelectedIndex;
            // Both FOC debug selectors are stored as combo-box positions.
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byFDS1 = (byte)comboBox_FocDebug34.SelectedIndex;

            // The on/off test values are converted only when this check box is checked. Otherwise
            // m_sOnOffTestCfg keeps whatever it held before.
            if (checkBox_EnNewOnOffTest.IsChecked == true)
            {
                byte byTmp;

                //启动占空比
                byTmp = Convert.ToByte(textBox_StartDuty.Text, 10);
                // Convert.ToByte with base 10 reads decimal text. Values outside 0 to 255 throw,
                // as byte.Parse does.
                m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuty = byTmp;

                //启动持续时间
                byTmp = Convert.ToByte(textBox_StartDurationTime.Text, 10);
                m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuration = byTmp;

                //停止占空比
                byTmp = Convert.ToByte(textBox_StopDuty.Text, 10);
                m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuty = byTmp;

                //停止持续时间
                byTmp = Convert.ToByte(textBox_StopDurationTime.Text, 10);
                m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuration = byTmp;

                //启停总次数
                ushort wTmp = Convert.ToUInt16(textBox_TotalOnOffCnt.Text, 10);
                // The total on/off count is a decimal ushort, so at most 65535 cycles.
                m_sMotorParamCfg.m_sOnOffTestCfg.wTotalSetCnt = wTmp;
            }

            // Reaching this line means every field from every section was parsed and assigned.
            return true;
        }
        /// <summary>
        /// 初始化滑块的刻度线
        /// </summary>
        /// <param name="slider"></param>
        /// <param name="strValPrefix"></param>
        public void InitSliderTicks(Slider slider, String strValPrefix)
        {
            // The old ticks are cleared first. If a resource lookup or parse below throws, the
            // slider is left with no ticks.
            slider.Ticks = null;
            double dbTmp1 = 0.0;
            double dbTmp2 = 0.0;
            // wi is used first as the index of the minimum key, then of the maximum key, and then
            // as the loop counter.
            ushort wi = 0;

            //最小值
            ushort wCnt;
            string strVal;
            DoubleCollection ticksCollecton = new DoubleCollection();
            string strKey;
            string strTmp;
            // The count comes from the string resource "<prefix>Cnt". FindResource throws when a
            // key is missing, and the string cast throws when the resource is not a string.
            strVal = strValPrefix + "Cnt";
            strTmp = ((String)FindResource(strVal));
            wCnt = ushort.Parse(strTmp);

            //最小值，最大值：使用资源字典的映射关系
            strKey = strValPrefix + wi;
            // The minimum comes from key "<prefix>0". For example, the prefix "Cfg_RunWoutMax"
            // looks up "Cfg_RunWoutMax0".
            strTmp = ((String)FindResource(strKey));
            dbTmp1 = double.Parse(strTmp);

            // The maximum comes from the last index, Cnt-1. If Cnt is "0", the unchecked ushort
            // cast wraps to 65535, and the lookup of "<prefix>65535" is expected to fail.
            wi = (ushort)(wCnt - 1);
            strKey = strValPrefix + wi;
            strTmp = ((String)FindResource(strKey));
            dbTmp2 = double.Parse(strTmp);

            // The range is set from the first and last resource entries only. The entries between
            // them affect only the ticks.
            slider.Minimum = dbTmp1;
            slider.Maximum = dbTmp2;

            //设置刻度
            for (wi = 0; wi < wCnt; wi++)
            {
                //添加刻度线标记
                if (strValPrefix.CompareTo("Cfg_RunWoutMax") == 0 ||
                   strValPrefix.CompareTo("Cfg_UserCfgSpdCtrl") == 0 ||
                   strValPrefix.CompareTo("Cfg_CurveCfgXON0") == 0 ||
                   strValPrefix.CompareTo("Cfg_CurveCfgXON") == 0 ||
                   strValPrefix.CompareTo("Cfg_CurveCfgYON") == 0 ||
                   strValPrefix.CompareTo("Cfg_CurveCfgY25") == 0 ||
                   strValPrefix.CompareTo("Cfg_CurveCfgY50") == 0 ||
                   strValPrefix.CompareTo("Cfg_CurveCfgY75") == 0
                    )
                {
                    // For these eight prefixes, the ticks are just the indexes 0 to Cnt-1, not
                    // resource values. For example, with Cnt "5" the ticks are 0, 1, 2, 3 and 4,
                    // while Minimum and Maximum still come from the resources.
                    strTmp = wi.ToString();
                }
                else
                {
                    // For every other prefix, each tick is the value stored under
                    // "<prefix>{index}". This means all keys from 0 to Cnt-1 must exist.
                    strKey = strValPrefix + wi;
                    strTmp = ((String)FindResource(strKey));
                }
                // double.Parse follows the current culture, as the other parses in this window do.
                ticksCollecton.Add(double.Parse(strTmp));
            }
            // The new tick collection is attached only after every entry parsed without error.
            slider.Ticks = ticksCollecton;
            // The foreground is set to red on every call, regardless of the prefix.
            slider.Foreground = Brushes.Red;
        }
    }
}
