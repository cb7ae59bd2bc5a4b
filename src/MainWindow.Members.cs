/*
 * Holds the state that the MainWindow partial files share, and the window constructor. This
 * includes the configuration objects, the register tables, the 40-byte register image, and the
 * status words written by the background reader. It also includes the counters, animations and
 * timers. The constructor hooks the worker and timer events and creates the working directories.
 * It then looks for programmers and prepares the tabs, buttons and sliders. Last, it loads either
 * the configuration saved at the previous exit or the defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using CommonFuncCSharp;

namespace IxbeZo
{
    public partial class MainWindow
    {
        #region 成员

        FileScriptParser m_fileScriptParser = new FileScriptParser();
        S_MotorParamCfg m_sMotorParamCfg = new S_MotorParamCfg();

        /// <summary>
        /// Each table has room for RetDef.REG_MAX_ADD, that is 384, address/value pairs. sPreReg is
        /// the table that ExecuteDebugOpt sends through DLL_FT8215CmdPassThrough.
        /// </summary>
        DllDebuggerAPI.S_PreReg sPreReg = NewPreReg();
        DllDebuggerAPI.S_PreReg sPreRReg = NewPreReg();
        DllDebuggerAPI.S_PreReg sPreCcfgReg = NewPreReg();

        /// <summary>
        /// 40 bytes hold the whole register image: 35 bytes for 0x85 to 0xA7 plus the five debug
        /// registers, indexes 35 to 39.
        /// </summary>
        byte[] m_byEfuseArr = new byte[40];
        byte[] m_byREfuseArr = new byte[40];
        byte[] m_byWEfuseBitArr = new byte[1024];
        byte[] m_byREfuseBitArr = new byte[1024];
        byte[] m_byAdminREfuseBitArr = new byte[1024];

        /// <summary>
        /// The status words are written by StoreMotorStatus on the worker thread and read by
        /// ShowMotorStatus; m_wRunningSpeed is also cleared when the worker ends.
        /// </summary>
        ushort m_wTgtSrcVal, m_wDownloadFlag, m_wMotorFlag, m_wRunningSpeed, m_wTheta, m_wOmega, m_wUDCVal,
            m_wWOUTVal, m_wUQVal, m_wUDVal, m_wIA_MaxVal, m_wIB_MaxVal, m_wIC_MaxVal, m_wIA_ARefVal, m_wIB_ARefVal,
            m_wIC_ARefVal, m_wEmfVal, m_wPwmReal, m_wIQFDBVal, m_wTimArrVal, m_wIPDPositionVal;
        byte m_byWriteBufSrcMode, m_byIsLoadDefault, m_byPreCtrlMode, m_byDebugFlag, m_byCommunicationStatus,
            m_bySlaveId, m_byMotorStatus, m_byFaultStatus, m_byTabIndex;
        UInt32 m_dwPassCnt, m_dwFailCnt, m_dwTotalCnt, m_dwOkFailFlag;
        int m_i32SuccCnt, m_i32FailCnt;
        float m_fHW_ADC_REF, m_fHW_AMPGAIN, m_fHW_RSHUNT, m_fMotorVoltageBase, m_fMotorSpeedBase, m_fMotorCurrentBase;
        bool m_bFindDev, m_isInitialized, m_bFinishedTest;
        string m_strWriteBinFile;
        E_BtnOptType m_eBtnOptType;

        DateTime dtBeginTime, dtEndTime;
        DoubleAnimation da;
        Storyboard myStoryboard, myStaustStoryboard;

        /// <summary>
        /// The constructor only hooks Tick and does not start this timer.
        /// </summary>
        DispatcherTimer Downloadtimer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(100) };
        // OnTimer, OffTimer and timeThread belong to an on/off test run that nothing starts;
        // Window_Closing stops them.
        DispatcherTimer OnTimer = new DispatcherTimer();
        DispatcherTimer OffTimer = new DispatcherTimer();
        Thread timeThread = new Thread(() => { });

        List<DllDebuggerAPI.S_DevInfo> m_DevList = new List<DllDebuggerAPI.S_DevInfo>();

        /// <summary>
        /// Win32 OutputDebugString sends text to an attached debugger or debug viewer; nothing
        /// appears in the window.
        /// </summary>
        [DllImport("kernel32.dll")]
        static extern void OutputDebugString(string lpOutputString);

        #endregion

        public MainWindow()
        {
            InitializeComponent();
            // The handlers are attached once, here, so every run of the worker uses the same three
            // handlers.
            m_bgWorker.DoWork += ReadMotorStatusWork;
            m_bgWorker.ProgressChanged += ShowMotorStatus;
            m_bgWorker.RunWorkerCompleted += CompleteWork;
            Downloadtimer.Tick += Downloadtimer_Tick;

            // Both directories are relative to the current directory, not the executable's folder.
            // CreateDirectory does nothing if a directory already exists.
            Directory.CreateDirectory(Environment.CurrentDirectory + "\\UserConfigFile");
            Directory.CreateDirectory(Environment.CurrentDirectory + "\\log");

            //查找编程器
            DllDebuggerAPI.DLL_GPLB32GetDevList(m_DevList);
            // With no programmer found, the Read ID button stays disabled and no communication
            // status is requested.
            m_bFindDev = (m_DevList.Count > 0);
            btn_ReadID.IsEnabled = m_bFindDev;
            if (m_bFindDev)
            {
                GetCommStatus();
            }
            InitTabControl(0);
            InitAllBtnDisplay(false);
            InitDownloadHShow(checkBox_EnableWritingMode.IsChecked == true);

            InitSliderTicks(slider_WOutMax, "Cfg_RunWoutMax");
            InitSliderTicks(slider_XON0, "Cfg_CurveCfgXON0");
            InitSliderTicks(slider_XON, "Cfg_CurveCfgXON");
            InitSliderTicks(slider_YON, "Cfg_CurveCfgYON");
            InitSliderTicks(slider_Y25, "Cfg_CurveCfgY25");
            InitSliderTicks(slider_Y50, "Cfg_CurveCfgY50");
            InitSliderTicks(slider_Y75, "Cfg_CurveCfgY75");
            InitSliderTicks(slider_YMaxSel, "Cfg_CurveCfgYMaxSel");

            //打开上次关闭时保存的配置，否则载入缺省配置
            string strConfig = Properties.Settings.Default.CurrentConfig;
            // OpenSpecifyConfig runs only if the saved path exists. Any non-zero result falls back
            // to the defaults, the same as a missing file.
            if (File.Exists(strConfig) && OpenSpecifyConfig(strConfig) == 0)
            {
                UpdateUserConfigToUI();
                InitStatusReg();
                checkBox_LogEn.IsChecked = (commonConfigSetting.m_byLogEn == 1);
            }
            else
            {
                LoadDefaultConfig();
            }

            // Any control event raised while the constructor fills the controls sees this flag
            // still false.
            m_isInitialized = true;
        }

        /// <summary>
        /// The method is static because instance field initializers cannot call instance methods.
        /// Each call creates two new arrays of 384 entries, so the three tables share no storage.
        /// </summary>
        static DllDebuggerAPI.S_PreReg NewPreReg()
        {
            DllDebuggerAPI.S_PreReg sReg = new DllDebuggerAPI.S_PreReg();
            sReg.adwRegAdd = new UInt32[RetDef.REG_MAX_ADD];
            sReg.adwRegVal = new UInt32[RetDef.REG_MAX_ADD];
            return sReg;
        }
    }
}
