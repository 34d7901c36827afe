/*
 * Drives the device service against phones simulated as folders, through a shared Phones fixture.
 * The tests cover connect and disconnect events, device info, lock and Find My iPhone checks,
 * category sizes, disk info mapping, backup with cancel, restore, media download and the log file.
 * Bind gives a DeviceManager for a new phone, and the arguments after the name come in path and
 * content pairs.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DeviceService;
using Xunit;

namespace DeviceService.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another and hands them the same Phones
    /// instance, so they share one singleton listener and one folder root.
    /// </summary>
    [Collection("phones")]
    public class DeviceJobTests
    {
        readonly Phones phones;

        public DeviceJobTests(Phones phones)
        {
            this.phones = phones;
        }

        [Fact]
        public void Listener_ReportsPhonesComingAndGoing()
        {
            DevicesListenerService service = DevicesListenerService.GetInstance();
            // The singleton is expected to be listening already before this test connects a phone.
            Assert.True(service.isListen());
            int handle = phones.Connect("LISTEN1", "device.ini", "ProductType=iPhone9,1");

            DeviceModeChangedArgs connected = phones.WaitFor("LISTEN1", DeviceState.ENUM_DEVICE_STATE_CONNECTED);
            Assert.NotEqual(0, handle);
            // ProductType comes from the device.ini written into the phone's folder.
            Assert.Equal("iPhone9,1", connected.Device.ProductType);
            Directory.Delete(Path.Combine(phones.Root, "LISTEN1"), true);
            // Deleting the folder is reported within one poll of the watcher. The handle stays the
            // same because a phone keeps its slot once seen.
            Assert.Equal(handle, (int)phones.WaitFor("LISTEN1", DeviceState.ENUM_DEVICE_STATE_DISCONNECTED).DeviceHandle);

            service.Dispose();
            Assert.False(service.isListen());
            // Listening is restarted so the shared singleton still reports phones to the tests
            // that follow.
            Assert.True(service.StartListen());
        }

        [Fact]
        public void Listener_DoesNotForwardDfuOrRecoveryStates()
        {
            int handle = phones.Connect("LISTEN2");
            foreach (DeviceState state in new[] { DeviceState.ENUM_DEVICE_STATE_NONE, DeviceState.ENUM_DEVICE_STATE_DFU, DeviceState.ENUM_DEVICE_STATE_NOT_DFU, DeviceState.ENUM_DEVICE_STATE_RECOVERY, DeviceState.ENUM_DEVICE_STATE_NOT_RECOVERY })
            {
                DeviceModeChangedArgs arg = new DeviceModeChangedArgs();
                arg.DeviceHandle = handle;
                arg.Mode = state;
                // The states are fed straight to the handler. Afterwards the fixture's events hold
                // only connects and disconnects, so each of these states was dropped.
                DevicesListenerService.GetInstance().OnDeviceModeChanged(this, arg);
            }
            // Events is read under its own lock, as the background watcher may still be adding to
            // it.
            lock (phones.Events)
            {
                Assert.All(phones.Events, e => Assert.True(DeviceState.ENUM_DEVICE_STATE_CONNECTED.Equals(e.Mode) || DeviceState.ENUM_DEVICE_STATE_DISCONNECTED.Equals(e.Mode)));
            }
        }

        [Fact]
        public void DeviceInfo_ReadsTheNativeRecordOrGivesEmptyValues()
        {
            int handle = phones.Connect("INFO1", "device.ini", "ProductType=iPhone10,3\nSerialNumber=F17X\nTotalDataCapacity=64000000000\nTotalSystemCapacity=6000000000\nTotalSystemAvailable=2000000000\nBatteryIsCharging=1");
            DeviceInfoWrapper info = DevicesListenerService.GetInstance().GetDeviceInfo(handle);

            // UniqueDeviceID is the phone's folder name, not a device.ini entry.
            Assert.Equal("INFO1", info.UniqueDeviceID);
            Assert.Equal("F17X", info.SerialNumber);
            // 64000000000 exceeds the int range, so the capacities must be read as long values.
            Assert.Equal(64000000000L, info.TotalDataCapacity);
            Assert.Equal((6000000000L, 2000000000L), (info.TotalSystemCapacity, info.TotalSystemAvailable));
            Assert.True(info.BatteryIsCharging);
            info.Dispose();
            // A second Dispose must not throw. Afterwards the text fields read as empty strings.
            info.Dispose();
            Assert.Equal("", info.SerialNumber);
            // A wrapper with no native record gives empty strings, zero and false.
            DeviceInfoWrapper none = new DeviceInfoWrapper();
            Assert.Equal("", none.ProductType);
            Assert.Equal(0L, none.TotalDataCapacity);
            Assert.False(none.BatteryIsCharging);
        }

        [Fact]
        public void BoundManager_ChecksLockStatusAndFindMyiPhone()
        {
            int handle = phones.Connect("CHECK1", "device.ini", "Unlocked=1\nStatus=0\nFindMyiPhone=1");
            DeviceManager manager = new DeviceManager();
            Assert.True(manager.Init(handle));

            Assert.True(manager.IsUnlock());
            Assert.True(DeviceManager.IsNormal(handle));
            Assert.True(manager.IsFindMyiPhoneOpen());
            // CHECK2 sets only Status=3. The missing Unlocked and FindMyiPhone entries read as "",
            // which counts as locked and off, and status 3 is not normal.
            DeviceManager locked = phones.Bind("CHECK2", "device.ini", "Status=3");
            Assert.False(locked.IsUnlock());
            Assert.False(DeviceManager.IsNormal(locked.m_deviceHandle));
            Assert.False(locked.IsFindMyiPhoneOpen());
        }

        [Fact]
        public void UnboundManager_ThrowsForHandleZeroAndUnsetManagers()
        {
            DeviceManager manager = new DeviceManager();
            // Checks against handle 0 fail with one message.
            Assert.Equal("deviceHandle is null", Assert.Throws<Exception>(() => manager.IsUnlock()).Message);
            Assert.Equal("deviceHandle is null", Assert.Throws<Exception>(() => DeviceManager.IsNormal(0)).Message);
            Assert.Equal("deviceHandle is null", Assert.Throws<Exception>(() => manager.IsFindMyiPhoneOpen()).Message);
            // Calls that need an initialised manager fail with the other message.
            Assert.Equal("Not Init or Init failed", Assert.Throws<Exception>(() => manager.GetMusicSize()).Message);
            Assert.Equal("Not Init or Init failed", Assert.Throws<Exception>(() => manager.GetContactsSize()).Message);
            Assert.Equal("Not Init or Init failed", Assert.Throws<Exception>(() => manager.BackupPhoneData("x", BackupOptions.BACKUP_SELECT_ALL, "x")).Message);
        }

        [Fact]
        public void Sizes_CountEachCategoryOnThePhone()
        {
            // Each content's length is the file's size, and no two lengths are equal, so a size
            // read from the wrong folder would not match.
            DeviceManager manager = phones.Bind("SIZE1",
                "Media/a.mp3", "123", "Media/b.m4a", "12", "Media/c.mp4", "12345", "Media/readme.txt", "1234567",
                "Books/d.epub", "1234567", "Photos/e.jpg", "12345678901", "Apps/f", "1234567890123",
                "Library/AddressBook", "12345678901234567", "Library/Notes", "1234567890123456789",
                "Library/Calendar", "12345678901234567890123", "Library/Bookmarks", "12345678901234567890123456789");

            // a.mp3 (3) plus b.m4a (2) gives 5. readme.txt (7) is neither music nor video and is
            // left out.
            Assert.Equal(5, manager.GetMusicSize());
            Assert.Equal(5, manager.GetVideoSize());
            Assert.Equal(7, manager.GetIBookSize());
            Assert.Equal(11, manager.GetPhotosSize());
            Assert.Equal(13, manager.GetAppSize());
            Assert.Equal(17, manager.GetContactsSize());
            Assert.Equal(19, manager.GetNotesSize());
            Assert.Equal(23, manager.GetCalendarsSize());
            Assert.Equal(29, manager.GetBookmarksSize());
            // No folder holds voice memos or ringtones, so both sizes are 0.
            Assert.Equal(0, manager.GetVoiceMemoSize());
            Assert.Equal(0, manager.GetRingtonesSize());
        }

        [Fact]
        public unsafe void DiskInfo_LoadsTheNativeSizesUnderTheirManagedNames()
        {
            DiskInfo_tag tag = new DiskInfo_tag { musicSize = 1, soundSize = 2, recordSize = 3, ibookSize = 4, mobileSize = 5, appSize = 6 };
            DeviceDiskInfo disk = new DeviceDiskInfo();
            disk.LoadFromDiskInfo(&tag);

            // The values 1 to 6 are distinct, so each one shows which native field feeds which
            // managed one: soundSize to ringtoneSize, recordSize to voiceMemoSize, ibookSize to
            // bookSize and mobileSize to mobileDisk.
            Assert.Equal(new long[] { 1, 2, 3, 4, 5, 6 }, new[] { disk.musicSize, disk.ringtoneSize, disk.voiceMemoSize, disk.bookSize, disk.mobileDisk, disk.appSize });
        }

        [Fact]
        public void Backup_CopiesTheLibraryAndReachesFullProgress()
        {
            DeviceManager manager = phones.Bind("BACKUP1", "Library/AddressBook", "contacts", "Library/Notes/1.txt", "note");
            string folder = phones.Folder("backup1");

            Assert.True(manager.BackupPhoneData(folder, BackupOptions.BACKUP_SELECT_ALL, "BACKUP1"));
            // The backup lands in folder/<uuid>/ with Library's subfolders kept, so Notes/1.txt
            // stays nested.
            Assert.Equal("contacts", File.ReadAllText(Path.Combine(folder, "BACKUP1", "AddressBook")));
            Assert.Equal("note", File.ReadAllText(Path.Combine(folder, "BACKUP1", "Notes", "1.txt")));
            // The copy reports 100 once all files are done.
            Assert.Equal(100, manager.GetProgressValue());
        }

        [Fact]
        public async Task Backup_StopsWhenAskedWhileRunning()
        {
            DeviceManager manager = phones.Bind("BACKUP2", "Library/big", "");
            using (FileStream big = File.OpenWrite(Path.Combine(phones.Root, "BACKUP2", "Library", "big")))
            {
                // 512 MiB copied in 1 MiB steps gives about 512 progress reports, which leaves
                // time to ask for a stop mid-copy.
                big.SetLength(512L << 20);
            }
            Task<bool> backup = Task.Run(() => manager.BackupPhoneData(phones.Folder("backup2"), BackupOptions.BACKUP_SELECT_ALL, "BACKUP2"));
            // Spins until the first progress report. The IsCompleted check ends the loop if the
            // backup finishes without reporting.
            while (manager.GetProgressValue() == 0 && !backup.IsCompleted)
            {
            }
            // The next progress report then returns false, and the copy stops.
            manager.StopBackupData();

            Assert.False(await backup);
            Assert.True(manager.GetProgressValue() < 100);
        }

        [Fact]
        public void Restore_CopiesAnotherPhonesBackupIntoTheLibrary()
        {
            DeviceManager source = phones.Bind("RESTORE1", "Library/Calendar", "meeting");
            DeviceManager destination = phones.Bind("RESTORE2", "Library/Notes", "kept");
            string folder = phones.Folder("restore");
            Assert.True(source.BackupPhoneData(folder, BackupOptions.BACKUP_SELECT_ALL, "RESTORE1"));

            // One phone's backup, made under uuid RESTORE1, is restored onto another phone.
            Assert.True(destination.RecoreryPhoneData(folder, "RESTORE1", "RESTORE2", "", (int)RecoveryOptions.REVORY_SELECT_ALL));
            Assert.Equal("meeting", File.ReadAllText(Path.Combine(phones.Root, "RESTORE2", "Library", "Calendar")));
            // Restoring only writes the files the backup holds, so Library/Notes on the
            // destination survives.
            Assert.Equal("kept", File.ReadAllText(Path.Combine(phones.Root, "RESTORE2", "Library", "Notes")));
            Assert.Equal(100, destination.GetProgressValue());
            // A uuid with no backup folder gives false.
            Assert.False(destination.RecoreryPhoneData(folder, "NOBACKUP", "RESTORE2", "", (int)RecoveryOptions.REVORY_SELECT_ALL));
        }

        [Fact]
        public unsafe void Download_WritesTheMediaUnderACleanLocalName()
        {
            DeviceManager manager = phones.Bind("DOWN1", "Media/Rock&Roll.mp3", "song", "Media/clip.mov", "film");
            string folder = phones.Folder("down1");
            Music music = manager.GetAllMusics().musics.Single();
            Video video = manager.GetAllVideos().videos.Single();

            Assert.Equal(1, manager.DownloadMusic(music.data, folder));
            // The & in the remote name is written as 0 in the local name.
            Assert.Equal("song", File.ReadAllText(Path.Combine(folder, "Rock0Roll.mp3")));
            Assert.Equal(1, manager.DownloadVideo(video.data, folder));
            Assert.Equal("film", File.ReadAllText(Path.Combine(folder, "clip.mov")));
            // Each download call gives -1 for a record of the other media type.
            Assert.Equal(-1, manager.DownloadVideo(music.data, folder));
            Assert.Equal(-1, manager.DownloadMusic(video.data, folder));
        }

        [Fact]
        public void Log_IsWrittenBesideTheApplication()
        {
            DeviceManager manager = phones.Bind("LOG1");
            manager.GetMusicSize();
            string tag = Guid.NewGuid().ToString("N");
            // 1600 lines logged from parallel threads.
            Parallel.For(0, 1600, n => Logger.GetInstance().logMessage(tag + " " + n));
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeviceDataTransferDLL.log");
            // FileShare.ReadWrite lets the log be read while the logger may still hold it open.
            using (StreamReader reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                string text = reader.ReadToEnd();
                Assert.Contains("GetMusicSize handle:" + manager.m_deviceHandle, text);
                // Each line must be a 12-character time of digits, colons and dots, then the tag
                // and number, with an optional \r for CRLF. Exactly 1600 distinct matches means no
                // line was lost or torn apart by another thread.
                Assert.Equal(1600, text.Split('\n').Where(line => Regex.IsMatch(line, "^[0-9:.]{12} " + tag + " [0-9]+\r?$")).Distinct().Count());
            }
        }
    }
}
