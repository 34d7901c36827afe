/*
 * Starts the native iOS layer, collects the phones the listener reports within one second, and
 * prints each phone's lock state and per-category sizes. With at least two phones, it backs up the
 * first into a temp folder, copies its music, videos and books to the second through
 * DeviceTransfer, then restores the first phone's backup onto the second. The exit code is 0 when
 * fewer than two phones are found or every step succeeds, and 1 when the layer does not start or
 * any step fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using DeviceService;

/// <summary>
/// Reads each phone under IOS_DEVICES; with two phones, backs up the first, copies its media to
/// the second and restores the backup onto the second.
/// </summary>
class Program
{
    static int Main()
    {
        // IOSInit must come first, because DeviceManager.Init returns false while the stored start
        // result is nonzero.
        if (DeviceManager.IOSInit() != 0)
        {
            Console.WriteLine("The iOS layer did not start: point IOS_DEVICES at a folder of phones.");
            return 1;
        }
        List<DeviceModeChangedArgs> connected = new List<DeviceModeChangedArgs>();
        DevicesListenerService.GetInstance().DeviceModeChangedEvent += (sender, arg) =>
        {
            // The handler adds under a lock, as the listener may raise events from a thread other
            // than Main's.
            lock (connected) connected.Add(arg);
        };
        DevicesListenerService.GetInstance().StartListen();
        // Only phones reported within this one-second wait are used; the snapshot below ignores
        // later arrivals.
        Thread.Sleep(1000);

        List<DeviceManager> phones = new List<DeviceManager>();
        List<string> uuids = new List<string>();
        // Iterates a copy, so events arriving during the loop cannot change the collection being
        // walked.
        foreach (DeviceModeChangedArgs arg in connected.ToArray())
        {
            DeviceManager manager = new DeviceManager();
            // Init throws for a zero handle and returns false if the layer has not started.
            manager.Init((int)arg.DeviceHandle);
            phones.Add(manager);
            // uuids stays index-aligned with phones, so uuids[i] names phones[i] in the steps
            // below.
            uuids.Add(arg.DeviceUUID);
            Console.WriteLine("{0} {1} {2}", arg.DeviceUUID, arg.Device.ProductType, manager.IsUnlock() ? "unlocked" : "locked");
            Console.WriteLine("  contacts {0}, notes {1}, calendars {2}, bookmarks {3}, photos {4}, videos {5}, music {6}, books {7}, apps {8} (bytes)",
                manager.GetContactsSize(), manager.GetNotesSize(), manager.GetCalendarsSize(), manager.GetBookmarksSize(), manager.GetPhotosSize(),
                manager.GetVideoSize(), manager.GetMusicSize(), manager.GetIBookSize(), manager.GetAppSize());
        }
        if (phones.Count < 2)
        {
            // Copying needs a source and a destination, so a single phone ends after the listing
            // with success.
            return 0;
        }

        string backupFolder = Path.Combine(Path.GetTempPath(), "DeviceServiceExample", "Backup");
        string dataFolder = Path.Combine(Path.GetTempPath(), "DeviceServiceExample", "Data");
        Console.WriteLine("Backing up {0}", uuids[0]);
        // BACKUP_SELECT_ALL selects every backup category for the first phone.
        bool done = phones[0].BackupPhoneData(backupFolder, BackupOptions.BACKUP_SELECT_ALL, uuids[0]);
        Console.WriteLine("Copying media to {0}", uuids[1]);
        DeviceTransfer transfer = new DeviceTransfer(phones[0], phones[1]);
        // Both folders are set on the transfer before any of its Transfer calls run.
        transfer.SetBackupFilePath(backupFolder);
        transfer.SetDataFilePath(dataFolder);
        EventHandler<TransferProgressChangedArgs> print = (sender, arg) => Console.WriteLine("  {0,4:P0} {1}", arg.Progress, arg.Message);
        transfer.TransferMusicChangedEvent += print;
        transfer.TransferVideoChangedEvent += print;
        transfer.TransferiBookChangedEvent += print;
        // && short-circuits, so the first failure skips every later step; a failed backup, for
        // example, skips all three copies and the restore.
        done = done && transfer.TransferMusic() && transfer.TransferVideo() && transfer.TransferiBook();
        Console.WriteLine("Restoring the backup onto {0}", uuids[1]);
        // The restore reads the backup saved under the first phone's UUID and runs on the second
        // phone's manager, with an empty password and everything selected.
        done = done && phones[1].RecoreryPhoneData(backupFolder, uuids[0], uuids[1], "", (int)RecoveryOptions.REVORY_SELECT_ALL);
        Console.WriteLine(done ? "Done" : "Failed");
        return done ? 0 : 1;
    }
}
