using System;

namespace IxbeZo
{
    public partial class MainWindow
    {
        // 寄存器表 m_byEfuseArr[0..39]（InitParamBeforeDebug依次写到0x85~0xA7, 0x04, 0x06, 0x02, 0x03, 0xF2；
        // 0x88~0xA7即[3..34]由Generate烧入OTP）。位按低位在前依次排列，"reg.bit"为起始位。
        // 增益、电机常数与速度取相对基值之比的Q15(GetQFamatVal)高位，电流取GetIValue的高位；
        // wFreqBase、fLeadAngleSet、fFocEfreqMinx、byStaticSpeed、byRevBrakeSpeed、fLockEmf取各自Get函数的编码。
        //
        //  0x85.0 byOcpSel 2     0x85.2 byOvpSel 2     0x85.4 byTsdSel 2      0x85.6 byDzSet 2
        //  0x86.0 bySlpDis 1     0x86.1 byDpmDis 1     0x86.2 byOvpDis 1      0x86.3 byOcpDis 1
        //  0x86.4 byTsdDis 1     0x86.5 byBootMod 1    0x86.6 byIsdBrakeEn 1  0x86.7 byIdleBrakeEn 1
        //  0x87.0 byTSMin 2      0x87.2 byRvsAlignEn 1 0x87.3 byRvsCutSel 2   0x87.5 byNewSingle 1
        //  0x88   bySlaveId << 1 | byUvloDis          0x89   UID1
        //  0x8A.0 byJiDuiShu 4         0x8A.4 byFanDaBeiShu 2      0x8A.6 fDianZu 4            0x8B.2 fDianGan 4
        //  0x8B.6 fFanDianDongShi 4    0x8C.2 fCaiYangDDianZu 4    0x8C.6 bySMPMode 2          0x8D.0 byStaTsam0En 1
        //  0x8D.1 byPllSmoEn 1         0x8D.2 byStaPllEn 1         0x8D.3 bySeg7En 1           0x8D.4 bySta7SegEn 1
        //  0x8D.5 byAtanEn 1           0x8D.6 byStaSin 1           0x8D.7 wFreqBase 4          0x8E.3 bySampleTime 2
        //  0x8E.5 bySpdBw 2            0x8E.7 byEbwMode 2          0x8F.1 fLeadAngleSet 3      0x8F.4 byEkNum 2
        //  0x8F.6 wEbw 6               0x90.4 fAtoBw 8             0x91.4 byRpdAlignEn 2       0x91.6 byAlignTime 2
        //  0x92.0 byAlignDuty 2        0x92.2 byRPD10 1            0x92.3 byRPD11 1            0x92.4 byRPD12 2
        //  0x92.6 byRPD20 1            0x92.7 byRPD21 2            0x93.1 byControlMode 2      0x93.3 fStartCurrent 4
        //  0x93.7 byFocEfreqAccx 2     0x94.1 fFocEfreqMinx 4      0x94.5 byFocEfreqHold 2     0x94.7 byCloSpeed 2
        //  0x95.1 byStaIncTime 2       0x95.3 byStbInc 2           0x95.5 byStaInc 2           0x95.7 fDqKp 4
        //  0x96.3 fDqKi 4              0x96.7 fWKp 4               0x97.3 fWKi 4               0x97.7 byWoutMax 6
        //  0x98.5 byPwmOnoffhys 1      0x98.6 byPwmOnoffhysClk 1   0x98.7 byRsdEn 1            0x99.0 byStaticSpeed 3
        //  0x99.3 byRevBrakeSpeed 3    0x99.6 byForwardStaSpeed 2  0x9A.0 bySpdCtrlMd 2        0x9A.2 byPwmOffDis 1
        //  0x9A.3 byPwmRevEn 1         0x9A.4 byQuickSta 1         0x9A.5 byCurveEnSpd 1       0x9A.6 byFgMul 2
        //  0x9B.0 byFgDiv 2            0x9B.2 byFgIdleSet 1        0x9B.3 byFgSet 1            0x9B.4 byFgRd 1
        //  0x9B.5 byStartClk 1         0x9B.6 byFaultRecovTimes 2  0x9C.0 byLock0 1            0x9C.1 byLock1 1
        //  0x9C.2 byLock2 1            0x9C.3 byLossPhaseEn 1      0x9C.4 wLockMinSpeed 4      0x9D.0 wLocMaxSpeed 4
        //  0x9D.4 byLockEmfThd 2       0x9D.6 fLockEmf 3           0x9E.1 fLpNorhCurrent 4     0x9E.5 bySpeedVSet 2
        //  0x9E.7 byVRefSel 2          0x9F.1 byFgTimeSel 2        0x9F.3 wLimitSpeed 4        0x9F.7 byXON0 5
        //  0xA0.4 byX_ON 6             0xA1.2 byPreCtrlMode 2      0xA1.4 wMinSpeed 5          0xA2.1 wMaxSpeed 5
        //  0xA2.6 fMinCurrent 5        0xA3.3 fMaxCurrent 5        0xA4.0 byYMaxSel 2          0xA4.2 byPwmX98En 1
        //  0xA4.3 byY_ON 7             0xA5.2 byY_25 7             0xA6.1 byY_50 7             0xA7.0 byY_75 7
        //  0x04 byFDS0   0x06 byFDS1   0x02 bySpdCtrl（速度指令）
        //  0x03 bit0 byPwmEn, bit1 byMotorDir, bit2 bySpiDebug   0xF2 byDigTst

        /// <summary>
        /// 由配置计算寄存器表m_byEfuseArr；极对数为0或采样电阻不大于0时基值无法计算，返回false且不改动表
        /// </summary>
        private bool CaclulateParam()
        {
            S_MotorParamHwCfg sHwCfg = m_sMotorParamCfg.m_sMotorParamHwCfg;
            S_FocParamCfg sFocCfg = m_sMotorParamCfg.m_sFocParamCfg;
            S_IpdAlignCfg sAlignCfg = m_sMotorParamCfg.m_sIpdAlignCfg;
            S_StartCfg sStartCfg = m_sMotorParamCfg.m_sStartCfg;
            S_RunCfg sRunCfg = m_sMotorParamCfg.m_sRunCfg;
            S_WindHandleCfg sWindCfg = m_sMotorParamCfg.m_sWindHandleCfg;
            S_OhterCfg sOtherCfg = m_sMotorParamCfg.m_sOhterCfg;
            S_ProtectCfg sProtectCfg = m_sMotorParamCfg.m_sProtectCfg;
            S_ExtendCfg sExtendCfg = m_sMotorParamCfg.m_sExtendCfg;
            S_TargetSpdCurve sCurveCfg = m_sMotorParamCfg.m_sTargetSpdCurve;
            S_UserStatusInfoCfg sUserCfg = m_sMotorParamCfg.m_sUserStatusInfoCfg;
            E_SpecialRegCfg sSpecialCfg = m_sMotorParamCfg.m_eSpecialRegCfg;

            if (sHwCfg.byJiDuiShu == 0 || !(sHwCfg.fCaiYangDDianZu > 0))
            {
                return false;
            }
            CacluCurrenAndSpeedBase();
            m_fHW_ADC_REF = GetAdcRefVoltage(sExtendCfg.byVRefSel);
            m_fHW_AMPGAIN = GetAmpGain(sHwCfg.byFanDaBeiShu);
            m_fHW_RSHUNT = sHwCfg.fCaiYangDDianZu;
            double fImpedanceBase = m_fMotorVoltageBase / m_fMotorCurrentBase;
            double fOmegaBase = 2 * Math.PI * sFocCfg.wFreqBase;

            Array.Clear(m_byEfuseArr, 0, m_byEfuseArr.Length);

            //--特别寄存器 0x85~0x87--
            int iBitPos = 0;
            PutRegBits(ref iBitPos, sSpecialCfg.byOcpSel, 2);
            PutRegBits(ref iBitPos, sSpecialCfg.byOvpSel, 2);
            PutRegBits(ref iBitPos, sSpecialCfg.byTsdSel, 2);
            PutRegBits(ref iBitPos, sSpecialCfg.byDzSet, 2);
            PutRegBits(ref iBitPos, sSpecialCfg.bySlpDis, 1);
            PutRegBits(ref iBitPos, sSpecialCfg.byDpmDis, 1);
            PutRegBits(ref iBitPos, sSpecialCfg.byOvpDis, 1);
            PutRegBits(ref iBitPos, sSpecialCfg.byOcpDis, 1);
            PutRegBits(ref iBitPos, sSpecialCfg.byTsdDis, 1);
            PutRegBits(ref iBitPos, sSpecialCfg.byBootMod, 1);
            PutRegBits(ref iBitPos, sSpecialCfg.byIsdBrakeEn, 1);
            PutRegBits(ref iBitPos, sSpecialCfg.byIdleBrakeEn, 1);
            PutRegBits(ref iBitPos, sSpecialCfg.byTSMin, 2);
            PutRegBits(ref iBitPos, sSpecialCfg.byRvsAlignEn, 1);
            PutRegBits(ref iBitPos, sSpecialCfg.byRvsCutSel, 2);
            PutRegBits(ref iBitPos, sSpecialCfg.byNewSingle, 1);

            //--从机地址与UVLO禁止位(与WriteChipIDReg、ShowChipIDInfo相同)，UID1--
            m_byEfuseArr[3] = (byte)((sUserCfg.bySlaveId << 1) | (sSpecialCfg.byUvloDis & 0x01));
            m_byEfuseArr[4] = sUserCfg.UID1;

            //--0x8A~0xA7--
            iBitPos = 5 * 8;
            //电机基础参数
            PutRegBits(ref iBitPos, sHwCfg.byJiDuiShu, 4);
            PutRegBits(ref iBitPos, sHwCfg.byFanDaBeiShu, 2);
            PutRegBits(ref iBitPos, Q15TopBits(GetQFamatVal(sHwCfg.fDianZu / fImpedanceBase, 15), 4), 4);                 // R/Zbase
            PutRegBits(ref iBitPos, Q15TopBits(GetQFamatVal(sHwCfg.fDianGan / 1000 * fOmegaBase / fImpedanceBase, 15), 4), 4);  // L(mH)*w/Zbase
            PutRegBits(ref iBitPos, Q15TopBits(GetQFamatVal(sHwCfg.fFanDianDongShi * m_fMotorSpeedBase / 1000 / m_fMotorVoltageBase, 15), 4), 4); // Ke*Sbase/Vbase
            PutRegBits(ref iBitPos, Q15TopBits(GetQFamatVal(sHwCfg.fCaiYangDDianZu, 15), 4), 4);                        // shunt/1ohm
            //FOC
            PutRegBits(ref iBitPos, sFocCfg.bySMPMode, 2);
            PutRegBits(ref iBitPos, sFocCfg.byStaTsam0En, 1);
            PutRegBits(ref iBitPos, sFocCfg.byPllSmoEn, 1);
            PutRegBits(ref iBitPos, sFocCfg.byStaPllEn, 1);
            PutRegBits(ref iBitPos, sFocCfg.bySeg7En, 1);
            PutRegBits(ref iBitPos, sFocCfg.bySta7SegEn, 1);
            PutRegBits(ref iBitPos, sFocCfg.byAtanEn, 1);
            PutRegBits(ref iBitPos, sFocCfg.byStaSin, 1);
            PutRegBits(ref iBitPos, GetFreqBaseIdx(sFocCfg.wFreqBase), 4);
            PutRegBits(ref iBitPos, sFocCfg.bySampleTime, 2);
            PutRegBits(ref iBitPos, sFocCfg.bySpdBw, 2);
            PutRegBits(ref iBitPos, sFocCfg.byEbwMode, 2);
            PutRegBits(ref iBitPos, GetLeadAnglebyValue(sFocCfg.fLeadAngleSet), 3);
            PutRegBits(ref iBitPos, sFocCfg.byEkNum, 2);
            PutRegBits(ref iBitPos, Q15TopBits(GetQFamatVal(sFocCfg.wEbw / 32768.0, 15), 6), 6);                       // Ebw/32768
            PutRegBits(ref iBitPos, (UInt32)sFocCfg.fAtoBw, 8);
            //预定位/RPD
            PutRegBits(ref iBitPos, sAlignCfg.byRpdAlignEn, 2);
            PutRegBits(ref iBitPos, sAlignCfg.byAlignTime, 2);
            PutRegBits(ref iBitPos, sAlignCfg.byAlignDuty, 2);
            PutRegBits(ref iBitPos, sAlignCfg.byRPD10, 1);
            PutRegBits(ref iBitPos, sAlignCfg.byRPD11, 1);
            PutRegBits(ref iBitPos, sAlignCfg.byRPD12, 2);
            PutRegBits(ref iBitPos, sAlignCfg.byRPD20, 1);
            PutRegBits(ref iBitPos, sAlignCfg.byRPD21, 2);
            //启动
            PutRegBits(ref iBitPos, sStartCfg.byControlMode, 2);
            PutRegBits(ref iBitPos, Q15TopBits(GetIValue(sStartCfg.fStartCurrent), 4), 4);
            PutRegBits(ref iBitPos, sStartCfg.byFocEfreqAccx, 2);
            PutRegBits(ref iBitPos, GetFocEFreqMinVal(sStartCfg.fFocEfreqMinx), 4);
            PutRegBits(ref iBitPos, sStartCfg.byFocEfreqHold, 2);
            PutRegBits(ref iBitPos, sStartCfg.byCloSpeed, 2);
            //运行
            PutRegBits(ref iBitPos, sRunCfg.byStaIncTime, 2);
            PutRegBits(ref iBitPos, sRunCfg.byStbInc, 2);
            PutRegBits(ref iBitPos, sRunCfg.byStaInc, 2);
            PutRegBits(ref iBitPos, Q15TopBits(GetQFamatVal(sRunCfg.fDqKp / 4, 15), 4), 4);                            // Kp/4
            PutRegBits(ref iBitPos, Q15TopBits(GetQFamatVal(sRunCfg.fDqKi / 0.5, 15), 4), 4);                          // Ki/0.5
            PutRegBits(ref iBitPos, Q15TopBits(GetQFamatVal(sRunCfg.fWKp / 4, 15), 4), 4);
            PutRegBits(ref iBitPos, Q15TopBits(GetQFamatVal(sRunCfg.fWKi / 0.5, 15), 4), 4);
            PutRegBits(ref iBitPos, sRunCfg.byWoutMax, 6);
            PutRegBits(ref iBitPos, sRunCfg.byPwmOnoffhys, 1);
            PutRegBits(ref iBitPos, sRunCfg.byPwmOnoffhysClk, 1);
            //风车
            PutRegBits(ref iBitPos, sWindCfg.byRsdEn, 1);
            PutRegBits(ref iBitPos, GetStaticSpeed(sWindCfg.byStaticSpeed), 3);
            PutRegBits(ref iBitPos, GetRevBrakeSpeed(sWindCfg.byRevBrakeSpeed), 3);
            PutRegBits(ref iBitPos, sWindCfg.byForwardStaSpeed, 2);
            //其它
            PutRegBits(ref iBitPos, sOtherCfg.bySpdCtrlMd, 2);
            PutRegBits(ref iBitPos, sOtherCfg.byPwmOffDis, 1);
            PutRegBits(ref iBitPos, sOtherCfg.byPwmRevEn, 1);
            PutRegBits(ref iBitPos, sOtherCfg.byQuickSta, 1);
            PutRegBits(ref iBitPos, sOtherCfg.byCurveEnSpd, 1);
            PutRegBits(ref iBitPos, sOtherCfg.byFgMul, 2);
            PutRegBits(ref iBitPos, sOtherCfg.byFgDiv, 2);
            PutRegBits(ref iBitPos, sOtherCfg.byFgIdleSet, 1);
            PutRegBits(ref iBitPos, sOtherCfg.byFgSet, 1);
            PutRegBits(ref iBitPos, sOtherCfg.byFgRd, 1);
            PutRegBits(ref iBitPos, sOtherCfg.byStartClk, 1);
            //保护
            PutRegBits(ref iBitPos, sProtectCfg.byFaultRecovTimes, 2);
            PutRegBits(ref iBitPos, sProtectCfg.byLock0, 1);
            PutRegBits(ref iBitPos, sProtectCfg.byLock1, 1);
            PutRegBits(ref iBitPos, sProtectCfg.byLock2, 1);
            PutRegBits(ref iBitPos, sProtectCfg.byLossPhaseEn, 1);
            PutRegBits(ref iBitPos, Q15TopBits(GetQFamatVal(sProtectCfg.wLockMinSpeed / m_fMotorSpeedBase, 15), 4), 4);
            PutRegBits(ref iBitPos, Q15TopBits(GetQFamatVal(sProtectCfg.wLocMaxSpeed / m_fMotorSpeedBase, 15), 4), 4);
            PutRegBits(ref iBitPos, sProtectCfg.byLockEmfThd, 2);
            PutRegBits(ref iBitPos, GetLockEmfVal(sProtectCfg.fLockEmf), 3);
            PutRegBits(ref iBitPos, Q15TopBits(GetIValue(sProtectCfg.fLpNorhCurrent), 4), 4);
            //扩展
            PutRegBits(ref iBitPos, sExtendCfg.bySpeedVSet, 2);
            PutRegBits(ref iBitPos, sExtendCfg.byVRefSel, 2);
            PutRegBits(ref iBitPos, sExtendCfg.byFgTimeSel, 2);
            PutRegBits(ref iBitPos, Q15TopBits(GetQFamatVal(sExtendCfg.wLimitSpeed / m_fMotorSpeedBase, 15), 4), 4);
            //转速曲线
            PutRegBits(ref iBitPos, sCurveCfg.byXON0, 5);
            PutRegBits(ref iBitPos, sCurveCfg.byX_ON, 6);
            PutRegBits(ref iBitPos, sCurveCfg.byPreCtrlMode, 2);
            PutRegBits(ref iBitPos, Q15TopBits(GetQFamatVal(sCurveCfg.wMinSpeed / m_fMotorSpeedBase, 15), 5), 5);
            PutRegBits(ref iBitPos, Q15TopBits(GetQFamatVal(sCurveCfg.wMaxSpeed / m_fMotorSpeedBase, 15), 5), 5);
            PutRegBits(ref iBitPos, Q15TopBits(GetIValue(sCurveCfg.fMinCurrent), 5), 5);
            PutRegBits(ref iBitPos, Q15TopBits(GetIValue(sCurveCfg.fMaxCurrent), 5), 5);
            PutRegBits(ref iBitPos, sCurveCfg.byYMaxSel, 2);
            PutRegBits(ref iBitPos, sCurveCfg.byPwmX98En, 1);
            PutRegBits(ref iBitPos, sCurveCfg.byY_ON, 7);
            PutRegBits(ref iBitPos, sCurveCfg.byY_25, 7);
            PutRegBits(ref iBitPos, sCurveCfg.byY_50, 7);
            PutRegBits(ref iBitPos, sCurveCfg.byY_75, 7);

            //--调试寄存器 0x04 0x06 0x02 0x03 0xF2--
            m_byEfuseArr[35] = sUserCfg.byFDS0;
            m_byEfuseArr[36] = sUserCfg.byFDS1;
            m_byEfuseArr[37] = sUserCfg.bySpdCtrl;
            m_byEfuseArr[38] = (byte)((sUserCfg.byPwmEn & 0x01) | ((sUserCfg.byMotorDir & 0x01) << 1) | ((sUserCfg.bySpiDebug & 0x01) << 2));
            m_byEfuseArr[39] = sSpecialCfg.byDigTst;

            return true;
        }

        /// <summary>
        /// 把dwVal的低iBits位从第iBitPos位起写入m_byEfuseArr（低位在前），iBitPos随之后移
        /// </summary>
        private void PutRegBits(ref int iBitPos, UInt32 dwVal, int iBits)
        {
            for (int i = 0; i < iBits; i++, iBitPos++)
            {
                m_byEfuseArr[iBitPos / 8] |= (byte)(((dwVal >> i) & 0x01) << (iBitPos % 8));
            }
        }

        /// <summary>
        /// Q15值(满量程32767)的高iBits位
        /// </summary>
        private static UInt32 Q15TopBits(UInt32 dwQ15Val, int iBits)
        {
            return dwQ15Val >> (15 - iBits);
        }
    }
}
