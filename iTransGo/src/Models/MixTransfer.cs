/*
 * Moves data from a source device to a destination device in two phases that share one 0–100
 * progress value. BeginPrepareData backs up the whole source into BackUpFolder (0–20%).
 * BeginTransfer then copies the selected videos, music and books named by GetDataNameList into
 * CopyDataFileFolder (20–90%, weighted by byte size) and restores the backup onto the destination
 * (90–100%). Each phase does its work on a Task, while a 500 ms DispatcherTimer polls for progress
 * and checks IsStopped, sharing captured locals with the task. A stop request is honoured during
 * backup and copy but refused with a dialog during restore.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using DeviceService;
using System.Windows.Threading;
using Peldabex.Util;
using iTransGo.Helpers;
using iTransGo.Views.Dialogs;
using System.IO;
using System.Threading;
using System.Windows;



namespace iTransGo.Models
{
    public class MixTransfer : Transfer
    {
        /// <summary>
        /// Fixes both working folders before any phase runs and hands them to deviceTransfer. The
        /// copy phase then writes into CopyDataFileFolder, while the restore at the end of
        /// BeginTransfer reads the backup from BackUpFolder.
        /// </summary>
        public MixTransfer(ConnectedDeviceInfo pSourceDevice, ConnectedDeviceInfo pDestinationDevice, TransferChangedHandler pOnTransferChanged)
            : base(pSourceDevice, pDestinationDevice, pOnTransferChanged,true)
        {
            // Both paths end in a backslash and sit under the folder returned by
            // Common.GetHardDiskLargestFreeSpace(), which is called separately for each one.
            BackUpFolder = Path.Combine(Common.GetHardDiskLargestFreeSpace(), "Peldabex", "PeldabexPhonetoPhoneTransfer", "BackupFile") + "\\";
            CopyDataFileFolder = Path.Combine(Common.GetHardDiskLargestFreeSpace(), "Peldabex", "PeldabexPhonetoPhoneTransfer", "DataFile") + "\\";
            deviceTransfer.SetBackupFilePath(BackUpFolder);
            deviceTransfer.SetDataFilePath(CopyDataFileFolder);
        }

        /// <summary>
        /// Starts the source backup and returns at once. It returns false only when the source has
        /// no Manager and true otherwise; the real outcome comes later through PrepareFinished,
        /// from either the task or the timer's stop branch.
        /// </summary>
        protected override bool BeginPrepareData()
        {
            if (SourceDevice.Manager == null)
                return false;
            // A DispatcherTimer raises Tick on the dispatcher of the thread that created it, so
            // the progress and stop handling below runs there rather than on the backup task.
            DispatcherTimer timerforbackup = new DispatcherTimer();
            timerforbackup.Interval = TimeSpan.FromMilliseconds(500);

            // The task sets this while the backup runs; the timer stops itself on the first tick
            // after it goes false.
            bool isRunning = false;
            timerforbackup.Tick += (p, q) =>
            {
                if (!isRunning)
                {
                    timerforbackup.Stop();
                    return;
                }
                // A stop is reported only here. The task skips PrepareFinished when IsStopped is
                // set and leaves isRunning true, so this branch is the one that reaches
                // PrepareFinished(false).
                if (IsStopped)
                {
                    timerforbackup.Stop();
                    LogHelper.WriteLog("PrePare Backup Stopped");
                    this.message = LanguageHelper.GetInstance().GetString("page_transfer_transferstop_message");
                    TransferChanged();
                    if (SourceDevice != null)
                        SourceDevice.Manager.StopBackupData();
                    LogHelper.WriteLog("PrePare Backup Stopped Success!");
                    PrepareFinished(false);
                    return;
                }
                double tempprogress = SourceDevice.Manager.GetProgressValue();
                // Scales the manager's raw value into 0–20% and pushes an update only when it has
                // grown. For example, a raw value of 57.3 gives 11.46, above the current progress,
                // then (int)(57.3 * 20) = 1146 and progress = 11.46, truncated to two decimals.
                if (tempprogress * 0.2 - progress > 0.0001)
                {
                    int i = (int)(tempprogress * 20);
                    progress = i / 100.0;
                    message = LanguageHelper.GetInstance().GetString("page_transfer_transferprepare_message");
                    TransferChanged();
                }
            };

            this.PrePareTask = Task.Factory.StartNew(() =>
                {
                    isRunning = true;
                    timerforbackup.Start();
                    // Waits until BackUpFolder is set before the backup call uses it.
                    while (BackUpFolder == null)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                    bool Result = SourceDevice.Manager.BackupPhoneData(BackUpFolder, BackupOptions.BACKUP_SELECT_ALL, SourceDevice.UUID);
                    // The one-second pause is longer than the 500 ms tick, so the timer can post
                    // one more progress update while isRunning is still true.
                    System.Threading.Thread.Sleep(1000);
                    // When IsStopped is set neither branch runs, which leaves the report to the
                    // timer's stop branch.
                    if (Result && !IsStopped)
                    {
                        isRunning = false;
                        PrepareFinished(true);
                    }
                    else if (!Result && !IsStopped)
                    {
                        isRunning = false;
                        PrepareFinished(false);
                    }
                });
            return true;
        }

        /// <summary>
        /// Runs the copy and restore phases on a Task and returns true once it is scheduled, or
        /// false when the destination has no Manager. The outcome arrives through TransferFinished.
        /// </summary>
        protected override bool BeginTransfer()
        {
            if (DestinationDevice.Manager == null)
                return false;

            // These locals are captured by the event handlers, both timers and the task. Together
            // they carry the copy phase's state: SumSize and DoneSize in bytes, NextSize for the
            // item in progress, and the latest progress and message from deviceTransfer.
            long SumSize = 0;
            long DoneSize = 0;
            long NextSize = 0;
            string CurrentDataName = "";
            string TransferMessage = "";
            double TransferProgress = 0;
            // All eight category handlers write the same two locals, which the copy timer reads on
            // its next tick.
            deviceTransfer.TransferMusicChangedEvent += (object sender, TransferProgressChangedArgs arg) =>
            {
                TransferProgress = arg.Progress;
                TransferMessage = arg.Message;
            };
            deviceTransfer.TransferNotesChangedEvent += (object sender, TransferProgressChangedArgs arg) =>
            {
                TransferProgress = arg.Progress;
                TransferMessage = arg.Message;
            };
            deviceTransfer.TransferPhotoChangedEvent += (object sender, TransferProgressChangedArgs arg) =>
            {
                TransferProgress = arg.Progress;
                TransferMessage = arg.Message;
            };
            deviceTransfer.TransferSafariBookMarkChangedEvent += (object sender, TransferProgressChangedArgs arg) =>
            {
                TransferProgress = arg.Progress;
                TransferMessage = arg.Message;
            };
            deviceTransfer.TransferContactsChangedEvent += (object sender, TransferProgressChangedArgs arg) =>
            {
                TransferProgress = arg.Progress;
                TransferMessage = arg.Message;
            };
            deviceTransfer.TransferiBookChangedEvent += (object sender, TransferProgressChangedArgs arg) =>
            {
                TransferProgress = arg.Progress;
                TransferMessage = arg.Message;
            };
            deviceTransfer.TransferScheduleChangedEvent += (object sender, TransferProgressChangedArgs arg) =>
            {
                TransferProgress = arg.Progress;
                TransferMessage = arg.Message;
            };
            deviceTransfer.TransferVideoChangedEvent += (object sender, TransferProgressChangedArgs arg) =>
            {
                TransferProgress = arg.Progress;
                TransferMessage = arg.Message;
            };

            DispatcherTimer timerforcopy = new DispatcherTimer();
            timerforcopy.Interval = TimeSpan.FromMilliseconds(500);
            // On each copy-phase tick, a stop request is honoured if the current item can be
            // stopped. Otherwise the current item's progress is blended into the 20–90% band.
            timerforcopy.Tick += (p, q) =>
            {
                if (IsStopped)
                {
                    // Stopping depends on StopDataByName accepting the current category. On
                    // success the tick reports TransferFinished(false) itself.
                    if (StopDataByName(CurrentDataName))
                    {
                        timerforcopy.Stop();
                        LogHelper.WriteLog("Transfer Stopped " + CurrentDataName);
                        this.message = LanguageHelper.GetInstance().GetString("page_transfer_transferstop_message");
                        TransferChanged();
                        TransferFinished(false);
                        return;
                    }
                    else
                    {
                        MessageDialog.ShowMessage(LanguageHelper.GetInstance().GetString("messagebox_cannotstoptransferringmessage_text"), Application.Current.MainWindow, MessageDialogType.InformationWithOKTemplate);
                        // Clearing IsStopped lets the copy carry on and keeps the next tick from
                        // showing the dialog again.
                        IsStopped = false;
                    }
                }
                // Weights the current item by its size. For example, SumSize 1000, DoneSize 400,
                // NextSize 200 and TransferProgress 0.5 give (100 + 400) / 1000 * 70 + 20 = 55.
                // Multiplying by the double TransferProgress keeps the division from being integer
                // division, and this timer only runs while SumSize is above zero.
                double Tempprogress = (NextSize * TransferProgress + DoneSize) / SumSize * 70 + 20;
                progress = (int)(Tempprogress * 100) / 100.0;
                LogHelper.WriteLog(progress.ToString());
                // Messages of 70 or more characters are cut to their first 70 and given an
                // ellipsis, so a message of exactly 70 characters also gets one.
                if (TransferMessage.Length >= 70)
                {
                    TransferMessage = TransferMessage.Substring(0, 70);
                    TransferMessage += "...";
                }
                // Both the data name and the reported message are passed to LanguageHelper as
                // keys. The bracketed part is left out when the message is empty.
                message = string.Format(LanguageHelper.GetInstance().GetString("page_transfer_transferring_message"), LanguageHelper.GetInstance().GetString(CurrentDataName) + " ") + (TransferMessage == "" ? "" : "(" + LanguageHelper.GetInstance().GetString(TransferMessage) + ")");
                TransferChanged();
            };

            DispatcherTimer timerforrecovery = new DispatcherTimer();
            timerforrecovery.Interval = TimeSpan.FromMilliseconds(500);
            bool isRunning = false;
            // On the restore-phase tick, canNotStop is set true while the restore runs. It is
            // cleared when the tick sees isRunning false and stops the timer.
            timerforrecovery.Tick += (p, q) =>
            {
                canNotStop = true;
                if (!isRunning)
                {
                    canNotStop = false;
                    timerforrecovery.Stop();
                    return;
                }
                // The restore cannot be interrupted, so a stop request only shows a dialog and is
                // withdrawn.
                if (IsStopped)
                {
                    MessageDialog.ShowMessage(LanguageHelper.GetInstance().GetString("messagebox_cannotstoptransferringmessage_text"), Application.Current.MainWindow, MessageDialogType.InformationWithOKTemplate);
                    IsStopped = false;
                }
                double tempprogress = DestinationDevice.Manager.GetProgressValue();
                if (tempprogress * 0.1 + 90 - progress > 0.0001)
                {
                    // Takes a raw value of 0–100 onto 90–100%. For example, 50 gives 500, so
                    // progress becomes 5 + 90 = 95.
                    int i = (int)(tempprogress * 10);
                    progress = i / 100.0 + 90;
                    message = string.Format(LanguageHelper.GetInstance().GetString("page_transfer_transferring_message"), "");
                    TransferChanged();
                }
            };

            // Totals the sizes first, so each item's share of the 20–90% band is known before
            // copying starts.
            this.TransferTask = Task.Factory.StartNew(() =>
            {
                //Copying data
                foreach (KeyValuePair<string, long> i in DataTodoNameList)
                {
                    SumSize += i.Value;
                }
                // With nothing to copy, progress jumps straight to 90% and the copy timer is never
                // started.
                if (SumSize > 0)
                {
                    foreach (KeyValuePair<string, long> i in DataTodoNameList)
                    {
                        NextSize = i.Value;
                        TransferChanged();
                        CurrentDataName = i.Key;
                        timerforcopy.Start();
                        // A failed item ends the whole transfer and skips the restore.
                        if (!TransferDataByName(CopyDataFileFolder, i.Key))
                        {
                            timerforcopy.Stop();
                            TransferFinished(false);
                            return;
                        }
                        timerforcopy.Stop();
                        DoneSize += i.Value;
                        // Casting DoneSize to double avoids integer division. For example, 600 of
                        // 1000 bytes gives 600 / 1000 * 70 + 20 = 62.
                        double Tempprogress = (double)DoneSize / SumSize * 70 + 20;
                        progress = (int)(Tempprogress * 100) / 100.0;
                    }
                }
                else
                {
                    progress = 90;
                    message = string.Format(LanguageHelper.GetInstance().GetString("page_transfer_transferring_message"), "");
                    TransferChanged();
                    Thread.Sleep(1000);
                }
                // isRunning must be true before the timer starts, or its first tick would stop it
                // at once.
                isRunning = true;
                timerforrecovery.Start();
                bool Result;
                // Any exception from the restore counts as a failure, so TransferFinished is still
                // called.
                try
                {
                    Result = DestinationDevice.Manager.RecoreryPhoneData(BackUpFolder, SourceDevice.UUID, DestinationDevice.UUID, "", (int)(RecoveryOptions.REVORY_SELECT_ALL));
                }
                catch
                {
                    Result = false;
                }
                System.Threading.Thread.Sleep(1000);
                if (Result)
                {
                    isRunning = false;
                    TransferFinished(true);
                }
                else
                {
                    isRunning = false;
                    TransferFinished(false);
                }
            });
            return true;
        }

        /// <summary>
        /// Collects the selected leaf nodes of the source tree for the copy phase: videos, books
        /// and music, keyed by NameKey with their DataSize. Other categories are not copied here.
        /// </summary>
        protected override Dictionary<string, long> GetDataNameList()
        {
            Dictionary<string, long> ResultList = new Dictionary<string, long>();
            foreach (KeyValuePair<string, DataTreeNode> i in this.SourceDevice.DeviceDataTree.ChildTable)
            {
                DataTreeNode node = i.Value;
                if (!node.HasChild)
                {
                    if (node.IsSelected)
                    {
                        if (node.NameKey == "datatree_mediadata_videos" || node.NameKey == "datatree_mediadata_ibooks" || node.NameKey == "datatree_mediadata_musics")
                        {
                            // Dictionary.Add throws if two such nodes share a NameKey.
                            ResultList.Add(node.NameKey, node.DataSize);
                        }
                    }
                }
            }
            return ResultList;
        }
    }

}
