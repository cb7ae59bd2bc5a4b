namespace IxbeZo
{
    public partial class MainWindow
    {
        private int ExecuteDebugOpt()
        {
            return 1;
        }

        private void ExecuteStopOperation()
        {
        }

        private void CancelBackWorker()
        {
        }
    }
}
