using DeviceService;

namespace iTransGo.Helpers
{
    /// <summary>
    /// Writes to the DeviceService log beside the application.
    /// </summary>
    public static class LogHelper
    {
        public static void WriteLog(string message)
        {
            Logger.GetInstance().logMessage(message);
        }
    }
}
