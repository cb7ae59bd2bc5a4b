/*
 * Checks the text typed into the main window's configuration boxes each time a box loses focus.
 * Every handler parses the box's text, tests it against an upper bound, and on a parse failure or
 * an out-of-range value shows one message and rewrites the box. The replacement text comes from
 * the matching field of m_sMotorParamCfg when m_byIsLoadDefault is 1, and otherwise from a string
 * resource of the window. The first four handlers take their bound from the shared base fields:
 * they zero m_fMotorVoltageBase, m_fMotorSpeedBase and m_fMotorCurrentBase and then call
 * CacluCurrenAndSpeedBase. The other handlers use fixed bounds. Valid text is left as typed, and
 * nothing is written to the configuration here.
 */
using System;
using System.Windows;



namespace IxbeZo
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// Accepts an integer from 0 up to a quarter of the motor speed base, which is recomputed
        /// on every focus loss.
        /// </summary>
        private void textBox_LockMinSpeed_LostFocus(object sender, RoutedEventArgs e)
        {
            // The three bases are cleared before the recalculation so the bound comes only from
            // what CacluCurrenAndSpeedBase sets now, not from an earlier call. A base that call
            // leaves unset stays 0, and then only 0 is accepted.
            m_fMotorVoltageBase = 0;
            m_fMotorSpeedBase = 0;
            m_fMotorCurrentBase = 0;
            CacluCurrenAndSpeedBase();
            int err = 0;
            // The quarter is truncated by the unsigned cast. For example, a speed base of 1503
            // gives 375, so 375 passes and 376 is rejected.
            UInt32 tmp_dlockminspd = (UInt32) (m_fMotorSpeedBase / 4); ;

            string _lockminspd = textBox_LockMinSpeed.Text;
            UInt16 tmp_lockminspd;
            try
            {
                // UInt16.Parse throws for non-numeric text, for negative values and for values
                // above 65535, so the lower bound of 0 is enforced by the type. Every throw lands
                // in the catch below.
                tmp_lockminspd = UInt16.Parse(_lockminspd);
                if (tmp_lockminspd > tmp_dlockminspd)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and " + tmp_dlockminspd.ToString());
                    err = 1;
                }
            }
            catch(Exception)
            {
                // The message for unparseable input is the same as for out-of-range input, so the
                // user sees one text for both failures.
                MessageBox.Show("invalid value, please input decimal integer between 0 and " + tmp_dlockminspd.ToString());
                err = 1;
            }
            if(err != 0)
            {
                // When m_byIsLoadDefault is 1, a rejected entry is replaced by the value held in
                // the loaded parameter structure. Otherwise it is replaced by the window's
                // resource string.
                if(m_byIsLoadDefault == 1)
                {
                    textBox_LockMinSpeed.Text = m_sMotorParamCfg.m_sProtectCfg.wLockMinSpeed.ToString();
                }
                else
                {
                    // FindResource throws if the key is absent. The cast throws if the resource is
                    // not a string, so each key used here must exist as a string resource.
                    textBox_LockMinSpeed.Text = (string)this.FindResource("Cfg_PtLockMinSpeed");
                }
            }
        }

        /// <summary>
        /// Same flow as the minimum-speed check, but the bound is the whole speed base truncated to
        /// an integer. For example, a base of 1500.7 allows up to 1500.
        /// </summary>
        private void textBox_LockMaxSpeed_LostFocus(object sender, RoutedEventArgs e)
        {
            m_fMotorVoltageBase = 0;
            m_fMotorSpeedBase = 0;
            m_fMotorCurrentBase = 0;
            CacluCurrenAndSpeedBase();
            int err = 0;
            UInt32 tmp_dlockmaxspd = (UInt32)(m_fMotorSpeedBase);

            string _lockmaxspd = textBox_LockMaxSpeed.Text;
            UInt16 tmp_lockmaxspd;
            try
            {
                tmp_lockmaxspd = UInt16.Parse(_lockmaxspd);
                if (tmp_lockmaxspd > tmp_dlockmaxspd)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and " + tmp_dlockmaxspd.ToString());
                    err = 1;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and " + tmp_dlockmaxspd.ToString());
                err = 1;
            }
            if (err != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    textBox_LockMaxSpeed.Text = m_sMotorParamCfg.m_sProtectCfg.wLocMaxSpeed.ToString();
                }
                else
                {
                    textBox_LockMaxSpeed.Text = (string)this.FindResource("Cfg_PtLockMaxSpeed");
                }
            }
        }

        /// <summary>
        /// Checks the current entry as a float, from 0 to half the current base.
        /// </summary>
        private void textBox_LPNorhCur_LostFocus(object sender, RoutedEventArgs e)
        {
            // Recomputes the bases the same way as the speed handlers, because the bound below is
            // derived from the current base.
            m_fMotorVoltageBase = 0;
            m_fMotorSpeedBase = 0;
            m_fMotorCurrentBase = 0;
            CacluCurrenAndSpeedBase();
            int err = 0;
            // The bound keeps its fraction because no integer cast is applied. For example, a
            // current base of 12.5 allows values up to 6.25.
            float tmp_dlpnorhcur = m_fMotorCurrentBase / 2;

            string _lpnorhcur = textBox_LPNorhCur.Text;
            float tmp_lpnorhcur;
            try
            {
                // float.Parse reads the text with the current culture's decimal separator, so a
                // point or a comma may be required depending on the machine. It also accepts
                // negative numbers, which is why the test below checks for values below zero
                // explicitly.
                tmp_lpnorhcur = float.Parse(_lpnorhcur);
                if (tmp_lpnorhcur < 0 || tmp_lpnorhcur > tmp_dlpnorhcur)
                {
                    MessageBox.Show("invalid value, please input float data between 0.0 and " + tmp_dlpnorhcur.ToString());
                    err = 1;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input float data between 0.0 and " + tmp_dlpnorhcur.ToString());
                err = 1;
            }
            if (err != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    // The fallback writes the stored float back as text, again formatted by the
                    // current culture.
                    textBox_LPNorhCur.Text = m_sMotorParamCfg.m_sProtectCfg.fLpNorhCurrent.ToString();
                }
                else
                {
                    textBox_LPNorhCur.Text = (string)this.FindResource("Cfg_PtLPNorhCurrent");
                }
            }
        }

        /// <summary>
        /// Accepts an integer from 0 to the speed base cast to UInt16, with the fraction dropped.
        /// Unlike the lock-speed boxes, a rejected entry here is restored from the extended
        /// configuration rather than the protection configuration.
        /// </summary>
        private void textBox_LimitSpeed_LostFocus(object sender, RoutedEventArgs e)
        {
            m_fMotorVoltageBase = 0;
            m_fMotorSpeedBase = 0;
            m_fMotorCurrentBase = 0;
            CacluCurrenAndSpeedBase();

            int err = 0;
            UInt16 tmp_dmaxspd = (UInt16)m_fMotorSpeedBase;

            string _limitspeed = textBox_LimitSpeed.Text;
            UInt16 tmp_limitspeed;
            try
            {
                tmp_limitspeed = UInt16.Parse(_limitspeed);
                if (tmp_limitspeed > tmp_dmaxspd)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and " + tmp_dmaxspd.ToString());
                    err = 1;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and " + tmp_dmaxspd.ToString());
                err = 1;
            }
            if (err != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    textBox_LimitSpeed.Text = m_sMotorParamCfg.m_sExtendCfg.wLimitSpeed.ToString();
                }
                else
                {
                    textBox_LimitSpeed.Text = (string)this.FindResource("Cfg_RunLimitSpeed");
                }
            }
        }

        /// <summary>
        /// Uses a fixed bound of 31, so it does not recompute or touch the shared base fields.
        /// </summary>
        private void textBox_XON0_LostFocus(object sender, RoutedEventArgs e)
        {
            int err = 0;

            string _xon0 = textBox_XON0.Text;
            UInt16 tmp__xon0;
            try
            {
                // For example, "40" parses but is rejected by the bound, while "-1" and "abc"
                // throw and are rejected in the catch.
                tmp__xon0 = UInt16.Parse(_xon0);
                if (tmp__xon0 > 31)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 31.");
                    err = 1;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 31.");
                err = 1;
            }
            if (err != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    textBox_XON0.Text = m_sMotorParamCfg.m_sTargetSpdCurve.byXON0.ToString();
                }
                else
                {
                    textBox_XON0.Text = (string)this.FindResource("Cfg_CurveCfgXON0Def");
                }
            }
        }

        /// <summary>
        /// Fixed bound of 63. A rejected entry is restored from the target-speed-curve structure or
        /// from its own resource key.
        /// </summary>
        private void textBox_XON_LostFocus(object sender, RoutedEventArgs e)
        {
            int err = 0;

            string _xon = textBox_XON.Text;
            UInt16 tmp__xon; //6bit
            try
            {
                tmp__xon = UInt16.Parse(_xon);
                if (tmp__xon > 63)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 63.");
                    err = 1;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 63.");
                err = 1;
            }
            if (err != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    textBox_XON.Text = m_sMotorParamCfg.m_sTargetSpdCurve.byX_ON.ToString();
                }
                else
                {
                    textBox_XON.Text = (string)this.FindResource("Cfg_CurveCfgXONDef");
                }
            }
        }

        /// <summary>
        /// Fixed bound of 127. The following handlers for Y25, Y50 and Y75 repeat this exact check,
        /// each restoring its own field and resource key, so a change to the range has to be made
        /// in all four places.
        /// </summary>
        private void textBox_YON_LostFocus(object sender, RoutedEventArgs e)
        {
            int err = 0;

            string _yon = textBox_YON.Text;
            UInt16 tmp__yon; //7bit
            try
            {
                tmp__yon = UInt16.Parse(_yon);
                if (tmp__yon > 127)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 127.");
                    err = 1;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 127.");
                err = 1;
            }
            if (err != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    textBox_YON.Text = m_sMotorParamCfg.m_sTargetSpdCurve.byY_ON.ToString();
                }
                else
                {
                    textBox_YON.Text = (string)this.FindResource("Cfg_CurveCfgYONDef");
                }
            }
        }

        /// <summary>
        /// Same 0 to 127 check as the YON box, with a fallback to the byY_25 field or the
        /// Cfg_CurveCfgY25Def resource.
        /// </summary>
        private void textBox_Y25_LostFocus(object sender, RoutedEventArgs e)
        {
            int err = 0;

            string _y25 = textBox_Y25.Text;
            UInt16 tmp__y25; //7bit
            try
            {
                tmp__y25 = UInt16.Parse(_y25);
                if (tmp__y25 > 127)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 127.");
                    err = 1;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 127.");
                err = 1;
            }
            if (err != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    textBox_Y25.Text = m_sMotorParamCfg.m_sTargetSpdCurve.byY_25.ToString();
                }
                else
                {
                    textBox_Y25.Text = (string)this.FindResource("Cfg_CurveCfgY25Def");
                }
            }
        }

        /// <summary>
        /// Same 0 to 127 check, with a fallback to the byY_50 field or the Cfg_CurveCfgY50Def
        /// resource.
        /// </summary>
        private void textBox_Y50_LostFocus(object sender, RoutedEventArgs e)
        {
            int err = 0;

            string _y50 = textBox_Y50.Text;
            UInt16 tmp__y50; //7bit
            try
            {
                tmp__y50 = UInt16.Parse(_y50);
                if (tmp__y50 > 127)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 127.");
                    err = 1;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 127.");
                err = 1;
            }
            if (err != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    textBox_Y50.Text = m_sMotorParamCfg.m_sTargetSpdCurve.byY_50.ToString();
                }
                else
                {
                    textBox_Y50.Text = (string)this.FindResource("Cfg_CurveCfgY50Def");
                }
            }
        }

        /// <summary>
        /// Same 0 to 127 check, with a fallback to the byY_75 field or the Cfg_CurveCfgY75Def
        /// resource.
        /// </summary>
        private void textBox_Y75_LostFocus(object sender, RoutedEventArgs e)
        {
            int err = 0;

            string _y75 = textBox_Y75.Text;
            UInt16 tmp__y75; //7bit
            try
            {
                tmp__y75 = UInt16.Parse(_y75);
                if (tmp__y75 > 127)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 127.");
                    err = 1;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 127.");
                err = 1;
            }
            if (err != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    textBox_Y75.Text = m_sMotorParamCfg.m_sTargetSpdCurve.byY_75.ToString();
                }
                else
                {
                    textBox_Y75.Text = (string)this.FindResource("Cfg_CurveCfgY75Def");
                }
            }
        }

        /// <summary>
        /// Fixed bound of 63, with a fallback drawn from the run configuration rather than the
        /// curve configuration.
        /// </summary>
        private void textBox_WOutMax_LostFocus(object sender, RoutedEventArgs e)
        {
            int err = 0;

            string _wOutMax = textBox_WOutMax.Text;
            UInt16 tmp__wOutMax; //6bit
            try
            {
                tmp__wOutMax = UInt16.Parse(_wOutMax);
                if (tmp__wOutMax > 63)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 63.");
                    err = 1;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 63.");
                err = 1;
            }
            if (err != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    textBox_WOutMax.Text = m_sMotorParamCfg.m_sRunCfg.byWoutMax.ToString();
                }
                else
                {
                    textBox_WOutMax.Text = (string)this.FindResource("Cfg_RunWoutMaxDef");
                }
            }
        }

        /// <summary>
        /// Accepts an integer from 0 to 100. The text is parsed as a byte, so values from 256
        /// upward throw and fall into the catch, while 101 to 255 parse and are caught by the
        /// explicit bound. Both paths show the same message.
        /// </summary>
        private void textBox_SpdCtrl_LostFocus(object sender, RoutedEventArgs e)
        {
            int err = 0;

            string _spdCtrl = textBox_SpdCtrl.Text;
            byte tmp__spdCtrl; //7bit
            try
            {
                tmp__spdCtrl = byte.Parse(_spdCtrl);
                if (tmp__spdCtrl > 100)
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 100.");
                    err = 1;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 100.");
                err = 1;
            }
            if (err != 0)
            {
                if (m_byIsLoadDefault == 1)
                {
                    // A rejected entry is restored from the user status configuration when
                    // defaults are loaded, and otherwise from the window resource.
                    textBox_SpdCtrl.Text = m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpdCtrl.ToString();
                }
                else
                {
                    textBox_SpdCtrl.Text = (string)this.FindResource("Cfg_UserCfgSpdCtrlDef");
                }
            }
        }
    }
}
