/*
 * Wraps one connected device. The static IOSInit starts the native layer and keeps its result.
 * Init then creates the per-device native managers and disk info, and most methods pass one of
 * those managers to Module1. Backup and restore block the caller while the native call reports
 * progress through OnProgress, which stores the percentage for GetProgressValue and lets the
 * operation continue only while a busy flag is set. CheckInit guards the managers, so calling a
 * guarded method before a successful Init throws instead of reaching native code.
 */
using System;
using System.IO;

namespace DeviceService
{
    unsafe public partial class DeviceManager
    {
        /// <summary>
        /// Starts the native iOS layer and stores its result; 0 means started. Binding needs it.
        /// </summary>
        public static int IOSInit()
        {
            // The result is kept in a static field, so every later Init on any instance can refuse
            // to bind when the start failed.
            IOSInitResult = Module1.IOSInit();
            Logger.GetInstance().logMessage(string.Format("IOSInit result:{0}", IOSInitResult));
            return IOSInitResult;
        }

        /// <summary>
        /// Binds this manager to a connected device: creates its native managers and loads its
        /// disk info. False when the native layer has not started.
        /// </summary>
        public bool Init(int deviceHandle)
        {
            // A zero handle throws, while an unstarted layer only makes Init return false.
            if (deviceHandle == 0)
            {
                throw new Exception("deviceHandle is null");
            }
            if (IOSInitResult != 0)
            {
                return false;
            }
            // Every native manager is created from the same handle; these are the pointer fields
            // CheckInit later tests for null.
            this.m_deviceHandle = deviceHandle;
            this.m_ianyManager = Module1.CreateManager<IIanyManager>(deviceHandle);
            this.m_infoManager = Module1.CreateManager<IInfoManager>(deviceHandle);
            this.m_toolManager = Module1.CreateManager<IToolManager>(deviceHandle);
            this.m_photoManager = Module1.CreateManager<IIPhotoManager>(deviceHandle);
            this.m_mediaManager = Module1.CreateManager<IMediaManager>(deviceHandle);
            this.m_fileManager = Module1.CreateManager<IFileManager>(deviceHandle);
            this.m_AppManager = Module1.CreateManager<IAppManager>(deviceHandle);
            this.m_iBookManager = Module1.CreateManager<IBookManager>(deviceHandle);
            // The disk info receives the managers it counts with, then the device info the
            // listener holds for this handle.
            this.m_deviceDiskInfo = new DeviceDiskInfo();
            this.m_deviceDiskInfo.init(m_ianyManager, m_infoManager, m_photoManager, m_mediaManager, m_AppManager, m_iBookManager, deviceHandle);
            this.m_deviceDiskInfo.LoadFromDeviceInfo(DevicesListenerService.GetInstance().GetDeviceInfo(deviceHandle));
            Logger.GetInstance().logMessage(string.Format("Init handle:{0}", deviceHandle));
            return true;
        }

        /// <summary>
        /// Turns a null manager pointer, left when Init never ran or returned early, into a managed
        /// exception before any native call.
        /// </summary>
        private static void CheckInit(void* manager)
        {
            if (manager == null)
            {
                throw new Exception("Not Init or Init failed");
            }
        }

        /// <summary>
        /// Backs up the device into localPath/UUID/, blocking until done; StopBackupData from
        /// another thread ends it with false.
        /// </summary>
        public bool BackupDataByWay1(string localPath, ValueType options, string UUID)
        {
            CheckInit(this.m_toolManager);
            // The flag is set before the native call because OnProgress returns it to keep the
            // backup going; the shared progress restarts at 0.
            this.isBackuping = true;
            this.m_RecoveryProgress = 0;
            int result = Module1.BackupData(this.m_toolManager, localPath, UUID, Convert.ToUInt32(options), OnProgress);
            // The flag is cleared once the native call returns, whatever its result, marking the
            // manager idle again.
            this.isBackuping = false;
            Logger.GetInstance().logMessage(string.Format("BackupData handle:{0},UUID:{1},result:{2}", this.m_deviceHandle, UUID, result));
            // The native code 0 means success; any other code becomes false and is logged above.
            return result == 0;
        }

        /// <summary>
        /// Restores the backup backupFolder/sourceUUID/ onto this device, blocking until done.
        /// </summary>
        public bool RecoreryPhoneData(string backupFolder, string sourceUUID, string destinationUUID, string password, int options)
        {
            CheckInit(this.m_toolManager);
            // This is the restore's counterpart of isBackuping, which OnProgress also reads;
            // StopBackupData never clears it.
            this.isRecoverying = true;
            this.m_RecoveryProgress = 0;
            int result = Module1.RestoreData(this.m_toolManager, backupFolder, sourceUUID, password, options, OnProgress);
            this.isRecoverying = false;
            // destinationUUID appears only in this log line; the restore itself runs on this
            // manager's device.
            Logger.GetInstance().logMessage(string.Format("RecoveryData from:{0},to:{1},result:{2}", sourceUUID, destinationUUID, result));
            return result == 0;
        }

        /// <summary>
        /// This callback is shared by backup and restore. Returning true lets the native call
        /// continue. It returns false, asking the call to stop, only when neither flag is set, for
        /// example after StopBackupData during a backup.
        /// </summary>
        private bool OnProgress(double percent)
        {
            this.m_RecoveryProgress = percent;
            return this.isBackuping || this.isRecoverying;
        }

        public void StopBackupData()
        {
            // Only the backup flag is cleared, so this has no effect on a running restore.
            this.isBackuping = false;
        }

        /// <summary>
        /// The running backup's or restore's progress, 0 to 100.
        /// </summary>
        public double GetProgressValue()
        {
            // The value is the last one OnProgress received, so it stays at the final value after
            // an operation ends until the next operation resets it to 0.
            return this.m_RecoveryProgress;
        }

        private long GetLibrarySize(string name)
        {
            CheckInit(this.m_fileManager);
            // Paths are relative to the device, e.g. GetNotesSize asks for the size of
            // "Library/Notes".
            long size = Module1.GetFileSize(this.m_fileManager, "Library/" + name);
            Logger.GetInstance().logMessage(string.Format("Get{0}Size handle:{1} size{2}", name, this.m_deviceHandle, size));
            return size;
        }

        public long GetContactsSize()
        {
            return GetLibrarySize("AddressBook");
        }

        public long GetNotesSize()
        {
            return GetLibrarySize("Notes");
        }

        public long GetCalendarsSize()
        {
            return GetLibrarySize("Calendar");
        }

        public long GetBookmarksSize()
        {
            return GetLibrarySize("Bookmarks");
        }

        private string LocalMediaFile(tractInfo* param, string dataFilePath)
        {
            // List positions 0 and 0 are passed because only the title, extension and remote path
            // are read.
            Media media = new Media(param, 0, 0);
            // The local name is media.title followed directly by media.extend, passed through
            // ClearLocalFileName and placed under dataFilePath.
            return Path.Combine(dataFilePath, ClearLocalFileName(media.title + media.extend));
        }

        /// <summary>
        /// Copies the track into dataFilePath; 1 on success, 0 on failure.
        /// </summary>
        private int DownloadMedias(tractInfo* param, string dataFilePath)
        {
            CheckInit(this.m_fileManager);
            // The source is the track's remote path, and the target is the local path that
            // LocalMediaFile builds.
            return Module1.DownloadFile(this.m_fileManager, new Media(param, 0, 0).remotePath, LocalMediaFile(param, dataFilePath));
        }

        public MusicsData GetAllMusics()
        {
            CheckInit(this.m_mediaManager);
            return ReadMusics(this.m_mediaManager);
        }

        public VideosData GetAllVideos()
        {
            CheckInit(this.m_mediaManager);
            return ReadVideos(this.m_mediaManager);
        }

        public BooksData GetAlliBooks()
        {
            CheckInit(this.m_iBookManager);
            return ReadBooks(this.m_iBookManager);
        }

        /// <summary>
        /// Copies the book into dataFilePath; 1 on success, 0 on failure.
        /// </summary>
        public int DownloadiBook(Book book, string dataFilePath)
        {
            CheckInit(this.m_iBookManager);
            // The local path is built the same way UploadiBook builds it, so a book uploads from
            // where it was downloaded only while both use book.bookName through
            // ClearLocalFileName.
            return Module1.DownloadBook(this.m_iBookManager, book.data, Path.Combine(dataFilePath, ClearLocalFileName(book.bookName)));
        }

        /// <summary>
        /// Copies the book's file from dataFilePath, where DownloadiBook left it, onto the device.
        /// </summary>
        public int UploadiBook(Book book, string dataFilePath)
        {
            CheckInit(this.m_iBookManager);
            return Module1.UploadBook(this.m_iBookManager, Path.Combine(dataFilePath, ClearLocalFileName(book.bookName)));
        }

        /// <summary>
        /// These helpers are static and internal so DeviceDiskInfo can read lists with its own
        /// manager pointers; they do no CheckInit, so callers must pass a valid manager.
        /// </summary>
        internal static MusicsData ReadMusics(IMediaManager* mediaManager)
        {
            int count;
            MusicsData musics = new MusicsData();
            musics.Parse(Module1.GetMediaList(mediaManager, out count), count);
            return musics;
        }

        internal static VideosData ReadVideos(IMediaManager* mediaManager)
        {
            int count;
            VideosData videos = new VideosData();
            // This fetches the same native media list as ReadMusics; what each keeps is decided by
            // its own Parse.
            videos.Parse(Module1.GetMediaList(mediaManager, out count), count);
            return videos;
        }

        internal static BooksData ReadBooks(IBookManager* bookManager)
        {
            int count;
            BooksData books = new BooksData();
            books.Parse(Module1.GetBookList(bookManager, out count), count);
            return books;
        }
    }
}
