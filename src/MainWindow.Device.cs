using System;
using System.ComponentModel;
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
        /// 启动后读取电机状态的后台线程，结束时由CompleteWork显示结果
        /// </summary>
        BackgroundWorker m_bgWorker = new BackgroundWorker() { WorkerSupportsCancellation = true };

        /// <summary>
        /// 把寄存器表写入芯片RAM；返回0成功
        /// </summary>
        private int ExecuteDebugOpt()
        {
            int nRtn = InitParamBeforeDebug();
            if (nRtn != 0)
            {
                return nRtn;
            }

            Byte byMode = (Byte)E_DebuggModeType.eDEBUG_MODE_OTP_TO_RAM_WITH_MOTOR;
            Byte byObj = (Byte)E_DownloadObjType.eDOWN_OBJ_SRAM;
            if (true != DllDebuggerAPI.DLL_GPLB32SetOptType(byMode, byObj))
            {
                return RetDef.ERR_SET_OPT_TYPE_FAIL;
            }
            return DllDebuggerAPI.DLL_FT8215CmdPassThrough(1, ref sPreReg);
        }

        /// <summary>
        /// 写入速度指令0使电机停止，并取消后台读取
        /// </summary>
        private void ExecuteStopOperation()
        {
            m_eBtnOptType = E_BtnOptType.eBtn_OPT_STOP;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpdCtrl = 0;
            ExecuteDebugOpt();
            CancelBackWorker();
        }

        private void CancelBackWorker()
        {
            if (m_bgWorker.IsBusy)
            {
                m_bgWorker.CancelAsync();
            }
        }

        /// <summary>
        /// 写入寄存器表启动电机，指示灯闪烁，后台等待电机进入RUN
        /// </summary>
        private void btnStartBw_Click(object sender, RoutedEventArgs e)
        {
            if (m_bgWorker.IsBusy)
            {
                return;
            }
            m_eBtnOptType = E_BtnOptType.eBtn_OPT_START;
            if (ExecuteDebugOperation() != 0)
            {
                return;
            }
            lblMessage.Content = "RUN";
            dtBeginTime = DateTime.Now;

            da = new DoubleAnimation(1.0, 0.2, new Duration(TimeSpan.FromMilliseconds(500)));
            da.AutoReverse = true;
            da.RepeatBehavior = RepeatBehavior.Forever;
            Storyboard.SetTargetProperty(da, new PropertyPath(UIElement.OpacityProperty));
            myStoryboard = new Storyboard();
            myStoryboard.Children.Add(da);
            myStoryboard.Begin(flagEllipse, true);
            myStaustStoryboard = new Storyboard();
            myStaustStoryboard.Children.Add(da.Clone());
            myStaustStoryboard.Begin(StatusLed, true);

            m_bgWorker.RunWorkerAsync(m_DevList[0].m_strDevSN);
        }

        /// <summary>
        /// 每30ms读一次状态：RUN结果为0，FAULT或3秒内未RUN结果为1
        /// </summary>
        private void ReadMotorStatusWork(object sender, DoWorkEventArgs e)
        {
            DllDebuggerAPI.S_ByteArrayDef sByteArrayTmp = new DllDebuggerAPI.S_ByteArrayDef();
            sByteArrayTmp.byStatusBuf = new Byte[RetDef.STATUS_BUF_MAX_SIZE];
            e.Result = 1;
            for (int i = 0; i < 100; i++)
            {
                if (m_bgWorker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                if (RetDef.RET_OK == DllDebuggerAPI.DLL_GPLB32DownloaderGetNandID((string)e.Argument, RetDef.STATUS_BUF_MAX_SIZE, ref sByteArrayTmp, 1))
                {
                    Byte byMotorStatus = sByteArrayTmp.byStatusBuf[(int)Rol_AttrbuteDef.eRol_OP_State];
                    if (byMotorStatus == 4)     //RUN
                    {
                        e.Result = 0;
                        return;
                    }
                    if (byMotorStatus == 7)     //FAULT
                    {
                        return;
                    }
                }
                Thread.Sleep(30);
            }
        }

        /// <summary>
        /// 显示写入/校验的结果m_wDownloadFlag：1通过，2失败
        /// </summary>
        private void Downloadtimer_Tick(object sender, EventArgs e)
        {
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
