/*
 * Saves and loads a flat motor configuration as text, using reflection over every public field of
 * FileScriptParser. SaveConfig writes one name=value line per field in the order GetFields returns
 * them. LoadConfig reads lines back one at a time, looks up each name and converts the text to
 * that field's type. Both use the invariant culture, so the file reads back the same whatever the
 * regional settings of the machine. Both report failure as 1 rather than throwing.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace IxbeZo
{
    /// <summary>
    /// 配置文件(.pfd)：每个字段一行 name=value，数值按不变区域格式书写
    /// </summary>
    public class FileScriptParser
    {
        /// <summary>
        /// Every public field here is saved and loaded by name, so adding a field adds a line to
        /// new files. Renaming a field makes older files fail to load, because LoadConfig rejects
        /// names it cannot find.
        /// </summary>
        public byte m_byPolePairs;
        public float m_fRS;
        public float m_fLQ;
        public float m_fKe;
        public float m_fHwRSHunt;
        public byte m_byHwAmpGain;
        public byte m_bySMPMode;
        public byte m_byStaTsam0En;
        public byte m_byPllSmoEn;
        public byte m_byStaPllEn;
        public byte m_bySeg7En;
        public byte m_bySta7SegEn;
        public byte m_byAtanEn;
        public byte m_byStaSin;
        public ushort m_wFreqBase;
        public byte m_bySampleTime;
        public byte m_bySpdBw;
        public byte m_byEbwMode;
        public float m_fLeadAngleSet;
        public byte m_byEkNum;
        public ushort m_wEbw;
        public float m_fAtoBw;
        public byte m_byRpdAlignEn;
        public byte m_byAlignTime;
        public byte m_byAlignDuty;
        public byte m_byRPD10;
        public byte m_byRPD11;
        public byte m_byRPD12;
        public byte m_byRPD20;
        public byte m_byRPD21;
        public byte m_byControlMode;
        public float m_fStartCurrent;
        public byte m_byFocEfreqAcc;
        public float m_fFocEfreqMin;
        public byte m_byFocEfreqHold;
        public byte m_byCloSpeed;
        public byte m_byStaIncTime;
        public byte m_byStbInc;
        public byte m_byStaInc;
        public float m_fDqKp;
        public float m_fDqKi;
        public float m_fWKp;
        public float m_fWKi;
        public byte m_byWoutMax;
        public byte m_byPwmOnoffhys;
        public byte m_byPwmOnoffhysClk;
        public byte m_byRsdEn;
        public byte m_byStaticSpeed;
        public byte m_byRevBrakeSpeed;
        public byte m_byForwardStaSpeed;
        public byte m_bySpdCtrlMd;
        public byte m_byPwmOffDis;
        public byte m_byPwmRevEn;
        public byte m_byQuickSta;
        public byte m_byCurveEnSpd;
        public byte m_byFgMul;
        public byte m_byFgDiv;
        public byte m_byFgIdleSet;
        public byte m_byFgSet;
        public byte m_byFgRd;
        public byte m_byStartClk;
        public byte m_byFaultRecovTimes;
        public byte m_byLock0;
        public byte m_byLock1;
        public byte m_byLock2;
        public byte m_byLossPhaseEn;
        public ushort m_wLockMinSpeed;
        public ushort m_wLocMaxSpeed;
        public byte m_byLockEmfThd;
        public float m_fLockEmf;
        public float m_fLpNorhCurrent;
        public byte m_bySpeedVSet;
        public byte m_byVRefSel;
        public byte m_byFgTimeSel;
        public ushort m_wLimitSpeed;
        public byte m_byXON0;
        public byte m_byX_ON;
        public byte m_byPreCtrlMode;
        public ushort m_wMinSpeed;
        public ushort m_wMaxSpeed;
        public float m_fMinCurrent;
        public float m_fMaxCurrent;
        public byte m_byYMaxSel;
        public byte m_byPwmX98En;
        public byte m_byY_ON;
        public byte m_byY_25;
        public byte m_byY_50;
        public byte m_byY_75;
        /// <summary>
        /// A null string is saved as an empty value and loads back as an empty string, not as null.
        /// </summary>
        public string m_strSlaveId;
        public string m_strUID1;
        public byte m_bySpdCtrl;
        public byte m_bySpiDebug;
        public byte m_byMotorDir;
        public byte m_byPwmEn;
        public byte m_byFDS0;
        public byte m_byFDS1;
        public byte m_byOcpSel;
        public byte m_bySlpDis;
        public byte m_byOvpSel;
        public byte m_byTsdSel;
        public byte m_byDzSet;
        public byte m_byDpmDis;
        public byte m_byOvpDis;
        public byte m_byOcpDis;
        public byte m_byTsdDis;
        public byte m_byBootMod;
        public byte m_byUvloDis;
        public byte m_byIsdBrakeEn;
        public byte m_byIdleBrakeEn;
        public byte m_byTSMin;
        public byte m_byRvsAlignEn;
        public byte m_byRvsCutSel;
        public byte m_byNewSingle;
        public byte m_byDigTst;
        public byte m_byStartOnOffDuty;
        public byte m_byStartDurationTime;
        public byte m_byStopDuty;
        public byte m_byStopDurationTime;
        public ushort m_wTotalCnt;
        public byte m_byLogEn;

        /// <summary>
        /// 保存全部字段，返回0成功，文件不能写时返回1
        /// </summary>
        public int SaveConfig(string path)
        {
            StringBuilder sb = new StringBuilder();
            // Only public fields are included; properties and private fields are not saved.
            foreach (FieldInfo fi in GetType().GetFields())
            {
                object value = fi.GetValue(this);
                // float按"R"书写，读回后与原值相等
                string strValue = value is float ? ((float)value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
                // Each line ends in CRLF, so the file ends with a line break and no half-written
                // last line.
                sb.Append(fi.Name).Append('=').Append(strValue).Append("\r\n");
            }
            try
            {
                File.WriteAllText(path, sb.ToString());
            }
            catch (Exception)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// 读入字段，返回0成功；文件不能读、某行不是 字段名=可解析的值 时返回1
        /// </summary>
        public int LoadConfig(string path)
        {
            try
            {
                // File.ReadAllLines does not return an empty entry for the final CRLF that
                // SaveConfig writes. An empty line anywhere else in the file still fails, because
                // it contains no '='.
                foreach (string line in File.ReadAllLines(path))
                {
                    // Only the first '=' splits a line, so a value may itself contain '='; for
                    // example "m_strUID1=a=b" sets m_strUID1 to "a=b".
                    int i = line.IndexOf('=');
                    // The field lookup is case-sensitive, so a line such as "m_byfgmul=1" matches
                    // no field and ends the load with 1.
                    FieldInfo fi = (i < 0) ? null : GetType().GetField(line.Substring(0, i));
                    if (fi == null)
                    {
                        // Fields from earlier lines are already set when this return happens, so a
                        // failed load leaves a partly updated object.
                        return 1;
                    }
                    // The conversion fails on bad or out-of-range text, for example
                    // "m_byFgMul=300", which does not fit a byte or "abc". The exception is caught
                    // below and the method returns 1.
                    fi.SetValue(this, Convert.ChangeType(line.Substring(i + 1), fi.FieldType, CultureInfo.InvariantCulture));
                }
            }
            catch (Exception)
            {
                return 1;
            }
            return 0;
        }
    }
}
