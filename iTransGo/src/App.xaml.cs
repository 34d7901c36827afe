using System.Windows;
using DeviceService;
using iTransGo.Views;
using iTransGo.Views.Dialogs;

namespace iTransGo
{
    public partial class App : Application
    {
        /// <summary>
        /// Starts the native iOS layer, repairing the driver while it fails, then opens the main
        /// window; closing the repair dialog without a repair ends the app.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
            while (DeviceManager.IOSInit() != 0)
            {
                if (new iTunesRepairDialog().ShowDialog() != true)
                {
                    Shutdown();
                    return;
                }
            }
            MainWindow = new MainWindow();
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            MainWindow.Show();
        }
    }
}
