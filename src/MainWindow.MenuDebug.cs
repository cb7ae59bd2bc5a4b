/*
 * Code-behind for the main window's menus, status display and register logging. Menu and button
 * handlers route into the debug flow: ExecuteDebugOperation runs the device operation and, on
 * success and with logging ticked, writes the register list in sPreReg to a text log through
 * WriteArrayToTxt. InitParamBeforeDebug reads the UI into m_sMotorParamCfg, calculates parameters
 * and fills sPreReg with 40 address/value pairs taken from m_byEfuseArr. Fault and state bytes are
 * turned into text and LED colours. On close, the current UI configuration is saved to a fixed
 * file, and the timers and worker thread are stopped before the application shuts down.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using static DllDebuggerAPI;
using System.IO;
using CommonFuncCSharp;


namespace IxbeZo
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        #region MainWindow Properties
        /// <summary>
        /// Operation selected by the last button or menu, starting at 0 for DEBUG.
        /// InitParamBeforeDebug tests m_eBtnOptType against eBtn_OPT_STOP to decide whether the
        /// speed-control value survives the UI conversion.
        /// </summary>
        private enum E_BtnOptType { eBtn_OPT_DEBUG = 0, eBtn_OPT_CFG_UPDATE, eBtn_OPT_START, eBtn_OPT_STOP, eBtn_OPT_ON_OFF_TEST };

        #endregion

        #region Display Control Function

        /// <summary>
        /// Resets all six fault LEDs to grey. Only the fault colour (red) is set elsewhere, so this
        /// is the one place the LEDs return to their idle state.
        /// </summary>
        private void InitStautsDisplay()
        {
            ellipse_DuZhan.Fill = Brushes.LightGray;
            ellipse_LossPhase.Fill = Brushes.LightGray;
            ellipse_UnderVoltage.Fill = Brushes.LightGray;
            ellipse_OverVoltage.Fill = Brushes.LightGray;
            ellipse_OverTemp.Fill = Brushes.LightGray;
            ellipse_OverCurrent.Fill = Brushes.LightGray;
        }

        /// <summary>
        /// Decodes a fault bit mask: bits 0 to 5 each map to one fault name and one LED, and bits 6
        /// and 7 are ignored. For example, byIndex 0x05 has bits 0 and 2 set, so it appends
        /// "StallOVOL" with no separator and turns the stall and over-voltage LEDs red. The result
        /// is always true.
        /// </summary>
        private bool GetFaultStringByIndex(StringBuilder strBuildTmp, byte byIndex)
        {
            int i = 0;
            byte byTmp = 0;

            //清除LED故障灯信息
            InitStautsDisplay();

            // The LEDs were already cleared above, so a zero mask leaves all LEDs grey and appends
            // nothing.
            if (byIndex == 0)  //正常工作
            {
                return true;
            }

            for (i = 0; i < 6; i++)
            {
                // Isolates bit i. For i = 3 the mask is 0x08, so 0x0C gives 0x08 (set) and 0x04
                // gives 0 (clear).
                byTmp = (byte)(byIndex & (0x01 << i));

                if (byTmp > 0)
                {
                    switch (i)
                    {
                        case 0:
                            strBuildTmp.Append("Stall");
                            ellipse_DuZhan.Fill = Brushes.Red;
                            break;

                        case 1:
                            strBuildTmp.Append("LossPhase");
                            ellipse_LossPhase.Fill = Brushes.Red;
                            break;

                        case 2:
                            strBuildTmp.Append("OVOL");
                            ellipse_OverVoltage.Fill = Brushes.Red;
                            break;

                        case 3:
                            strBuildTmp.Append("UVOL");
                            ellipse_UnderVoltage.Fill = Brushes.Red;
                            break;

                        case 4:
                            strBuildTmp.Append("TSD");
                            ellipse_OverTemp.Fill = Brushes.Red;
                            break;

                        case 5:
                            strBuildTmp.Append("OCP");
                            ellipse_OverCurrent.Fill = Brushes.Red;
                            break;
                    }
                } //if (by>0)
            } //for (i = 0; i < 6; i++)

            return true;
        }

        //获取电机工作状态
        private bool GetMotorStatusByIndex(StringBuilder strBuildTmp, byte byIndex)
        {
            // Both copies start as the caller's current text. For an index outside 0 to 9 none of
            // the cases assigns strTmp, so the builder is cleared and the same text is appended
            // back, leaving it unchanged.
            string str = strBuildTmp.ToString();
            string strTmp = strBuildTmp.ToString();

            switch (byIndex)
            {
                case 0:
                    strTmp = "IDLE";
                    break;

                case 1:
                    strTmp = "INITIAL";
                    break;

                case 2:
                    strTmp = "RSD";
                    break;

                case 3:
                    strTmp = "START";
                    break;

                case 4:
                    strTmp = "RUN";
                    break;

                case 5:
                    strTmp = "BRAKE";
                    break;

                case 6:
                    strTmp = "ALIGN";
                    break;

                case 7:
                    strTmp = "FAULT";
                    break;

                case 8:
                    strTmp = "SLEEP";
                    break;
                case 9:
                    strTmp = "RPD";
                    break;
                default:
                    break;
            }

            // Replaces the whole builder content with the state name, so the caller reads only the
            // name. For example, index 4 leaves "RUN".
            int len = str.Length;

            if (len > 0)
                strBuildTmp.Remove(0, len);
            strBuildTmp.Append(strTmp);

            return true;
        } //private bool GetMotorStatusByIndex(StringBuilder strBuildTmp, byte byIndex)

        #endregion

        

        #region 状态显示

        //清除显示状态
        private void InitStatusReg()
        {
            // Fills every status field from the cached member values. The motor-state label is
            // always shown as state 0 ("IDLE") here, whatever m_byMotorStatus holds.
            textBox_MotorStatus.Text = m_byMotorStatus.ToString();
            textBox_FaultStatus.Text = m_byFaultStatus.ToString();
            StringBuilder str = new StringBuilder();

            str.Capacity = 30;
            //显示相应LED状态
            GetMotorStatusByIndex(str, 0);
            lblMessage.Content = str.ToString();
                

            textBox_TargetSpeed.Text = m_wRunningSpeed.ToString();

            // X4 pads to at least four hex digits. For example, a value of 26 shows as "0x001A"
            // and 0x1234 shows as "0x1234".
            string strTmp = string.Format("0x{0:X4}", m_wTheta);
            textBox_THETA.Text = strTmp;

            strTmp = string.Format("0x{0:X4}", m_wOmega);
            textBox_OMEGA.Text = strTmp;

            strTmp = string.Format("0x{0:X4}", m_wUDCVal);
            textBox_UDC.Text = strTmp;

            strTmp = string.Format("0x{0:X4}", m_wWOUTVal);
            textBox_WOUT.Text = strTmp;

            strTmp = string.Format("0x{0:X4}", m_wUQVal);
            textBox_UQ.Text = strTmp;

            strTmp = string.Format("0x{0:X4}", m_wUDVal);
            textBox_UD.Text = strTmp;

            strTmp = string.Format("0x{0:X4}", m_wIA_MaxVal);
            textBox_IA_MAX.Text = strTmp;

            strTmp = string.Format("0x{0:X4}", m_wIB_MaxVal);
            textBox_IB_MAX.Text = strTmp;

            strTmp = string.Format("0x{0:X4}", m_wIC_MaxVal);
            textBox_IC_MAX.Text = strTmp;

            strTmp = string.Format("0x{0:X4}", m_wIA_ARefVal);
            textBox_IA_AREF.Text = strTmp;

            strTmp = string.Format("0x{0:X4}", m_wIB_ARefVal);
            textBox_IB_AREF.Text = strTmp;

            strTmp = string.Format("0x{0:X4}", m_wIC_ARefVal);
            textBox_IC_AREF.Text = strTmp;

            strTmp = string.Format("0x{0:X4}", m_wEmfVal);
            textBox_EMF.Text = strTmp;

            strTmp = string.Format("0x{0:X4}", m_wPwmReal);
            textBox_PWM_REAL.Text = strTmp;

            strTmp = string.Format("0x{0:X4}", m_wIQFDBVal);
            textBox_IQFDB.Text = strTmp;

            strTmp = string.Format("0x{0:X4}", m_wTimArrVal);
            textBox_tim_arr.Text = strTmp;

            strTmp = string.Format("0x{0:X4}", m_wIPDPositionVal);
            textBox_IPDPOSITION.Text = strTmp;
        }
        #endregion

        #region 缺省读取
        /// <summary>
        /// LoadDefaultConfig
        /// 载入默认配置
        /// </summary>
        /// <returns></returns>
        private bool LoadDefaultConfig()
        {
            // Zero marks the configuration as default-loaded. textBox_SlvID_LostFocus then falls
            // back to the resource string, not to bySlaveId, when the slave ID input is rejected.
            m_byIsLoadDefault = 0x00;

            //初始化MC配置
            Init2DefaultConfig();

            //处理显示界面控件
            HandleParamDisplay();

            //初始化MC配置界面
            InitStatusReg();

            //配置界面数据填充 User Data
            ConverUIToParam();
            

            return true;
        }
        #endregion        

        #region other function

        /// <summary>
        /// Returns 1 when no configuration object exists; otherwise it passes on the result of
        /// SaveConfig. Window_Closing treats 0 as success before remembering the file path.
        /// </summary>
        public int SaveSpecifyConfig(string filename)
        {
            int nRtn = 0;
            if (commonConfigSetting == null)
            {
                return 1;
            }
            nRtn = commonConfigSetting.SaveConfig(filename);
            if (nRtn != 0)
            {
                return nRtn;
            }

            return nRtn;
        }

        

        #endregion

        #region MainWindow Event

        /// <summary>
        /// All shutdown work sits inside a try block whose exceptions are discarded, so
        /// Application.Current.Shutdown is reached even if saving or stopping the thread throws.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                int outmsg = 0;
                string str = null, str2 = null;
                // Saving and thread teardown run only after initialisation has completed;
                // otherwise the window shuts down directly.
                if (m_isInitialized == true)
                {
                    outmsg = 0;
                    str2 = Properties.Settings.Default.CurrentConfig;

                    //配置界面更新到参数结构体
                    ConverUIToParam();
                    //将结构体参数更新到UserConfigData
                    UpdateUIDataToUserCfg();

                    commonConfigSetting.m_byLogEn = 0;

                    if (checkBox_LogEn.IsChecked == true)
                    {
                        commonConfigSetting.m_byLogEn = 1;
                    }

                    str = Environment.CurrentDirectory + "\\UserConfigFile\\FTClosedConfig.pfd";
                    // The settings entry is updated only when the save returns 0, so a failed save
                    // keeps the previously remembered configuration path.
                    outmsg = SaveSpecifyConfig(str);
                    if (outmsg == 0)
                    {
                        Properties.Settings.Default.CurrentConfig = str;
                        Properties.Settings.Default.Save();
                    }

                    OnTimer.Stop();
                    OffTimer.Stop();
                    // A suspended thread is resumed with the finished flag set and a zero total
                    // count before Abort is called. Join then waits while the thread is still
                    // alive, so shutdown continues only after it has stopped.
                    if (timeThread.ThreadState == System.Threading.ThreadState.Suspended)
                    {
                        m_bFinishedTest = true;
                        m_sMotorParamCfg.m_sOnOffTestCfg.wTotalSetCnt = 0; //for debug
                        timeThread.Resume();
                    }
                    timeThread.Abort();
                    if (timeThread.IsAlive) timeThread.Join();                    
                }
            }
            catch
            { }
            Application.Current.Shutdown();  
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // All three keys (left Ctrl, F and T) must be held at once when any key-down event
            // arrives. ShowDialog blocks until the login window is dismissed.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.F) && Keyboard.IsKeyDown(Key.T))
            {

                LoginWindow dlg = new LoginWindow();
                dlg.ShowDialog();  
                    dlg.Close();                    
            }
        }
        #endregion

        #region Menu Event

        private void menuOpen_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog1 = new Microsoft.Win32.OpenFileDialog();
            openFileDialog1.InitialDirectory = Environment.CurrentDirectory + "\\UserConfigFile";
            // The first filter entry is selected by default, and RestoreDirectory returns the
            // process directory to where it was after the dialog closes.
            openFileDialog1.Filter = "pfd files(*.Pfd,*.pfd)|*.Pfd;*pfd|All files (*.*)|*.*";
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.RestoreDirectory = true;

            if (openFileDialog1.ShowDialog() == true)
            {
                // Order matters: the old UI is cleared, the file is loaded into the config, and
                // the config is then pushed to the UI. The log checkbox is set from m_byLogEn
                // afterwards, and only the value 1 ticks it.
                ClearUIContent();
                OpenSpecifyConfig(openFileDialog1.FileName);
                UpdateUserConfigToUI();
                checkBox_LogEn.IsChecked = false;
                if (commonConfigSetting.m_byLogEn == 1)
                {
                    checkBox_LogEn.IsChecked = true;
                }
            }
            else
            {
                return;
            }
        }

        private void MenuLoadDefaultCfg_Click(object sender, RoutedEventArgs e)
        {
            //清除原有显示内容
            ClearUIContent();
            //读取缺省参数
            this.LoadDefaultConfig();
            
        }

        private void MenuDebug_Click(object sender, RoutedEventArgs e)
        {
            // The enabled state of the debug button stands in for "device connected" here; the
            // menu item does nothing else while the button is disabled.
            if (btnDebug.IsEnabled == false)
            {
                MessageBox.Show("please connect device...", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                return;
            }
            m_eBtnOptType = E_BtnOptType.eBtn_OPT_DEBUG;
            ExecuteDebugOperation();
        }

        private void MenuStop_Click(object sender, RoutedEventArgs e)
        {
            // As with the debug menu, stopping is refused while the start button is disabled.
            if (btnStartBw.IsEnabled == false)
            {
                MessageBox.Show("please connect device...", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                return;
            }
            ExecuteStopOperation();
        }

        private void menuAbout_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("      FT8215 V1.0.1\r\n www.selmereltech.com");
        }

        private void MenuSave_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog saveFileDialog1 = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog1.Filter = "pfd files(*.pfd)|*.pfd";
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.RestoreDirectory = true;

            // The UI is converted before the save dialog is shown, so an unparsable field shows
            // its message and aborts the save before a file name is chosen.
            try
            {
                ConverUIToParam();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            commonConfigSetting.m_byLogEn = 0;

            if (checkBox_LogEn.IsChecked == true)
            {
                commonConfigSetting.m_byLogEn = 1;
            }     

            // UpdateUIDataToUserCfg runs only after a file is confirmed, so cancelling the dialog
            // leaves the user config untouched.
            if (saveFileDialog1.ShowDialog() == true)
            {
                UpdateUIDataToUserCfg();
                SaveSpecifyConfig(saveFileDialog1.FileName.ToString());
            }
            else
            {
                return;
            }
        }

        #endregion

        #region debug function

        // UI address change
        private void textBox_SlvID_LostFocus(object sender, RoutedEventArgs e)
        {
            int outmsg = 0;
            string str = textBox_SlvID.Text;
  
            try
            {
                // Parses the text as hex. Input such as "7F" gives 127 and is accepted, "80" gives
                // 128 and is rejected by the range check, and anything over FF or non-hex throws
                // and is caught below.
                byte address = Convert.ToByte(str, 16);
                if (address > 127)
                {
                    System.Windows.MessageBox.Show("invalid value, please input hex format integer between 0x00 and 0x7F.");
                    outmsg = 1;
                }
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show("invalid value, please input hex format integer between 0x00 and 0x7F.");
                outmsg = 1;
            }
            if (outmsg != 0)
            {
                // On rejected input the box is restored to the stored slave ID formatted as two
                // hex digits, or to the resource default when the flag is not 1.
                if (m_byIsLoadDefault == 1)
                {
                    byte byTmp = m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId;
                    string strTemp = string.Format("0x{0:X2}", byTmp);
                    textBox_SlvID.Text = strTemp;
                }
                else textBox_SlvID.Text = (string)this.FindResource("Cfg_UserCfgSlvID");
            }
        }
        //UI change
        private void textBox_UID1_LostFocus(object sender, RoutedEventArgs e)
        {

        }

        #endregion

        #region Digital link

        private void btnDebug_Click(object sender, RoutedEventArgs e)
        {
            m_eBtnOptType = E_BtnOptType.eBtn_OPT_DEBUG;
            ExecuteDebugOperation();

        }

        /// <summary>
        /// Returns ExecuteDebugOpt's code unchanged. Only a 0 result sets the debug flag and, when
        /// logging is ticked, writes the sent registers to the write log.
        /// </summary>
        private int ExecuteDebugOperation()
        {
            int nRtn = 0;
            

            nRtn = ExecuteDebugOpt();
            if (nRtn == 0)
            {
                //only to show
                m_byDebugFlag = 1;  
                if (checkBox_LogEn.IsChecked == true)
                {
                    LogWriteDataToTxt();
                }
            }
            return nRtn;
        }

        /// <summary>
        /// Copies the live sPreReg pairs into new arrays of REG_MAX_ADD slots and logs them to
        /// log\logWriteReg.txt. A register count above REG_MAX_ADD would throw on the copy, which
        /// this method does not catch. It returns true whatever the file write reports.
        /// </summary>
        private bool LogWriteDataToTxt()
        {
            bool bRtn = true;
            S_PreReg nsPreReg = new S_PreReg();
            nsPreReg.adwRegAdd = new UInt32[RetDef.REG_MAX_ADD];
            nsPreReg.adwRegVal = new UInt32[RetDef.REG_MAX_ADD];
            int count = 0;
            nsPreReg.byRegisterNum = sPreReg.byRegisterNum;
            for (count = 0; count < sPreReg.byRegisterNum; count++)
            {
                nsPreReg.adwRegAdd[count] = sPreReg.adwRegAdd[count];
                nsPreReg.adwRegVal[count] = sPreReg.adwRegVal[count];
            }

            string sPregPath = System.Environment.CurrentDirectory + "\\log\\logWriteReg.txt";

            WriteArrayToTxt(nsPreReg, sPregPath);
            return bRtn;
        }



        /// <summary>
        /// Same copy-and-log as the write log, but into log\logReadReg.txt. Each slot is zeroed and
        /// then overwritten by the copy, so the final content equals sPreReg.
        /// </summary>
        public bool LogReadDataToTxt()
        {
            bool bRtn = true;
            S_PreReg nsPreReg = new S_PreReg();
            nsPreReg.adwRegAdd = new UInt32[RetDef.REG_MAX_ADD];
            nsPreReg.adwRegVal = new UInt32[RetDef.REG_MAX_ADD];
            int count = 0;
            nsPreReg.byRegisterNum = sPreReg.byRegisterNum;
            for (count = 0; count < sPreReg.byRegisterNum; count++)
            {
                nsPreReg.adwRegAdd[count] = 0;
                nsPreReg.adwRegVal[count] = 0;
                nsPreReg.adwRegAdd[count] = sPreReg.adwRegAdd[count];
                nsPreReg.adwRegVal[count] = sPreReg.adwRegVal[count];
            }

            string sPregPath = System.Environment.CurrentDirectory + "\\log\\logReadReg.txt";

            WriteArrayToTxt(nsPreReg, sPregPath);
            return bRtn;
        }

        /// <summary>
        /// Logs the sPreRReg address/value pairs to log\logWriteEfuse.txt, with the same copy and
        /// return behaviour as LogWriteDataToTxt.
        /// </summary>
        private bool LogWriteEfuseToTxt()
        {
            bool bRtn = true;
            S_PreReg nsPreReg = new S_PreReg();
            nsPreReg.adwRegAdd = new UInt32[RetDef.REG_MAX_ADD];
            nsPreReg.adwRegVal = new UInt32[RetDef.REG_MAX_ADD];
            int count = 0;

            nsPreReg.byRegisterNum = sPreRReg.byRegisterNum;
            for (count = 0; count < sPreRReg.byRegisterNum; count++)
            {
                nsPreReg.adwRegAdd[count] = sPreRReg.adwRegAdd[count];
                nsPreReg.adwRegVal[count] = sPreRReg.adwRegVal[count];
            }

            string sPregPath = System.Environment.CurrentDirectory + "\\log\\logWriteEfuse.txt";

            WriteArrayToTxt(nsPreReg, sPregPath);
            return bRtn;
        }

        /// <summary>
        /// Addresses come from sPreRReg but values come from m_byREfuseArr, so each logged line
        /// pairs a register address with the value held at the same index of that array.
        /// </summary>
        private bool LogReadEfueToTxt()
        {
            bool bRtn = true;
            S_PreReg nsPreReg = new S_PreReg();
            nsPreReg.adwRegAdd = new UInt32[RetDef.REG_MAX_ADD];
            nsPreReg.adwRegVal = new UInt32[RetDef.REG_MAX_ADD];
            int count = 0;

            nsPreReg.byRegisterNum = sPreRReg.byRegisterNum;
            for (count = 0; count < sPreRReg.byRegisterNum; count++)
            {
                nsPreReg.adwRegAdd[count] = sPreRReg.adwRegAdd[count];
                nsPreReg.adwRegVal[count] = m_byREfuseArr[count];
            }

            string sPregPath = System.Environment.CurrentDirectory + "\\log\\logReadEfuse.txt";

            WriteArrayToTxt(nsPreReg, sPregPath);
            return bRtn;
        }

        /// <summary>
        /// Array write to TXT
        /// </summary>
        /// <param name="array"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        private bool ArrayToTxt(string[] array, string path)
        {
            string tmp;

            if (path == null || array == null)
            {
                return false;
            }

            try
            {
                tmp = "";

                //将数组写入txt
                foreach (string str in array)
                {
                    tmp += str;
                    tmp += "|";
                }

                // Removes the trailing separator. For example, {"a","b"} becomes "a|b|" and then
                // "a|b".
                tmp = tmp.Substring(0, tmp.Length - 1);

                FileStream fs = new FileStream(path, FileMode.Create);
                StreamWriter sw = new StreamWriter(fs);

                //开始写入
                sw.Write(tmp);

                //清空缓冲区
                sw.Flush();

                //关闭流
                sw.Close();
                fs.Close();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// TXT read to Array
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private string[] TxtToArray(string path)
        {
            if (path == null)
            {
                return null;
            }

            try
            {
                string tmp = "";

                StreamReader sr = new StreamReader(path);

                tmp = sr.ReadToEnd();
                sr.Close();

                string[] strArray = tmp.Split('|');

                return strArray;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Writes a header followed by one line per register, as "   Reg[0xAA] =  0xVV". Only the
        /// low byte of each address and value is printed; for example, address 0x185 with value
        /// 0x1FF prints as "Reg[0x85] =  0xFF". FileMode.Create replaces an existing file, and any
        /// exception, such as a missing log directory, returns false.
        /// </summary>
        private bool WriteArrayToTxt(S_PreReg sPregParm, string path)
        {
            UInt32 nReg = 0;
            UInt32 nVal = 0;
            string str;
            string str1;
            string strRef = "";
            int n;
            byte byTmp = 0;
            string sTmp;

            if (path == null)
            {
                return false;
            }

            try
            {
                nReg = 0;
                nVal = 0;
                str = "";
                str1 = "";
                strRef = "";
                //需要保存到具体文件的寄存器
                str += "        SelmerelTech  FT8215  Debugger    " + "\r\n";
                str += "----------------------------------------------------------------" + "\r\n";
                str += "      Type      Value";
                str += "\r\n";
                str += "----------------------------------------------------------------" + "\r\n";
                // Iterates byRegisterNum entries, so both arrays must hold at least that many
                // elements.
                for (n = 0; n < sPregParm.byRegisterNum; n++)
                {
                    nReg = sPregParm.adwRegAdd[n];
                    nVal = sPregParm.adwRegVal[n];
                    byTmp = (byte)(nReg);
                    sTmp = string.Format("   Reg[0x{0:X2}]", byTmp);
                    str1 = sTmp;
                    byTmp = (byte)(nVal);
                    sTmp = string.Format(" 0x{0:X2}" + "", byTmp);
                    strRef = sTmp;
                    str += str1;
                    str += " = ";
                    str += strRef;
                    str += "\r\n";
                }
                // Drops only the final character of the text, which is the '\n' of the last line
                // or, with no registers, of the header.
                str = str.Substring(0, str.Length - 1);

                FileStream fs = new FileStream(path, FileMode.Create);
                StreamWriter sw = new StreamWriter(fs);

                //开始写入
                sw.Write(str);

                //清空缓冲区
                sw.Flush();

                //关闭流
                sw.Close();
                fs.Close();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Behaves the same as TxtToArray: it returns the '|'-separated parts of the file, or null
        /// on a null path or any read error.
        /// </summary>
        private string[] ReadTxtToArray(string path)
        {
            if (path == null)
            {
                return null;
            }

            try
            {
                string tmp = "";

                StreamReader sr = new StreamReader(path);

                tmp = sr.ReadToEnd();
                sr.Close();

                string[] strArray = tmp.Split('|');

                return strArray;
            }
            catch (Exception)
            {
                return null;
            }
        }



        //Combine and initial data

        private int InitParamBeforeDebug()
        {
            // Captures the speed-control setting before ConverUIToParam can overwrite it, so it
            // can be restored below in on/off-test or stop mode.
            byte byTmp = m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpdCtrl;
            // A text box that does not parse fails the operation instead of crashing the handler.
            try
            {
                ConverUIToParam();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return 1;
            }

            //Linux spd paras set must after all other paras set
            if ((m_sMotorParamCfg.m_sOnOffTestCfg.byOnOffTestEn == 0x01) || (this.m_eBtnOptType == E_BtnOptType.eBtn_OPT_STOP))
            {
                 m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpdCtrl = byTmp;
            }
            bool bRst = false;
            // A false result from CaclulateParam stops the operation with code 1 before sPreReg is
            // touched, so the previous register list remains.
            bRst = CaclulateParam();
            if (bRst == false)
            {
                return 1;
            }

            int count = 0;
            //base
            sPreReg.byRegisterNum = 0x28;
            byte byRegAdd = 0x00;
            for (count = 0; count < sPreReg.byRegisterNum; count++)
            {
                // Entries 0 to 0x22 (35 of them) go to consecutive addresses 0x85 through 0xA7.
                // For example, count 3 maps to 0x88.
                if (count < 0x23)
                {

                    sPreReg.adwRegAdd[count] = (UInt32)(0x85 + count);
                    sPreReg.adwRegVal[count] = m_byEfuseArr[count];
                }
                else
                {
                    // The last five entries go to fixed addresses: count 0x23 to 0x04, 0x24 to
                    // 0x06, 0x25 to 0x02, 0x26 to 0x03 and 0x27 to 0xF2. Values still come from
                    // m_byEfuseArr at the same index.
                    if (count == 0x23) byRegAdd = 0x04; else if (count == 0x24) byRegAdd = 0x06; else if (count == 0x25) byRegAdd = 0x02; else
                        if (count == 0x26) byRegAdd = 0x03; else byRegAdd = 0xF2;
                    sPreReg.adwRegAdd[count] = byRegAdd;
                    sPreReg.adwRegVal[count] = m_byEfuseArr[count];
                }
            }


            //All in the efuse 
            return 0;

        }


        #endregion

  
    }

}
