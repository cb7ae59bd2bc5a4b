/*
 * Handles the speed and current curve panel of the main window and a device register read. Moving
 * the mouse over the curve grid converts the pointer position into a PWM percentage and an output
 * value, and the output value depends on the control mode held in m_sMotorParamCfg. Radio-button
 * pairs write 0/1 flags into the same configuration and then redraw through
 * HandleCtrlModeCurveShow. The min and max text boxes are validated against limits taken from the
 * bases filled by CacluCurrenAndSpeedBase, and they revert to a stored or resource default when
 * input is bad. ReadRegister pauses the read thread, reads 39 registers over I2C into
 * m_byREfuseArr, and reports progress in a rebuilt status bar.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Threading;


namespace IxbeZo
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        #region methods
        /// <summary>
        /// Shows the curve coordinates under the pointer in labelPWM and labelRPM. The plot area
        /// spans grid pixels 50..435 horizontally and 35..193 vertically. X always becomes a PWM
        /// percentage. Y becomes a percentage in mode 0, a current scaled by fMaxCurrent in mode 1,
        /// and a speed scaled by wMaxSpeed in any other mode.
        /// </summary>
        private void gridCLCurve_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ushort wLabelX, wLabelY;
            string pInfo1, pInfo2;

            // The position is taken relative to gridCLCurve, so the pixel constants below are in
            // the grid's own coordinates.
            System.Windows.Point p = e.GetPosition(gridCLCurve);
            double X = p.X;
            double Y = p.Y;
            wLabelX = 0;
            wLabelY = 0;
            pInfo1 = "";
            pInfo2 = "";
            // Mode 0: both axes are shown as percentages.
            if (0 == m_sMotorParamCfg.m_sStartCfg.byControlMode)
            {
                if (X >= 50 && X <= 435)
                {
                    // Maps the horizontal pixel to 0..100%. For example, X=241.5 gives
                    // (191.5/383)*100 = 50. The right edge, X=435, gives about 100.8, which the
                    // ushort cast truncates to 100.
                    X = (X - 50) / 383 * 100;
                    // Clamps Y to the plot's top and bottom so the vertical value stays within
                    // 0..100% even when the pointer is above or below the curve.
                    if (Y < 35)
                    {
                        Y = 35;
                    }
                
                    if (Y > 193)  
                    {
                        Y = 193;
                    }
               
                    // Inverts Y because screen Y grows downward. The top edge, Y=35, gives 100%,
                    // the bottom edge, Y=193, gives 0%, and Y=114 gives (1-79/158)*100 = 50.
                    Y = (1 - (Y - 35) / 158) * 100;
                  
                    // The casts truncate rather than round, so 49.9 is shown as 49.
                    wLabelX = (ushort)X;
                    wLabelY = (ushort)Y;
                }
                else
                {
                    // When the pointer is outside the plot horizontally, both labels read 0.
                    wLabelX = 0;
                    wLabelY = 0;
                }
                pInfo1 = "PWM: " + (wLabelX) + " %";
                pInfo2 = "OutDuty: " + (wLabelY) + " %";
            }
            else if (1 == m_sMotorParamCfg.m_sStartCfg.byControlMode)
            {
                if (X >= 50 && X <= 435)
                {
                    X = (X - 50) / 383 * 100;
                    if (Y < 35)
                    {
                        Y = 35;
                    }
            
                    if (Y > 193) 
                    {
                        Y = 193;
                    }
                  
                    // Mode 1 scales the same 0..1 height fraction by fMaxCurrent. For example,
                    // Y=114 with fMaxCurrent 2.0 gives 1.000.
                    Y = (1 - (Y - 35) / 158) *
                     (m_sMotorParamCfg.m_sTargetSpdCurve.fMaxCurrent);
                    
                    wLabelX = (ushort)X;
                    wLabelY = (ushort)Y;
                    pInfo1 = "PWM: " + (wLabelX) + " %";
                    // The current keeps three decimals from the double Y. The truncated wLabelY is
                    // not used for this label.
                    pInfo2 = "CUR: " + (Y).ToString("0.000");
                }
                else
                {
                    wLabelX = 0;
                    wLabelY = 0;
                    // Outside the plot in mode 1, the labels show "PWM: 0 %" and "CUR: 0" without
                    // decimals.
                    if (m_sMotorParamCfg.m_sStartCfg.byControlMode == 1)
                    {
                        pInfo1 = "PWM: " + (wLabelX) + " %";
                        pInfo2 = "CUR: " + (wLabelY);
                    }
                }

            }
            else
            {
                if (X >= 50 && X <= 435)
                {
                    X = (X - 50) / 383 * 100;
                    if (Y < 35)
                    {
                        Y = 35;
                    }
               
                    if (Y > 193) 
                    {                    
                        Y = 193;
                    }
                   
                    // Other modes scale by wMaxSpeed. For example, Y=114 with wMaxSpeed 3000 gives
                    // 1500 RPM after truncation.
                    Y = (1 - (Y - 35) / 158) *
                     (m_sMotorParamCfg.m_sTargetSpdCurve.wMaxSpeed);
                
                    wLabelX = (ushort)X;
                    wLabelY = (ushort)Y;
                }
                else
                {
                    wLabelX = 0;
                    wLabelY = 0;
                }
                pInfo1 = "PWM: " + (wLabelX) + " %";
                pInfo2 = "RPM: " + (wLabelY);
            }


            // Both labels are overwritten on every move, and pInfo1 and pInfo2 start as empty
            // strings.
            this.labelPWM.Content = pInfo1;
            this.labelRPM.Content = pInfo2;

        }

        /// <summary>
        /// Each Dis/En radio pair writes the same flag. Checking Dis stores 0 and checking En
        /// stores 1, and an unchecked or null state stores the opposite. Both handlers then redraw
        /// the curve.
        /// </summary>
        private void radioBtn_PwmX98Dis_Click(object sender, RoutedEventArgs e)
        {
            bool? bIsChecked = radioBtn_PwmX98Dis.IsChecked;

            if (bIsChecked != null && (bool)bIsChecked)
            {
                m_sMotorParamCfg.m_sTargetSpdCurve.byPwmX98En = 0;
            }
            else
            {
                m_sMotorParamCfg.m_sTargetSpdCurve.byPwmX98En = 1;
            }
            // Redraws so the curve reflects the flag just changed.
            HandleCtrlModeCurveShow();
        }

        private void radioBtn_PwmX98En_Click(object sender, RoutedEventArgs e)
        {
            bool? bIsChecked = radioBtn_PwmX98En.IsChecked;

            if (bIsChecked != null && (bool)bIsChecked)
            {
                m_sMotorParamCfg.m_sTargetSpdCurve.byPwmX98En = 1;
            }
            else
            {
                m_sMotorParamCfg.m_sTargetSpdCurve.byPwmX98En = 0;
            }
            HandleCtrlModeCurveShow();
        }

        /// <summary>
        /// In this pair, checking PwmOffDis stores 0 in byPwmOffDis and checking PwmOffEn stores 1.
        /// </summary>
        private void radioBtn_PwmOffDis_Click(object sender, RoutedEventArgs e)
        {
            bool? bIsChecked = radioBtn_PwmOffDis.IsChecked;

            if (bIsChecked != null && (bool)bIsChecked)
            {
                m_sMotorParamCfg.m_sOhterCfg.byPwmOffDis = 0;
            }
            else
            {
                m_sMotorParamCfg.m_sOhterCfg.byPwmOffDis = 1;
            }
            HandleCtrlModeCurveShow();
        }

        private void radioBtn_PwmOffEn_Click(object sender, RoutedEventArgs e)
        {
            bool? bIsChecked = radioBtn_PwmOffEn.IsChecked;

            if (bIsChecked != null && (bool)bIsChecked)
            {
                m_sMotorParamCfg.m_sOhterCfg.byPwmOffDis = 1;
            }
            else
            {
                m_sMotorParamCfg.m_sOhterCfg.byPwmOffDis = 0;
            }
            HandleCtrlModeCurveShow();
        }

        /// <summary>
        /// Returns 0 when dCurrent lies within the inclusive range [dMin, dMax] and 1 otherwise.
        /// For example, (0, 10, 10) returns 0 and (0, 10, 10.01) returns 1.
        /// </summary>
        public int CheckValueValid(double dMin, double dMax, double dCurrent)
        {
            if ((dCurrent >= dMin) && (dCurrent <= dMax))
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Integer overload. The ushort is widened to int before the inclusive range test, so
        /// negative bounds compare correctly.
        /// </summary>
        public int CheckValueValid(int iMin, int iMax, ushort wCurrent)
        {
            if ((wCurrent >= iMin) && (wCurrent <= iMax))
            {
                return 0;
            }
            else
            {
                return 1;
            }

        }

        /// <summary>
        /// Commits the minimum on Enter. The curve is redrawn only when validation returns 0.
        /// </summary>
        private void textBox_MinSpeed_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            int iRet = 0;
            // Any key other than Return is ignored, so typing does not trigger validation on each
            // keystroke.
            if (e.Key != System.Windows.Input.Key.Return)
                return;

            iRet = 0;
            iRet = CheckSpeedMinValidationNew();
            if (0 == iRet)
            {
                HandleCtrlModeCurveShow();
            }
        }

        /// <summary>
        /// Validates the minimum again when the box loses focus, covering edits that are not
        /// confirmed with Enter.
        /// </summary>
        private void textBox_MinSpeed_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            int iRet = 0;
            iRet = CheckSpeedMinValidationNew();
            if (0 == iRet)
            {
                HandleCtrlModeCurveShow();
            }
        }

        /// <summary>
        /// Parses textBox_MinSpeed according to the control mode. Mode 1 takes a current and mode 2
        /// takes a speed. The method stores the value in m_sTargetSpdCurve on success, or shows a
        /// message and restores the text on failure. It returns 0 for success and 1 for failure,
        /// and callers redraw only on 0.
        /// </summary>
        private int CheckSpeedMinValidationNew()
        {
            byte byCtrlMode = m_sMotorParamCfg.m_sStartCfg.byControlMode;
            // The three base fields are zeroed before CacluCurrenAndSpeedBase runs, and the limits
            // below are read from them afterward.
            m_fMotorVoltageBase = 0;
            m_fMotorCurrentBase = 0;
            m_fMotorSpeedBase = 0;

            CacluCurrenAndSpeedBase();

            int iRet = 0;
            // The minimum may be at most half of each base. For example, a current base of 4.0
            // allows up to 2.0, and a speed base of 5000 allows up to 2500.
            float fMax = m_fMotorCurrentBase / 2;
            // The uint cast drops the fraction, so a speed base of 5001 allows up to 2500.
            uint dwMax = (uint)(m_fMotorSpeedBase  / 2);
            string strCurrent = textBox_MinSpeed.Text;
            float fCurrent;
            ushort wCurrent;
            // In mode 0 no text is parsed and the method returns 0, so the callers still redraw.
            if (byCtrlMode == 0)
            {

            }
            else if (byCtrlMode == 1)
            {
                fCurrent = 0;
                try
                {
                    // float.Parse follows the current culture's decimal separator. Empty or
                    // non-numeric text throws and goes to the catch branch below.
                    fCurrent = float.Parse(strCurrent);
                    // The range is 0..fMax inclusive, and the same message is shown for
                    // out-of-range and unparsable input.
                    if (fCurrent < 0 || fCurrent > fMax)
                    {
                        System.Windows.MessageBox.Show("invalid value, please input float data between 0.0 and " + fMax);
                        iRet = 1;
                    }
                }
                catch (Exception)
                {
                    System.Windows.MessageBox.Show("invalid value, please input float data between 0.0 and " + fMax);
                    iRet = 1;
                }

                // On failure the box is restored from the configured value when m_byIsLoadDefault
                // is 1, and from the Cfg_RunMinCurrent resource otherwise.
                if (iRet == 1)
                {
                    if (1 == m_byIsLoadDefault)
                    {
                        textBox_MinSpeed.Text = m_sMotorParamCfg.m_sTargetSpdCurve.fMinCurrent.ToString();
                    }
                    else
                    {
                        textBox_MinSpeed.Text = FindResource("Cfg_RunMinCurrent").ToString();
                    }
                }
                else
                {
                    // The configuration changes only after the value passes both parsing and the
                    // range check.
                    this.m_sMotorParamCfg.m_sTargetSpdCurve.fMinCurrent = fCurrent;

                }
            }
            else if (byCtrlMode == 2)
            {
                wCurrent = 0;
                try
                {
                    // UInt16.Parse throws on negative numbers, fractions and values above 65535,
                    // so these cases fall into the catch branch with the same message.
                    wCurrent = UInt16.Parse(strCurrent);
                    // No lower bound is tested because a ushort cannot be negative.
                    if (wCurrent > dwMax)
                    {
                        System.Windows.MessageBox.Show("invalid value, please input decimal integer between 0 and " + dwMax);
                        iRet = 1;
                    }
                }
                catch (Exception)
                {
                    System.Windows.MessageBox.Show("invalid value, please input decimal integer between 0 and " + dwMax);
                    iRet = 1;
                }

                if (iRet == 1)
                {
                    if (1 == m_byIsLoadDefault)
                    {
                        textBox_MinSpeed.Text = m_sMotorParamCfg.m_sTargetSpdCurve.wMinSpeed.ToString();
                    }
                    else
                    {
                        textBox_MinSpeed.Text = FindResource("Cfg_RunMinSpeed").ToString();
                    }
                }
                else
                {
                    this.m_sMotorParamCfg.m_sTargetSpdCurve.wMinSpeed = wCurrent;

                }
            }
            // Returns 1 if either mode branch rejected the input, and 0 otherwise.
            return iRet;

        }

        private int CheckSpeedMinValidation()
        {
            int iRet = 0;

            return iRet;
        }

        private void textBox_MaxSpeed_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            int iRet = 0;
            if (e.Key != System.Windows.Input.Key.Return)
                return;


            iRet = 0;
            iRet = CheckSpeedMaxValidationNew();
            if (0 == iRet)
            {
                HandleCtrlModeCurveShow();
            }
        }

        private void textBox_MaxSpeed_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            int iRet = 0;
            iRet = CheckSpeedMaxValidationNew();
            if (0 == iRet)
            {
                HandleCtrlModeCurveShow();
            }
        }

        /// <summary>
        /// Works the same way as the minimum check, except that the limits are the full current and
        /// speed bases. The restored current text is formatted with three decimals.
        /// </summary>
        private int CheckSpeedMaxValidationNew()
        {

            byte byCtrlMode = m_sMotorParamCfg.m_sStartCfg.byControlMode;

            m_fMotorVoltageBase = 0;
            m_fMotorCurrentBase = 0;
            m_fMotorSpeedBase = 0;

            CacluCurrenAndSpeedBase();

            int iRet = 0;
            // For example, a current base of 4.0 allows a maximum current of up to 4.0, which is
            // twice the limit used for the minimum.
            float fMax = m_fMotorCurrentBase;
            uint dwMax = (uint)(m_fMotorSpeedBase);
            string strCurrent = textBox_MaxSpeed.Text;
            float fCurrent;
            ushort wCurrent;
            if (byCtrlMode == 0)
            {
            }
            else if (byCtrlMode == 1)
            {
                fCurrent = 0;
                try
                {
                    fCurrent = float.Parse(strCurrent);
                    if (fCurrent < 0 || fCurrent > fMax)
                    {
                        System.Windows.MessageBox.Show("invalid value, please input float data between 0.0 and " + fMax);
                        iRet = 1;
                    }
                }
                catch (Exception)
                {
                    System.Windows.MessageBox.Show("invalid value, please input float data between 0.0 and " + fMax);
                    iRet = 1;
                }

                if (iRet == 1)
                {
                    if (1 == m_byIsLoadDefault)
                    {
                        // Uses the "0.000" format so the restored maximum matches the
                        // three-decimal current shown on the curve labels.
                        textBox_MaxSpeed.Text = m_sMotorParamCfg.m_sTargetSpdCurve.fMaxCurrent.ToString("0.000");
                    }
                    else
                    {
                        textBox_MaxSpeed.Text = FindResource("Cfg_RunMaxCurrent").ToString();
                    }
                }
                else
                {
                    this.m_sMotorParamCfg.m_sTargetSpdCurve.fMaxCurrent = fCurrent;

                }
            }
            else if (byCtrlMode == 2)
            {
                wCurrent = 0;
                try
                {
                    // Same parsing rules as the minimum: text that is not a 0..65535 integer
                    // throws, and values above dwMax are rejected.
                    wCurrent = UInt16.Parse(strCurrent);
                    if (wCurrent > dwMax)
                    {
                        System.Windows.MessageBox.Show("invalid value, please input decimal integer between 0 and " + dwMax);
                        iRet = 1;
                    }
                }
                catch (Exception)
                {
                    System.Windows.MessageBox.Show("invalid value, please input decimal integer between 0 and " + dwMax);
                    iRet = 1;
                }

                if (iRet == 1)
                {
                    if (1 == m_byIsLoadDefault)
                    {
                        textBox_MaxSpeed.Text = m_sMotorParamCfg.m_sTargetSpdCurve.wMaxSpeed.ToString();
                    }
                    else
                    {
                        textBox_MaxSpeed.Text = FindResource("Cfg_RunMaxSpeed").ToString();
                    }
                }
                else
                {
                    this.m_sMotorParamCfg.m_sTargetSpdCurve.wMaxSpeed = wCurrent;

                }
            }

            return iRet;

        }
        private int CheckSpeedMaxValidation()
        {
            int iRet = 0;

            return iRet;
        }

        /// <summary>
        /// Checking CurveSpdDis stores 0 in byCurveEnSpd, and checking CurveSpdEn stores 1.
        /// </summary>
        private void radioBtn_CurveSpdDis_Click(object sender, RoutedEventArgs e)
        {
            bool? bIsChecked = radioBtn_CurveSpdDis.IsChecked;

            if (bIsChecked != null && (bool)bIsChecked)
            {
                m_sMotorParamCfg.m_sOhterCfg.byCurveEnSpd = 0;
            }
            else
            {
                m_sMotorParamCfg.m_sOhterCfg.byCurveEnSpd = 1;
            }
            HandleCtrlModeCurveShow();

        }

        private void radioBtn_CurveSpdEn_Click(object sender, RoutedEventArgs e)
        {
            bool? bIsChecked = radioBtn_CurveSpdEn.IsChecked;

            if (bIsChecked != null && (bool)bIsChecked)
            {
                m_sMotorParamCfg.m_sOhterCfg.byCurveEnSpd = 1;
            }
            else
            {
                m_sMotorParamCfg.m_sOhterCfg.byCurveEnSpd = 0;
            }
            HandleCtrlModeCurveShow();

        }

        /// <summary>
        /// Checking PwmRevDis stores 0 in byPwmRevEn, and checking PwmRevEn stores 1.
        /// </summary>
        private void radioBtn_PwmRevDis_Click(object sender, RoutedEventArgs e)
        {
            bool? bIsChecked = radioBtn_PwmRevDis.IsChecked;

            if (bIsChecked != null && (bool)bIsChecked)
            {
                m_sMotorParamCfg.m_sOhterCfg.byPwmRevEn = 0;
            }
            else
            {
                m_sMotorParamCfg.m_sOhterCfg.byPwmRevEn = 1;
            }
            HandleCtrlModeCurveShow();

        }
        private void radioBtn_PwmRevEn_Click(object sender, RoutedEventArgs e)
        {
            bool? bIsChecked = radioBtn_PwmRevEn.IsChecked;

            if (bIsChecked != null && (bool)bIsChecked)
            {
                m_sMotorParamCfg.m_sOhterCfg.byPwmRevEn = 1;
            }
            else
            {
                m_sMotorParamCfg.m_sOhterCfg.byPwmRevEn = 0;
            }
            HandleCtrlModeCurveShow();

        }


        /*******************************************************************************
         * @fn ReadRegister
         * @brief 读寄存器表，I2C通行
         * @param NONE
         * @return nRet
         ******************************************************************************/
        public int ReadRegister()
        {
            int nRet = 0;
            // Pauses the read thread for the whole read. Each return below calls RestoreReadThread
            // first, so the thread resumes on error paths as well.
            SurspendReadThread();


            // Rebuilds the status bar in a fixed order: 0 "Device:", 1 state, 2 "Elaps Time:", 3
            // elapsed time, 4 ellipse, 5 message, 6 progress bar. Later code fetches items 3 and 6
            // by index, so this order must be kept.
            statusBar1.Items.Clear();

            TextBlock tTextblk = new TextBlock();
            tTextblk.Text = "Device:";
            tTextblk.Width = 50;
            tTextblk.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            statusBar1.Items.Add(tTextblk);

            TextBlock ttext0 = new TextBlock();
            ttext0.Text = "reading reg...";
            ttext0.Width = 80;
            ttext0.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            ttext0.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            statusBar1.Items.Add(ttext0);

            TextBlock ttext1 = new TextBlock();
            ttext1.Text = "Elaps Time:";
            ttext1.Width = 80;
            statusBar1.Items.Add(ttext1);

            TextBlock ttext2 = new TextBlock();
            ttext2.Text = "00:00:00";
            ttext2.Width = 80;
            statusBar1.Items.Add(ttext2);

            Ellipse ellipse = new Ellipse();
            ellipse.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            ellipse.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            ellipse.Width = 12;
            ellipse.Height = 12;
            ellipse.Fill = flagEllipse.Fill;
            statusBar1.Items.Add(ellipse);

            TextBlock ttext3 = new TextBlock();
            ttext3.Text = lblMessage.Content.ToString();
            ttext3.Width = 80;
            statusBar1.Items.Add(ttext3);

            ProgressBar pPB = new ProgressBar();
            pPB.Width = 480;
            pPB.Height = 20;
            Duration duration = new Duration(TimeSpan.FromSeconds(1));
            // Animates the bar's Value from its current value to 20 over one second. The animation
            // does not wait for the read.
            DoubleAnimation doubleanimation = new DoubleAnimation(20, duration);


            pPB.BeginAnimation(ProgressBar.ValueProperty, doubleanimation);

            ToolTip ptooltip = new ToolTip();
            ptooltip.Content = "reading efs: 20%";
            pPB.ToolTip = ptooltip;
            statusBar1.Items.Add(pPB);

            // The start time is taken after the status bar is built, so the elapsed time measures
            // only the register reads.
            dtBeginTime = System.DateTime.Now;

            int i = 0;
            // The first read covers 35 consecutive registers, 0x85 through 0xA7, and each value
            // slot is cleared beforehand.
            sPreReg.byRegisterNum = 35;


            #region read fw registers
            for (i = 0; i < sPreReg.byRegisterNum; i++)
            {
                sPreReg.adwRegAdd[i] = (UInt32)(0x0085 + i);
                sPreReg.adwRegVal[i] = 0;
            }

            byte bInterface = (byte)IndexForReadSzOrBr.INTERFACE_IIC;
            byte bChannel = (byte)IndexForReadSzOrBr.CHANNEL3;

            // Selects the I2C interface on channel 3. If this fails, the method returns the
            // option-type error code without reading.
            bool SetOptType = DllDebuggerAPI.DLL_GPLB32SetOptType(bInterface, bChannel);
            if (!SetOptType)
            {
                nRet = (int)IndexForDebuggError.ERROR_DEVICE_OPTTYPE_FAILED;                   //设置设备为IIC通行失败
                RestoreReadThread();
                return nRet;
            }
            #region for (int n = 0; n < 3; n++)

            // Reads up to three times. A pass that ends with m_byCommunicationStatus other than 1
            // breaks out and keeps the values. If the status is 1 on the second pass,
            // ScanI2CAddrDevID runs, and a status still 1 after it returns 0 before any value is
            // copied. A third pass with status 1 ends the loop and continues with the copy.
            for (int n = 0; n < 3; n++)   // read 3 time  
            {
                // A non-zero return from the pass-through read is returned directly, with no
                // message.
                nRet = DllDebuggerAPI.DLL_GPLB32CmdPassThrough((int)EmCmdPassThroughType.EM_PASSTHROUGH_READ, ref sPreReg);
                if (0 != nRet)
                {
                    RestoreReadThread();
                    return nRet;
                }
                // ORs in the USB communication status. Any non-zero result shows a message and
                // returns.
                nRet |= GetCommStatus();
                if (0 != nRet)
                {
                    RestoreReadThread();
                    System.Windows.MessageBox.Show("usb communication fail.");
                    return nRet;
                }

                if (1 == m_byCommunicationStatus)
                {
                    if (1 == n)
                    {
                        {
                            // Scans for the slave address and device ID. A non-zero result is
                            // reported as a USB communication failure.
                            nRet = ScanI2CAddrDevID();          // get slave addr    &&  query devID

                            if (0 != nRet)
                            {
                                RestoreReadThread();
                                System.Windows.MessageBox.Show("usb communication fail.");
                                return nRet;
                            }
                            if (1 == m_byCommunicationStatus)
                            {
                                RestoreReadThread();
                                return nRet;
                            }
                        }
                    }
                }
                else
                {
                    // A status other than 1 leaves the loop early, and the copy below uses the
                    // values from this pass.
                    break;
                }

            }

            #endregion

            UInt32 DWRegAddr = 0;
            sPreReg.byRegisterNum = 35;

            // Each of the 35 read values keeps only its low byte in m_byREfuseArr at the same
            // index.
            for (i = 0; i < sPreReg.byRegisterNum; i++)
            {
                if (i <= 15)
                {
                    DWRegAddr = sPreReg.adwRegAdd[i];
                    m_byREfuseArr[i] = (byte)sPreReg.adwRegVal[i];
                }
                else
                    if (i <= 34)
                    {
                        DWRegAddr = sPreReg.adwRegAdd[i];
                        m_byREfuseArr[i] = (byte)sPreReg.adwRegVal[i];
                    }
                    else
                    {
                        DWRegAddr = sPreReg.adwRegAdd[i];
                        m_byREfuseArr[i] = (byte)sPreReg.adwRegVal[i];
                    }
            }
            #endregion

            // Item 6 is the progress bar added above. Its value is raised to 40 once the first
            // register group is read.
            ProgressBar pPB1 = (ProgressBar)statusBar1.Items.GetItemAt(6);
            Duration duration1 = new Duration(TimeSpan.FromSeconds(1));
            DoubleAnimation doubleanimation1 = new DoubleAnimation(40, duration1);
            pPB1.BeginAnimation(ProgressBar.ValueProperty, doubleanimation1);
            ToolTip ptooltip1 = new ToolTip();
            ptooltip1.Content = "reading:40%";
            pPB1.ToolTip = ptooltip1;

            statusBar1.Items.Refresh();

            #region read dbgcfg registers
            // The second group holds four registers, read in the order 0x04, 0x06, 0x02, 0x03.
            sPreCcfgReg.byRegisterNum = 4;     // 0x4 0x6  0x2  0x3
            // Raises sPreReg's count to 39 so that it also covers the four entries appended at
            // indices 35..38 below.
            sPreReg.byRegisterNum += sPreCcfgReg.byRegisterNum;
            for (i = 0; i < sPreCcfgReg.byRegisterNum; i++)
            {
                if (0 == i)
                    sPreCcfgReg.adwRegAdd[i] = 0x0004;

                else if (1 == i)
                    sPreCcfgReg.adwRegAdd[i] = 0x0006;

                else if (2 == i)
                    sPreCcfgReg.adwRegAdd[i] = 0x0002;

                else
                    sPreCcfgReg.adwRegAdd[i] = 0x0003;

                sPreCcfgReg.adwRegVal[i] = 0;
            }

            bInterface = (byte)IndexForReadSzOrBr.INTERFACE_IIC;
            bChannel = (byte)IndexForReadSzOrBr.CHANNEL3;

            SetOptType = DllDebuggerAPI.DLL_GPLB32SetOptType(bInterface, bChannel);
            if (!SetOptType)
            {
                nRet = (int)IndexForDebuggError.ERROR_DEVICE_OPTTYPE_FAILED;                   //设置设备为IIC通行失败
                RestoreReadThread();
                return nRet;
            }

            // The second read uses only sPreCcfgReg, and a non-zero return exits before the copy.
            nRet = DllDebuggerAPI.DLL_GPLB32CmdPassThrough((int)EmCmdPassThroughType.EM_PASSTHROUGH_READ, ref sPreCcfgReg);

            if (0 != nRet)
            {
                RestoreReadThread();
                return nRet;
            }

            DWRegAddr = 0;

            for (i = 0; i < sPreCcfgReg.byRegisterNum; i++)
            {
                DWRegAddr = sPreCcfgReg.adwRegAdd[i];
                // Appends the four values at indices 35..38 of both m_byREfuseArr and sPreReg. In
                // sPreReg each value is reduced to its low byte and the address is copied too.
                m_byREfuseArr[35 + i] = (byte)sPreCcfgReg.adwRegVal[i];

                sPreReg.adwRegAdd[(35 + i)] = DWRegAddr;
                sPreReg.adwRegVal[(35 + i)] = (byte)sPreCcfgReg.adwRegVal[i];
            }
            #endregion
            // The 10 ms pause falls inside the measured time, since the end time is taken after
            // it.
            Thread.Sleep(10);

            dtEndTime = System.DateTime.Now;
            TimeSpan tsElapsedTime = dtEndTime.Subtract(dtBeginTime);
            // The elapsed time as hh:mm:ss.ff, as in "00:00:01.23".
            string strTimeMsg = tsElapsedTime.ToString(@"hh\:mm\:ss\.ff");
            // Item 3 is the time text block, which now shows the elapsed read time.
            TextBlock tTextblk1 = (TextBlock)statusBar1.Items.GetItemAt(3);
            tTextblk1.Text = strTimeMsg;
            statusBar1.Items.Refresh();

            // Completes the progress bar at 100% and updates its tooltip.
            ProgressBar pPB2 = (ProgressBar)statusBar1.Items.GetItemAt(6);
            Duration duration2 = new Duration(TimeSpan.FromSeconds(1));
            DoubleAnimation doubleanimation2 = new DoubleAnimation(100, duration2);
            pPB2.BeginAnimation(ProgressBar.ValueProperty, doubleanimation2);
            ToolTip ptooltip2 = new ToolTip();
            ptooltip2.Content = "100%, read register completely";
            pPB2.ToolTip = ptooltip2;
            statusBar1.Items.Refresh();

            // Logs the values just read before the read thread is resumed.
            LogReadDataToTxt();

            RestoreReadThread();

            return nRet;
        }


        #endregion

        #region "events"
        /// <summary>
        /// Accepts a decimal integer from 0 to 32768. Text above 65535, negative numbers or
        /// non-numbers fail in UInt16.Parse and show the same message. On failure the box is
        /// restored from wEbw when m_byIsLoadDefault is 1, and from the Cfg_FocEbwTxtBox resource
        /// otherwise.
        /// </summary>
        private void textBox_EBw_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            int iRet = 0;
            String data = this.textBox_EBw.Text;
            UInt16 dt;
            try
            {
                dt = UInt16.Parse(data);
                if (dt > 32768)
                {
                    System.Windows.MessageBox.Show("invalid value, please input decimal integer between 0 and 32768.");
                    iRet = 1;
                }
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show("invalid value, please input decimal integer between 0 and 32768.");
                iRet = 1;
            }

            if (iRet != 0)
            {
                if (1 == m_byIsLoadDefault)
                {
                    this.textBox_EBw.Text = m_sMotorParamCfg.m_sFocParamCfg.wEbw.ToString();
                }
                else
                {
                    this.textBox_EBw.Text = FindResource("Cfg_FocEbwTxtBox").ToString();
                }
            }

        }

        /// <summary>
        /// byte.Parse rejects anything outside 0..255 by throwing, and the check below also rejects
        /// 201..255. On failure the text is restored from fAtoBw or from the Cfg_FocAtoBw resource.
        /// </summary>
        private void textBox_AtoBw_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            int iRet = 0;
            String data = this.textBox_AtoBw.Text;
            byte dt;
            try
            {
                dt = byte.Parse(data);
                if (dt > 200)
                {

                    System.Windows.MessageBox.Show("invalid value, please input decimal integer between 0 and 200.");
                    iRet = 1;
                }
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show("invalid value, please input decimal integer between 0 and 200.");
                iRet = 1;
            }

            if (iRet != 0)
            {
                if (1 == m_byIsLoadDefault)
                {

                    this.textBox_AtoBw.Text = m_sMotorParamCfg.m_sFocParamCfg.fAtoBw.ToString();
                }
                else
                {
                    this.textBox_AtoBw.Text = FindResource("Cfg_FocAtoBw").ToString();
                }
            }



        }

        /// <summary>
        /// Accepts a float start current from 0.001 to 10 inclusive. The text "0.001" parses to a
        /// float just above 0.001 and passes, while "0.0005" is rejected. On failure the text is
        /// restored from fStartCurrent or from Cfg_StartCurrent.
        /// </summary>
        private void textBox_StartCurrent_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            String data = this.textBox_StartCurrent.Text;
            int iRet = 0;
            float dt;
            try
            {
                dt = float.Parse(data);
                if (dt < 0.001 || dt > 10)
                {
                    System.Windows.MessageBox.Show("invalid value, please input float data between 0.001 and 10.000.");
                    iRet = 1;
                }
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show("invalid value, please input float data between 0.001 and 10.000.");
                iRet = 1;
            }
            if (iRet != 0)
            {
                if (1 == m_byIsLoadDefault)
                {
                    this.textBox_StartCurrent.Text = m_sMotorParamCfg.m_sStartCfg.fStartCurrent.ToString();
                }
                else
                {
                    this.textBox_StartCurrent.Text = FindResource("Cfg_StartCurrent").ToString();
                }
            }


        }

        /// <summary>
        /// Accepts 0.0 to 4.0 inclusive. On failure the text is restored from fDqKp when
        /// m_byIsLoadDefault is 1, or from the Cfg_RunDQKP resource otherwise.
        /// </summary>
        private void textBox_DQKp_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            String data = this.textBox_DQKp.Text;
            int iRet = 0;
            float dt;
            try
            {
                dt = float.Parse(data);
                if (dt < 0 || dt > 4)
                {
                    System.Windows.MessageBox.Show("invalid value, please input float data between 0.0 and 4.0");
                    iRet = 1;
                }
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show("invalid value, please input float data between 0.0 and 4.0");
                iRet = 1;
            }

            if (iRet != 0)
            {
                if (1 == m_byIsLoadDefault)
                {
                    this.textBox_DQKp.Text = (m_sMotorParamCfg.m_sRunCfg.fDqKp).ToString();
                }
                else
                {
                    this.textBox_DQKp.Text = (FindResource("Cfg_RunDQKP")).ToString();
                }
            }
        }

        /// <summary>
        /// Accepts 0.0 to 0.5 inclusive, and "0.5" passes because it is exact as a float. On
        /// failure the text is restored from fDqKi or from Cfg_RunDQKI.
        /// </summary>
        private void textBox_DQKi_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            String data = this.textBox_DQKi.Text;
            int iRet = 0;
            float dt;
            try
            {
                dt = float.Parse(data);
                if (dt < 0 || dt > 0.5)
                {
                    System.Windows.MessageBox.Show("invalid value, please input float data between 0.0 and 0.500");
                    iRet = 1;
                }
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show("invalid value, please input float data between 0.0 and 0.500");
                iRet = 1;
            }

            if (iRet != 0)
            {
                if (1 == m_byIsLoadDefault)
                {
                    this.textBox_DQKi.Text = (m_sMotorParamCfg.m_sRunCfg.fDqKi).ToString();
                }
                else
                {
                    this.textBox_DQKi.Text = (FindResource("Cfg_RunDQKI")).ToString();
                }
            }
        }

        /// <summary>
        /// Accepts 0.0 to 4.0 inclusive, the same range as the DQ proportional gain. On failure the
        /// text is restored from fWKp or from Cfg_RunWKP.
        /// </summary>
        private void textBox_WKp_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            String data = this.textBox_WKp.Text;
            int iRet = 0;
            float dt;
            try
            {
                dt = float.Parse(data);
                if (dt < 0 || dt > 4)
                {
                    System.Windows.MessageBox.Show("invalid value, please input float data between 0.0 and 4.0");
                    iRet = 1;
                }
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show("invalid value, please input float data between 0.0 and 4.0");
                iRet = 1;
            }

            if (iRet != 0)
            {
                if (1 == m_byIsLoadDefault)
                {
                    this.textBox_WKp.Text = (m_sMotorParamCfg.m_sRunCfg.fWKp).ToString();
                }
                else
                {
                    this.textBox_WKp.Text = (FindResource("Cfg_RunWKP")).ToString();
                }
            }
        }

        /// <summary>
        /// Accepts 0.0 to 0.5 inclusive. Negative or unparsable text shows the same message, and
        /// the text is restored from fWKi or from Cfg_RunWKI.
        /// </summary>
        private void textBox_WKi_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            String data = this.textBox_WKi.Text;
            int iRet = 0;
            float dt;
            try
            {
                dt = float.Parse(data);
                if (dt < 0 || dt > 0.5)
                {
                    System.Windows.MessageBox.Show("invalid value, please input float data between 0.0 and 0.500");
                    iRet = 1;
                }
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show("invalid value, please input float data between 0.0 and 0.500");
                iRet = 1;
            }

            if (iRet != 0)
            {
                if (1 == m_byIsLoadDefault)
                {
                    this.textBox_WKi.Text = (m_sMotorParamCfg.m_sRunCfg.fWKi).ToString();
                }
                else
                {
                    this.textBox_WKi.Text = (FindResource("Cfg_RunWKI")).ToString();
                }
            }
        }
        #endregion
    }
}
