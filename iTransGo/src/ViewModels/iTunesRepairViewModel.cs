/*
 * Repairs the iOS driver for the repair dialog. The caller must set dialog and Content before
 * BeginiTunesRepair. The installer link is chosen from app settings by OS bitness and downloaded
 * asynchronously into the temp folder, then Install runs msiexec silently on a worker thread. Each
 * step shows a localized string keyed by its state, and setting the dialog's DialogResult to the
 * outcome closes it.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using iTransGo.Helpers;

namespace iTransGo.ViewModels
{
    /// <summary>
    /// Repairs the iOS driver: downloads its installer from the link the settings give for this
    /// machine, installs it, shows each state in Content and closes the dialog with the result.
    /// </summary>
    public class iTunesRepairViewModel
    {
        public Window dialog;
        public ContentControl Content;

        public void BeginiTunesRepair()
        {
            ShowState(iTunesRepairState.Initialize);
            // The enum value's name is used directly as the appSettings key.
            LinkType link = Environment.Is64BitOperatingSystem ? LinkType.Link_Driver64 : LinkType.Link_Driver32;
            Uri url = new Uri(ConfigurationManager.AppSettings[link.ToString()]);
            // The installer keeps the URL's file name, e.g. a URL ending in /setup.msi is saved as
            // setup.msi in the temp folder.
            string installer = Path.Combine(Path.GetTempPath(), Path.GetFileName(url.LocalPath));
            WebClient client = new WebClient();
            client.DownloadProgressChanged += (sender, e) => ShowState(iTunesRepairState.Downloading, e.ProgressPercentage);
            client.DownloadFileCompleted += (sender, e) =>
            {
                // Any download error shows the DownloadTimeOut state, logs the message and closes
                // the dialog with false.
                if (e.Error != null)
                {
                    LogHelper.WriteLog("Driver download failed: " + e.Error.Message);
                    ShowState(iTunesRepairState.DownloadTimeOut);
                    dialog.DialogResult = false;
                    return;
                }
                ShowState(iTunesRepairState.DownloadFinished);
                Install(installer);
            };
            ShowState(iTunesRepairState.StartDownload);
            client.DownloadFileAsync(url, installer);
        }

        private void Install(string installer)
        {
            ShowState(iTunesRepairState.StartInstall);
            // Waiting for msiexec blocks, so the install runs off the UI thread, and each UI
            // update is sent back through the dialog's dispatcher.
            Task.Run(() =>
            {
                bool installed;
                try
                {
                    // /qn installs with no installer UI; the quotes keep a temp path containing
                    // spaces as one argument.
                    using (Process process = Process.Start("msiexec", string.Format("/i \"{0}\" /qn", installer)))
                    {
                        dialog.Dispatcher.Invoke(() => ShowState(iTunesRepairState.Installing));
                        process.WaitForExit();
                        // Only exit code 0 counts as installed; any other code, or an exception
                        // starting the process, gives false.
                        installed = process.ExitCode == 0;
                    }
                }
                catch (Exception e)
                {
                    LogHelper.WriteLog("Driver install failed: " + e.Message);
                    installed = false;
                }
                dialog.Dispatcher.Invoke(() =>
                {
                    ShowState(installed ? iTunesRepairState.InstallSucceed : iTunesRepairState.InstallFailed);
                    // Setting DialogResult closes the modal dialog and returns this value from its
                    // ShowDialog.
                    dialog.DialogResult = installed;
                });
            });
        }

        private void ShowState(iTunesRepairState state, int percent = 0)
        {
            // The resource key is "itunesrepair_" plus the state name, e.g.
            // "itunesrepair_Downloading", and the percent (0 by default) fills {0} in that string.
            Content.Content = string.Format(LanguageHelper.GetInstance().GetString("itunesrepair_" + state), percent);
        }
    }
}
