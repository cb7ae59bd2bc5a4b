namespace IxbeZo
{
    public partial class MainWindow
    {
        /// <summary>
        /// 由配置计算寄存器表m_byEfuseArr
        /// </summary>
        private bool CaclulateParam()
        {
            return false;
        }
    }
}
