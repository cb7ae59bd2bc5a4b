/*
 * Enumerations and constants for the control mode, the speed-curve table slots and switches, and
 * the curve grid, which has 8 rows, 10 columns and a 1-unit pen.
 */
namespace IxbeZo
{
    /// <summary>
    /// 控制模式：0开环，1电流（曲线按电流显示）
    /// </summary>
    enum EnmSCTRLMODE { CTRLOPEN = 0, CTRLCURRENT = 1 };

    /// <summary>
    /// 曲线表的槽位0~6；ENUMCURVEEN144为byCurveEnSpd的取值
    /// </summary>
    enum EnmCurveEn { _1440 = 0, _1060, _0580, _0300, _0000, _0000_, _0000__, ENUMCURVEEN144 = 1 };

    enum EnmPwmRevEn { NORMAL = 0 };

    /// <summary>
    /// byPwmX98En使能
    /// </summary>
    enum EnmCurve0RPM { V_LOW = 1 };

    enum EnmPwmOffDis { OFFY0RING = 1 };

    /// <summary>
    /// 曲线网格的行列数与画笔宽度
    /// </summary>
    static class DrawingConstants
    {
        public const int Rows = 8;
        public const int Columms = 10;
        public const double PenThickness = 1;
        /// <summary>
        /// Half of the 1-unit pen is 0.5, the amount a line sits to each side of its path.
        /// </summary>
        public const double HalfOfPenThickness = PenThickness / 2;
    }
}
