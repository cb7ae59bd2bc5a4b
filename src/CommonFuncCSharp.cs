using System;

namespace CommonFuncCSharp
{
    /// <summary>
    /// 返回码与缓冲区大小
    /// </summary>
    public class RetDef
    {
        public const int RET_OK = 0;
        public const int ERR_SET_OPT_TYPE_FAIL = -1;
        public const int REG_MAX_ADD = 384;
        public const int STATUS_BUF_MAX_SIZE = 64;
    }

    public class YesOrNoDef
    {
        public const Byte NO = 0;
    }

    /// <summary>
    /// 调试器操作模式：值都在5~8之外，编程器把它们当作寄存器传输
    /// </summary>
    public enum E_DebuggModeType { eDEBUG_MODE_OTP_TO_RAM_WITH_MOTOR = 0, eDEBUG_MODE_OTP_TO_RAM_WITHOUT_MOTOR, eDEBUG_MODE_READ_MASK_DATA };

    public enum E_DownloadObjType { eDOWN_OBJ_SRAM = 2 };

    /// <summary>
    /// 透传类型：用户寄存器写
    /// </summary>
    public enum RegType { eREG_USER_TYPE = 1 };

    /// <summary>
    /// 状态缓冲区的下标：从eRol_Running_Speed起是16位值(低字节在前)，按InitStatusReg的顺序：
    /// 运行速度、THETA、OMEGA、UDC、WOUT、UQ、UD、IA/IB/IC max、IA/IB/IC ref、EMF、PWM real、
    /// IQ fdb、TIM ARR、IPD position(字节2..37)
    /// </summary>
    public enum Rol_AttrbuteDef { eRol_OP_State = 0, eRol_Fault_State = 1, eRol_Running_Speed = 2 };

    public enum E_SpdCtrlMode { AUTO_MODE = 2 };

    /// <summary>
    /// OTP下载页在tabControl1中的序号
    /// </summary>
    public enum E_TabControlID { eTAB_OTP_USER0_ID = 12 };

    /// <summary>
    /// 按钮显示方式，按System.Windows.Visibility取值
    /// </summary>
    public enum E_DisableBtn { E_VISIBLE_TB = 0, E_INVISIBLE = 1 };
}
