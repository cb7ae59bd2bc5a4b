/*
 * Starts and stops the motor through the debugger DLL and watches it from a BackgroundWorker. A
 * start click writes the registers, starts two blinking opacity storyboards, and then runs
 * ReadMotorStatusWork with the first programmer's serial number. That worker polls a 64-byte
 * status buffer every 30 ms and unpacks it with StoreMotorStatus into the shared status fields. It
 * then reports progress so that ShowMotorStatus can display those fields on the UI thread.
 * Stopping sets the speed command to 0, cancels the worker and writes the registers again.
 * Downloadtimer_Tick shows the result of a write or verify.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CommonFuncCSharp;

namespace IxbeZo
{
    public partial class MainWindow
    {
        /// <summary>
        /// 启动后读取电机状态的后台线程，ShowMotorStatus显示读到的状态，结束时由CompleteWork显示结果
        /// </summary>
        BackgroundWorker m_bgWorker = new BackgroundWorker() { WorkerSupportsCancellation = true, WorkerReportsProgress = true };

        /// <summary>
        /// 把寄存器表写入芯片RAM；返回0成功
        /// </summary>
        private int ExecuteDebugOpt()
        {
            // A non-zero result from preparing the register table is passed back unchanged, and
            // nothing is sent to the chip.
            int nRtn = InitParamBeforeDebug();
            if (nRtn != 0)
            {
                return nRtn;
            }

            // Both mode values lie outside 5 to 8, so the programmer handles this request as a
            // register transfer.
            Byte byMode = (Byte)E_DebuggModeType.eDEBUG_MODE_OTP_TO_RAM_WITH_MOTOR;
            Byte byObj = (Byte)E_DownloadObjType.eDOWN_OBJ_SRAM;
            if (true != DllDebuggerAPI.DLL_GPLB32SetOptType(byMode, byObj))
            {
                return RetDef.ERR_SET_OPT_TYPE_FAIL;
            }
            // The first argument, 1, has the same value as RegType.eREG_USER_TYPE. The DLL's
            // return code becomes the method's result.
            return DllDebuggerAPI.DLL_FT8215CmdPassThrough(1, ref sPreReg);
        }

        /// <summary>
        /// 取消后台读取(在写入之前，使停止后读到的状态不被当作结果)，再写入速度指令0使电机停止
        /// </summary>
        private void ExecuteStopOperation()
        {
            m_eBtnOptType = E_BtnOptType.eBtn_OPT_STOP;
            // bySpdCtrl is the byte that the register table places at 0x02, so the write below
            // sends a speed command of 0.
            m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpdCtrl = 0;
            CancelBackWorker();
            ExecuteDebugOpt();
        }

        private void CancelBackWorker()
        {
            if (m_bgWorker.IsBusy)
            {
                // The worker checks this request once per 30 ms pass, right after its read, so it
                // may finish one more read before it stops.
                m_bgWorker.CancelAsync();
            }
        }

        /// <summary>
        /// 写入寄存器表启动电机，指示灯闪烁，后台等待电机进入RUN
        /// </summary>
        private void btnStartBw_Click(object sender, RoutedEventArgs e)
        {
            // RunWorkerAsync throws if the worker is still busy, so a second click during a run is
            // ignored.
            if (m_bgWorker.IsBusy)
            {
                return;
            }
            m_eBtnOptType = E_BtnOptType.eBtn_OPT_START;
            if (ExecuteDebugOperation() != 0)
            {
                return;
            }
            dtBeginTime = DateTime.Now;

            // Opacity goes from 1.0 down to 0.2 in 500 ms and then back, so one full blink takes 1
            // s and repeats until the storyboard is stopped.
            da = new DoubleAnimation(1.0, 0.2, new Duration(TimeSpan.FromMilliseconds(500)));
            da.AutoReverse = true;
            da.RepeatBehavior = RepeatBehavior.Forever;
            Storyboard.SetTargetProperty(da, new PropertyPath(UIElement.OpacityProperty));
            myStoryboard = new Storyboard();
            myStoryboard.Children.Add(da);
            // Passing true makes the storyboard controllable, so it can later be stopped on
            // flagEllipse.
            myStoryboard.Begin(flagEllipse, true);
            myStaustStoryboard = new Storyboard();
            // StatusLed gets its own copy of the same blink in a second storyboard.
            myStaustStoryboard.Children.Add(da.Clone());
            myStaustStoryboard.Begin(StatusLed, true);

            // Indexing m_DevList[0] requires that at least one programmer was found.
            m_bgWorker.RunWorkerAsync(m_DevList[0].m_strDevSN);
        }

        /// <summary>
        /// 运行期间的后台读取：_sTotalStepCnt为1时每30ms读一次状态并报告。
        /// 离开RUN结果为0，FAULT或3秒内未RUN结果为1；结束时运行速度清0
        /// </summary>
        private void ReadMotorStatusWork(object sender, DoWorkEventArgs e)
        {
            DllDebuggerAPI.S_ByteArrayDef sByteArrayTmp = new DllDebuggerAPI.S_ByteArrayDef();
            // The 64-byte buffer is larger than the 38 bytes that StoreMotorStatus reads.
            sByteArrayTmp.byStatusBuf = new Byte[RetDef.STATUS_BUF_MAX_SIZE];
            bool bRunReached = false;
            // The result starts at 1, so a timeout, a FAULT or a cancellation all end with 1; only
            // leaving RUN after reaching it sets 0.
            e.Result = 1;
            DllDebuggerAPI._sTotalStepCnt = 1;
            // Before RUN the loop runs at most 100 passes of 30 ms each, about 3 s. Once RUN is
            // seen, bRunReached keeps the loop going with no limit until the state leaves RUN,
            // becomes FAULT, or the worker is cancelled.
            for (int i = 0; bRunReached || i < 100; i++)
            {
                // 先读后查取消：停止指令之后读到的状态不会被当作结果
                bool bRead = DllDebuggerAPI._sTotalStepCnt == 1
                    && RetDef.RET_OK == DllDebuggerAPI.DLL_GPLB32DownloaderGetNandID((string)e.Argument, RetDef.STATUS_BUF_MAX_SIZE, ref sByteArrayTmp, 1);
                if (m_bgWorker.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                if (bRead)
                {
                    StoreMotorStatus(sByteArrayTmp.byStatusBuf);
                    m_bgWorker.ReportProgress(0);
                    if (m_byMotorStatus == 7)     //FAULT
                    {
                        break;
                    }
                    if (m_byMotorStatus == 4)     //RUN
                    {
                        bRunReached = true;
                    }
                    else if (bRunReached)
                    {
                        e.Result = 0;
                        break;
                    }
                }
                Thread.Sleep(30);
            }
            // These lines run on every exit path, including cancellation, so the speed is cleared
            // and the step count goes back to 0.
            m_wRunningSpeed = 0;
            DllDebuggerAPI._sTotalStepCnt = 0;
        }

        /// <summary>
        /// 把状态缓冲区存入各状态字段，布局见Rol_AttrbuteDef
        /// </summary>
        private void StoreMotorStatus(Byte[] byStatusBuf)
        {
            // Words start at byte 2, after the state byte and the fault byte.
            int iPos = (int)Rol_AttrbuteDef.eRol_Running_Speed;
            ushort NextWord()
            {
                iPos += 2;
                // Each word is stored low byte first. For example, bytes 0x34, 0x12 give 0x1234,
                // which is 4660.
                return (ushort)(byStatusBuf[iPos - 2] | byStatusBuf[iPos - 1] << 8);
            }
            m_byMotorStatus = byStatusBuf[(int)Rol_AttrbuteDef.eRol_OP_State];
            m_byFaultStatus = byStatusBuf[(int)Rol_AttrbuteDef.eRol_Fault_State];
            // Each call moves forward 2 bytes, so the order of these assignments must follow the
            // buffer order. The 18 words cover bytes 2 to 37.
            m_wRunningSpeed = NextWord();
            m_wTheta = NextWord();
            m_wOmega = NextWord();
            m_wUDCVal = NextWord();
            m_wWOUTVal = NextWord();
            m_wUQVal = NextWord();
            m_wUDVal = NextWord();
            m_wIA_MaxVal = NextWord();
            m_wIB_MaxVal = NextWord();
            m_wIC_MaxVal = NextWord();
            m_wIA_ARefVal = NextWord();
            m_wIB_ARefVal = NextWord();
            m_wIC_ARefVal = NextWord();
            m_wEmfVal = NextWord();
            m_wPwmReal = NextWord();
            m_wIQFDBVal = NextWord();
            m_wTimArrVal = NextWord();
            m_wIPDPositionVal = NextWord();
        }

        /// <summary>
        /// 显示后台读到的状态：实时值、lblMessage中的状态名和故障灯
        /// </summary>
        private void ShowMotorStatus(object sender, ProgressChangedEventArgs e)
        {
            // The percentage in the progress event carries no data; the values shown come from the
            // fields that StoreMotorStatus last filled.
            InitStatusReg();
            StringBuilder str = new StringBuilder();
            GetMotorStatusByIndex(str, m_byMotorStatus);
            lblMessage.Content = str.ToString();
            GetFaultStringByIndex(new StringBuilder(), m_byFaultStatus);
        }

        /// <summary>
        /// 显示写入/校验的结果m_wDownloadFlag：1通过，2失败
        /// </summary>
        private void Downloadtimer_Tick(object sender, EventArgs e)
        {
            // Any other flag value, such as 0, leaves the lamp and the label as they are; the
            // timer calls this every 100 ms.
            if (m_wDownloadFlag == 1)
            {
                ellipse_Verify.Fill = Brushes.Green;
                label_VerifyStatus.Content = "PASS";
            }
            else if (m_wDownloadFlag == 2)
            {
                ellipse_Verify.Fill = Brushes.Red;
                label_VerifyStatus.Content = "FAIL";
            }
        }
    }
}
