/*
 * Runs the burn and verify sequences for the device's one-time-programmable area from two WPF
 * button handlers. Both handlers check that the device is connected and a code file is named,
 * suspend the read thread, call StopMotorFlow, and rebuild a seven-item status bar. Later code
 * updates that bar by position: index 3 holds the elapsed time and index 6 the progress bar. Each
 * device step first selects a command and sub-type with DLL_GPLB32SetOptType and then carries it
 * out with DLL_FT8215CmdPassThrough on an S_PreReg block. The write handler reads 110 values,
 * erases, writes those values at 512 and then writes two 374-element spans; both handlers then run
 * HandleVerifyFlow and a CRC comparison.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Threading;
using CommonFuncCSharp;

namespace IxbeZo
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// write efuse from the selected bit buffer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_WriteEfuse_Click(object sender, RoutedEventArgs e)
        {
            // The enabled state of btn_ReadID serves as the connection check. The handler returns
            // here before touching the device or the read thread.
            if (btn_ReadID.IsEnabled == false)
            {
                MessageBox.Show("please connect device...", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                return;
            }

            // Only the length of the code-file path is checked; this handler does not otherwise
            // read the text.
            string strCodeFile = textBox_CodeFile.Text;
            if (strCodeFile.Length == 0)
            {
                MessageBox.Show("code file is empty, please generate or open first.");
                return;
            }

            // The spans 128..501 and 640..1013 are later sent to the device with these same start
            // values. So the selected bit array needs at least 1014 elements, and the register
            // arrays need at least 375 slots (one header plus 374 values).
            ushort uswSrcAdr = 128;
            ushort uswDestAdr = 640;
            ushort uswLenth = 374;
            int i = 0;

            // The two spans must match element by element before any device access. The first
            // mismatch shows its offset and both values, then returns; nothing has been suspended
            // yet, so no restore is needed. A mode other than 1 or 2 skips this check and every
            // buffer copy below.
            if (m_byWriteBufSrcMode == 1)
            {
                for (i = 0; i < uswLenth; i++)
                {
                    if (m_byWEfuseBitArr[uswSrcAdr + i] != m_byWEfuseBitArr[uswDestAdr + i])
                    {
                        string strError;
                        // Example: if index 133 holds 1 and index 645 holds 0, the message reads
                        // "gloc:5gsrc:1gtgt:0". Mode 2 builds the same message with the "o"
                        // prefixes.
                        strError = "gloc:" + i + "gsrc:" + m_byWEfuseBitArr[uswSrcAdr + i] + "gtgt:" + m_byWEfuseBitArr[uswDestAdr + i];
                        MessageBox.Show(strError);
                        return;
                    }
                }
            }
            else if (m_byWriteBufSrcMode == 2)
            {
                for (i = 0; i < uswLenth; i++)
                {
                    if (m_byREfuseBitArr[uswSrcAdr + i] != m_byREfuseBitArr[uswDestAdr + i])
                    {
                        string strError;
                        strError = "oloc:" + i + "osrc:" + m_byREfuseBitArr[uswSrcAdr + i] + "otgt:" + m_byREfuseBitArr[uswDestAdr + i];
                        MessageBox.Show(strError);
                        return;
                    }
                }
            }
            int nRet = 0;
            // The read thread is suspended before talking to the device and restored on every
            // return below.
            SurspendReadThread();
            // A nonzero StopMotorFlow result aborts with no message; the only other action is
            // restoring the read thread.
            nRet = StopMotorFlow();
            if (nRet != 0)
            {
                RestoreReadThread();
                return;
            }
            // m_wDownloadFlag stays 0 until the CRC comparison sets it to 1 (pass) or 2 (fail).
            // Any earlier return leaves it at 0.
            ClearWriteEfuseStatus();
            m_wDownloadFlag = 0;
            // Items are added in a fixed order: label, state text, elapsed label, elapsed value
            // (index 3), flag ellipse, message text, progress bar (index 6). The later GetItemAt
            // casts depend on this order, so inserting or reordering items breaks them.
            statusBar1.Items.Clear();

            TextBlock tbPort = new TextBlock();
            tbPort.Text = "Device:";
            tbPort.Width = 50;
            tbPort.HorizontalAlignment = HorizontalAlignment.Left;
            statusBar1.Items.Add(tbPort);
            TextBlock tbPortVal = new TextBlock();
            tbPortVal.Text = "downloading...";
            tbPortVal.Width = 80;
            tbPortVal.HorizontalAlignment = HorizontalAlignment.Left;
            tbPortVal.VerticalAlignment = VerticalAlignment.Stretch;
            statusBar1.Items.Add(tbPortVal);
            TextBlock tbEplapsTog = new TextBlock();
            tbEplapsTog.Text = "Elaps Time:";
            tbEplapsTog.Width = 80;
            statusBar1.Items.Add(tbEplapsTog);
            TextBlock tbEplapsVal = new TextBlock();
            tbEplapsVal.Text = "00:00:00";
            tbEplapsVal.Width = 80;
            statusBar1.Items.Add(tbEplapsVal);
            Ellipse ellipseFlag = new Ellipse();
            ellipseFlag.HorizontalAlignment = HorizontalAlignment.Right;
            ellipseFlag.VerticalAlignment = VerticalAlignment.Center;
            ellipseFlag.Width = 12;
            ellipseFlag.Height = 12;
            // The ellipse and the message text copy the current fill of flagEllipse and the
            // content of lblMessage once; this handler never updates them again.
            ellipseFlag.Fill = flagEllipse.Fill;
            statusBar1.Items.Add(ellipseFlag);
            TextBlock tbFlag = new TextBlock();
            tbFlag.Text = lblMessage.Content.ToString();
            tbFlag.Width = 80;
            statusBar1.Items.Add(tbFlag);
            ProgressBar pbChange = new ProgressBar();
            pbChange.Width = 480;
            pbChange.Height = 20;
            System.Windows.Duration duratProgress = new System.Windows.Duration(TimeSpan.FromSeconds(1.0));
            // Each progress step is a one-second DoubleAnimation on ValueProperty toward a target
            // percentage, with a tooltip naming the stage.
            DoubleAnimation daProgress = new DoubleAnimation(20, duratProgress);
            pbChange.BeginAnimation(ProgressBar.ValueProperty, daProgress);
            ToolTip tooltBoot = new ToolTip();
            tooltBoot.Content = "write efs: 20%";
            pbChange.ToolTip = tooltBoot;
            statusBar1.Items.Add(pbChange);
            dtBeginTime = System.DateTime.Now;

            i = 0;
            // A local S_PreReg carries every transfer, with arrays sized RetDef.REG_MAX_ADD. The
            // 34 is stored on the field this.sPreReg, which also bounds the zeroing loop. The
            // local block's own byRegisterNum is first set at the 0xf4 read below.
            DllDebuggerAPI.S_PreReg sPreReg = new DllDebuggerAPI.S_PreReg();
            sPreReg.adwRegAdd = new UInt32[RetDef.REG_MAX_ADD];
            sPreReg.adwRegVal = new UInt32[RetDef.REG_MAX_ADD];
            this.sPreReg.byRegisterNum = 34;
            for (i = 0; i < this.sPreReg.byRegisterNum; i++)
            {
                sPreReg.adwRegAdd[i] = 0;
                sPreReg.adwRegVal[i] = 0;
            }

            // Item 6 is the progress bar added above; here it animates toward 60.
            ProgressBar pbDownload = (ProgressBar)statusBar1.Items.GetItemAt(6);
            System.Windows.Duration duratDownload = new System.Windows.Duration(TimeSpan.FromSeconds(1.0));
            DoubleAnimation daDownload = new DoubleAnimation(60, duratDownload);
            pbDownload.BeginAnimation(ProgressBar.ValueProperty, daDownload);
            ToolTip tooltDownload = new ToolTip();
            tooltDownload.Content = "writing efs:60%";
            pbDownload.ToolTip = tooltDownload;


            statusBar1.Items.Refresh();




            // In this handler the passthrough's first argument is 0 for the reading calls and 1
            // for the write and erase calls. Register results come back in adwRegVal.
            byte byOptSubType = (byte)S_opttype.EN_OPTTYPE_NORMAL; ;
            byte byCmdType = (byte)S_OTPCommand.EN_OTPCMD_WRDATA;

            // The result of this SetOptType is not checked; only the RDDATA selection below is.
            // The byRReg read here is replaced by later reads before any bit test uses it.
            bool status = DllDebuggerAPI.DLL_GPLB32SetOptType(byCmdType, byOptSubType);
            sPreReg.byRegisterNum = 1;
            sPreReg.adwRegAdd[0] = 0xf4;
            sPreReg.adwRegVal[0] = 0;


            // nRet from this 0xf4 read is overwritten without being tested.
            nRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(0, ref sPreReg);
            byte byRReg = (byte)sPreReg.adwRegVal[0];

            byCmdType = (byte)S_OTPCommand.EN_OTPCMD_RDDATA;
            byOptSubType = (byte)S_opttype.EN_OPTTYPE_READSIG;

            status = DllDebuggerAPI.DLL_GPLB32SetOptType(byCmdType, byOptSubType);
            if (status == false)
            {
                nRet = (int)S_Errcode.EN_ERR_INVALIDPARA;
                RestoreReadThread();
                MessageBox.Show("set opt type Fail...");
                return;
            }

            // For block transfers, slot 0 carries the start (adwRegAdd[0]) and the count
            // (adwRegVal[0]), and the values occupy slots 1..count. Here 110 values are read
            // starting from 0.
            ushort wBufLen = 110;
            ushort wTgtAdr = 512;

            sPreReg.adwRegAdd[0] = 0;
            sPreReg.adwRegVal[0] = wBufLen;
            nRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(0, ref sPreReg);
            if (nRet != 0)
            {
                RestoreReadThread();
                MessageBox.Show("read bflash Fail...");
                return;
            }

            // Each read value i is stored twice, at index i and at 512 + i. So indices 0..109 and
            // 512..621 hold the same data, and neither range overlaps the compared spans 128..501
            // and 640..1013.
            if (m_byWriteBufSrcMode == 1)
            {
                for (i = 0; i < wBufLen; i++)
                {
                    m_byWEfuseBitArr[i] = (byte)sPreReg.adwRegVal[i + 1];
                    m_byWEfuseBitArr[i + wTgtAdr] = (byte)sPreReg.adwRegVal[i + 1];
                }
            }
            else if (m_byWriteBufSrcMode == 2)
            {
                for (i = 0; i < wBufLen; i++)
                {
                    m_byREfuseBitArr[i] = (byte)sPreReg.adwRegVal[i + 1];
                    m_byREfuseBitArr[i + wTgtAdr] = (byte)sPreReg.adwRegVal[i + 1];
                }
            }


            byCmdType = (byte)S_OTPCommand.EN_OTPCMD_WRDATA;
            byOptSubType = (byte)S_opttype.EN_OPTTYPE_NORMAL;

            status = DllDebuggerAPI.DLL_GPLB32SetOptType(byCmdType, byOptSubType);
            sPreReg.byRegisterNum = 1;
            sPreReg.adwRegAdd[0] = 0xf4;
            sPreReg.adwRegVal[0] = 0;


            nRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(0, ref sPreReg);
            byRReg = (byte)sPreReg.adwRegVal[0];


            // If bit 0x20 of register 0xf4 is set, the value just read is written back to 0xf4
            // unchanged through the write form of the passthrough. Otherwise the register is left
            // alone. The result of this write is not checked.
            if ((byRReg & 0x20) == 0x20)
            {
                byCmdType = (byte)S_OTPCommand.EN_OTPCMD_WRDATA;
                byOptSubType = (byte)S_opttype.EN_OPTTYPE_NORMAL;

                status = DllDebuggerAPI.DLL_GPLB32SetOptType(byCmdType, byOptSubType);
                sPreReg.byRegisterNum = 1;
                sPreReg.adwRegAdd[0] = 0xf4;
                sPreReg.adwRegVal[0] = byRReg;

                nRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(1, ref sPreReg);
            }


            // The erase reuses start 0 and count 110 in slot 0. Its failure is reported and ends
            // the handler before any data is written.
            byCmdType = (byte)S_OTPCommand.EN_OTPCMD_CHIPERASE;
            byOptSubType = (byte)S_opttype.EN_OPTTYPE_READSIG;

            status = DllDebuggerAPI.DLL_GPLB32SetOptType(byCmdType, byOptSubType);
            sPreReg.adwRegAdd[0] = 0;
            sPreReg.adwRegVal[0] = wBufLen;
            nRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(1, ref sPreReg);
            if (nRet != 0)
            {
                RestoreReadThread();
                MessageBox.Show("chip erase flash Fail...");
                return;
            }

            byCmdType = (byte)S_OTPCommand.EN_OTPCMD_WRDATA;
            byOptSubType = (byte)S_opttype.EN_OPTTYPE_NORMAL;

            status = DllDebuggerAPI.DLL_GPLB32SetOptType(byCmdType, byOptSubType);
            sPreReg.byRegisterNum = 1;
            sPreReg.adwRegAdd[0] = 0xf4;
            sPreReg.adwRegVal[0] = 0;


            nRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(0, ref sPreReg);
            byRReg = (byte)sPreReg.adwRegVal[0];


            // The same 0xf4 test and write-back as before the erase, repeated after it.
            if ((byRReg & 0x20) == 0x20)
            {
                byCmdType = (byte)S_OTPCommand.EN_OTPCMD_WRDATA;
                byOptSubType = (byte)S_opttype.EN_OPTTYPE_NORMAL;

                status = DllDebuggerAPI.DLL_GPLB32SetOptType(byCmdType, byOptSubType);
                sPreReg.byRegisterNum = 1;
                sPreReg.adwRegAdd[0] = 0xf4;
                sPreReg.adwRegVal[0] = byRReg;

                nRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(1, ref sPreReg);
            }


            byCmdType = (byte)S_OTPCommand.EN_OTPCMD_WRINSTR;
            byOptSubType = (byte)S_opttype.EN_OPTTYPE_READSIG;

            status = DllDebuggerAPI.DLL_GPLB32SetOptType(byCmdType, byOptSubType);

            // Slot 0 now names start 512 and count 110. Slots 1..110 take buffer indices 0..109,
            // which are the values read from the device before the erase.
            sPreReg.adwRegAdd[0] = wTgtAdr;
            sPreReg.adwRegVal[0] = wBufLen;
            if (m_byWriteBufSrcMode == 1)
            {
                for (i = 0; i < wBufLen; i++)
                {
                    sPreReg.adwRegVal[i + 1] = m_byWEfuseBitArr[i];
                }
            }
            else if (m_byWriteBufSrcMode == 2)
            {
                for (i = 0; i < wBufLen; i++)
                {
                    sPreReg.adwRegVal[i + 1] = m_byREfuseBitArr[i];
                }
            }
            // Each failed block write returns at once, so the remaining writes, logging and
            // verification are skipped.
            nRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(1, ref sPreReg);
            if (nRet != 0)
            {
                RestoreReadThread();
                MessageBox.Show("write bkflash Fail...");
                return;
            }

            byCmdType = (byte)S_OTPCommand.EN_OTPCMD_WRDATA;
            byOptSubType = (byte)S_opttype.EN_OPTTYPE_NORMAL;

            status = DllDebuggerAPI.DLL_GPLB32SetOptType(byCmdType, byOptSubType);
            sPreReg.byRegisterNum = 1;
            sPreReg.adwRegAdd[0] = 0xf4;
            sPreReg.adwRegVal[0] = 0;


            // This 0xf4 read stores byRReg, but no bit test or write-back follows it.
            nRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(0, ref sPreReg);
            byRReg = (byte)sPreReg.adwRegVal[0];

            byCmdType = (byte)S_OTPCommand.EN_OTPCMD_WRINSTR;
            byOptSubType = (byte)S_opttype.EN_OPTTYPE_READSIG;

            status = DllDebuggerAPI.DLL_GPLB32SetOptType(byCmdType, byOptSubType);

            // Sends the span starting at 128: slot i+1 takes buffer index 128 + i. For example,
            // slot 1 takes index 128 and slot 374 takes index 501.
            sPreReg.adwRegAdd[0] = uswSrcAdr;
            sPreReg.adwRegVal[0] = uswLenth;
            if (m_byWriteBufSrcMode == 1)
            {
                for (i = 0; i < uswLenth; i++)
                {
                    sPreReg.adwRegVal[i + 1] = m_byWEfuseBitArr[i + uswSrcAdr];
                }
            }
            else if (m_byWriteBufSrcMode == 2)
            {
                for (i = 0; i < uswLenth; i++)
                {
                    sPreReg.adwRegVal[i + 1] = m_byREfuseBitArr[i + uswSrcAdr];
                }
            }
            nRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(1, ref sPreReg);

            if (nRet != 0)
            {
                RestoreReadThread();
                MessageBox.Show("write cflash Fail...");
                return;
            }

            byCmdType = (byte)S_OTPCommand.EN_OTPCMD_WRINSTR;
            byOptSubType = (byte)S_opttype.EN_OPTTYPE_READSIG;

            status = DllDebuggerAPI.DLL_GPLB32SetOptType(byCmdType, byOptSubType);

            // Sends the span 640..1013 with start 640. The opening comparison made it identical to
            // the span just sent at 128.
            sPreReg.adwRegAdd[0] = uswDestAdr;
            sPreReg.adwRegVal[0] = uswLenth;
            if (m_byWriteBufSrcMode == 1)
            {
                for (i = 0; i < uswLenth; i++)
                {
                    sPreReg.adwRegVal[i + 1] = m_byWEfuseBitArr[i + uswDestAdr];
                }
            }
            else if (m_byWriteBufSrcMode == 2)
            {
                for (i = 0; i < uswLenth; i++)
                {
                    sPreReg.adwRegVal[i + 1] = m_byREfuseBitArr[i + uswDestAdr];
                }
            }
            nRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(1, ref sPreReg);

            if (nRet != 0)
            {
                RestoreReadThread();
                MessageBox.Show("write ckflash Fail...");
                return;
            }
            // The 10 ms pause falls after the last write and before logging and timing.
            Thread.Sleep(10);




            // With logging on, 40 register bytes are packed from the selected buffer into
            // sPreRReg and logged to text. This happens after the device writes, not in place of
            // them.
            if (checkBox_LogEn.IsChecked == true)
            {
                sPreRReg.byRegisterNum = 40;
                // If the mode is neither 1 nor 2, Bit2Byte is skipped but LogWriteEfuseToTxt still
                // runs.
                if (m_byWriteBufSrcMode == 1)
                    Bit2Byte(sPreRReg.byRegisterNum, m_byWEfuseBitArr);
                else if (m_byWriteBufSrcMode == 2)
                    Bit2Byte(sPreRReg.byRegisterNum, m_byREfuseBitArr);
                LogWriteEfuseToTxt();
            }



            // The elapsed time is measured from dtBeginTime, set when the bar was built. It
            // therefore covers every device step, the pause and logging. Example: 1.234 s formats
            // as "00:00:01.23".
            dtEndTime = System.DateTime.Now;
            TimeSpan elapsedTime = dtEndTime.Subtract(dtBeginTime);
            // The format always gives 11 characters, also for a whole-second span.
            string strShortElapsedTime = elapsedTime.ToString(@"hh\:mm\:ss\.ff");/**< corresponds to 23:23:23s*/
            TextBlock tbElapsedTimeVal = (TextBlock)statusBar1.Items.GetItemAt(3);
            tbElapsedTimeVal.Text = strShortElapsedTime;

            statusBar1.Items.Refresh();

            // Progress reaches 80 before verification; 100 is set only on a passing CRC.
            ProgressBar pbChange1 = (ProgressBar)statusBar1.Items.GetItemAt(6);
            System.Windows.Duration duratProgress1 = new System.Windows.Duration(TimeSpan.FromSeconds(1.0));
            DoubleAnimation daProgress1 = new DoubleAnimation(80, duratProgress1);
            pbChange1.BeginAnimation(ProgressBar.ValueProperty, daProgress1);
            ToolTip tooltBoot1 = new ToolTip();
            tooltBoot1.Content = "downloading:80%";
            pbChange1.ToolTip = tooltBoot1;
            statusBar1.Items.Refresh();

            // A HandleVerifyFlow failure returns without touching the pass, fail or total
            // counters, and m_wDownloadFlag stays 0.
            nRet = HandleVerifyFlow();
            if (nRet != 0)
            {
                RestoreReadThread();
                MessageBox.Show("read efuse fail");
                return;
            }
            // A nonzero CompreCrcVal result against m_wTgtSrcVal counts as a fail (flag 2); zero
            // counts as a pass (flag 1).
            nRet = CompreCrcVal(m_wTgtSrcVal);
            if (nRet != 0)
            {
                m_dwFailCnt++;
                textBox_FailedCnt.Text = m_dwFailCnt.ToString();
                m_wDownloadFlag = 2;
            }
            else
            {
                m_dwPassCnt++;
                m_wDownloadFlag = 1;
                textBox_PassedCnt.Text = m_dwPassCnt.ToString();


                ProgressBar pbChange3 = (ProgressBar)statusBar1.Items.GetItemAt(6);
                System.Windows.Duration duratProgress3 = new System.Windows.Duration(TimeSpan.FromSeconds(1.0));
                DoubleAnimation daProgress3 = new DoubleAnimation(100, duratProgress3);
                pbChange3.BeginAnimation(ProgressBar.ValueProperty, daProgress3);
                ToolTip tooltBoot3 = new ToolTip();
                tooltBoot3.Content = "downloading:100%";
                pbChange3.ToolTip = tooltBoot3;
                statusBar1.Items.Refresh();
            }

            // The total is recomputed as passes plus fails rather than incremented, so it always
            // equals the two counters' sum. Example: 5 passes and 2 fails show 7.
            m_dwTotalCnt = m_dwPassCnt + m_dwFailCnt;
            textBox_TotalCnt.Text = m_dwTotalCnt.ToString();
            RestoreReadThread();
        }



        /// <summary>
        /// pack the bit arrary into register bytes of sPreRReg:
        /// first 8 bytes go to register 0x80 ~ 0x87, next 32 bytes (from bit 128) go to register 0x88 ~ 0xa7.
        /// </summary>
        /// <param name="wByteNum">register byte count</param>
        /// <param name="byDataBuf">bit arrary</param>
        /// <returns>0 for success</returns>
        private int Bit2Byte(ushort wByteNum, byte[] byDataBuf)
        {
            // The byte counts come from byWrBifNum (8) and byTotalNum (32), giving 40 in all.
            // wByteNum is not read by the loops; the write handler passes 40 to match.
            byte byWrBifNum = 8;
            byte byTotalNum = 32;
            int id = 0, nBufunit = 0, drct = 0;


            for (id = 0; id < (byWrBifNum); id++)
            {
                sPreRReg.adwRegVal[id] = 0;
                sPreRReg.adwRegAdd[id] = 0;
                // The offset id*8 + 6*(id/2) skips 6 elements after each pair of bytes, so every
                // pair uses 16 of 22 elements. For example, id 0→0, 1→8, 2→22, 3→30, 4→44. Id 7
                // starts at 74, so this loop reads elements 0..81.
                nBufunit = id * 8 + 6 * (id / 2);
                for (drct = 0; drct < 8; drct++)
                {
                    // Bit drct of the byte comes from element nBufunit + drct, least significant
                    // bit first. Elements are meant to be 0 or 1; a larger value would set more
                    // than one bit. Example: elements 1,0,1,0,0,0,0,0 give 0x05.
                    sPreRReg.adwRegVal[id] |= (byte)(byDataBuf[nBufunit + drct] << drct);
                }
                    // Register numbers 128 + id give 0x80..0x87 for the first group.
                    sPreRReg.adwRegAdd[id] = (byte)(128 + id);
            }
            for (id = 0; id < (byTotalNum); id++)
            {
                // The second group fills slots 8..39 of sPreRReg using the same offset pattern
                // shifted by 128. Id 31 (offset 248 + 90 = 338) reads elements 466..473, so the
                // bit array needs at least 474 elements.
                sPreRReg.adwRegVal[id + byWrBifNum] = 0;
                sPreRReg.adwRegAdd[id + byWrBifNum] = 0;
                nBufunit = id * 8 + 6 * (id / 2);
                for (drct = 0; drct < 8; drct++)
                {
                    sPreRReg.adwRegVal[id + byWrBifNum] |= (byte)(byDataBuf[128 + nBufunit + drct] << drct);
                }
                    // Register numbers 136 + id give 0x88..0xa7, continuing directly after the
                    // first group.
                    sPreRReg.adwRegAdd[id + byWrBifNum] = (byte)(136 + id);
            }
            return 0;
        }


        /// <summary>
        /// @fuction: transform byte arrary to bit arrary
        /// </summary>
        /// <param name="wBitNum">byte count to transform</param>
        /// <param name="byDataBuf"></param>
        /// <returns>0 for success</returns>
        private int Byte2Bit(ushort wBitNum, byte[] byDataBuf)
        {
            // Unpacks wBitNum bytes densely into m_byAdminREfuseBitArr: bit j of byte i lands at
            // index i*8 + j as 0 or 1. Unlike Bit2Byte, there is no 6-element gap. Example: byte
            // 0x05 at i = 1 sets elements 8..15 to 1,0,1,0,0,0,0,0. The target needs at least
            // wBitNum*8 elements, and a count of zero leaves it untouched.
            for (int i = 0; i < wBitNum; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    m_byAdminREfuseBitArr[i * 8 + j] = (byte)((byte)(byDataBuf[i] >> j) & 0x01);
                }
            }
            return 0;
        }



        /// <summary>
        /// @brief verify whether read efuse successfully.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Verify_Click(object sender, RoutedEventArgs e)
        {
            int i = 0;
            // The same connection and code-file checks as the write handler; both return before
            // the read thread is suspended.
            if (btn_ReadID.IsEnabled == false)
            {
                MessageBox.Show("please connect device...", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                return;
            }
            string strCodeFile = textBox_CodeFile.Text;
            if (strCodeFile.Length == 0)
            {
                MessageBox.Show("code file is empty, please generate or open first.");
                return;
            }
            int nRet = 0;
            // Writes the marker "38" to the debugger output before any device work.
            OutputDebugString("38");
            SurspendReadThread();
            // As in the write handler, the read thread is restored on every return below.
            nRet = StopMotorFlow();
            if (nRet != 0)
            {
                RestoreReadThread();
                return;
            }
            ClearWriteEfuseStatus();
            m_wDownloadFlag = 0;

            // This 50 ms pause blocks the handler's thread after the flag reset and before the
            // status bar is rebuilt.
            Thread.Sleep(50);
            statusBar1.Items.Clear();

            // The bar layout matches the write handler's, so item 3 is the elapsed time and item 6
            // the progress bar.
            TextBlock tbPort = new TextBlock();
            tbPort.Text = "Device:";
            tbPort.Width = 50;
            tbPort.HorizontalAlignment = HorizontalAlignment.Left;
            statusBar1.Items.Add(tbPort);
            TextBlock tbPortVal = new TextBlock();
            tbPortVal.Text = "reading efuse...";
            tbPortVal.Width = 80;
            tbPortVal.HorizontalAlignment = HorizontalAlignment.Left;
            tbPortVal.VerticalAlignment = VerticalAlignment.Stretch;
            statusBar1.Items.Add(tbPortVal);
            TextBlock tbEplapsTog = new TextBlock();
            tbEplapsTog.Text = "Elaps Time:";
            tbEplapsTog.Width = 80;
            statusBar1.Items.Add(tbEplapsTog);
            TextBlock tbEplapsVal = new TextBlock();
            tbEplapsVal.Text = "00:00:00";
            tbEplapsVal.Width = 80;
            statusBar1.Items.Add(tbEplapsVal);
            Ellipse ellipseFlag = new Ellipse();
            ellipseFlag.HorizontalAlignment = HorizontalAlignment.Right;
            ellipseFlag.VerticalAlignment = VerticalAlignment.Center;
            ellipseFlag.Width = 12;
            ellipseFlag.Height = 12;
            ellipseFlag.Fill = flagEllipse.Fill;
            statusBar1.Items.Add(ellipseFlag);
            TextBlock tbFlag = new TextBlock();
            tbFlag.Text = lblMessage.Content.ToString();
            tbFlag.Width = 80;
            statusBar1.Items.Add(tbFlag);
            ProgressBar pbChange = new ProgressBar();
            pbChange.Width = 480;
            pbChange.Height = 20;
            System.Windows.Duration duratProgress = new System.Windows.Duration(TimeSpan.FromSeconds(1.0));
            DoubleAnimation daProgress = new DoubleAnimation(20, duratProgress);
            pbChange.BeginAnimation(ProgressBar.ValueProperty, daProgress);
            ToolTip tooltBoot = new ToolTip();
            tooltBoot.Content = "reading: 20%";
            pbChange.ToolTip = tooltBoot;
            statusBar1.Items.Add(pbChange);
            dtBeginTime = System.DateTime.Now;

            ProgressBar pbChange1 = (ProgressBar)statusBar1.Items.GetItemAt(6);
            System.Windows.Duration duratProgress1 = new System.Windows.Duration(TimeSpan.FromSeconds(1.0));
            // The animation target here is 40; the tooltip text is set separately from it.
            DoubleAnimation daProgress1 = new DoubleAnimation(40, duratProgress1);
            pbChange1.BeginAnimation(ProgressBar.ValueProperty, daProgress1);
            ToolTip tooltBoot1 = new ToolTip();
            tooltBoot1.Content = "reading efs:60%";
            pbChange1.ToolTip = tooltBoot1;
            statusBar1.Items.Refresh();

            // Same setup as in the write handler: the zeroing loop is bounded by the field
            // this.sPreReg's byRegisterNum (34), not by the local block.
            DllDebuggerAPI.S_PreReg sPreReg = new DllDebuggerAPI.S_PreReg();
            sPreReg.adwRegAdd = new UInt32[RetDef.REG_MAX_ADD];
            sPreReg.adwRegVal = new UInt32[RetDef.REG_MAX_ADD];
            this.sPreReg.byRegisterNum = 34;
            for (i = 0; i < this.sPreReg.byRegisterNum; i++)
            {
                sPreReg.adwRegAdd[i] = 0;
                sPreReg.adwRegVal[i] = 0;
            } 

            byte byOptSubType = (byte)S_opttype.EN_OPTTYPE_NORMAL; ;
            byte byCmdType = (byte)S_OTPCommand.EN_OTPCMD_WRDATA;

            bool status = DllDebuggerAPI.DLL_GPLB32SetOptType(byCmdType, byOptSubType);
            sPreReg.byRegisterNum = 1;
            sPreReg.adwRegAdd[0] = 0xf4;
            sPreReg.adwRegVal[0] = 0;


            nRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(0, ref sPreReg);
            // byRReg is read here but not used again in this handler.
            byte byRReg = (byte)sPreReg.adwRegVal[0];

            byCmdType = (byte)S_OTPCommand.EN_OTPCMD_RDDATA;
            byOptSubType = (byte)S_opttype.EN_OPTTYPE_READSIG;

            status = DllDebuggerAPI.DLL_GPLB32SetOptType(byCmdType, byOptSubType);
            if (status == false)
            {
                nRet = (int)S_Errcode.EN_ERR_INVALIDPARA;
                RestoreReadThread();
                MessageBox.Show("set opt type Fail...");
                return;
            }

            // Reads 110 values from start 0 and copies each to indices i and 512 + i of the buffer
            // chosen by m_byWriteBufSrcMode. This is the same step the write handler runs before
            // its erase, but no device write follows.
            ushort wBufLen = 110;
            ushort wTgtAdr = 512;

            sPreReg.adwRegAdd[0] = 0;
            sPreReg.adwRegVal[0] = wBufLen;
            nRet = DllDebuggerAPI.DLL_FT8215CmdPassThrough(0, ref sPreReg);
            if (nRet != 0)
            {
                RestoreReadThread();
                MessageBox.Show("read bflash Fail...");
                return;
            }

            if (m_byWriteBufSrcMode == 1)
            {
                for (i = 0; i < wBufLen; i++)
                {
                    m_byWEfuseBitArr[i] = (byte)sPreReg.adwRegVal[i + 1];
                    m_byWEfuseBitArr[i + wTgtAdr] = (byte)sPreReg.adwRegVal[i + 1];
                }
            }
            else if (m_byWriteBufSrcMode == 2)
            {
                for (i = 0; i < wBufLen; i++)
                {
                    m_byREfuseBitArr[i] = (byte)sPreReg.adwRegVal[i + 1];
                    m_byREfuseBitArr[i + wTgtAdr] = (byte)sPreReg.adwRegVal[i + 1];
                }
            }



            // A HandleVerifyFlow failure returns with m_wDownloadFlag still 0.
            nRet = HandleVerifyFlow();
            if (nRet != 0)
            {
                RestoreReadThread();
                MessageBox.Show("read efuse fail");
                return;
            }
            // Unlike the write handler, this handler never changes the pass, fail or total
            // counters; only m_wDownloadFlag records the outcome.
            nRet = CompreCrcVal(m_wTgtSrcVal);
            if(nRet != 0)
            {
                m_wDownloadFlag = 2;
            }
            else
            {
                // Only a passing CRC updates the elapsed time and moves progress to 100. On
                // failure, the bar keeps its 40 target and the elapsed field keeps "00:00:00".
                m_wDownloadFlag = 1;
                Thread.Sleep(10);
                dtEndTime = System.DateTime.Now;
                TimeSpan elapsedTime = dtEndTime.Subtract(dtBeginTime);
                string strShortElapsedTime = elapsedTime.ToString(@"hh\:mm\:ss\.ff");/**< corresponds to 23:23:23s*/
                TextBlock tbElapsedTimeVal = (TextBlock)statusBar1.Items.GetItemAt(3);
                tbElapsedTimeVal.Text = strShortElapsedTime;

                statusBar1.Items.Refresh();

                ProgressBar pbChange3 = (ProgressBar)statusBar1.Items.GetItemAt(6);
                System.Windows.Duration duratProgress3 = new System.Windows.Duration(TimeSpan.FromSeconds(1.0));
                DoubleAnimation daProgress3 = new DoubleAnimation(100, duratProgress3);
                pbChange3.BeginAnimation(ProgressBar.ValueProperty, daProgress3);
                ToolTip tooltBoot3 = new ToolTip();
                tooltBoot3.Content = "100%, read efuse completely";
                pbChange3.ToolTip = tooltBoot3;
                statusBar1.Items.Refresh();
                // The 100 ms pause blocks the thread before the read thread is restored.
                Thread.Sleep(100);
            }
            // The read thread is restored after both CRC outcomes, matching the suspend at the
            // start.
            RestoreReadThread();
        }
    }
}
