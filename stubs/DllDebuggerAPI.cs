// Stand-in for the programmer's native DLL, the USB programmer and the chip behind it: a device
// that can't be had here. It simulates one programmer with one chip so that the program's code
// runs: 256 registers (0x01 holds the chip ID 0x02, 0x88 the slave ID 0x2A << 1 at power-up) and
// an OTP of 1024 one-bit entries, all 0. The status buffer reports RUN and the speed command as the
// running speed while that command (register 0x02) is non-zero, IDLE otherwise, no faults and 0 for
// the other live values.
using System;
using System.Collections.Generic;

public static class DllDebuggerAPI
{
    public struct S_PreReg
    {
        public byte byRegisterNum;
        public UInt32[] adwRegAdd;
        public UInt32[] adwRegVal;
    }

    public struct S_ByteArrayDef
    {
        public byte[] byStatusBuf;
    }

    /// <summary>
    /// One connected programmer.
    /// </summary>
    public struct S_DevInfo
    {
        public string m_strDevSN;
    }

    /// <summary>
    /// 1 while the program's background reader (the Start worker) reads the status; 0 pauses it.
    /// </summary>
    public static int _sTotalStepCnt = 0;

    const string DEV_SN = "GPLB32-0001";
    const byte REG_SPD_CTRL = 0x02;
    const byte REG_SLAVE_ID = 0x88;
    const byte MOTOR_IDLE = 0;
    const byte MOTOR_RUN = 4;

    static byte[] s_abyReg = InitReg();
    static byte[] s_abyOtp = new byte[1024];
    static byte s_byOptType = 0;
    static byte s_byOptSubType = 0;

    static byte[] InitReg()
    {
        byte[] abyReg = new byte[256];
        abyReg[0x01] = 0x02;
        abyReg[REG_SLAVE_ID] = 0x2A << 1;
        return abyReg;
    }

    /// <summary>
    /// Lists the connected programmers; returns 0.
    /// </summary>
    public static int DLL_GPLB32GetDevList(List<S_DevInfo> lstDev)
    {
        S_DevInfo sDev = new S_DevInfo();
        sDev.m_strDevSN = DEV_SN;
        lstDev.Add(sDev);
        return 0;
    }

    /// <summary>
    /// Keeps the operation (an OTP command 5..8 or anything else, a register transfer) for the
    /// pass-through calls that follow.
    /// </summary>
    public static bool DLL_GPLB32SetOptType(byte byOptType, byte byOptSubType)
    {
        s_byOptType = byOptType;
        s_byOptSubType = byOptSubType;
        return true;
    }

    public static int DLL_FT8215CmdPassThrough(int iType, ref S_PreReg sPreReg)
    {
        return DLL_GPLB32CmdPassThrough(iType, ref sPreReg);
    }

    /// <summary>
    /// Type 3 answers the slave ID and the status 0 (the target answered). Under an OTP command,
    /// adwRegAdd[0] is the start entry, adwRegVal[0] the count and adwRegVal[1..count] the data.
    /// Otherwise type 0 reads byRegisterNum registers and the other types write them.
    /// </summary>
    public static int DLL_GPLB32CmdPassThrough(int iType, ref S_PreReg sPreReg)
    {
        if (iType == 3)
        {
            sPreReg.adwRegVal[0] = (UInt32)(s_abyReg[REG_SLAVE_ID] >> 1);
            sPreReg.adwRegVal[1] = 0;
            return 0;
        }
        if (s_byOptType >= 5 && s_byOptType <= 8)
        {
            UInt32 dwStart = sPreReg.adwRegAdd[0];
            UInt32 dwCount = sPreReg.adwRegVal[0];
            if (dwStart + dwCount > s_abyOtp.Length)
            {
                return 1;
            }
            for (int i = 0; i < dwCount; i++)
            {
                if (s_byOptType == 8)
                    s_abyOtp[dwStart + i] = (byte)sPreReg.adwRegVal[1 + i];
                else if (s_byOptType != 7)
                    sPreReg.adwRegVal[1 + i] = s_abyOtp[dwStart + i];
            }
            if (s_byOptType == 7)
            {
                Array.Clear(s_abyOtp, 0, s_abyOtp.Length);
            }
            return 0;
        }
        for (int i = 0; i < sPreReg.byRegisterNum; i++)
        {
            byte byAdd = (byte)sPreReg.adwRegAdd[i];
            if (iType == 0)
                sPreReg.adwRegVal[i] = s_abyReg[byAdd];
            else
                s_abyReg[byAdd] = (byte)sPreReg.adwRegVal[i];
        }
        return 0;
    }

    /// <summary>
    /// Reads the programmer's status buffer: byStatusBuf[0] is RUN (4) while the speed command
    /// (register 0x02) is non-zero, IDLE (0) otherwise; byte 1, the fault flags, is 0; bytes 2..3,
    /// the running speed (low byte first), are the speed command; the other values are 0.
    /// An unknown serial returns 1.
    /// </summary>
    public static int DLL_GPLB32DownloaderGetNandID(string strDevSN, UInt32 dwReadLen, ref S_ByteArrayDef sByteArray, int iChannel)
    {
        if (strDevSN != DEV_SN)
        {
            return 1;
        }
        Array.Clear(sByteArray.byStatusBuf, 0, sByteArray.byStatusBuf.Length);
        sByteArray.byStatusBuf[0] = (s_abyReg[REG_SPD_CTRL] != 0) ? MOTOR_RUN : MOTOR_IDLE;
        sByteArray.byStatusBuf[2] = s_abyReg[REG_SPD_CTRL];
        return 0;
    }
}

public enum S_opttype { EN_OPTTYPE_NORMAL = 0, EN_OPTTYPE_READSIG = 1 };

public enum S_OTPCommand { EN_OTPCMD_WRDATA = 0, EN_OTPCMD_RDDATA = 5, EN_OTPCMD_CHIPERASE = 7, EN_OTPCMD_WRINSTR = 8 };

public enum S_Errcode { EN_ERR_INVALIDPARA = 1 };

public enum IndexForReadSzOrBr { INTERFACE_IIC = 1, CHANNEL3 = 3 };

public enum IndexForDebuggError { ERROR_DEVICE_OPTTYPE_FAILED = 1 };

public enum EmCmdPassThroughType { EM_PASSTHROUGH_READ = 0 };
