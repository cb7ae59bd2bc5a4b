/*
 * Moves motor settings in both directions between the parser object behind commonConfigSetting and
 * the nested sections of m_sMotorParamCfg. OpenSpecifyConfig has the parser load a file, then
 * copies each parser field into its matching section field. UpdateUIDataToUserCfg copies the same
 * pairs the other way, so the parser ends up holding the window's current values. The two methods
 * mirror each other section by section, so a field added to one must be added to the other with
 * the same pairing, or it will be lost on a load/save round trip. Slave ID and UID1 are the only
 * values whose type changes: they are hex text such as "0x1F" in the parser and bytes in
 * m_sMotorParamCfg.
 */
using System;

namespace IxbeZo
{
    public partial class MainWindow
    {
        #region 属性

        /// <summary>
        /// Wrapper over the field m_fileScriptParser; every load and save in this file goes
        /// through it, so replacing m_fileScriptParser changes which parser both directions use.
        /// </summary>
        private FileScriptParser commonConfigSetting
        {
            // Only the reference is stored, so assigning a different parser here drops whatever
            // the previous parser had loaded. Later loads and saves in this file then go to the
            // new object.
            set { m_fileScriptParser = value; }
            // There is no lazy creation. Callers get whatever m_fileScriptParser currently holds,
            // including null.
            get { return m_fileScriptParser; }
        }

        #endregion

        #region 函数
        /// <summary>
        /// 打开指定的配置文件
        /// </summary>
        /// <param name="filename">文件名</param>
        /// <returns>返回执行结果的错误码 0：表示成功</returns>
        public int OpenSpecifyConfig(string filename)
        {
            // iRet is only ever overwritten by LoadConfig, and any nonzero result returns at once.
            // So by the final return it can only be 0.
            int iRet = 0;
            // The parser fills its own m_ fields from the file first. No field of m_sMotorParamCfg
            // is touched until this call reports 0.
            iRet = commonConfigSetting.LoadConfig(filename);
            if (iRet != 0)
            {
                // A nonzero LoadConfig code is passed back unchanged, and m_sMotorParamCfg stays
                // exactly as it was before the call.
                return iRet;
            }
            /* 动力特性*/
            m_sMotorParamCfg.m_sMotorParamHwCfg.byJiDuiShu = commonConfigSetting.m_byPolePairs;
            // Each line copies one parser field into one section field, with no range check or
            // scaling in this method. A value such as a resistance of 0.5 read from the file lands
            // in the section as the parser produced it.
            m_sMotorParamCfg.m_sMotorParamHwCfg.fDianZu = commonConfigSetting.m_fRS;
            m_sMotorParamCfg.m_sMotorParamHwCfg.fDianGan = commonConfigSetting.m_fLQ;
            m_sMotorParamCfg.m_sMotorParamHwCfg.fFanDianDongShi = commonConfigSetting.m_fKe;
            m_sMotorParamCfg.m_sMotorParamHwCfg.fCaiYangDDianZu = commonConfigSetting.m_fHwRSHunt;
            m_sMotorParamCfg.m_sMotorParamHwCfg.byFanDaBeiShu = commonConfigSetting.m_byHwAmpGain;

            /* 方案特性参数 */
            m_sMotorParamCfg.m_sFocParamCfg.bySMPMode = commonConfigSetting.m_bySMPMode;
            // Every assignment targets a distinct field, so their order has no effect on the
            // result. The grouping is kept identical to UpdateUIDataToUserCfg so the two
            // directions can be compared line by line.
            m_sMotorParamCfg.m_sFocParamCfg.byStaTsam0En = commonConfigSetting.m_byStaTsam0En;
            m_sMotorParamCfg.m_sFocParamCfg.byPllSmoEn = commonConfigSetting.m_byPllSmoEn;
            m_sMotorParamCfg.m_sFocParamCfg.byStaPllEn = commonConfigSetting.m_byStaPllEn;
            m_sMotorParamCfg.m_sFocParamCfg.bySeg7En = commonConfigSetting.m_bySeg7En;
            m_sMotorParamCfg.m_sFocParamCfg.bySta7SegEn = commonConfigSetting.m_bySta7SegEn;
            m_sMotorParamCfg.m_sFocParamCfg.byAtanEn = commonConfigSetting.m_byAtanEn;
            m_sMotorParamCfg.m_sFocParamCfg.byStaSin = commonConfigSetting.m_byStaSin;
            m_sMotorParamCfg.m_sFocParamCfg.wFreqBase = commonConfigSetting.m_wFreqBase;
            m_sMotorParamCfg.m_sFocParamCfg.bySampleTime = commonConfigSetting.m_bySampleTime;
            m_sMotorParamCfg.m_sFocParamCfg.bySpdBw = commonConfigSetting.m_bySpdBw;
            m_sMotorParamCfg.m_sFocParamCfg.byEbwMode = commonConfigSetting.m_byEbwMode;
            m_sMotorParamCfg.m_sFocParamCfg.fLeadAngleSet = commonConfigSetting.m_fLeadAngleSet;
            m_sMotorParamCfg.m_sFocParamCfg.byEkNum = commonConfigSetting.m_byEkNum;
            m_sMotorParamCfg.m_sFocParamCfg.wEbw = commonConfigSetting.m_wEbw;
            m_sMotorParamCfg.m_sFocParamCfg.fAtoBw = commonConfigSetting.m_fAtoBw;

            /*充磁功能预定位参数 */
            m_sMotorParamCfg.m_sIpdAlignCfg.byRpdAlignEn = commonConfigSetting.m_byRpdAlignEn;
            // The RPD10 to RPD21 values are separate fields copied one by one. Adding another RPD
            // field means adding a line here and in UpdateUIDataToUserCfg.
            m_sMotorParamCfg.m_sIpdAlignCfg.byAlignTime = commonConfigSetting.m_byAlignTime;
            m_sMotorParamCfg.m_sIpdAlignCfg.byAlignDuty = commonConfigSetting.m_byAlignDuty;
            m_sMotorParamCfg.m_sIpdAlignCfg.byRPD10 = commonConfigSetting.m_byRPD10;
            m_sMotorParamCfg.m_sIpdAlignCfg.byRPD11 = commonConfigSetting.m_byRPD11;
            m_sMotorParamCfg.m_sIpdAlignCfg.byRPD12 = commonConfigSetting.m_byRPD12;
            m_sMotorParamCfg.m_sIpdAlignCfg.byRPD20 = commonConfigSetting.m_byRPD20;
            m_sMotorParamCfg.m_sIpdAlignCfg.byRPD21 = commonConfigSetting.m_byRPD21;
            /* 启动配置*/
            m_sMotorParamCfg.m_sStartCfg.byControlMode = commonConfigSetting.m_byControlMode;
            m_sMotorParamCfg.m_sStartCfg.fStartCurrent = commonConfigSetting.m_fStartCurrent;
            // The section fields byFocEfreqAccx and fFocEfreqMinx end in x while the parser fields
            // do not. The reverse assignments in UpdateUIDataToUserCfg use the same pairs, and
            // both sides must change together.
            m_sMotorParamCfg.m_sStartCfg.byFocEfreqAccx = commonConfigSetting.m_byFocEfreqAcc;
            m_sMotorParamCfg.m_sStartCfg.fFocEfreqMinx = commonConfigSetting.m_fFocEfreqMin;
            m_sMotorParamCfg.m_sStartCfg.byFocEfreqHold = commonConfigSetting.m_byFocEfreqHold;
            m_sMotorParamCfg.m_sStartCfg.byCloSpeed = commonConfigSetting.m_byCloSpeed;
            /* 运行配置 */
            m_sMotorParamCfg.m_sRunCfg.byStaIncTime = commonConfigSetting.m_byStaIncTime;
            // Run settings are copied as they stand. Nothing here relates the current-loop gains
            // (fDqKp, fDqKi) to the speed-loop gains (fWKp, fWKi).
            m_sMotorParamCfg.m_sRunCfg.byStbInc = commonConfigSetting.m_byStbInc;
            m_sMotorParamCfg.m_sRunCfg.byStaInc = commonConfigSetting.m_byStaInc;
            m_sMotorParamCfg.m_sRunCfg.fDqKp = commonConfigSetting.m_fDqKp;
            m_sMotorParamCfg.m_sRunCfg.fDqKi = commonConfigSetting.m_fDqKi;
            m_sMotorParamCfg.m_sRunCfg.fWKp = commonConfigSetting.m_fWKp;
            m_sMotorParamCfg.m_sRunCfg.fWKi = commonConfigSetting.m_fWKi;
            m_sMotorParamCfg.m_sRunCfg.byWoutMax = commonConfigSetting.m_byWoutMax;
            m_sMotorParamCfg.m_sRunCfg.byPwmOnoffhys = commonConfigSetting.m_byPwmOnoffhys;
            m_sMotorParamCfg.m_sRunCfg.byPwmOnoffhysClk = commonConfigSetting.m_byPwmOnoffhysClk;
            /* 风车配置 */
            m_sMotorParamCfg.m_sWindHandleCfg.byRsdEn = commonConfigSetting.m_byRsdEn;
            m_sMotorParamCfg.m_sWindHandleCfg.byStaticSpeed = commonConfigSetting.m_byStaticSpeed;
            m_sMotorParamCfg.m_sWindHandleCfg.byRevBrakeSpeed = commonConfigSetting.m_byRevBrakeSpeed;
            m_sMotorParamCfg.m_sWindHandleCfg.byForwardStaSpeed = commonConfigSetting.m_byForwardStaSpeed;
            /* 其他配置 */
            m_sMotorParamCfg.m_sOhterCfg.bySpdCtrlMd = commonConfigSetting.m_bySpdCtrlMd;
            // m_sOhterCfg is the section name used in both methods. A rename of that section has
            // to be applied in both copy blocks.
            m_sMotorParamCfg.m_sOhterCfg.byPwmOffDis = commonConfigSetting.m_byPwmOffDis;
            m_sMotorParamCfg.m_sOhterCfg.byPwmRevEn = commonConfigSetting.m_byPwmRevEn;
            m_sMotorParamCfg.m_sOhterCfg.byQuickSta = commonConfigSetting.m_byQuickSta;
            m_sMotorParamCfg.m_sOhterCfg.byCurveEnSpd = commonConfigSetting.m_byCurveEnSpd;
            m_sMotorParamCfg.m_sOhterCfg.byFgMul = commonConfigSetting.m_byFgMul;
            m_sMotorParamCfg.m_sOhterCfg.byFgDiv = commonConfigSetting.m_byFgDiv;
            m_sMotorParamCfg.m_sOhterCfg.byFgIdleSet = commonConfigSetting.m_byFgIdleSet;
            m_sMotorParamCfg.m_sOhterCfg.byFgSet = commonConfigSetting.m_byFgSet;
            m_sMotorParamCfg.m_sOhterCfg.byFgRd = commonConfigSetting.m_byFgRd;
            m_sMotorParamCfg.m_sOhterCfg.byStartClk = commonConfigSetting.m_byStartClk;
            /* 保护配置 */
            m_sMotorParamCfg.m_sProtectCfg.byFaultRecovTimes = commonConfigSetting.m_byFaultRecovTimes;
            m_sMotorParamCfg.m_sProtectCfg.byLock0 = commonConfigSetting.m_byLock0;
            m_sMotorParamCfg.m_sProtectCfg.byLock1 = commonConfigSetting.m_byLock1;
            m_sMotorParamCfg.m_sProtectCfg.byLock2 = commonConfigSetting.m_byLock2;
            m_sMotorParamCfg.m_sProtectCfg.byLossPhaseEn = commonConfigSetting.m_byLossPhaseEn;

            // The lock minimum and maximum speeds are copied independently, without being compared
            // to each other.
            m_sMotorParamCfg.m_sProtectCfg.wLockMinSpeed = commonConfigSetting.m_wLockMinSpeed;
            m_sMotorParamCfg.m_sProtectCfg.wLocMaxSpeed = commonConfigSetting.m_wLocMaxSpeed;
            m_sMotorParamCfg.m_sProtectCfg.byLockEmfThd = commonConfigSetting.m_byLockEmfThd;
            m_sMotorParamCfg.m_sProtectCfg.fLockEmf = commonConfigSetting.m_fLockEmf;
            m_sMotorParamCfg.m_sProtectCfg.fLpNorhCurrent = commonConfigSetting.m_fLpNorhCurrent;
            /* 拓展特性 */
            m_sMotorParamCfg.m_sExtendCfg.bySpeedVSet = commonConfigSetting.m_bySpeedVSet;
            // The extended settings follow the same one-to-one pattern. wLimitSpeed is carried
            // over as read, with no relation enforced to the target-curve speeds below.
            m_sMotorParamCfg.m_sExtendCfg.byVRefSel = commonConfigSetting.m_byVRefSel;
            m_sMotorParamCfg.m_sExtendCfg.byFgTimeSel = commonConfigSetting.m_byFgTimeSel;
            m_sMotorParamCfg.m_sExtendCfg.wLimitSpeed = commonConfigSetting.m_wLimitSpeed;
            /* 目标转速曲线配置 */
            m_sMotorParamCfg.m_sTargetSpdCurve.byXON0 = commonConfigSetting.m_byXON0;
            m_sMotorParamCfg.m_sTargetSpdCurve.byX_ON = commonConfigSetting.m_byX_ON;
            m_sMotorParamCfg.m_sTargetSpdCurve.byPreCtrlMode = commonConfigSetting.m_byPreCtrlMode;
            // The speed and current bounds of the target curve are copied field by field. Nothing
            // in this method orders wMinSpeed against wMaxSpeed, or fMinCurrent against
            // fMaxCurrent.
            m_sMotorParamCfg.m_sTargetSpdCurve.wMinSpeed = commonConfigSetting.m_wMinSpeed;
            m_sMotorParamCfg.m_sTargetSpdCurve.wMaxSpeed = commonConfigSetting.m_wMaxSpeed;
            m_sMotorParamCfg.m_sTargetSpdCurve.fMinCurrent = commonConfigSetting.m_fMinCurrent;
            m_sMotorParamCfg.m_sTargetSpdCurve.fMaxCurrent = commonConfigSetting.m_fMaxCurrent;
            m_sMotorParamCfg.m_sTargetSpdCurve.byYMaxSel = commonConfigSetting.m_byYMaxSel;
            m_sMotorParamCfg.m_sTargetSpdCurve.byPwmX98En = commonConfigSetting.m_byPwmX98En;
            m_sMotorParamCfg.m_sTargetSpdCurve.byY_ON = commonConfigSetting.m_byY_ON;
            // The Y points are copied as independent bytes. No interpolation or monotonic check
            // happens here.
            m_sMotorParamCfg.m_sTargetSpdCurve.byY_25 = commonConfigSetting.m_byY_25;
            m_sMotorParamCfg.m_sTargetSpdCurve.byY_50 = commonConfigSetting.m_byY_50;
            m_sMotorParamCfg.m_sTargetSpdCurve.byY_75 = commonConfigSetting.m_byY_75;
            byte tmp = 0x00;
            string strTmp;
            /* 
             * 说明：字符窜类型设置字符窜为16进制数高位字符自动转为特殊符号,转字符串时需要转一下
             * */
            strTmp = commonConfigSetting.m_strSlaveId;
            // Convert.ToByte with base 16 accepts an optional "0x" prefix, so text written back as
            // "0x12" round-trips to 0x12. Text that is empty, not hex, or above FF returns an
            // error code, after the sections above have already been copied into m_sMotorParamCfg.
            try
            {
                // Worked values: "0x1F" and "1F" both give 31, "FF" gives 255, and "100" throws
                // OverflowException, which is caught below. A null m_strSlaveId gives 0 without an
                // exception, because Convert.ToByte returns 0 for null.
                tmp = Convert.ToByte(strTmp, 16);
                // The slave ID is stored before UID1 is parsed. If UID1's text is bad, bySlaveId
                // has already changed while UID1 keeps its old value.
                m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId = tmp;
                // strTmp is reused for the second string. From here on, tmp and strTmp refer to
                // UID1.
                strTmp = commonConfigSetting.m_strUID1;
                tmp = Convert.ToByte(strTmp, 16);
                m_sMotorParamCfg.m_sUserStatusInfoCfg.UID1 = tmp;
            }
            catch (Exception)
            {
                // Any exception type gives the same code 1, so the caller cannot tell which string
                // failed or why. The user status bytes, special register and on/off test sections
                // below are not copied in that case and keep their previous contents.
                return 1;
            }
            // This point is reached only after both hex strings parsed. The rest of the user
            // status section is plain byte copies.
            m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpdCtrl = commonConfigSetting.m_bySpdCtrl;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpiDebug = commonConfigSetting.m_bySpiDebug;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byMotorDir = commonConfigSetting.m_byMotorDir;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byPwmEn = commonConfigSetting.m_byPwmEn;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byFDS0 = commonConfigSetting.m_byFDS0;
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byFDS1 = commonConfigSetting.m_byFDS1;
            /* 特别寄存器配置 */
            m_sMotorParamCfg.m_eSpecialRegCfg.byOcpSel = commonConfigSetting.m_byOcpSel;
            // Special register fields copy one to one, with the same names on both sides apart
            // from the m_ and by prefixes.
            m_sMotorParamCfg.m_eSpecialRegCfg.bySlpDis = commonConfigSetting.m_bySlpDis;
            m_sMotorParamCfg.m_eSpecialRegCfg.byOvpSel = commonConfigSetting.m_byOvpSel;
            m_sMotorParamCfg.m_eSpecialRegCfg.byTsdSel = commonConfigSetting.m_byTsdSel;
            m_sMotorParamCfg.m_eSpecialRegCfg.byDzSet = commonConfigSetting.m_byDzSet;
            m_sMotorParamCfg.m_eSpecialRegCfg.byDpmDis = commonConfigSetting.m_byDpmDis;
            m_sMotorParamCfg.m_eSpecialRegCfg.byOvpDis = commonConfigSetting.m_byOvpDis;
            m_sMotorParamCfg.m_eSpecialRegCfg.byOcpDis = commonConfigSetting.m_byOcpDis;
            m_sMotorParamCfg.m_eSpecialRegCfg.byTsdDis = commonConfigSetting.m_byTsdDis;
            m_sMotorParamCfg.m_eSpecialRegCfg.byBootMod = commonConfigSetting.m_byBootMod;
            m_sMotorParamCfg.m_eSpecialRegCfg.byUvloDis = commonConfigSetting.m_byUvloDis;
            m_sMotorParamCfg.m_eSpecialRegCfg.byIsdBrakeEn = commonConfigSetting.m_byIsdBrakeEn;
            m_sMotorParamCfg.m_eSpecialRegCfg.byIdleBrakeEn = commonConfigSetting.m_byIdleBrakeEn;
            m_sMotorParamCfg.m_eSpecialRegCfg.byTSMin = commonConfigSetting.m_byTSMin;
            m_sMotorParamCfg.m_eSpecialRegCfg.byRvsAlignEn = commonConfigSetting.m_byRvsAlignEn;
            m_sMotorParamCfg.m_eSpecialRegCfg.byRvsCutSel = commonConfigSetting.m_byRvsCutSel;
            m_sMotorParamCfg.m_eSpecialRegCfg.byNewSingle = commonConfigSetting.m_byNewSingle;
            m_sMotorParamCfg.m_eSpecialRegCfg.byDigTst = commonConfigSetting.m_byDigTst;
            /* 启停测试 */
            m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuty = commonConfigSetting.m_byStartOnOffDuty;
            // In the on/off test section the names differ by side: m_byStartOnOffDuty,
            // m_byStartDurationTime, m_byStopDurationTime and m_wTotalCnt pair with byStartDuty,
            // byStartDuration, byStopDuration and wTotalSetCnt. UpdateUIDataToUserCfg uses exactly
            // these pairs in reverse.
            m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuration = commonConfigSetting.m_byStartDurationTime;
            m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuty = commonConfigSetting.m_byStopDuty;
            m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuration = commonConfigSetting.m_byStopDurationTime;
            m_sMotorParamCfg.m_sOnOffTestCfg.wTotalSetCnt = commonConfigSetting.m_wTotalCnt;
            // iRet is always 0 here, because every failure path returned earlier.
            return iRet;
        }
        /// <summary>
        /// Copies every section of m_sMotorParamCfg back into the parser's fields, using the same
        /// pairs as OpenSpecifyConfig in reverse. It only assigns fields and writes no file itself.
        /// The result tells whether the copy happened, not whether anything was persisted.
        /// </summary>
        private bool UpdateUIDataToUserCfg()
        {
            // The guard runs before any assignment. A false result therefore means the parser was
            // not modified at all.
            if (null == commonConfigSetting || null == m_sMotorParamCfg)
            {
                return false;
            }
            /* 动力特性*/
            commonConfigSetting.m_byPolePairs = m_sMotorParamCfg.m_sMotorParamHwCfg.byJiDuiShu;
            // These are the exact reverse of the load assignments. Keeping both lists in step is
            // what lets a loaded configuration be written back unchanged.
            commonConfigSetting.m_fRS = m_sMotorParamCfg.m_sMotorParamHwCfg.fDianZu;
            commonConfigSetting.m_fLQ = m_sMotorParamCfg.m_sMotorParamHwCfg.fDianGan;
            commonConfigSetting.m_fKe = m_sMotorParamCfg.m_sMotorParamHwCfg.fFanDianDongShi;
            commonConfigSetting.m_fHwRSHunt = m_sMotorParamCfg.m_sMotorParamHwCfg.fCaiYangDDianZu;
            commonConfigSetting.m_byHwAmpGain = m_sMotorParamCfg.m_sMotorParamHwCfg.byFanDaBeiShu;

            /* 方案特性参数*/
            commonConfigSetting.m_bySMPMode = m_sMotorParamCfg.m_sFocParamCfg.bySMPMode;
            commonConfigSetting.m_byStaTsam0En = m_sMotorParamCfg.m_sFocParamCfg.byStaTsam0En;
            commonConfigSetting.m_byPllSmoEn = m_sMotorParamCfg.m_sFocParamCfg.byPllSmoEn;
            commonConfigSetting.m_byStaPllEn = m_sMotorParamCfg.m_sFocParamCfg.byStaPllEn;
            commonConfigSetting.m_bySeg7En = m_sMotorParamCfg.m_sFocParamCfg.bySeg7En;
            commonConfigSetting.m_bySta7SegEn = m_sMotorParamCfg.m_sFocParamCfg.bySta7SegEn;
            commonConfigSetting.m_byAtanEn = m_sMotorParamCfg.m_sFocParamCfg.byAtanEn;
            commonConfigSetting.m_byStaSin = m_sMotorParamCfg.m_sFocParamCfg.byStaSin;
            commonConfigSetting.m_wFreqBase = m_sMotorParamCfg.m_sFocParamCfg.wFreqBase;
            commonConfigSetting.m_bySampleTime = m_sMotorParamCfg.m_sFocParamCfg.bySampleTime;
            commonConfigSetting.m_bySpdBw = m_sMotorParamCfg.m_sFocParamCfg.bySpdBw;
            commonConfigSetting.m_byEbwMode = m_sMotorParamCfg.m_sFocParamCfg.byEbwMode;
            commonConfigSetting.m_fLeadAngleSet = m_sMotorParamCfg.m_sFocParamCfg.fLeadAngleSet;
            commonConfigSetting.m_byEkNum = m_sMotorParamCfg.m_sFocParamCfg.byEkNum;
            commonConfigSetting.m_wEbw = m_sMotorParamCfg.m_sFocParamCfg.wEbw;
            commonConfigSetting.m_fAtoBw = m_sMotorParamCfg.m_sFocParamCfg.fAtoBw;
            /*充磁功能预定位参数*/
            commonConfigSetting.m_byRpdAlignEn = m_sMotorParamCfg.m_sIpdAlignCfg.byRpdAlignEn;
            commonConfigSetting.m_byAlignTime = m_sMotorParamCfg.m_sIpdAlignCfg.byAlignTime;
            commonConfigSetting.m_byAlignDuty = m_sMotorParamCfg.m_sIpdAlignCfg.byAlignDuty;
            commonConfigSetting.m_byRPD10 = m_sMotorParamCfg.m_sIpdAlignCfg.byRPD10;
            commonConfigSetting.m_byRPD11 = m_sMotorParamCfg.m_sIpdAlignCfg.byRPD11;
            commonConfigSetting.m_byRPD12 = m_sMotorParamCfg.m_sIpdAlignCfg.byRPD12;
            commonConfigSetting.m_byRPD20 = m_sMotorParamCfg.m_sIpdAlignCfg.byRPD20;
            commonConfigSetting.m_byRPD21 = m_sMotorParamCfg.m_sIpdAlignCfg.byRPD21;

            /* 启动配置*/
            commonConfigSetting.m_byControlMode = m_sMotorParamCfg.m_sStartCfg.byControlMode;
            commonConfigSetting.m_fStartCurrent = m_sMotorParamCfg.m_sStartCfg.fStartCurrent;
            // These are the reverse of the x-suffixed pairs in the start section of
            // OpenSpecifyConfig.
            commonConfigSetting.m_byFocEfreqAcc = m_sMotorParamCfg.m_sStartCfg.byFocEfreqAccx;
            commonConfigSetting.m_fFocEfreqMin = m_sMotorParamCfg.m_sStartCfg.fFocEfreqMinx;
            commonConfigSetting.m_byFocEfreqHold = m_sMotorParamCfg.m_sStartCfg.byFocEfreqHold;
            commonConfigSetting.m_byCloSpeed = m_sMotorParamCfg.m_sStartCfg.byCloSpeed;
            /* 运行配置 */
            commonConfigSetting.m_byStaIncTime = m_sMotorParamCfg.m_sRunCfg.byStaIncTime;
            commonConfigSetting.m_byStbInc = m_sMotorParamCfg.m_sRunCfg.byStbInc;
            commonConfigSetting.m_byStaInc = m_sMotorParamCfg.m_sRunCfg.byStaInc;
            commonConfigSetting.m_fDqKp = m_sMotorParamCfg.m_sRunCfg.fDqKp;
            commonConfigSetting.m_fDqKi = m_sMotorParamCfg.m_sRunCfg.fDqKi;
            commonConfigSetting.m_fWKp = m_sMotorParamCfg.m_sRunCfg.fWKp;
            commonConfigSetting.m_fWKi = m_sMotorParamCfg.m_sRunCfg.fWKi;
            commonConfigSetting.m_byWoutMax = m_sMotorParamCfg.m_sRunCfg.byWoutMax;
            commonConfigSetting.m_byPwmOnoffhys = m_sMotorParamCfg.m_sRunCfg.byPwmOnoffhys;
            commonConfigSetting.m_byPwmOnoffhysClk = m_sMotorParamCfg.m_sRunCfg.byPwmOnoffhysClk;
            /* 风车配置 */
            commonConfigSetting.m_byRsdEn = m_sMotorParamCfg.m_sWindHandleCfg.byRsdEn;
            commonConfigSetting.m_byStaticSpeed = m_sMotorParamCfg.m_sWindHandleCfg.byStaticSpeed;
            commonConfigSetting.m_byRevBrakeSpeed = m_sMotorParamCfg.m_sWindHandleCfg.byRevBrakeSpeed;
            commonConfigSetting.m_byForwardStaSpeed = m_sMotorParamCfg.m_sWindHandleCfg.byForwardStaSpeed;
            /* 其他配置 */
            commonConfigSetting.m_bySpdCtrlMd = m_sMotorParamCfg.m_sOhterCfg.bySpdCtrlMd;
            // Reads from m_sOhterCfg, the same section the load writes to.
            commonConfigSetting.m_byPwmOffDis = m_sMotorParamCfg.m_sOhterCfg.byPwmOffDis;
            commonConfigSetting.m_byPwmRevEn = m_sMotorParamCfg.m_sOhterCfg.byPwmRevEn;
            commonConfigSetting.m_byQuickSta = m_sMotorParamCfg.m_sOhterCfg.byQuickSta;
            commonConfigSetting.m_byCurveEnSpd = m_sMotorParamCfg.m_sOhterCfg.byCurveEnSpd;
            commonConfigSetting.m_byFgMul = m_sMotorParamCfg.m_sOhterCfg.byFgMul;
            commonConfigSetting.m_byFgDiv = m_sMotorParamCfg.m_sOhterCfg.byFgDiv;
            commonConfigSetting.m_byFgIdleSet = m_sMotorParamCfg.m_sOhterCfg.byFgIdleSet;
            commonConfigSetting.m_byFgSet = m_sMotorParamCfg.m_sOhterCfg.byFgSet;
            commonConfigSetting.m_byFgRd = m_sMotorParamCfg.m_sOhterCfg.byFgRd;
            commonConfigSetting.m_byStartClk = m_sMotorParamCfg.m_sOhterCfg.byStartClk;
            /* 保护配置 */
            commonConfigSetting.m_byFaultRecovTimes = m_sMotorParamCfg.m_sProtectCfg.byFaultRecovTimes;
            commonConfigSetting.m_byLock0 = m_sMotorParamCfg.m_sProtectCfg.byLock0;
            commonConfigSetting.m_byLock1 = m_sMotorParamCfg.m_sProtectCfg.byLock1;
            commonConfigSetting.m_byLock2 = m_sMotorParamCfg.m_sProtectCfg.byLock2;
            commonConfigSetting.m_byLossPhaseEn = m_sMotorParamCfg.m_sProtectCfg.byLossPhaseEn;

            // Like the load, this copies the lock speed bounds without comparing them.
            commonConfigSetting.m_wLockMinSpeed = m_sMotorParamCfg.m_sProtectCfg.wLockMinSpeed;
            commonConfigSetting.m_wLocMaxSpeed = m_sMotorParamCfg.m_sProtectCfg.wLocMaxSpeed;
            commonConfigSetting.m_byLockEmfThd = m_sMotorParamCfg.m_sProtectCfg.byLockEmfThd;
            commonConfigSetting.m_fLockEmf = m_sMotorParamCfg.m_sProtectCfg.fLockEmf;
            commonConfigSetting.m_fLpNorhCurrent = m_sMotorParamCfg.m_sProtectCfg.fLpNorhCurrent;
            /* 拓展特性 */
            commonConfigSetting.m_bySpeedVSet = m_sMotorParamCfg.m_sExtendCfg.bySpeedVSet;
            commonConfigSetting.m_byVRefSel = m_sMotorParamCfg.m_sExtendCfg.byVRefSel;
            commonConfigSetting.m_byFgTimeSel = m_sMotorParamCfg.m_sExtendCfg.byFgTimeSel;
            commonConfigSetting.m_wLimitSpeed = m_sMotorParamCfg.m_sExtendCfg.wLimitSpeed;
            /* 目标转速曲线配置 */
            commonConfigSetting.m_byXON0 = m_sMotorParamCfg.m_sTargetSpdCurve.byXON0;
            commonConfigSetting.m_byX_ON = m_sMotorParamCfg.m_sTargetSpdCurve.byX_ON;
            commonConfigSetting.m_byPreCtrlMode = m_sMotorParamCfg.m_sTargetSpdCurve.byPreCtrlMode;
            // The curve speed and current bounds go back as they are, including any values changed
            // since loading.
            commonConfigSetting.m_wMinSpeed = m_sMotorParamCfg.m_sTargetSpdCurve.wMinSpeed;
            commonConfigSetting.m_wMaxSpeed = m_sMotorParamCfg.m_sTargetSpdCurve.wMaxSpeed;
            commonConfigSetting.m_fMinCurrent = m_sMotorParamCfg.m_sTargetSpdCurve.fMinCurrent;
            commonConfigSetting.m_fMaxCurrent = m_sMotorParamCfg.m_sTargetSpdCurve.fMaxCurrent;
            commonConfigSetting.m_byYMaxSel = m_sMotorParamCfg.m_sTargetSpdCurve.byYMaxSel;
            commonConfigSetting.m_byPwmX98En = m_sMotorParamCfg.m_sTargetSpdCurve.byPwmX98En;
            commonConfigSetting.m_byY_ON = m_sMotorParamCfg.m_sTargetSpdCurve.byY_ON;
            commonConfigSetting.m_byY_25 = m_sMotorParamCfg.m_sTargetSpdCurve.byY_25;
            commonConfigSetting.m_byY_50 = m_sMotorParamCfg.m_sTargetSpdCurve.byY_50;
            commonConfigSetting.m_byY_75 = m_sMotorParamCfg.m_sTargetSpdCurve.byY_75;
            /* 用户配置*/
            byte tmp = 0x00;
            string strTmp;
            /* 
             * 说明：字符窜类型设置字符窜为16进制数高位字符自动转为特殊符号,转字符串时需要转一下
             * */
            tmp = m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId;
            // "0x{0:X2}" always yields 0x followed by two uppercase hex digits: 5 becomes "0x05"
            // and 171 becomes "0xAB". Convert.ToByte with base 16 in OpenSpecifyConfig reads this
            // form back to the same byte.
            strTmp = String.Format("0x{0:X2}", tmp);
            commonConfigSetting.m_strSlaveId = strTmp;
            tmp = m_sMotorParamCfg.m_sUserStatusInfoCfg.UID1;
            // UID1 uses the same format. Formatting a byte cannot fail, so unlike the load this
            // step needs no try block.
            strTmp = String.Format("0x{0:X2}", tmp);
            commonConfigSetting.m_strUID1 = strTmp;

            // The remaining user status fields are plain byte copies, matching the load.
            commonConfigSetting.m_bySpdCtrl = m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpdCtrl;
            commonConfigSetting.m_bySpiDebug = m_sMotorParamCfg.m_sUserStatusInfoCfg.bySpiDebug;
            commonConfigSetting.m_byMotorDir = m_sMotorParamCfg.m_sUserStatusInfoCfg.byMotorDir;
            commonConfigSetting.m_byPwmEn = m_sMotorParamCfg.m_sUserStatusInfoCfg.byPwmEn;
            commonConfigSetting.m_byFDS0 = m_sMotorParamCfg.m_sUserStatusInfoCfg.byFDS0;
            commonConfigSetting.m_byFDS1 = m_sMotorParamCfg.m_sUserStatusInfoCfg.byFDS1;
            /* 特别寄存器配置 */
            commonConfigSetting.m_byOcpSel = m_sMotorParamCfg.m_eSpecialRegCfg.byOcpSel;
            // Special register fields go back one to one, in the same order as the load.
            commonConfigSetting.m_bySlpDis = m_sMotorParamCfg.m_eSpecialRegCfg.bySlpDis;
            commonConfigSetting.m_byOvpSel = m_sMotorParamCfg.m_eSpecialRegCfg.byOvpSel;
            commonConfigSetting.m_byTsdSel = m_sMotorParamCfg.m_eSpecialRegCfg.byTsdSel;
            commonConfigSetting.m_byDzSet = m_sMotorParamCfg.m_eSpecialRegCfg.byDzSet;
            commonConfigSetting.m_byDpmDis = m_sMotorParamCfg.m_eSpecialRegCfg.byDpmDis;
            commonConfigSetting.m_byOvpDis = m_sMotorParamCfg.m_eSpecialRegCfg.byOvpDis;
            commonConfigSetting.m_byOcpDis = m_sMotorParamCfg.m_eSpecialRegCfg.byOcpDis;
            commonConfigSetting.m_byTsdDis = m_sMotorParamCfg.m_eSpecialRegCfg.byTsdDis;
            commonConfigSetting.m_byBootMod = m_sMotorParamCfg.m_eSpecialRegCfg.byBootMod;
            commonConfigSetting.m_byUvloDis = m_sMotorParamCfg.m_eSpecialRegCfg.byUvloDis;
            commonConfigSetting.m_byIsdBrakeEn = m_sMotorParamCfg.m_eSpecialRegCfg.byIsdBrakeEn;
            commonConfigSetting.m_byIdleBrakeEn = m_sMotorParamCfg.m_eSpecialRegCfg.byIdleBrakeEn;
            commonConfigSetting.m_byTSMin = m_sMotorParamCfg.m_eSpecialRegCfg.byTSMin;
            commonConfigSetting.m_byRvsAlignEn = m_sMotorParamCfg.m_eSpecialRegCfg.byRvsAlignEn;
            commonConfigSetting.m_byRvsCutSel = m_sMotorParamCfg.m_eSpecialRegCfg.byRvsCutSel;
            commonConfigSetting.m_byNewSingle = m_sMotorParamCfg.m_eSpecialRegCfg.byNewSingle;
            commonConfigSetting.m_byDigTst = m_sMotorParamCfg.m_eSpecialRegCfg.byDigTst;
            /* 启停测试 */
            commonConfigSetting.m_byStartOnOffDuty = m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuty;
            // These pairs mirror the on/off test mapping in OpenSpecifyConfig, where the parser
            // names differ from the section names.
            commonConfigSetting.m_byStartDurationTime = m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuration;
            commonConfigSetting.m_byStopDuty = m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuty;
            commonConfigSetting.m_byStopDurationTime = m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuration;
            commonConfigSetting.m_wTotalCnt = m_sMotorParamCfg.m_sOnOffTestCfg.wTotalSetCnt;

            // true means only that both references were present and every field was copied into
            // the parser.
            return true;
        }
        #endregion
    }
}
