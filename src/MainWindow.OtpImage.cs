/*
 * Builds, loads, reads back and checks 1024-byte eFuse images in which each byte holds one bit,
 * and ties the window's download and parameter controls to the motor configuration.
 * btn_Generate_Click turns register values into a bit image (data bits, a register CRC and
 * per-block check bits at 0x80, with a copy at 0x280) and saves it to a .bin file, while
 * DoOpenOperation loads such a file; both show the image CRC in label_SrcCrc and set
 * m_byWriteBufSrcMode to choose the buffer that Write and Verify use. HandleVerifyFlow reads the
 * chip's sections back through the debugger DLL into m_byAdminREfuseBitArr and stores their CRC in
 * m_wTgtSrcVal, and CompreCrcVal compares a given CRC with label_SrcCrc. All three CRCs are one
 * crc16 chain: 374 bytes at 0x80, then 374 bytes at 0x280. The slider and combo box handlers store
 * the chosen values in m_sMotorParamCfg and refresh their readouts.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CommonFuncCSharp;


namespace IxbeZo
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Reads four flash sections back into m_byAdminREfuseBitArr and leaves their CRC in
        /// m_wTgtSrcVal. On success it returns 0; if a read fails it shows a message box and
        /// returns the DLL's nonzero code, m_wTgtSrcVal stays 0 and the buffer is only partly
        /// refilled.
        /// </summary>
        public int HandleVerifyFlow()
        {
            int ret = 0;

             // Reset first so that a failed read leaves 0 rather than a CRC from an earlier run.
             m_wTgtSrcVal = 0;

            int i = 0;
            DllDebuggerAPI.S_PreReg sPreReg = new DllDebuggerAPI.S_PreReg();

            sPreReg.adwRegAdd = new UInt32[RetDef.REG_MAX_ADD];
            sPreReg.adwRegVal = new UInt32[RetDef.REG_MAX_ADD];


            sPreReg.byRegisterNum = 34;

            // Only the first 34 entries are cleared; the reads below put the request in entry 0 of
            // each array and take the returned bytes from entry 1 on.
            for (i = 0; i < sPreReg.byRegisterNum; i++)
            {
                sPreReg.adwRegAdd[i] = 0x00;
                sPreReg.adwRegVal[i] = 0x00;
            }

            ushort wInitCrcVal = 0xFFFF;


            // Clearing the whole image makes bytes that no section covers, such as 0x06E to 0x07F,
            // read as 0 in the log that LogEfuse2Bin saves.
            for (i = 0; i < 1024; i++)
            {
                m_byAdminREfuseBitArr[i] = 0x00;
            }


            // The section offsets are also indexes into the 1024-byte image: admin at 0x000,
            // parameters at 0x080, backup admin at 0x200 and parameter copy at 0x280; 0x176 is 374
            // bytes and 0x06E is 110 bytes.
            ushort wInitParamSectionstart_admin = 0x0000;
            ushort wInitParamSectionstart = 0x0080;
            ushort wParamSectionstart = 0x0280;
            ushort wParamSectionsize = 0x0176;
            ushort wAdminParamSectionsize = 0x006E;
            ushort wBkAdminParamSectionstart = 0x0200;

            byte byPageStart = 0;
            byte byPageEnd = 0;

            byPageStart = 5;
            byPageEnd = 5;
            // This page pair applies to the two admin reads that follow; it is changed to 6,5
            // before the parameter reads.
            DllDebuggerAPI.DLL_GPLB32SetOptType(byPageStart, byPageEnd);

            //read back admin flash section
            sPreReg.adwRegAdd[0] = wInitParamSectionstart_admin;
            sPreReg.adwRegVal[0] = wAdminParamSectionsize;
            // Each pass-through read takes its start address in adwRegAdd[0] and its byte count in
            // adwRegVal[0], and the loop after it copies adwRegVal[1..count].
            ret = DllDebuggerAPI.DLL_FT8215CmdPassThrough(0, ref sPreReg);
            if (ret != 0)
            {
                MessageBox.Show("read abflash Fail...");
                return ret;
            }

            for (i = 0; i < wAdminParamSectionsize; i++)
            {
                // Only the low byte of each 32-bit entry is kept.
                m_byAdminREfuseBitArr[i] = (byte)sPreReg.adwRegVal[i + 1];
            }

            //read back backup admin flash section
            sPreReg.adwRegAdd[0] = wBkAdminParamSectionstart;
            sPreReg.adwRegVal[0] = wAdminParamSectionsize;
            ret = DllDebuggerAPI.DLL_FT8215CmdPassThrough(0, ref sPreReg);
            if (ret != 0)
            {
                MessageBox.Show("read bkflash Fail...");
                return ret;
            }





            for (i = 0; i < wAdminParamSectionsize; i++)
            {
                // Backup admin bytes land at 0x200 + i, so the two admin copies sit 0x200 apart in
                // the image.
                m_byAdminREfuseBitArr[wBkAdminParamSectionstart + i] = (byte)sPreReg.adwRegVal[i + 1];
            }


           byPageStart = 6;
           byPageEnd = 5;
           DllDebuggerAPI.DLL_GPLB32SetOptType(byPageStart, byPageEnd);

            //index 80 read back flash param  
            sPreReg.adwRegAdd[0] = wInitParamSectionstart;
            sPreReg.adwRegVal[0] = wParamSectionsize;
            ret = DllDebuggerAPI.DLL_FT8215CmdPassThrough(0, ref sPreReg);
            if (ret != 0)
            {
                MessageBox.Show("read flash Fail...");
                return ret;
            }

           
            for (i = 0; i < wParamSectionsize; i++)
            {
                m_byAdminREfuseBitArr[0x0080 + i] = (byte)sPreReg.adwRegVal[i + 1];
            }

            // Seeded with 0xFFFF over the 374 parameter bytes at 0x80; the result seeds the next
            // CRC, so one value covers both parameter sections.
            wInitCrcVal = crc16(m_byAdminREfuseBitArr, 0x0080, wParamSectionsize, wInitCrcVal);
            

            // Set again with the same 6,5 pair before the read at 0x280.
            byPageStart = 6;
            byPageEnd = 5;
            DllDebuggerAPI.DLL_GPLB32SetOptType(byPageStart, byPageEnd);

      
            //index 0x280 read back flash MTP OTP section 
            sPreReg.adwRegAdd[0] = wParamSectionstart;
            sPreReg.adwRegVal[0] = wParamSectionsize;
            ret = DllDebuggerAPI.DLL_FT8215CmdPassThrough(0, ref sPreReg);
            if (ret != 0)
            {
                MessageBox.Show("read cbkflash Fail...");
                return ret;
            }


            for (i = 0; i < wParamSectionsize; i++)
            {
                m_byAdminREfuseBitArr[0x280 + i] = (byte)sPreReg.adwRegVal[i + 1];
            }

            // Same chain and offsets as DoOpenOperation and btn_Generate_Click, so the value
            // equals label_SrcCrc whenever the chip's bytes at these offsets equal those of the
            // loaded or generated image.
            wInitCrcVal = crc16(m_byAdminREfuseBitArr, 0x280, wParamSectionsize, wInitCrcVal);

            m_wTgtSrcVal = wInitCrcVal;


            return ret;
        }


 


        /// <summary>
        /// Saves the read-back image to the given path and then calls LogReadEfueToTxt. The result
        /// is that of the save only, and the text log is written even when the save failed.
        /// </summary>
        public int LogEfuse2Bin(string strUserFilePath)
        {
            int b_ret = 0;

            b_ret = WriteEfuse2Bin(true, m_byAdminREfuseBitArr, strUserFilePath);
            LogReadEfueToTxt();

            return b_ret;
        }






        /// <summary>
        /// Returns the verify indicator and the target CRC label to their idle state, showing the
        /// target as 0x0000. Always returns 0.
        /// </summary>
        private int ClearWriteEfuseStatus()
        {

            ellipse_Verify.Fill = Brushes.LightGray;
            label_VerifyStatus.Content = "";

            ushort wCrcVal = 0;
            String strCrcVal = String.Format("0x{0:X4}", wCrcVal);
            label_TargetCrc.Content = strCrcVal;

            return 0;
        }
        /// <summary>
        /// Returns 0 when wCrcVal equals the hex CRC in label_SrcCrc and 1 otherwise, and shows
        /// wCrcVal as the target CRC in both cases. The label must hold hex text like the
        /// 0x-prefixed value that DoOpenOperation or btn_Generate_Click writes; Convert.ToUInt16
        /// with base 16 accepts the 0x prefix, so "0x1A2B" parses to 0x1A2B.
        /// </summary>
        private int CompreCrcVal(ushort wCrcVal)
        {
            int iRet = 0;

            String sSrcCrcValStr = label_SrcCrc.Content.ToString();
            ushort wSrcCrcVal = Convert.ToUInt16(sSrcCrcValStr, 16);

            if (wSrcCrcVal == wCrcVal)
            {
                iRet = 0;
            }
            else
            {
                iRet = 1;
            }


            String strTarg = String.Format("0x{0:X4}", wCrcVal);
            label_TargetCrc.Content = strTarg;

            return iRet;
        }



        /// <summary>
        /// Lets the user pick an image file, starting in UserConfigFile under the working
        /// directory, and passes it to DoOpenOperation; cancelling the dialog changes nothing.
        /// </summary>
        private void btn_Open_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.InitialDirectory = Environment.CurrentDirectory + "\\UserConfigFile";

            dlg.Filter = "Bin files(*.Bin,*.bin)|*.Bin;*bin|All files (*.*)|*.*";
            dlg.FilterIndex = 1;
            dlg.RestoreDirectory = true;

            if (dlg.ShowDialog() == true)
            {
                string strFileName = dlg.FileName;

                DoOpenOperation(strFileName);

            }

        }

        /// <summary>
        /// Loads a 1024-byte image into m_byREfuseBitArr. Only when that succeeds does it record
        /// the path, show the image's CRC and I2C address, select mode 2 and start Downloadtimer.
        /// Always returns 0: a wrong length stops the timer, and an I/O error is reported only by
        /// WriteEfuse2Bin's message box.
        /// </summary>
        private int DoOpenOperation(string strBinFile)
        {
            ushort wCrcVal = 0;

            int b_ret = 0;

            String str;

            // The false flag makes WriteEfuse2Bin read the file into m_byREfuseBitArr in place; 0
            // means success, 2 a length other than 1024, and 1 an exception.
            b_ret = WriteEfuse2Bin(false, m_byREfuseBitArr, strBinFile);
            if (0 == b_ret)
            {
                textBox_CodeFile.Text = strBinFile;
                textBox_CodeFile.ToolTip = strBinFile;
                m_strWriteBinFile = strBinFile;

                byte byOffset = 0x0080;
                ushort wParamLen = 374;
                ushort crcinit = 0xFFFF;

                // Same chain as HandleVerifyFlow: seed 0xFFFF over 374 bytes at 0x80, then that
                // result over 374 bytes at 0x280.
                wCrcVal = crc16(m_byREfuseBitArr, byOffset, wParamLen, crcinit);
 
                ushort wOffset1 = 0x0280;
   
                wCrcVal = crc16(m_byREfuseBitArr, wOffset1, wParamLen, wCrcVal);
                byte slvidLoc_s = byOffset;
                // Each image byte holds one bit, so bytes 0x81 to 0x87 are bits 1 to 7 of the
                // first register byte. Bit 0 is skipped, and the shift right by 1 gives a 7-bit
                // address. For example, ones at 0x81 and 0x83 give 0x0A, which is shown as 0x05.
                byte byslvid = (byte)((m_byREfuseBitArr[slvidLoc_s + 7] << 7) + (m_byREfuseBitArr[slvidLoc_s + 6] << 6) + (m_byREfuseBitArr[slvidLoc_s + 5] << 5) + (m_byREfuseBitArr[slvidLoc_s + 4] << 4) + (m_byREfuseBitArr[slvidLoc_s + 3] << 3) + (m_byREfuseBitArr[slvidLoc_s + 2] << 2) + (m_byREfuseBitArr[slvidLoc_s + 1] << 1));
                String strI2CValue;
                strI2CValue = String.Format("0x{0:X2}", (byslvid >> 1));
                label_Bin_I2CAddr.Content = strI2CValue;
                
                //show current crc value
                str = String.Format("0x{0:X4}", wCrcVal);
                label_SrcCrc.Content = str;
                // Mode 2 makes Write and Verify take the loaded file as their buffer.
                m_byWriteBufSrcMode = 2;

                // Downloadtimer starts only after a successful load; a bad length stops it, and an
                // I/O error leaves it as it was.
                Downloadtimer.Start();
            }
            else if (2 == b_ret)
            {
                Downloadtimer.Stop();
                MessageBox.Show("invalid file length.");
            }
              


            return 0;
        }
        private void textBox_FailedCnt_KeyDown(object sender, KeyEventArgs e)
        {

        }

        private void textBox_PassedCnt_KeyDown(object sender, KeyEventArgs e)
        {

        }

        private void checkBox_EnableWritingMode_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool; the indeterminate null state leaves the controls
            // unchanged.
            if (checkBox_EnableWritingMode.IsChecked != null)
            {
                bool bChecked = (bool)checkBox_EnableWritingMode.IsChecked;
                InitDownloadHShow(bChecked);
            }
        }

        /// <summary>
        /// -------------------------------------download start----------------------------------
        /// </summary>

        private int InitDownloadHShow(bool bChecked)
        {
            // Enables or disables the write, verify and counter controls together. Always returns
            // 0.
            btn_WriteEfuse.IsEnabled = bChecked;
            btn_Verify.IsEnabled = bChecked;
            textBox_TotalCnt.IsEnabled = bChecked;
            textBox_PassedCnt.IsEnabled = bChecked;
            textBox_FailedCnt.IsEnabled = bChecked;
             
            return 0;
        }

        /// <summary>
        /// Bitwise CRC-16 with polynomial 0x1021, most significant bit first, over length bytes
        /// from buf[wStartAddr]. It starts from u16shift, so one result can seed the next call.
        /// Example: seed 0x0000 with the single byte 0x80 gives 0x9188, and a length of 0 returns
        /// the seed unchanged.
        /// </summary>
        private UInt16 crc16(byte[] buf, ushort wStartAddr, ushort length, ushort u16shift)
        {
            ushort crc;
            ushort buftmp = 0;
            ushort shift1;
            int j;
            int i = wStartAddr;

            crc = u16shift;
            // j counts bits, so a new byte is loaded into the high 8 bits on every eighth pass;
            // reading past the end of buf throws IndexOutOfRangeException.
            for (j = 0; j < length * 8; j++)
            {
                if ((j % 8) == 0)
                    buftmp = (ushort)(buf[i++] << 8);
                // The XOR is taken before both shifts, so the top bit tested is the old top bit of
                // crc combined with the current data bit; when it is set, 0x1021 is applied after
                // the shift.
                shift1 = (ushort)(crc ^ buftmp);
                crc = (ushort)(crc << 1);
                buftmp = (ushort)(buftmp << 1);
                if ((shift1 & (0x8000)) != 0)
                    crc ^= 0x1021;
            }
            return crc;
        }

        /// <summary>
        /// Writes pbyDataBuf to strFilePath when bWriteFlag is true, and otherwise reads the file
        /// into pbyDataBuf. Returns 0 on success and 1 on a null write buffer or any exception
        /// (after a message box). Returns 2 when the file to read is not exactly 1024 bytes, in
        /// which case the buffer is left untouched.
        /// </summary>
        private int WriteEfuse2Bin(bool bWriteFlag, byte[] pbyDataBuf, string strFilePath)
        {
            int iRet = 0;

            string strFileName = strFilePath;

            if (bWriteFlag)
            {
                try
                {
                    // Create truncates an existing file, so it ends up exactly the buffer's length.
                    using (FileStream fs = new FileStream(strFileName, FileMode.Create))
                    {
                        using (BinaryWriter writeFile = new BinaryWriter(fs))
                        {
                            // The null check runs after the file is opened, so a null buffer still
                            // leaves an empty file at the path.
                            if (pbyDataBuf == null)
                            {
                                MessageBox.Show("write buffer invalid.");
                                return 1;
                            }
                      
                            writeFile.Write(pbyDataBuf);
                            writeFile.Close();
                        }
                        fs.Close();

                    }
                    iRet = 0;
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                    iRet = 1;
                }
            }
            else  //read
            {
                try
                {
                    // FileMode.Open throws when the file is missing, and the catch below turns
                    // that into return code 1.
                    using (FileStream fs = new FileStream(strFileName, FileMode.Open))
                    {
                        BinaryReader readFile = new BinaryReader(fs);
                        if (fs.Length == (1024))
                        {
                            // The read fills the caller's array in place, so the array must hold
                            // at least 1024 bytes.
                            byte[] bytebuffer = pbyDataBuf;
                            readFile.Read(bytebuffer, 0, (int)fs.Length);
                            iRet = 0;
                        }
                        else iRet = 2;
                        readFile.Close();
                        fs.Close();

                    }

                }
                catch (Exception ex1)
                {
                    MessageBox.Show(ex1.Message);
                    iRet = 1;
                }

            }

            return iRet;

        }

        /// <summary>
        /// Copies the slave ID and UID1 from hex text boxes into the motor config. A text that
        /// does not parse makes InitParamBeforeDebug fail first, so this returns before parsing it.
        /// </summary>
        private int CreateDebugOrDwnFile(byte byDebugMode)
        {
            int iRet = 0;

            iRet = InitParamBeforeDebug();
            if (iRet != 0)
                return iRet;

            //read sliveid

            String strTmp = textBox_SlvID.Text;
            // Base 16 parsing accepts an optional 0x prefix, so "5A" and "0x5A" both give 0x5A.
            byte byslvid = Convert.ToByte(strTmp, 16);
            m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId = byslvid;

            //read uid1

            strTmp = textBox_UID1.Text;
            // The same variable is reused for UID1.
            byslvid = Convert.ToByte(strTmp, 16);
            m_sMotorParamCfg.m_sUserStatusInfoCfg.UID1 = byslvid;

            return iRet;

        }

        /// <summary>
        /// Fills six check bits for each 22-byte block of the bit image from 0x80. Bytes 0 to 15 of
        /// a block are data bits, and bytes 16 to 21 receive XORs of eight of them each. With
        /// i32Len at 374 the loop covers 17 blocks (0x80 to 0x1F5), since 374 is 17 × 22. The
        /// buffer is changed in place, and the return value is always 0.
        /// </summary>
        private UInt16 calcECC(byte[] dwBuf, ushort i32Len)
        {
            UInt16 ret = 0;

            int iCnt;

           byte byInitLoc = 0x80;



            // iCnt moves in whole blocks, so when i32Len is not a multiple of 22 the last pass
            // still writes a full 22 bytes from its start.
            for (iCnt = byInitLoc; iCnt < i32Len + byInitLoc; iCnt += 22)
            {
                dwBuf[16 + iCnt] = (byte)(((dwBuf[1 + iCnt] ^ dwBuf[2 + iCnt] ^ dwBuf[3 + iCnt] ^ dwBuf[5 + iCnt] ^ dwBuf[8 + iCnt] ^ dwBuf[9 + iCnt] ^ dwBuf[11 + iCnt] ^ dwBuf[14 + iCnt]) & 1));
                dwBuf[17 + iCnt] = (byte)(((dwBuf[0 + iCnt] ^ dwBuf[1 + iCnt] ^ dwBuf[2 + iCnt] ^ dwBuf[4 + iCnt] ^ dwBuf[6 + iCnt] ^ dwBuf[8 + iCnt] ^ dwBuf[10 + iCnt] ^ dwBuf[12 + iCnt]) & 1));
                // The ~ flips every bit of the XOR before & 1, so this check bit and the next one
                // are the inverse of plain parity.
                dwBuf[18 + iCnt] = (byte)((~(dwBuf[0 + iCnt] ^ dwBuf[3 + iCnt] ^ dwBuf[4 + iCnt] ^ dwBuf[7 + iCnt] ^ dwBuf[9 + iCnt] ^ dwBuf[10 + iCnt] ^ dwBuf[13 + iCnt] ^ dwBuf[15 + iCnt])) & 1);
                dwBuf[19 + iCnt] = (byte)((~(dwBuf[0 + iCnt] ^ dwBuf[1 + iCnt] ^ dwBuf[5 + iCnt] ^ dwBuf[6 + iCnt] ^ dwBuf[7 + iCnt] ^ dwBuf[11 + iCnt] ^ dwBuf[12 + iCnt] ^ dwBuf[13 + iCnt])) & 1);
                dwBuf[20 + iCnt] = (byte)(((dwBuf[2 + iCnt] ^ dwBuf[3 + iCnt] ^ dwBuf[4 + iCnt] ^ dwBuf[5 + iCnt] ^ dwBuf[6 + iCnt] ^ dwBuf[7 + iCnt] ^ dwBuf[14 + iCnt] ^ dwBuf[15 + iCnt]) & 1));
                dwBuf[21 + iCnt] = (byte)(((dwBuf[8 + iCnt] ^ dwBuf[9 + iCnt] ^ dwBuf[10 + iCnt] ^ dwBuf[11 + iCnt] ^ dwBuf[12 + iCnt] ^ dwBuf[13 + iCnt] ^ dwBuf[14 + iCnt] ^ dwBuf[15 + iCnt]) & 1));

            }
            return ret;
        }

        /// <summary>
        /// Spreads byByteNum register bytes, taken from psPreReg.adwRegVal starting at entry 3,
        /// into m_byWEfuseBitArr at 0x80, one bit per byte and least significant bit first. Two
        /// register bytes fill the 16 data bits of one 22-byte block, so every second byte skips
        /// that block's 6 check positions. Always returns 0.
        /// </summary>
        private int ConvertRegByte2MtpBitBuf(byte byByteNum, DllDebuggerAPI.S_PreReg psPreReg)
        {
            int ret = 0;

            int iRegAdd = 0;
            int byIndex = 0;
            int byLow = 0;

            byte byRegL = 0x80;
            byte byRegOffset = 3;
            

            ret = 0;
            for (byIndex = 0; byIndex < byByteNum; byIndex++)
            {
                // Offset of byte byIndex: index 0 goes to 0, 1 to 8, 2 to 16 + 6 = 22, 3 to 30 and
                // 4 to 44. With 32 bytes, the last one (index 31) starts at 248 + 90 = 338 and
                // ends at 345.
                iRegAdd = (byIndex * 8) + (6 * (byIndex / 2));
                for (byLow = 0; byLow < 8; byLow++)
                {
                    m_byWEfuseBitArr[byRegL + iRegAdd + byLow] = (byte)((psPreReg.adwRegVal[byRegOffset + byIndex] >> (byLow)) & (0x01));
                }
            }


            
            return ret;
        }

        /// <summary>
        /// Builds a new bit image in m_byWEfuseBitArr from the register values in the sPreReg field
        /// and saves it under a timestamped name in UserConfigFile. On success it shows the image's
        /// CRC and I2C address, starts Downloadtimer and selects mode 1. A failure in
        /// CreateDebugOrDwnFile or in the save returns early and leaves the mode and timer as they
        /// were, although the new path is already shown in textBox_CodeFile.
        /// </summary>
        private void btn_Generate_Click(object sender, RoutedEventArgs e)
        {
            /*------Generate New Efuse Bin file start--------*/
            string strDate = string.Format("{0:yyyyMMdd_HHmmss}", DateTime.Now);

            //no Target bin file exist, auto generate
            m_strWriteBinFile = (Environment.CurrentDirectory + "\\UserConfigFile\\" + "FT8215" + "_" + strDate + ".bin");

            //show default file path
            this.textBox_CodeFile.Text = m_strWriteBinFile;

            byte bycfgRetType = 0;
 

            int iRet = 0;

              //generate g_byEfuseArr
            iRet = CreateDebugOrDwnFile(bycfgRetType);
            // A nonzero result comes from CreateDebugOrDwnFile, before anything has been written
            // to the image.
            if (0 != iRet)
            {
                MessageBox.Show("create bin file failed..");
                return;
            }


            int iReg_num = 0;

            UInt16 wData;

            sPreReg.byRegisterNum = 34;

            byte byCfgRegNum = 32;

            //copy system Parameters data.
            for (iReg_num = 0; iReg_num < byCfgRegNum; iReg_num++)
            {
                // Only the low byte of each of the first 32 entries is kept.
                m_byEfuseArr[iReg_num] = (byte)sPreReg.adwRegVal[iReg_num];
            }


            //calc register crc16
            wData = 0;
            ushort crcinit = 0xFFFF;

            // Register CRC over the 32 register bytes that the image holds: entries 3..34
            // (0x88..0xA7), the ones ConvertRegByte2MtpBitBuf expands below.
            wData = crc16(m_byEfuseArr, 0x03, byCfgRegNum, crcinit);


            byte byInitStart = 0x80;

            // The register bits are laid out before the CRC bits and check bits are added, because
            // calcECC reads these data bits.
            ConvertRegByte2MtpBitBuf(byCfgRegNum, sPreReg);


            //fill register crc bits
            for (iReg_num = 0; iReg_num < 16; iReg_num++)
            {
                // The register CRC fills bytes 352 to 367 after 0x80, least significant bit first.
                // Since 352 is 16 × 22, these are the data bits of block 16, the block after the
                // 16 blocks that hold the 32 register bytes.
                m_byWEfuseBitArr[byInitStart + 352 + iReg_num] = (byte)((wData >> iReg_num) & 0x01);
            }



            UInt16 wParamLen = 374;



            // Must run after both the register bits and the CRC bits are in place, because the
            // check bits are computed from them; the image CRC below then covers the check bits
            // too.
            calcECC(m_byWEfuseBitArr, wParamLen);

            ushort wCrcVal = 0;
            wCrcVal = crc16(m_byWEfuseBitArr, byInitStart, wParamLen, crcinit);

            //copy parameter section to backup section
            ushort wOffset1 = 0x0280;
            // The copy spans 384 bytes (0x80 to 0x1FF into 0x280 to 0x3FF), more than the 374 that
            // the CRCs cover; bytes this handler never writes keep whatever m_byWEfuseBitArr held
            // before.
            for (iReg_num = 0; iReg_num < 384; iReg_num++)
            {
                m_byWEfuseBitArr[wOffset1 + iReg_num] = m_byWEfuseBitArr[byInitStart + iReg_num];
            }
            // Chained over the copy at 0x280, in the same order as DoOpenOperation and
            // HandleVerifyFlow.
            wCrcVal = crc16(m_byWEfuseBitArr, wOffset1, wParamLen, wCrcVal);

            wData = wCrcVal;
            String strInfo;
            strInfo = String.Format("0x{0:X4}", wData);
          

            string strCrcStr = textBox_CodeFile.Text;
            // The text box was just set to the generated path, so this label is updated every time
            // the handler gets this far.
            if (strCrcStr.Length > 0)
                label_SrcCrc.Content = strInfo;


            // Saves the whole array. A nonzero result has already shown a message box, and
            // returning here skips the timer and the mode change.
            iRet = WriteEfuse2Bin(true, m_byWEfuseBitArr, m_strWriteBinFile);

            if (iRet != 0)
                return;

            byte bySlvidStart = byInitStart;
            // These are bits 1 to 7 of the first register byte, so the shown address equals
            // (adwRegVal[3] >> 1) & 0x7F; for example, 0xB5 gives 0x5A.
            byte byslvid = (byte)((m_byWEfuseBitArr[bySlvidStart + 7] << 7) + (m_byWEfuseBitArr[bySlvidStart + 6] << 6) + (m_byWEfuseBitArr[bySlvidStart + 5] << 5) + (m_byWEfuseBitArr[bySlvidStart + 4] << 4) + (m_byWEfuseBitArr[bySlvidStart + 3] << 3) + (m_byWEfuseBitArr[bySlvidStart + 2] << 2) + (m_byWEfuseBitArr[bySlvidStart + 1] << 1));

            String strI2CValue;
            strI2CValue = String.Format("0x{0:X2}", (byslvid >> 1));
            label_Bin_I2CAddr.Content = strI2CValue;
    

            Downloadtimer.Start();
            // Mode 1 makes Write and Verify take the generated buffer.
            m_byWriteBufSrcMode = 1;


        }

        private void textBox_FailedCnt_LostFocus(object sender, RoutedEventArgs e)
        {

        }

        private void textBox_PassedCnt_LostFocus(object sender, RoutedEventArgs e)
        {

        }
        /// ------------------------------------------download End0------------------







        private void slider_WOutMax_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Casting the double slider value to ushort drops its fractional part.
            ushort wSliderVal = (ushort)slider_WOutMax.Value;

            HandleWOutMaxDisplay(wSliderVal);
        }

        /// <summary>
        /// Scales the raw value by 100/126 and shows it with three decimals, so 126 shows 100.000
        /// and 63 shows 50.000. Always returns 0.
        /// </summary>
        private int HandleWOutMaxDisplay(ushort wWOutMaxVal)
        {
            double fCalFactor = 0.7936507936507936;      //Hex-->%
            double fWOutMaxDis = fCalFactor * wWOutMaxVal;
            textBlock_WOutMax.Text = string.Format("{0:F3}", fWOutMaxDis); 


            return 0;
        }

 

        private void slider_YMaxSel_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ushort wSliderVal = (ushort)slider_YMaxSel.Value;
            // The byte cast keeps only the low 8 bits of the slider value.
            m_sMotorParamCfg.m_sTargetSpdCurve.byYMaxSel = (byte)wSliderVal;

            HandleCtrlModeCurveShow();
        }

 

        /*---------------Curve Coordinate cfg start ---------------*/

        private void slider_XON0_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ushort wSliderVal = (ushort)slider_XON0.Value;
            m_sMotorParamCfg.m_sTargetSpdCurve.byXON0 = (byte)wSliderVal;

            // Displayed as value × 25 / 32, so 32 shows 25.000.
            HandleTxtBlkCurveDisplay(textBlock_XON0, wSliderVal, 25, 32);
        }

        private void slider_XON_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ushort wSliderVal = (ushort)slider_XON.Value;
            m_sMotorParamCfg.m_sTargetSpdCurve.byX_ON = (byte)wSliderVal;

            // Displayed as value × 50 / 64, so 64 shows 50.000.
            HandleTxtBlkCurveDisplay(textBlock_XON, wSliderVal, 50, 64);
        }

        private void slider_YON_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ushort wSliderVal = (ushort)slider_YON.Value;
            m_sMotorParamCfg.m_sTargetSpdCurve.byY_ON = (byte)wSliderVal;
            // The Y sliders display value × 100 / 127, so 127 shows 100.000.
            HandleTxtBlkCurveDisplay(textBlock_YON, wSliderVal, 100, 127);
        }

        private void slider_Y25_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ushort wSliderVal = (ushort)slider_Y25.Value;
            m_sMotorParamCfg.m_sTargetSpdCurve.byY_25 = (byte)wSliderVal;
            HandleTxtBlkCurveDisplay(textBlock_Y25, wSliderVal, 100, 127);
        }

        private void slider_Y50_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ushort wSliderVal = (ushort)slider_Y50.Value;
            m_sMotorParamCfg.m_sTargetSpdCurve.byY_50 = (byte)wSliderVal;
            HandleTxtBlkCurveDisplay(textBlock_Y50, wSliderVal, 100, 127);
        }

        private void slider_Y75_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ushort wSliderVal = (ushort)slider_Y75.Value;
            m_sMotorParamCfg.m_sTargetSpdCurve.byY_75 = (byte)wSliderVal;
         
            HandleTxtBlkCurveDisplay(textBlock_Y75, wSliderVal, 100, 127);
        }

        /// <summary>
        /// Shows wSliderVal × wFactor1 / wFactor2 with three decimals and then redraws the curve.
        /// wFactor2 is converted to float first so the division is not integer division, which
        /// would give 0 for 25 / 32. Always returns 0.
        /// </summary>
        private int HandleTxtBlkCurveDisplay(TextBlock txbBlk, ushort wSliderVal, ushort wFactor1, ushort wFactor2)
        {
            float fFactor2 = wFactor2;
            float fCalFactor = (float)(wFactor1 / fFactor2);      //Hex-->%
            float fDisplayVal = (float)(fCalFactor * wSliderVal);
            txbBlk.Text = string.Format("{0:F3}", fDisplayVal);

            HandleCtrlModeCurveShow();

            return 0;
        }
        /*--------------Curve Coordinate cfg end -----------------*/


        private void comboBox_FanDaBeiShu_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected index itself is stored; with nothing selected SelectedIndex is -1,
            // which an unchecked byte cast turns into 255.
            m_sMotorParamCfg.m_sMotorParamHwCfg.byFanDaBeiShu = (byte)comboBox_FanDaBeiShu.SelectedIndex;
        }

        private void comboBox_SMPMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 2 is stored as 3 and every other index as it is, so the stored value is never
            // 2.
            byte byIndex = (byte)comboBox_SMPMode.SelectedIndex;
            if (byIndex == 2)
                m_sMotorParamCfg.m_sFocParamCfg.bySMPMode = (byte)(byIndex + 1);
            else
                m_sMotorParamCfg.m_sFocParamCfg.bySMPMode = byIndex;
        }
        private void comboBox_ContrlMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sMotorParamCfg.m_sStartCfg.byControlMode = (byte)comboBox_ContrlMode.SelectedIndex;
            byte byControlMode = m_sMotorParamCfg.m_sStartCfg.byControlMode;
            // Stored before the display refresh so that HandleCurveCfgSpeedDisplay receives the
            // new mode.
            HandleCurveCfgSpeedDisplay(byControlMode);
        }

        private void comboBox_RPDAlign_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sMotorParamCfg.m_sIpdAlignCfg.byRpdAlignEn = (byte)comboBox_RPDAlign.SelectedIndex;
            HandleAlignDisplay(m_sMotorParamCfg.m_sIpdAlignCfg.byRpdAlignEn);
        }

        private void comboBox_FaultRestoreTimes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sMotorParamCfg.m_sProtectCfg.byFaultRecovTimes = (byte)comboBox_FaultRestoreTimes.SelectedIndex;
        }

        private void comboBox_SpdCtrlMD_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sMotorParamCfg.m_sOhterCfg.bySpdCtrlMd = (byte)comboBox_SpdCtrlMD.SelectedIndex;
            byte bySpdCtrlMd = m_sMotorParamCfg.m_sOhterCfg.bySpdCtrlMd;
            HandleSpdCtrlShow(bySpdCtrlMd);
        }

        private void comboBox_StartClk_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sMotorParamCfg.m_sOhterCfg.byStartClk = (byte)comboBox_StartClk.SelectedIndex;
        }

        private void comboBox_FgDiv_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sMotorParamCfg.m_sOhterCfg.byFgDiv = (byte)comboBox_FgDiv.SelectedIndex;
        }

        private void comboBox_FgMul_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sMotorParamCfg.m_sOhterCfg.byFgMul = (byte)comboBox_FgMul.SelectedIndex;
        }

        private void comboBox_FocDebug12_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byFDS0 = (byte)comboBox_FocDebug12.SelectedIndex;
        }

        private void comboBox_FocDebug34_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byFDS1 = (byte)comboBox_FocDebug34.SelectedIndex;
        }


        /// <summary>
        /// Modes 0 and 1 force SPI debug off and lock both radio pairs; other modes unlock them
        /// without changing which one is checked. Mode 3 labels the two hysteresis options in Hz,
        /// and all other modes label them in percent. Always returns 0.
        /// </summary>
        private int HandleSpdCtrlShow(byte bySpdCtrlMd)
        {
            if( bySpdCtrlMd == 0 || bySpdCtrlMd == 1)
            {
                radioBtn_SPIDebugDis.IsChecked = true;
                radioBtn_MotorDirDis.IsEnabled = false;
                radioBtn_MotorDirEn.IsEnabled = false;
                radioBtn_SPIDebugDis.IsEnabled = false;
                radioBtn_SPIDebugEn.IsEnabled = false;
            }
            else
            {
                radioBtn_MotorDirDis.IsEnabled = true;
                radioBtn_MotorDirEn.IsEnabled = true;
                radioBtn_SPIDebugDis.IsEnabled = true;
                radioBtn_SPIDebugEn.IsEnabled = true;
            }

   

            if( bySpdCtrlMd == 3 )
            {
                radioButton_PwmOnOffhys0.Content = "8 Hz";
                radioButton_PwmOnOffhys1.Content = "20 Hz";
            }
            else
            {
                radioButton_PwmOnOffhys0.Content = "0.8%";
                radioButton_PwmOnOffhys1.Content = "1.6%";
            }
            return 0;
        }
    }
}
