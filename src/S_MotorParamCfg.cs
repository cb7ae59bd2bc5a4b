/*
 * Holds the motor configuration as one object made of thirteen section objects, each a plain class
 * of public byte, ushort and float fields. Every field's initializer is its default value, so a
 * newly built S_MotorParamCfg is already the complete default configuration with nothing to call
 * first. The sections share no state and have no methods; callers read and write the fields
 * directly, and the field types fix each value's range: 0..255 for byte and 0..65535 for ushort.
 */
namespace IxbeZo
{
    /// <summary>
    /// 电机参数配置，初始值即缺省配置（与MainWindow.xaml中的Cfg_资源一致）
    /// </summary>
    public class S_MotorParamCfg
    {
        /// <summary>
        /// Each section is created by its initializer, so none is null on a new object; the fields
        /// are public, so any of them can still be replaced later.
        /// </summary>
        public S_MotorParamHwCfg m_sMotorParamHwCfg = new S_MotorParamHwCfg();
        public S_FocParamCfg m_sFocParamCfg = new S_FocParamCfg();
        public S_IpdAlignCfg m_sIpdAlignCfg = new S_IpdAlignCfg();
        public S_StartCfg m_sStartCfg = new S_StartCfg();
        public S_RunCfg m_sRunCfg = new S_RunCfg();
        public S_WindHandleCfg m_sWindHandleCfg = new S_WindHandleCfg();
        public S_OhterCfg m_sOhterCfg = new S_OhterCfg();
        public S_ProtectCfg m_sProtectCfg = new S_ProtectCfg();
        public S_ExtendCfg m_sExtendCfg = new S_ExtendCfg();
        public S_TargetSpdCurve m_sTargetSpdCurve = new S_TargetSpdCurve();
        public S_UserStatusInfoCfg m_sUserStatusInfoCfg = new S_UserStatusInfoCfg();
        public E_SpecialRegCfg m_eSpecialRegCfg = new E_SpecialRegCfg();
        public S_OnOffTestCfg m_sOnOffTestCfg = new S_OnOffTestCfg();
    }

    /// <summary>
    /// 电机基础参数
    /// </summary>
    public class S_MotorParamHwCfg
    {
        /// <summary>
        /// Pole pairs link mechanical speed to electrical frequency: at the 6000 r/min used as the
        /// top speed below, 4 pairs give 6000 / 60 × 4 = 400 Hz.
        /// </summary>
        public byte byJiDuiShu = 4;             //极对数
        public float fDianZu = 1.0f;            //电阻 欧姆
        public float fDianGan = 0.5f;           //电感 mH
        /// <summary>
        /// Scaled per 1000 r/min, so at 6000 r/min the default 1.0 corresponds to 6 V of back EMF.
        /// </summary>
        public float fFanDianDongShi = 1.0f;    //反电动势 V/1000r/min
        public float fCaiYangDDianZu = 0.1f;    //采样电阻 欧姆
        /// <summary>
        /// Holds a selection index rather than the gain, so the stored 2 is not itself a
        /// multiplier.
        /// </summary>
        public byte byFanDaBeiShu = 2;          //放大倍数序号：x8
    }

    /// <summary>
    /// FOC参数
    /// </summary>
    public class S_FocParamCfg
    {
        public byte bySMPMode = 0;
        public byte byStaTsam0En = 0;
        public byte byPllSmoEn = 0;
        public byte byStaPllEn = 0;
        public byte bySeg7En = 0;
        public byte bySta7SegEn = 0;
        public byte byAtanEn = 0;
        public byte byStaSin = 0;
        public ushort wFreqBase = 800;          //频率基准 Hz
        public byte bySampleTime = 0;
        public byte bySpdBw = 0;
        public byte byEbwMode = 0;
        public float fLeadAngleSet = 0.0f;
        public byte byEkNum = 0;
        /// <summary>
        /// 2040 does not fit in a byte; as a ushort this field, like wFreqBase, allows 0..65535.
        /// </summary>
        public ushort wEbw = 2040;
        public float fAtoBw = 50;
    }

    /// <summary>
    /// 预定位/RPD
    /// </summary>
    public class S_IpdAlignCfg
    {
        /// <summary>
        /// The default 1 selects pre-alignment, and the RPD bytes below all default to 0.
        /// </summary>
        public byte byRpdAlignEn = 1;           //0关闭 1预定位 2RPD
        public byte byAlignTime = 1;
        public byte byAlignDuty = 1;
        public byte byRPD10 = 0;
        public byte byRPD11 = 0;
        public byte byRPD12 = 0;
        public byte byRPD20 = 0;
        public byte byRPD21 = 0;
    }

    /// <summary>
    /// 启动配置
    /// </summary>
    public class S_StartCfg
    {
        public byte byControlMode = 2;          //0开环 1电流 2速度
        public float fStartCurrent = 0.5f;
        public byte byFocEfreqAccx = 2;
        public float fFocEfreqMinx = 1.0f;
        public byte byFocEfreqHold = 0;
        public byte byCloSpeed = 0;
    }

    /// <summary>
    /// 运行配置
    /// </summary>
    public class S_RunCfg
    {
        public byte byStaIncTime = 0;
        public byte byStbInc = 3;
        public byte byStaInc = 3;
        public float fDqKp = 1.0f;
        public float fDqKi = 0.1f;
        public float fWKp = 1.0f;
        public float fWKi = 0.05f;
        public byte byWoutMax = 63;
        public byte byPwmOnoffhys = 0;
        public byte byPwmOnoffhysClk = 0;
    }

    /// <summary>
    /// 风车（顺逆风）处理
    /// </summary>
    public class S_WindHandleCfg
    {
        public byte byRsdEn = 0;
        public byte byStaticSpeed = 28;
        /// <summary>
        /// 240 is close to the byte limit of 255; larger settings cannot be stored in this field.
        /// </summary>
        public byte byRevBrakeSpeed = 240;
        public byte byForwardStaSpeed = 0;
    }

    /// <summary>
    /// 其它配置
    /// </summary>
    public class S_OhterCfg
    {
        /// <summary>
        /// Kept as a raw byte, not as E_SpdCtrlMode, so the number and the enum member named in the
        /// comment must be kept consistent by hand.
        /// </summary>
        public byte bySpdCtrlMd = 2;            //E_SpdCtrlMode.AUTO_MODE
        public byte byPwmOffDis = 0;
        public byte byPwmRevEn = 0;
        public byte byQuickSta = 0;
        public byte byCurveEnSpd = 0;
        public byte byFgMul = 0;
        public byte byFgDiv = 0;
        public byte byFgIdleSet = 0;
        public byte byFgSet = 0;
        public byte byFgRd = 0;
        public byte byStartClk = 0;
    }

    /// <summary>
    /// 保护配置
    /// </summary>
    public class S_ProtectCfg
    {
        public byte byFaultRecovTimes = 0;
        public byte byLock0 = 0;
        public byte byLock1 = 0;
        public byte byLock2 = 0;
        public byte byLossPhaseEn = 0;
        /// <summary>
        /// The defaults keep the wLockMinSpeed..wLocMaxSpeed range ordered, 500 below 6000; these
        /// fields do not enforce min ≤ max themselves.
        /// </summary>
        public ushort wLockMinSpeed = 500;
        public ushort wLocMaxSpeed = 6000;
        public byte byLockEmfThd = 0;
        public float fLockEmf = 1.0f;
        public float fLpNorhCurrent = 0.5f;
    }

    /// <summary>
    /// 拓展配置
    /// </summary>
    public class S_ExtendCfg
    {
        public byte bySpeedVSet = 0;
        public byte byVRefSel = 0;              //4.5V
        public byte byFgTimeSel = 0;
        /// <summary>
        /// 6000 is also the default of wLocMaxSpeed and wMaxSpeed; the three are separate fields,
        /// so changing one leaves the others as they are.
        /// </summary>
        public ushort wLimitSpeed = 6000;
    }

    /// <summary>
    /// 目标转速曲线
    /// </summary>
    public class S_TargetSpdCurve
    {
        public byte byXON0 = 4;
        public byte byX_ON = 8;
        public byte byPreCtrlMode = 2;
        /// <summary>
        /// The defaults give a speed range of 1000..6000 and a current range of 0.5..2.0, and
        /// nothing here checks that each minimum stays below its maximum.
        /// </summary>
        public ushort wMinSpeed = 1000;
        public ushort wMaxSpeed = 6000;
        public float fMinCurrent = 0.5f;
        public float fMaxCurrent = 2.0f;
        public byte byYMaxSel = 0;
        public byte byPwmX98En = 0;
        /// <summary>
        /// The Y defaults rise 20, 40, 70, 100 across the ON, 25, 50 and 75 points, so the default
        /// curve increases steadily.
        /// </summary>
        public byte byY_ON = 20;
        public byte byY_25 = 40;
        public byte byY_50 = 70;
        public byte byY_75 = 100;
    }

    /// <summary>
    /// 用户状态配置
    /// </summary>
    public class S_UserStatusInfoCfg
    {
        public byte bySlaveId = 0x2A;
        public byte UID1 = 0x00;
        public byte bySpdCtrl = 0;
        public byte bySpiDebug = 0;
        public byte byMotorDir = 0;
        public byte byPwmEn = 0;
        public byte byFDS0 = 0;
        public byte byFDS1 = 0;
    }

    /// <summary>
    /// 特别寄存器配置，只来自配置文件（byUvloDis也来自读ID）
    /// </summary>
    public class E_SpecialRegCfg
    {
        public byte byOcpSel = 0;
        public byte bySlpDis = 0;
        public byte byOvpSel = 0;
        public byte byTsdSel = 0;
        public byte byDzSet = 0;
        public byte byDpmDis = 0;
        public byte byOvpDis = 0;
        public byte byOcpDis = 0;
        public byte byTsdDis = 0;
        public byte byBootMod = 0;
        public byte byUvloDis = 0;
        public byte byIsdBrakeEn = 0;
        public byte byIdleBrakeEn = 0;
        public byte byTSMin = 0;
        public byte byRvsAlignEn = 0;
        public byte byRvsCutSel = 0;
        public byte byNewSingle = 0;
        public byte byDigTst = 0;
    }

    /// <summary>
    /// 启停测试
    /// </summary>
    public class S_OnOffTestCfg
    {
        public byte byOnOffTestEn = 0;
        public byte byStartDuty = 50;
        public byte byStartDuration = 5;
        public byte byStopDuty = 0;
        public byte byStopDuration = 5;
        /// <summary>
        /// As a ushort the count can reach 65535, while the duty and duration bytes stop at 255;
        /// the default of 100 goes with start and stop durations of 5.
        /// </summary>
        public ushort wTotalSetCnt = 100;
    }
}
