/*
 * Code-behind for a WPF window that drives a target chip through DllDebuggerAPI: it reads and
 * writes the slave-ID register, queries communication status, stops a running motor, shows the
 * result of a background job, and converts engineering values into register codes. Device calls
 * share one pattern: fill an S_PreReg address/value buffer, call DLL_GPLB32SetOptType, then send
 * the buffer through a CmdPassThrough call, which can change its contents because it is passed by
 * ref. The status queries set m_byCommunicationStatus, and their callers read it afterwards, so a
 * query must come before that check. m_byREfuseArr[38] and [39] keep the last slave-ID byte and
 * chip ID. SurspendReadThread and RestoreReadThread bracket device traffic so that the polling
 * reader stays out of it.
 */
namespace IxbeZo
{
    using CommonFuncCSharp;
    using System;
    using System.Threading;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using System.Linq;
    using System.Windows.Controls;

    public partial class MainWindow
    {
        #region 函数定义

        #region 后台线程函数

        /// <summary>
        /// 当后台线程执行完成后触发的函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void CompleteWork(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            dtEndTime = DateTime.Now;
            // The span runs from dtBeginTime to now. Because "hh" prints only the hours part
            // (0–23), a run of 1 day 2 h 3 min shows as 02:03:00.00.
            TimeSpan ts = dtEndTime.Subtract(dtBeginTime);
            // "hh:mm:ss.ff", 11 characters also for a whole-second span.
            string strElaTime = ts.ToString(@"hh\:mm\:ss\.ff");

            // The branch order matters. RunWorkerCompletedEventArgs.Result throws when Error is
            // set or the job was cancelled, so Result is read only in the last branch.
            if (e.Error != null) // 错误发生
            {
                lblMessage.Content = "ERROR";
                flagEllipse.Fill = Brushes.Red;

                String strMsg = String.Format("An error occurred: {0}", e.Error.Message);
                MessageBox.Show(strMsg);
            }
            else
                if (e.Cancelled) // 完成动作被取消
            {
                lblMessage.Content = "PAUSE";
                flagEllipse.Fill = Brushes.Blue;

                // The flag animation is removed before the status bar is rebuilt. Setting the
                // field to null marks it as gone, so a later completion skips a second Remove.
                if (null != myStoryboard)
                {
                    myStoryboard.Remove(flagEllipse);
                    myStoryboard = null;
                }

                //状态栏信息的处理
                statusBar1.Items.Clear();

                // The status bar is cleared and rebuilt from scratch each time with six items: a
                // "Device:" label, a state word, an elapsed-time label, the time, a 12×12 LED and
                // a message text.
                TextBlock textBlock_1_1 = new TextBlock();
                textBlock_1_1.Text = "Device:";
                textBlock_1_1.Width = 50;
                statusBar1.Items.Add(textBlock_1_1);

                TextBlock textBlock_1_2 = new TextBlock();
                textBlock_1_2.Text = "Pause...";
                textBlock_1_2.Width = 70;
                statusBar1.Items.Add(textBlock_1_2);

                TextBlock textBlock_1_3 = new TextBlock();
                textBlock_1_3.Text = "Elaps Time:";
                textBlock_1_3.Width = 80;
                statusBar1.Items.Add(textBlock_1_3);

                TextBlock textBlock_1_4 = new TextBlock();
                textBlock_1_4.Text = strElaTime;
                textBlock_1_4.Width = 80;
                statusBar1.Items.Add(textBlock_1_4);

                Ellipse StatusLed_1_5 = new Ellipse();
                StatusLed_1_5.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                StatusLed_1_5.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                StatusLed_1_5.Width = 12;
                StatusLed_1_5.Height = 12;
                // The LED takes the main flag's brush, so it shows the same colour as the outcome
                // (blue for pause).
                StatusLed_1_5.Fill = flagEllipse.Fill;
                da.AutoReverse = false;
                statusBar1.Items.Add(StatusLed_1_5);

                TextBlock textBlock_1_6 = new TextBlock();
                textBlock_1_6.Text = lblMessage.Content.ToString();
                statusBar1.Items.Add(textBlock_1_6);
            }
            else
            {
                //这里触发结束动画效果，并记录测试良品率

                if (0 == (int)e.Result) //测试成功
                {                  
                    // A boxed int of 0 counts as a pass and any other value as a fail. If Result
                    // is not a boxed int, the cast throws. m_dwOkFailFlag keeps the last outcome
                    // (0 pass, 1 fail) next to the running pass and fail counters.
                    da.AutoReverse = false;   
                    Color color = Color.FromRgb(0x00, 0xFF, 0x00);
                    var brush = new SolidColorBrush(color);
                    flagEllipse.Fill = brush;                
                    m_i32SuccCnt++;
                    m_dwOkFailFlag = 0;
                }
                else
                {
                    // A failure paints the flag red and bumps the fail counter. The pass counter
                    // stays unchanged.
                    flagEllipse.Fill = Brushes.Red;
                    m_i32FailCnt++;
                    m_dwOkFailFlag = 1;
                }

                //状态栏信息的处理
                statusBar1.Items.Clear();

                TextBlock textBlock_1_1 = new TextBlock();
                textBlock_1_1.Text = "Device:";
                textBlock_1_1.Width = 50;
                textBlock_1_1.HorizontalAlignment = HorizontalAlignment.Left;
                statusBar1.Items.Add(textBlock_1_1);

                TextBlock textBlock_1_2 = new TextBlock();
                textBlock_1_2.Text = "Stop...";
                textBlock_1_2.Width = 70;
                textBlock_1_2.HorizontalAlignment = HorizontalAlignment.Left;
                textBlock_1_2.VerticalAlignment = VerticalAlignment.Stretch;
                statusBar1.Items.Add(textBlock_1_2);

                TextBlock textBlock_1_3 = new TextBlock();
                textBlock_1_3.Text = "Elaps Time:";
                textBlock_1_3.Width = 80;
                statusBar1.Items.Add(textBlock_1_3);

                TextBlock textBlock_1_4 = new TextBlock();
                textBlock_1_4.Text = strElaTime;
                textBlock_1_4.Width = 80;
                statusBar1.Items.Add(textBlock_1_4);

                Ellipse StatusLed_1_5 = new Ellipse();
                StatusLed_1_5.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                StatusLed_1_5.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                StatusLed_1_5.Width = 12;
                StatusLed_1_5.Height = 12;
                StatusLed_1_5.Fill = flagEllipse.Fill;
                da.AutoReverse = false;
                statusBar1.Items.Add(StatusLed_1_5);

                TextBlock textBlock_1_6 = new TextBlock();
                // The last status item repeats lblMessage only on a pass. A fail shows a single
                // space instead, and the width stays at 80 so the layout does not shift.
                if(0 == (int)e.Result)
                {
                    textBlock_1_6.Text = lblMessage.Content.ToString();                   
                }
                else
                {
                    textBlock_1_6.Text = " ";
                }
                textBlock_1_6.Width = 80;
                statusBar1.Items.Add(textBlock_1_6);

                if (null != myStoryboard)
                {
                    myStoryboard.Remove(flagEllipse);
                    myStoryboard = null;
                }

                // Only the finished branch also takes the status storyboard off StatusLed. Unlike
                // myStoryboard, this one is not null-checked first.
                myStaustStoryboard.Remove(StatusLed);
                myStaustStoryboard = null;
            }
        }
        #endregion

        /// <summary>
        /// Writes the slave-ID byte, taken from textBox_SlvID, to register 0x88 and stores the same
        /// byte in m_byREfuseArr[38]. It sets no operation type itself; btn_WriteID_Click calls
        /// DLL_GPLB32SetOptType just before it.
        /// </summary>
        int WriteChipIDReg()
        {
            int iFunRet = RetDef.RET_OK;
            DllDebuggerAPI.S_PreReg sPreRegBuf;
            sPreRegBuf = new DllDebuggerAPI.S_PreReg();
            sPreRegBuf.adwRegAdd = new UInt32[RetDef.REG_MAX_ADD];
            sPreRegBuf.adwRegVal = new UInt32[RetDef.REG_MAX_ADD];
            sPreRegBuf.byRegisterNum = 1;

            String strSetSlaveId = this.textBox_SlvID.Text;
            // The text is parsed as hex, and Convert.ToByte with base 16 accepts a "0x" prefix, as
            // written by ShowChipIDInfo. Text that is not hex, or a value above 0xFF, throws here,
            // and nothing in this method catches it.
            Byte bySlaveAddr = Convert.ToByte(strSetSlaveId, 16);

            m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId = bySlaveAddr;
            Byte bySlaveId = m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId;
            Byte byUvloDis = m_sMotorParamCfg.m_eSpecialRegCfg.byUvloDis;

            // The slave ID is shifted into bits 7..1 and the UVLO disable bit goes into bit 0.
            // Example: ID 0x12 with byUvloDis 1 gives 0x24 + 1 = 0x25. The byte cast drops ID bit
            // 7, so ID 0x80 with byUvloDis 0 gives 0x00.
            sPreRegBuf.adwRegVal[0] = (Byte)((bySlaveId << 1) + (byUvloDis & 0x01));
            sPreRegBuf.adwRegAdd[0] = 0x88;

            // Index 38 holds the same packed layout that btn_ReadID_Click reads back and
            // ShowChipIDInfo splits again.
            m_byREfuseArr[38] = (Byte)sPreRegBuf.adwRegVal[0];

            // The pass-through type here is 1, while the read-back path sends register 0x88 with
            // type 0.
            iFunRet = DllDebuggerAPI.DLL_GPLB32CmdPassThrough(1, ref sPreRegBuf);
            if (RetDef.RET_OK != iFunRet) return iFunRet;

            return iFunRet;

        }

        /// <summary>
        /// Sends the I2C address typed in textBox_SetI2CAddr to register 0x36 and the constant 0x05
        /// to register 0x37, both in one two-register pass-through.
        /// </summary>
        int SetCurrentDevID()
        {
            Int32 i32FunRet = RetDef.RET_OK;
            DllDebuggerAPI.S_PreReg sPreRegBuf;
            sPreRegBuf = new DllDebuggerAPI.S_PreReg();
            sPreRegBuf.byRegisterNum = 2;
            sPreRegBuf.adwRegAdd = new UInt32[RetDef.REG_MAX_ADD];
            sPreRegBuf.adwRegVal = new UInt32[RetDef.REG_MAX_ADD];

            sPreRegBuf.adwRegAdd[0] = 0x36;// 54;
            String strInputSlaveId = this.textBox_SetI2CAddr.Text;
            Byte bySlaveAddr;
            try
            {
                bySlaveAddr = Convert.ToByte(strInputSlaveId, 16);
            }
            catch (Exception)
            {
                // Unparsable or out-of-range text returns EN_ERR_INVALIDPARA before any device
                // call is made.
                return (int)S_Errcode.EN_ERR_INVALIDPARA;
            }
            sPreRegBuf.adwRegVal[0] = bySlaveAddr;

            // Both registers travel in the same buffer, so byRegisterNum must stay 2 for 0x37 to
            // be sent.
            sPreRegBuf.adwRegAdd[1] = 0x37;//55;
            sPreRegBuf.adwRegVal[1] = 0x05;

            Byte byMode = (Byte)E_DebuggModeType.eDEBUG_MODE_OTP_TO_RAM_WITH_MOTOR;
            Byte byObj = (Byte)E_DownloadObjType.eDOWN_OBJ_SRAM;
            bool bRet = DllDebuggerAPI.DLL_GPLB32SetOptType(byMode, byObj);
            if (true != bRet)
            {
                i32FunRet = RetDef.ERR_SET_OPT_TYPE_FAIL;
                return i32FunRet;
            }

            // A failed set-operation-type call returns ERR_SET_OPT_TYPE_FAIL above, so this call
            // runs only after the mode was accepted.
            i32FunRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough((Byte)RegType.eREG_USER_TYPE, ref sPreRegBuf);
            if (RetDef.RET_OK != i32FunRet)
            {
                return i32FunRet;
            }

            return i32FunRet;
        }
        /// <summary>
        /// Queries the target with the value pair 0x04, 0x01 through pass-through type 3. The reply
        /// comes back in the same buffer: value [0] is the slave ID and value [1] is the
        /// communication status.
        /// </summary>
        int GetCommStatusCmd()
        {
            int i32FunRet = RetDef.RET_OK;
            // The status is cleared first, so every early error return leaves it at 0. Callers
            // must check the return code before trusting the status.
            m_byCommunicationStatus = 0;

            DllDebuggerAPI.S_PreReg sPreRegBuf;
            sPreRegBuf = new DllDebuggerAPI.S_PreReg();
            sPreRegBuf.byRegisterNum = 2;
            sPreRegBuf.adwRegAdd = new UInt32[RetDef.REG_MAX_ADD];
            sPreRegBuf.adwRegVal = new UInt32[RetDef.REG_MAX_ADD];

            Byte byMode = (Byte)E_DebuggModeType.eDEBUG_MODE_OTP_TO_RAM_WITH_MOTOR;
            Byte byObj = (Byte)E_DownloadObjType.eDOWN_OBJ_SRAM;
            bool bRet = DllDebuggerAPI.DLL_GPLB32SetOptType(byMode, byObj);
            if (true != bRet)
            {
                i32FunRet = RetDef.ERR_SET_OPT_TYPE_FAIL;
                return i32FunRet;
            }

            // No register addresses are set. Only the two values carry the request.
            sPreRegBuf.adwRegVal[0] = 0x04;
            sPreRegBuf.adwRegVal[1] = 0x01;
            i32FunRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(3, ref sPreRegBuf);
            if (RetDef.RET_OK != i32FunRet)
            {
                return i32FunRet;
            }
            // The two reply bytes are stored only after a successful call.
            m_bySlaveId = (Byte)(sPreRegBuf.adwRegVal[0]);
            m_byCommunicationStatus = (Byte)(sPreRegBuf.adwRegVal[1]);                        

            return i32FunRet;
        }

        /// <summary>
        /// Runs GetCommStatusCmd and, when the target answers (status 0), puts the reported slave
        /// ID into the config and shows it as "0xNN". Example: 0x12 is shown as "0x12".
        /// </summary>
        int GetCommStatus()
        {
            int i32FunRet = RetDef.RET_OK;
            m_byCommunicationStatus = 0;
            i32FunRet = GetCommStatusCmd();
            if (i32FunRet != RetDef.RET_OK)
            {
                return i32FunRet;
            }
            // When the status is non-zero, the config and the text box keep their previous values.
            if (m_byCommunicationStatus == 0)
            {
                UInt32 u32SlaveId;
                u32SlaveId = m_bySlaveId;
                m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId = (Byte)(u32SlaveId & 0xFF);
                String strTargetID;
                strTargetID = String.Format("0x{0:X2}", m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId);
                textBox_SetI2CAddr.Text = strTargetID;
            }

            return i32FunRet;
        }

        /// <summary>
        /// Like the status query, but byVal is passed straight in as the operation mode, and the
        /// values 0x04, 0x00 are sent with the user register type instead of type 3.
        /// </summary>
        int SetVoltage55V(Byte byVal)
        {
            int iFunRet = RetDef.RET_OK;
            DllDebuggerAPI.S_PreReg sPreRegBuf;
            sPreRegBuf = new DllDebuggerAPI.S_PreReg();
            sPreRegBuf.byRegisterNum = 2;
            sPreRegBuf.adwRegAdd = new UInt32[RetDef.REG_MAX_ADD];
            sPreRegBuf.adwRegVal = new UInt32[RetDef.REG_MAX_ADD];

            // The caller picks the mode. It is not checked against E_DebuggModeType.
            Byte byMode = byVal;
            Byte byObj = (Byte)E_DownloadObjType.eDOWN_OBJ_SRAM;
            bool bRet = DllDebuggerAPI.DLL_GPLB32SetOptType(byMode, byObj);
            if (true != bRet)
            {
                iFunRet = RetDef.ERR_SET_OPT_TYPE_FAIL;
                return iFunRet;
            }
            sPreRegBuf.adwRegVal[0] = 0x04;
            sPreRegBuf.adwRegVal[1] = 0x00;
            iFunRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough((Byte)RegType.eREG_USER_TYPE, ref sPreRegBuf);
            if (RetDef.RET_OK != iFunRet)
            {
                return iFunRet;
            }

            return iFunRet;
        }

        /// <summary>
        /// Sends 0x04, 0x00 through pass-through type 3 and stores reply value [1] as
        /// m_byCommunicationStatus.
        /// </summary>
        int ScanI2CAddrDevID()
        {
            int iFunRet = RetDef.RET_OK;
            DllDebuggerAPI.S_PreReg sPreRegBuf;
            sPreRegBuf = new DllDebuggerAPI.S_PreReg();
            sPreRegBuf.byRegisterNum = 2;
            sPreRegBuf.adwRegAdd = new UInt32[RetDef.REG_MAX_ADD];
            sPreRegBuf.adwRegVal = new UInt32[RetDef.REG_MAX_ADD];

            Byte byMode = (Byte)E_DebuggModeType.eDEBUG_MODE_OTP_TO_RAM_WITH_MOTOR;
            Byte byObj = (Byte)E_DownloadObjType.eDOWN_OBJ_SRAM;
            bool bRet = DllDebuggerAPI.DLL_GPLB32SetOptType(byMode, byObj);
            if (true != bRet)
            {
                iFunRet = RetDef.ERR_SET_OPT_TYPE_FAIL;
                return iFunRet;
            }
            sPreRegBuf.adwRegVal[0] = 0x04;
            sPreRegBuf.adwRegVal[1] = 0x00;
            iFunRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(3, ref sPreRegBuf);
            if (RetDef.RET_OK != iFunRet)
            {
                return iFunRet;
            }
            Byte byStatus;
            byStatus = 0;

            // A status of 1 shows a message box but still returns the pass-through's result code.
            // Callers such as btn_ReadID_Click and StopMotorFlow therefore re-check
            // m_byCommunicationStatus themselves.
            m_byCommunicationStatus = (Byte)sPreRegBuf.adwRegVal[1];
            if (m_byCommunicationStatus == 1)
            {
                System.Windows.MessageBox.Show("Communication fail, Are you sure to connect the target?");
                return iFunRet;
            }
            byStatus = (Byte)sPreRegBuf.adwRegVal[0];

            return iFunRet;
        }

        /// <summary>
        /// Sets the mode without motor, writes the slave ID through WriteChipIDReg and, on success,
        /// shows 0xFF in both ID boxes and disables the debug and start buttons.
        /// </summary>
        private void btn_WriteID_Click(object sender, RoutedEventArgs e)
        {
            int iFunRet = RetDef.RET_OK;
            DllDebuggerAPI.S_PreReg sPreRegBuf;
            sPreRegBuf = new DllDebuggerAPI.S_PreReg();
            sPreRegBuf.byRegisterNum = 1;
            sPreRegBuf.adwRegAdd = new UInt32[RetDef.REG_MAX_ADD];
            sPreRegBuf.adwRegVal = new UInt32[RetDef.REG_MAX_ADD];

            Byte byMode = (Byte)E_DebuggModeType.eDEBUG_MODE_OTP_TO_RAM_WITHOUT_MOTOR;
            Byte byObj = (Byte)E_DownloadObjType.eDOWN_OBJ_SRAM;
            bool bRet = DllDebuggerAPI.DLL_GPLB32SetOptType(byMode, byObj);
            if (true != bRet)
            {
                iFunRet = RetDef.ERR_SET_OPT_TYPE_FAIL;

            }
            else
            {
                m_byCommunicationStatus = 0;
                // The status is set to 1 only when the write returns an error code.
                iFunRet = WriteChipIDReg();
                if (RetDef.RET_OK != iFunRet)
                {
                    m_byCommunicationStatus = 1;
                }
                else
                {
                    Byte byStatus;
                    byStatus = 0;

                    if (m_byCommunicationStatus == 1)
                    {
                        System.Windows.MessageBox.Show("Communication fail, Are you sure to connect the target?");
                    }
                    else
                    {
                        // After a successful write, both boxes are set to "0xFF", not to the ID
                        // that was written.
                        byStatus = 0xFF;
                        String strTargetID;
                        strTargetID = String.Format("0x{0:X2}", byStatus);
                        textBox_SetI2CAddr.Text = strTargetID;
                        textBox_SlvID.Text = strTargetID;
                        InitAllBtnDisplay(false);
                    }
                }
            }
        }
        /// <summary>
        /// Pauses the status reader by clearing the shared _sTotalStepCnt. It acts only when the
        /// count is exactly 1, and records in m_wMotorFlag that it did so. It then waits 20 ms
        /// before returning.
        /// </summary>
        int SurspendReadThread()
        {

            if (DllDebuggerAPI._sTotalStepCnt == 1)
            {
                DllDebuggerAPI._sTotalStepCnt = 0;
                m_wMotorFlag = 1;
                Thread.Sleep(20);
            }

            return RetDef.RET_OK;

        }

        /// <summary>
        /// Turns the reader back on only if m_wMotorFlag is non-zero. Callers pair it with
        /// SurspendReadThread on each exit path.
        /// </summary>
        int RestoreReadThread()
        {
            if (m_wMotorFlag != 0)
                DllDebuggerAPI._sTotalStepCnt = 1;

            return RetDef.RET_OK;
        }

        /// <summary>
        /// Reads the chip ID (register 0x01) and then the packed slave-ID byte (register 0x88),
        /// stores them at m_byREfuseArr[39] and [38], and shows both. The reader is suspended for
        /// the whole exchange and restored before every return after that point.
        /// </summary>
        private void btn_ReadID_Click(object sender, RoutedEventArgs e)
        {
            int i;
            int iFunRet = RetDef.RET_OK;

            // This returns before the reader is suspended, so no restore is needed.
            if (!btn_ReadID.IsEnabled)
            {
                System.Windows.MessageBox.Show("please connect device...", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            SurspendReadThread();
            DllDebuggerAPI.S_PreReg sPreRegBuf;
            sPreRegBuf = new DllDebuggerAPI.S_PreReg();
            sPreRegBuf.adwRegAdd = new UInt32[RetDef.REG_MAX_ADD];
            sPreRegBuf.adwRegVal = new UInt32[RetDef.REG_MAX_ADD];

            // The scan refreshes m_byCommunicationStatus. A transport error and a silent target
            // are handled separately below.
            iFunRet = ScanI2CAddrDevID();
            if (iFunRet != RetDef.RET_OK)
            {
                RestoreReadThread();
                System.Windows.MessageBox.Show("usb communication fail.");
                return;
            }

            // ScanI2CAddrDevID has already shown its own message, so this exit only restores the
            // reader.
            if (m_byCommunicationStatus == 1)
            {
                RestoreReadThread();
                return;
            }

            sPreRegBuf.byRegisterNum = 1;
            sPreRegBuf.adwRegAdd[0] = 0X01;
            sPreRegBuf.adwRegVal[0] = 0X00;

            // The first read must return 0x02. Any other value, or a failed call, ends the handler
            // silently and leaves both array entries unchanged.
            Byte byMode = (Byte)E_DebuggModeType.eDEBUG_MODE_READ_MASK_DATA;
            Byte byObj = 19;
            bool bRet = DllDebuggerAPI.DLL_GPLB32SetOptType(byMode, byObj);
            iFunRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(0, ref sPreRegBuf);
            if ((iFunRet != RetDef.RET_OK) || ((byte)sPreRegBuf.adwRegVal[0] != 0x02))
            {
                RestoreReadThread();
                return;
            }
            m_byREfuseArr[39] = (Byte)sPreRegBuf.adwRegVal[0];

            byMode = (Byte)E_DebuggModeType.eDEBUG_MODE_READ_MASK_DATA;
            byObj = 19;
            bRet = DllDebuggerAPI.DLL_GPLB32SetOptType(byMode, byObj);
            if (true != bRet)
            {
                RestoreReadThread();
                iFunRet = RetDef.ERR_SET_OPT_TYPE_FAIL;
                return;
            }
            // The same buffer is reused. Only address [0] changes, and value [0] still holds 0x02
            // when it is sent.
            sPreRegBuf.byRegisterNum = 1;
            sPreRegBuf.adwRegAdd[0] = 0X88;
            iFunRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(0, ref sPreRegBuf);
            if (iFunRet != RetDef.RET_OK)
            {
                System.Windows.MessageBox.Show("usb communication fail.");
                RestoreReadThread();
                return;
            }
            UInt32 u32TmpVal;
            u32TmpVal = 0;
            // The loop runs over byRegisterNum as it is after the call, which is 1 when the device
            // leaves the count as sent. In that case only index 38 is written.
            for (i = 0; i < sPreRegBuf.byRegisterNum; i++)
            {
                u32TmpVal = (Byte)sPreRegBuf.adwRegAdd[i];
                u32TmpVal = u32TmpVal >> 1;
                m_byREfuseArr[38 + i] = (Byte)sPreRegBuf.adwRegVal[i];
            }
            // The buttons follow m_bFindDev again once the ID has been read.
            ShowChipIDInfo(m_byREfuseArr[38], m_byREfuseArr[39]);
            InitAllBtnDisplay(m_bFindDev);
            RestoreReadThread();
            return;
        }

        /// <summary>
        /// Enables or disables the debug and start buttons together. It always returns RET_OK.
        /// </summary>
        int InitAllBtnDisplay(bool bParamEn)
        {
            bool bFlag;
            bFlag = bParamEn;
            btnDebug.IsEnabled = bFlag;
            btnStartBw.IsEnabled = bFlag;

            return RetDef.RET_OK;
        }

        /// <summary>
        /// Splits a packed slave-ID byte back into the config fields and shows the ID in both
        /// boxes. A chip ID of 0 leaves textBox_SetChipID unchanged.
        /// </summary>
        int ShowChipIDInfo(Byte bySlaveId, Byte byChipId)
        {
            int iFunRet = RetDef.RET_OK;
            UInt32 u32RegVal = bySlaveId;

            // This is the reverse of the packing in WriteChipIDReg. Example: 0x25 gives slave ID
            // 0x12 and byUvloDis 1.
            m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId = (Byte)((u32RegVal >> 1) & 0xFF);
            m_sMotorParamCfg.m_eSpecialRegCfg.byUvloDis = (Byte)(u32RegVal & 0x01);

            String strID = String.Format("0x{0:X2}", m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId);
            textBox_SetI2CAddr.Text = strID;
            textBox_SlvID.Text = strID;
            if (byChipId != 0)
            {
                String strChipID = String.Format("0x{0:X2}", byChipId);
                textBox_SetChipID.Text = strChipID;
            }

            return iFunRet;

        }

        private void tabControl1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // In WPF, SelectionChanged also bubbles up from selectors inside the tabs, such as
            // combo or list boxes. Only an event raised by the TabControl type itself rebuilds the
            // tab state, and the rest are marked handled here.
            if (e.Source.GetType() == typeof(TabControl))
            {
                int iTabIndex = this.tabControl1.SelectedIndex;
                InitTabControl((Byte)iTabIndex);
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Each call first restores the default state: buttons visible, ID fields enabled, and
        /// btn_WriteID following btn_ReadID. Only the USER0 ID tab then hides the buttons, disables
        /// the fields and the write button, and records its index. Every other tab leaves
        /// m_byTabIndex at 0.
        /// </summary>
        int InitTabControl(Byte byTabIndex)
        {
            int iFunRet = RetDef.RET_OK;
            btnDebug.Visibility = (System.Windows.Visibility)E_DisableBtn.E_VISIBLE_TB;
            btnStartBw.Visibility = (System.Windows.Visibility)E_DisableBtn.E_VISIBLE_TB;
            textBox_SlvID.IsEnabled = true;
            textBox_UID1.IsEnabled = true;
            btn_WriteID.IsEnabled = btn_ReadID.IsEnabled;
            m_byTabIndex = 0;
            if (byTabIndex == (Byte)E_TabControlID.eTAB_OTP_USER0_ID)
            {
                btnDebug.Visibility = (System.Windows.Visibility)E_DisableBtn.E_INVISIBLE;
                btnStartBw.Visibility = (System.Windows.Visibility)E_DisableBtn.E_INVISIBLE;
                textBox_SlvID.IsEnabled = false;
                textBox_UID1.IsEnabled = false;
                btn_WriteID.IsEnabled = false;
                m_byTabIndex = (Byte)E_TabControlID.eTAB_OTP_USER0_ID;
            }

            return iFunRet;
        }

        /// <summary>
        /// Stops the motor only when m_wRunningSpeed is non-zero, by writing 0 to registers 0x02
        /// and 0x03. The reader is restored so it can refresh m_wRunningSpeed, and on every path
        /// after the pass-through succeeds the method returns with the reader suspended.
        /// </summary>
        int StopMotor()
        {
            int iFunRet = RetDef.RET_OK;
            bool bRet = false;
            DllDebuggerAPI.S_PreReg sPreRegBuf;
            Byte byMode;
            Byte byObj;

            if (0 != m_wRunningSpeed)
            {
                sPreRegBuf = new DllDebuggerAPI.S_PreReg();
                sPreRegBuf.adwRegAdd = new UInt32[RetDef.REG_MAX_ADD];
                sPreRegBuf.adwRegVal = new UInt32[RetDef.REG_MAX_ADD];

                sPreRegBuf.byRegisterNum = 2;

                sPreRegBuf.adwRegAdd[0] = 0x02;
                sPreRegBuf.adwRegVal[0] = 0;
                sPreRegBuf.adwRegAdd[1] = 0x03;
                sPreRegBuf.adwRegVal[1] = 0;

                // The mode and object are given as raw numbers 1 and 2 rather than enum values.
                byMode = 1;
                byObj = 2;
                bRet = DllDebuggerAPI.DLL_GPLB32SetOptType(byMode, byObj);
                if (true != bRet)
                {
                    iFunRet = RetDef.ERR_SET_OPT_TYPE_FAIL;
                    return iFunRet;
                }

                SurspendReadThread();

                // If the write fails, the reader is restored and the device code is returned
                // without waiting.
                iFunRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(1, ref sPreRegBuf);
                if (RetDef.RET_OK != iFunRet)
                {
                    RestoreReadThread();
                    return iFunRet;
                }

                // The reader must run again so m_wRunningSpeed is refreshed; this loop waits on
                // that field until the reader reports zero speed, for 5 s at most.
                RestoreReadThread();
                int iWaitCnt = 0;
                while (0 != m_wRunningSpeed)
                {
                    Thread.Sleep(20);

                    if (0 == m_wRunningSpeed)
                    {
                        SurspendReadThread();
                        Thread.Sleep(150);
                        break;
                    }
                    // 250 polls of 20 ms is the 5 s limit. On timeout the method returns 1, not a
                    // RetDef code.
                    if (++iWaitCnt >= 250)
                    {
                        SurspendReadThread();
                        System.Windows.MessageBox.Show("stop motor timeout.");
                        return 1;
                    }
                }

                // On the normal exit, the 150 ms and 50 ms waits add up to 200 ms after zero speed
                // is seen.
                Thread.Sleep(50);
                SurspendReadThread();
            }

            return iFunRet;
        }
        /// <summary>
        /// Makes sure the motor is stopped before an operation. It first confirms the target
        /// answers (with up to three status reads and one rescan), then reads the motor state from
        /// the status buffer. If the motor runs in automatic speed mode it stops it and cancels the
        /// background job; in any other mode it refuses. It returns 1 when the user must act or
        /// declines.
        /// </summary>
        int StopMotorFlow()
        {
            int iFunRet = RetDef.RET_OK;
            iFunRet = SetCurrentDevID();

            DllDebuggerAPI.S_ByteArrayDef sByteArrayTmp;
            sByteArrayTmp = new DllDebuggerAPI.S_ByteArrayDef();
            sByteArrayTmp.byStatusBuf = new Byte[RetDef.STATUS_BUF_MAX_SIZE];
            Byte byMode = (Byte)E_DebuggModeType.eDEBUG_MODE_OTP_TO_RAM_WITH_MOTOR;
            Byte byObj = 19;
            bool bRet = DllDebuggerAPI.DLL_GPLB32SetOptType(byMode, byObj);
            UInt32 readLen = RetDef.STATUS_BUF_MAX_SIZE;
            // The status buffer is read from the first listed device. An empty m_DevList makes
            // ElementAt throw ArgumentOutOfRangeException.
            string strDevice = m_DevList.ElementAt(0).m_strDevSN;
            int i = 0;

            // Three tries are made. The first silent reply only retries, the second also runs
            // ScanI2CAddrDevID, and a reply with status 0 ends the loop at once.
            for (i = 0; i < 3; i++)
            {
                iFunRet = DllDebuggerAPI.DLL_GPLB32DownloaderGetNandID(strDevice, readLen, ref sByteArrayTmp, 1);

                // The two result codes are OR-combined and checked once, so a failure of either
                // call ends the flow with the USB message.
                iFunRet |= GetCommStatus();
                if (iFunRet != RetDef.RET_OK)
                {
                    System.Windows.MessageBox.Show("usb communication fail.");
                    return iFunRet;
                }
                if (m_byCommunicationStatus == 1)
                {
                    // A rescan that still finds the target silent returns 1. ScanI2CAddrDevID has
                    // already shown its own message by then.
                    if (i == 1)
                    {
                        iFunRet = ScanI2CAddrDevID();
                        if (iFunRet != RetDef.RET_OK)
                        {
                            System.Windows.MessageBox.Show("usb communication fail.");
                            return iFunRet;
                        }
                        if (m_byCommunicationStatus == 1)
                        {
                            return 1;
                        }
                    }
                }
                else
                {
                    break;
                }
                //通信状态OK 停止电机或者重连后，退出循环
            }
            // The target did not answer on the third try either: the status buffer is not valid.
            if (m_byCommunicationStatus == 1)
            {
                System.Windows.MessageBox.Show("Communication fail, Are you sure to connect the target?");
                return 1;
            }
            // The motor state is one byte of the status buffer from the last successful try, taken
            // at index eRol_OP_State.
            m_byMotorStatus = sByteArrayTmp.byStatusBuf[(int)(Rol_AttrbuteDef.eRol_OP_State)];

            i = 0;
            // The states NO, 7 and 8 all count as not running, so the flow returns OK without
            // touching the motor.
            if (m_byMotorStatus == YesOrNoDef.NO || m_byMotorStatus == 7 || m_byMotorStatus == 8)
            // 电机没有运行
            {
                iFunRet = RetDef.RET_OK;
            }
            else
            // 电机正在运转
            {
                Byte bySpdCtrlMd = m_sMotorParamCfg.m_sOhterCfg.bySpdCtrlMd;
                // Only automatic speed control can be stopped from here; in other modes the user
                // is told to stop the motor and the operation does not go on.
                if (bySpdCtrlMd != (byte)E_SpdCtrlMode.AUTO_MODE)
                {
                    MessageBoxResult result = System.Windows.MessageBox.Show("Please stop motor first and try again.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return 1;
                }
                // The on/off test stops the motor without asking; every other operation asks
                // first, and Cancel ends the operation without stopping.
                if (m_eBtnOptType != E_BtnOptType.eBtn_OPT_ON_OFF_TEST)
                {
                    MessageBoxResult result = System.Windows.MessageBox.Show("Do you want to execute this operation? It will stop motor if you do", "Warning", MessageBoxButton.OKCancel, MessageBoxImage.Warning);
                    if (result == MessageBoxResult.Cancel)
                    {
                        return 1;
                    }
                }

                iFunRet = RetDef.RET_OK;
                iFunRet = StopMotor();
                if (RetDef.RET_OK != iFunRet)
                {
                    return iFunRet;
                }

                // The background job is cancelled only after StopMotor succeeded.
                CancelBackWorker();
                Thread.Sleep(20);
            }
            return iFunRet;
        }

        /// <summary>
        /// Scales a value into a fixed-point register. Cases 10 to 13 multiply by 2^n, case 15
        /// multiplies by 32767, case 16 always returns 65535, and any other count returns 0. The
        /// cast truncates toward zero. Example: 0.5 at 12 gives 2048. A negative product does not
        /// give a meaningful unsigned value.
        /// </summary>
        UInt32 GetQFamatVal(double fVal, UInt16 wFormatCnt)
        {
            UInt32 u32RegVal = 0;
            switch (wFormatCnt)
            {
                case 10:
                    u32RegVal = (UInt32)(fVal * 1024);
                    break;
                case 11:
                    u32RegVal = (UInt32)(fVal * 2048);
                    break;
                case 12:
                    u32RegVal = (UInt32)(fVal * 4096);
                    break;
                case 13:
                    u32RegVal = (UInt32)(fVal * 8192);
                    break;
                case 15:
                    u32RegVal = (UInt32)(fVal * 32767);
                    break;
                case 16:
                    u32RegVal = 65535;
                    break;
                default:
                    break;
            }

            return u32RegVal;
        }

        /// <summary>
        /// Turns a current into a 15-bit fraction of the ADC reference: current × shunt × amplifier
        /// gain ÷ reference, then × 32767. Example: a ratio of 0.25 gives 8191.75, which is
        /// truncated to 8191.
        /// </summary>
        UInt32 GetIValue(float fCurr_Value)
        {
            UInt32 u32RegVal;
            u32RegVal = 0;

            float fVolCurr = (fCurr_Value * m_fHW_RSHUNT * m_fHW_AMPGAIN / m_fHW_ADC_REF);
            u32RegVal = GetQFamatVal(fVolCurr, 15);

            return u32RegVal;
        }

        /// <summary>
        /// Maps selector 0–3 to 4.5, 5.0, 3.0 or 4.0 V. Any other index falls back to 4.5 V, the
        /// same as 0.
        /// </summary>
        float GetAdcRefVoltage(Byte byAdcIndex)
        {
            float fRetVal = 4.5f;
            switch (byAdcIndex)
            {
                case 0:
                    fRetVal = 4.5f;
                    break;
                case 1:
                    fRetVal = 5.0f;
                    break;
                case 2:
                    fRetVal = 3.0f;
                    break;
                case 3:
                    fRetVal = 4.0f;
                    break;
            }

            return fRetVal;
        }

        /// <summary>
        /// Maps index 0–3 to a gain of 4, 6, 8 or 12. Any other index gives 2, a value no listed
        /// index produces.
        /// </summary>
        float GetAmpGain(Byte byApmIndex)
        {
            float fRetVal = 2.0f;
            switch (byApmIndex)
            {
                case 0:
                    fRetVal = 4.0f;
                    break;
                case 1:
                    fRetVal = 6.0f;
                    break;
                case 2:
                    fRetVal = 8.0f;
                    break;
                case 3:
                    fRetVal = 12.0f;
                    break;
            }

            return fRetVal;
        }

        /// <summary>
        /// Maps the sixteen listed base frequencies to codes 0–15 in ascending order. Example: 320
        /// gives 4. An unlisted value gives 11, the same code as 1600.
        /// </summary>
        UInt16 GetFreqBaseIdx(UInt16 wFreqBaseIdx)
        {
            UInt16 wRetVal = 11;
            switch (wFreqBaseIdx)
            {
                case 100:
                    wRetVal = 0;
                    break;
                case 160:
                    wRetVal = 1;
                    break;
                case 200:
                    wRetVal = 2;
                    break;
                case 250:
                    wRetVal = 3;
                    break;
                case 320:
                    wRetVal = 4;
                    break;
                case 400:
                    wRetVal = 5;
                    break;
                case 500:
                    wRetVal = 6;
                    break;
                case 640:
                    wRetVal = 7;
                    break;
                case 800:
                    wRetVal = 8;
                    break;
                case 1000:
                    wRetVal = 9;
                    break;
                case 1280:
                    wRetVal = 10;
                    break;
                case 1600:
                    wRetVal = 11;
                    break;
                case 2000:
                    wRetVal = 12;
                    break;
                case 2560:
                    wRetVal = 13;
                    break;
                case 3200:
                    wRetVal = 14;
                    break;
                case 4000:
                    wRetVal = 15;
                    break;
                default:
                    break;
            }

            return wRetVal;
        }
        /// <summary>
        /// Derives the voltage, current and speed base values from the config and the
        /// base-frequency text, and stores them in the three m_f…Base fields.
        /// </summary>
        int CacluCurrenAndSpeedBase()
        {
            Byte byVRefSel = m_sMotorParamCfg.m_sExtendCfg.byVRefSel;
            float fAdcVoltage = GetAdcRefVoltage(byVRefSel);
            // Example: with selector 0 (4.5 V), the voltage base is 4.5 × 10 ÷ 1.732 ≈ 25.98.
            float fMotorVoltage = (float)(fAdcVoltage * 10f / 1.732);
            m_fMotorVoltageBase = fMotorVoltage;
            Byte byFanDaBeiShu = m_sMotorParamCfg.m_sMotorParamHwCfg.byFanDaBeiShu;
            float fAmpGain = GetAmpGain(byFanDaBeiShu);
            float fRSample = m_sMotorParamCfg.m_sMotorParamHwCfg.fCaiYangDDianZu;
            // Example: 4.5 V ÷ gain 4 ÷ a 0.1 sample resistance gives a current base of 11.25. A
            // resistance of 0 gives infinity, because this is float division.
            float fMotorCurrent = fAdcVoltage / fAmpGain / fRSample;
            m_fMotorCurrentBase = fMotorCurrent;

            // UInt16.Parse throws on text that is not a number, and on values above 65535.
            m_sMotorParamCfg.m_sFocParamCfg.wFreqBase = UInt16.Parse(txtBlock_BaseFreq.Text);
            UInt16 wFreqBase = m_sMotorParamCfg.m_sFocParamCfg.wFreqBase;
            Byte byJiDuiShu = m_sMotorParamCfg.m_sMotorParamHwCfg.byJiDuiShu;
            // The product and quotient are integer arithmetic, converted to float only at the end.
            // Example: 1000 × 60 ÷ 7 gives 8571, not 8571.43. A pole value of 0 throws
            // DivideByZeroException.
            float fMotorSpeed = 60 * wFreqBase / byJiDuiShu;
            m_fMotorSpeedBase = fMotorSpeed;

            return RetDef.RET_OK;
        }

        /// <summary>
        /// Matches the angle by exact float equality with the listed steps 0 to 16.9 (codes 0–6).
        /// Any other value, including one that differs only in its last bits, gives 7.
        /// </summary>
        Byte GetLeadAnglebyValue(float fLeadAngle)
        {
            float fLangle = fLeadAngle;
            Byte byRetVal = 0;

            if (fLangle == 0.0f) byRetVal = 0;
            else if (fLangle == 2.82f) byRetVal = 1;
            else if (fLangle == 5.64f) byRetVal = 2;
            else if (fLangle == 8.47f) byRetVal = 3;
            else if (fLangle == 11.3f) byRetVal = 4;
            else if (fLangle == 14.1f) byRetVal = 5;
            else if (fLangle == 16.9f) byRetVal = 6;
            else byRetVal = 7;

            return byRetVal;
        }

        /// <summary>
        /// Maps the listed speeds 240 down to 10 to codes 0–7. An unlisted value gives 0, the same
        /// code as 240.
        /// </summary>
        private Byte GetRevBrakeSpeed(Byte byRevBrakeSpeed)
        {
            Byte byRetVal = 0;
            switch (byRevBrakeSpeed)
            {
                case 240:
                    byRetVal = 0;
                    break;
                case 200:
                    byRetVal = 1;
                    break;
                case 160:
                    byRetVal = 2;
                    break;
                case 120:
                    byRetVal = 3;
                    break;
                case 80:
                    byRetVal = 4;
                    break;
                case 40:
                    byRetVal = 5;
                    break;
                case 20:
                    byRetVal = 6;
                    break;
                case 10:
                    byRetVal = 7;
                    break;
                default:
                    byRetVal = 0;
                    break;

            }
            return byRetVal;
        }

        /// <summary>
        /// Maps the listed times 28 down to 1 to codes 0–7. Any other value gives 0, the same code
        /// as 28.
        /// </summary>
        private Byte GetStaticSpeed(Byte byIsdStaTime)
        {
            Byte byRetVal = 0;
            switch (byIsdStaTime)
            {
                case 28:
                    byRetVal = 0;
                    break;
                case 24:
                    byRetVal = 1;
                    break;
                case 20:
                    byRetVal = 2;
                    break;
                case 16:
                    byRetVal = 3;
                    break;
                case 8:
                    byRetVal = 4;
                    break;
                case 4:
                    byRetVal = 5;
                    break;
                case 2:
                    byRetVal = 6;
                    break;
                case 1:
                    byRetVal = 7;
                    break;
                default:
                    byRetVal = 0;
                    break;
            }
            return byRetVal;
        }

        /// <summary>
        /// Divides by 0.2 and truncates the quotient. Example: 0.5 gives 2.5, so the code is 2.
        /// Quotients of 256 or more do not fit the byte and give no meaningful code.
        /// </summary>
        Byte GetFocEFreqMinVal(float fFocEFreqMin)
        {
            Byte byRetVal = 0;
            byRetVal = (Byte)(fFocEFreqMin / 0.2);
            return byRetVal;
        }

        /// <summary>
        /// Codes 0–6 stand for the halving steps 16, 8, 4, 2, 1, 0.5 and 0.25, matched by exact
        /// equality. Any other value gives 7.
        /// </summary>
        Byte GetLockEmfVal(float fLockEmf)
        {
            float fLangle = fLockEmf;
            Byte byRetVal = 0;

            if (fLangle == 16.0f) byRetVal = 0;
            else if (fLangle == 8.0f) byRetVal = 1;
            else if (fLangle == 4.0f) byRetVal = 2;
            else if (fLangle == 2.0f) byRetVal = 3;
            else if (fLangle == 1.0f) byRetVal = 4;
            else if (fLangle == 0.5f) byRetVal = 5;
            else if (fLangle == 0.25f) byRetVal = 6;
            else byRetVal = 7;

            return byRetVal;
        }
        #endregion
    }
}
